/*
 * Shows tex and opens an app store details page through Application.OpenURL when a press that
 * began on this object is released on it.
 */
using System;
using UnityEngine;


	
	
[System.Serializable]
public class UpdateLink : MonoBehaviour{
		
		public Texture2D tex;
		private bool pressed = false;
				
		public void Start(){
			renderer.material.mainTexture = tex;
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
				Application.OpenURL("market://details?id=com.example.arlibrary");
			}
		}
}
