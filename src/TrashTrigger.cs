/*
 * Acts as a trash button that switches the delete icons on the library tiles on or off. Its own
 * texture records the mode: tex[0] means off and tex[1] means on. It reads the static view flags
 * of PUB_LIB, UR_LIB and URPriv_LIB to decide when to hide itself and which icons to toggle.
 */
using System;
using UnityEngine;



	[System.Serializable]
	public class TrashTrigger : MonoBehaviour{
		
		public Texture2D[] tex;
		public GameObject[] delIconLibPub;
		public GameObject[] delIconLibPriv;
		/// <summary>
		/// Set on mouse down and cleared on exit, so a release only acts if the press began on this
		/// object and the pointer never left it.
		/// </summary>
		public bool pressed = false;
		
		
		public void Start () {
			renderer.material.mainTexture = tex[0];
		}

		public void LateUpdate(){
			// The PUB_LIB check comes first, so it wins over the others. Each branch also checks
			// the renderer's current state, so a branch runs only on the frame the state changes.
			// Reappearing resets the texture to tex[0], the off mode.
			if(PUB_LIB.onPubLibs && renderer.enabled){
				renderer.enabled = false;
				collider.enabled = false;
			}else if(UR_LIB.onLibsPub && !renderer.enabled){
				renderer.material.mainTexture = tex[0];
				renderer.enabled = true;
				collider.enabled = true;
			}else if(URPriv_LIB.onPrivLibs && !renderer.enabled){
				renderer.material.mainTexture = tex[0];
				renderer.enabled = true;
				collider.enabled = true;
			}
		}
		public void OnMouseDown(){
			pressed = true;
		}
		public void OnMouseExit(){
			pressed = false;
		}
		public void OnMouseUp () {
			if(pressed){
			pressed = false;
				// The open library's tiles are built after the scene loads, so their delete icons
				// are handed on here.
				delIconLibPub = delIconLibPriv = Array.ConvertAll(FindObjectsOfType(typeof(DELETE)), d => ((DELETE)d).gameObject);
				// Both arrays hold the same objects, so the public and private loops affect the
				// same icons.
				if(renderer.material.mainTexture == tex[0]){
					renderer.material.mainTexture = tex[1];
					if(UR_LIB.onLibsPub){
						for(int i= 0; i <	delIconLibPub.Length; i++)
							delIconLibPub[i].renderer.enabled = true;
					}else if(URPriv_LIB.onPrivLibs){
						for(int j= 0; j <	delIconLibPriv.Length; j++)
							delIconLibPriv[j].renderer.enabled = true;
					}
				}	
				else{
					renderer.material.mainTexture = tex[0];
					if(UR_LIB.onLibsPub){
						for(int m= 0; m <	delIconLibPub.Length; m++)
							delIconLibPub[m].renderer.enabled = false;
					}else if(URPriv_LIB.onPrivLibs){
						for(int n= 0; n <	delIconLibPriv.Length; n ++)
							delIconLibPriv[n].renderer.enabled = false;
					}
				}
					
			}
		}
}
