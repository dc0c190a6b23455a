/*
 * Builds the private library view from Login.dataSplited and names each tile from
 * Login.fNameSplited. A click first clears the tiles of whichever library view is open in BGS[0]
 * or BGS[1]. It then instantiates one prefabGroup page per perGroup items, fills each page row by
 * row with tiles, and stores them in sSwipe.objs and swObj.obj. Finally it sets the shared static
 * flags so that only onPrivLibs is true. LateUpdate keeps the button texture in step with that
 * flag while logged in.
 */
using System;
using UnityEngine;
using System.Text;


	
[System.Serializable]
public class URPriv_LIB : MonoBehaviour{
	public mainMenu mMenu;
	public Transform pref;
	public Transform mainLibs;
	public GameObject BGLibs;
	public SwipeSwipe sSwipe;
	public SwipeObjs swObj;
	public GameObject sSwipeGO;
	public GameObject btnsGO;
	public Texture2D[] texULib;
	public GameObject[] BGS;
	
	/// <summary>
	/// A shared static flag that UR_LIB, TrashTrigger and the other library scripts read and reset.
	/// </summary>
	public static bool onPrivLibs = false;
	
	private Transform tGO;
	private TextMesh tFN;
	private bool pressed = false;
	
	//for opensidebar when pressed on libs;
	public sidebarCategory sidebarCat;
	
	public GameObject prefabGroup;
	
	public void Start(){
		renderer.material.mainTexture = texULib[0];
	}
	/// <summary>
	/// Shows texULib[1] while the private view is open and texULib[0] otherwise, but only after
	/// login.
	/// </summary>
	public void LateUpdate(){
		if(Login.loged){
			if(renderer.material.mainTexture == texULib[1] && !onPrivLibs)
				renderer.material.mainTexture = texULib[0];
			else if(renderer.material.mainTexture == texULib[0] && onPrivLibs)
				renderer.material.mainTexture = texULib[1];
		}
	}
	
	public void OnMouseDown(){
		// A press only counts while no download runs (DLFile.count is false).
		if(!DLFile.count)
			pressed = true;
	}
	public void OnMouseExit(){
		pressed = false;
	}
	/// <summary>
	/// On device "L" a release only builds the view if it is not already open. On other devices any
	/// valid release also closes an open category sidebar, and the view is rebuilt only if it is
	/// not already open.
	/// </summary>
	public void OnMouseUp () {
		if(PlayerPrefs.GetString("curDev") =="L"){
			if(pressed && !onPrivLibs){
				pressed = false;
				callLib();
			}
		}else{
			if(pressed && !onPrivLibs){
				if(sidebarCategory.categoryPopUp){
						sidebarCat.category.animation.Play("sidebar2");
						sidebarCategory.categoryPopUp = false;
						sidebarCat.transparent.renderer.enabled = false;
						sidebarCat.transparent.collider.enabled = false;
					}
					pressed = false;
					callLib();
			}
			else if(pressed && onPrivLibs){
					if(sidebarCategory.categoryPopUp){
						sidebarCat.category.animation.Play("sidebar2");
						sidebarCategory.categoryPopUp = false;
						sidebarCat.transparent.renderer.enabled = false;
						sidebarCat.transparent.collider.enabled = false;
					}
					pressed = false;
			}
				
		}
	}
	public void callLib(){
		print("buat next makesure delete semua dulu");
		// The arrays are reset to empty after destroying, so later loops never reach the destroyed
		// objects. BGS[0] serves the public and category views, and BGS[1] serves UR_LIB's view.
		if(PUB_LIB.onPubLibs || PUB_CAT_LIB.onPubCatLibs){
					for(int i=0; i < BGS[0].GetComponent<SwipeSwipe>().objs.Length;i++){
						Destroy(BGS[0].GetComponent<SwipeSwipe>().objs[i].gameObject);
					}
					for(int m=0; m < BGS[0].GetComponent<SwipeObjs>().obj.Length;m++){
						Destroy(BGS[0].GetComponent<SwipeObjs>().obj[m].gameObject);
					}
					BGS[0].GetComponent<SwipeSwipe>().objs = new Transform[0];
					BGS[0].GetComponent<SwipeObjs>().obj = new Transform[0];
				}
				if(UR_LIB.onLibsPub){
					for(int i1=0; i1 < BGS[1].GetComponent<SwipeSwipe>().objs.Length;i1++){
						Destroy(BGS[1].GetComponent<SwipeSwipe>().objs[i1].gameObject);
					}
					for(int m1=0; m1 < BGS[1].GetComponent<SwipeObjs>().obj.Length;m1++){
						Destroy(BGS[1].GetComponent<SwipeObjs>().obj[m1].gameObject);
					}
					BGS[1].GetComponent<SwipeSwipe>().objs = new Transform[0];
					BGS[1].GetComponent<SwipeObjs>().obj = new Transform[0];
				}
		float columns;
		float perGroup;
		// perGroup items per page, columns per row: "L" gives 4 rows of 6, otherwise 3 rows of 3.
		if(PlayerPrefs.GetString("curDev") =="L"){
			columns = 6;
			perGroup = 24;
		}else{
			columns = 3;
			perGroup = 9;
		}
		sSwipe.objs = null;
		swObj.obj = null;
		// One tile slot is made per dataSplited entry. Names are read from fNameSplited at the
		// same index, so it must be at least that long.
		if(Login.dataSplited != null){
			sSwipe.objs = new Transform[Login.dataSplited.Length];
			// perGroup is a float, so the division is not truncated: 10 items at 9 per page gives
			// Ceil(1.11) = 2 pages.
			swObj.obj = new Transform[(int)Mathf.Ceil(sSwipe.objs.Length/perGroup)];
		}
		else{
			sSwipe.objs = new Transform[0];
			swObj.obj = new Transform[0];
		}
		int k;
		int itemIndex = 0;
		
		Transform[] groups = new Transform[(int)Mathf.Ceil(sSwipe.objs.Length/perGroup)];
		
		for(k = 0; k < Mathf.Ceil(sSwipe.objs.Length/perGroup);k++){
			GameObject g = (GameObject)Instantiate(prefabGroup, prefabGroup.transform.position, prefabGroup.transform.rotation);
			g.name = "group"+(k+1);
			g.transform.parent = mainLibs.transform;
			g.gameObject.SetActive(true);
			groups[k] = g.transform;
			// Rows per page are perGroup/columns: 24/6 = 4 or 9/3 = 3. The itemIndex guard leaves
			// the last page short. On "L", d = 0..5 places tiles at x offsets -2, -0.4, 1.2, 2.8,
			// 4.4 and 6.0.
			for(int c = 0; c < (perGroup/columns);c++)
			for(int d=0; d < columns; d++){
				
					if(itemIndex < sSwipe.objs.Length){
						if(PlayerPrefs.GetString("curDev") =="L")
		 		 	 		tGO = (Transform)Instantiate(pref, new Vector3(prefabGroup.transform.position.x+(d*1.6f-2),prefabGroup.transform.position.y+(2-c*1.9f),prefabGroup.transform.position.z), pref.transform.rotation);
						else if(PlayerPrefs.GetString("curDev") =="P")
							tGO = (Transform)Instantiate(pref, new Vector3(prefabGroup.transform.position.x+(d*1.8f-2),prefabGroup.transform.position.y+(2-c*2.15f),prefabGroup.transform.position.z), pref.transform.rotation);
						tGO.transform.parent = groups[k];
		 				tGO.gameObject.SetActiveRecursively(true);
		 				sSwipe.objs[itemIndex] = tGO;
		 				tFN = tGO.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		 				// A long name keeps its first 8 characters, and the spaces after them
		 				// become line breaks. For example, "Science Fiction Vol" becomes "Science
		 				// Fiction" and "Vol" on a new line.
		 				if(Login.fNameSplited[itemIndex].Length > 11)
		 					tFN.text = (""+Login.fNameSplited[itemIndex].Substring(0,8))+Login.fNameSplited[itemIndex].Substring(8).Replace(" ","\n");
		 				else
		 					tFN.text = (""+Login.fNameSplited[itemIndex]);
		 				itemIndex++;
		 			}
		 	}
		 	swObj.obj[k] = g.transform;
	 	}
		// Every other library flag is cleared so that their LateUpdate and cleanup logic treat the
		// private view as the only open one.
		BGLibs.SetActiveRecursively(true);
		onPrivLibs = true;
		UR_LIB.onLibs = false;
		UR_LIB.onLibsPub = false;
		PUB_LIB.onPubLibs = false;
		PUB_CAT_LIB.onPubCatLibs = false;
	 	readLibs();
	}
	/// <summary>
	/// SwipeObjs is restarted only when there is at least one page. Every BGS background is then
	/// deactivated.
	/// </summary>
	private void readLibs (){
		sSwipeGO.SetActiveRecursively(true);
		if(swObj.obj.Length >= 1)
			swObj.Start();
		for(int i = 0; i < BGS.Length; i++)
			BGS[i].SetActiveRecursively(false);
	}
}
