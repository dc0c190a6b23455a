/*
 * Lists the *.lanvilix files in mainMenu.path and builds a paged grid of tiles, one per file,
 * named after the file. It does this by clearing the tiles of the other library views, creating
 * prefabGroup pages and filling them with pref tiles. These are stored in sSwipe.objs and
 * swObj.obj before the swipe object is activated. The paging and cleanup follow the same scheme as
 * URPriv_LIB, and both coordinate through the shared static flags. LateUpdate applies only to
 * buttons with exactly two textures.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;


	
[System.Serializable]
public class UR_LIB : MonoBehaviour{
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
	
	public static bool onLibs = false;
	/// <summary>
	/// callLib sets both flags. TrashTrigger and URPriv_LIB read onLibsPub to tell whether this
	/// view is open.
	/// </summary>
	public static bool onLibsPub = false;
	
	private Transform tGO;
	private TextMesh tFN;
	private bool pressed = false;
	
	public GameObject bgBtn;
	
	public startup gStartup;
	
	public GameObject prefabGroup;
	

	public void Start(){
		if(texULib.Length == 2)	
			renderer.material.mainTexture = texULib[0];
	}
	public void LateUpdate(){
		if(Login.loged){
			// The button is shown and its texture follows onLibs unless a public view is open.
			// While PUB_LIB.onPubLibs is true it is hidden and cannot be clicked.
			if(texULib.Length ==2 && !PUB_LIB.onPubLibs && !PUB_CAT_LIB.onPubCatLibs){
				renderer.enabled = true;
				collider.enabled = true;
				if(renderer.material.mainTexture == texULib[1] && !onLibs){
					renderer.material.mainTexture = texULib[0];
				}
				else if(renderer.material.mainTexture == texULib[0] && onLibs){
					renderer.material.mainTexture = texULib[1];
				}
			}
			else if(texULib.Length ==2  && PUB_LIB.onPubLibs){
				renderer.enabled = false;
				collider.enabled = false;
			}
		}
	}
	
	public void OnMouseDown(){
		pressed = true;
	}
	public void OnMouseExit(){
		pressed = false;
	}
	public void OnMouseUp () {
		// Since && binds before ||, this passes when pressed is true and either flag is false.
		// Because callLib sets both flags, clicking again while this view is open does nothing.
		if(pressed && !onLibs || pressed && !onLibsPub){
			if(PlayerPrefs.GetString("curDev") =="P"){
				// On device "P" the TRASH object is moved to local x 3.82 and y -3.82, and z is
				// left unchanged.
				Vector3 a1 = GameObject.Find("TRASH").transform.localPosition; a1.x = 3.82f; GameObject.Find("TRASH").transform.localPosition = a1;
				Vector3 a2 = GameObject.Find("TRASH").transform.localPosition; a2.y = -3.82f; GameObject.Find("TRASH").transform.localPosition = a2;
			}
			// An object named LIBRARY2 does not adopt or show bgBtn. callLib repeats this step so
			// that direct callers get it too.
			if(bgBtn != null && gameObject.name != "LIBRARY2"){
				bgBtn.transform.parent = transform;
				bgBtn.renderer.enabled = true;
			}
			pressed = false;
			if(this.animation != null && !onLibs && PUB_LIB.animated)
				PUB_LIB.animated = false;
			callLib();
		}
	
	}
	public void callLib(){
		onLibs = true;
		onLibsPub = true;
		if(bgBtn != null && gameObject.name != "LIBRARY2"){
			bgBtn.transform.parent = transform;
			bgBtn.renderer.enabled = true;
		}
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
		if(URPriv_LIB.onPrivLibs){
			for(int i1=0; i1 < BGS[1].GetComponent<SwipeSwipe>().objs.Length;i1++){
				Destroy(BGS[1].GetComponent<SwipeSwipe>().objs[i1].gameObject);
			}
			for(int m1=0; m1 < BGS[1].GetComponent<SwipeObjs>().obj.Length;m1++){
				Destroy(BGS[1].GetComponent<SwipeObjs>().obj[m1].gameObject);
			}
			BGS[1].GetComponent<SwipeSwipe>().objs = new Transform[0];
			BGS[1].GetComponent<SwipeObjs>().obj = new Transform[0];
		}
		if(PUB_LIB.animated)
			PUB_LIB.animated = false;
		PUB_LIB.onPubLibs = false;
		URPriv_LIB.onPrivLibs = false;
		PUB_CAT_LIB.onPubCatLibs = false;
		
		var folder = new DirectoryInfo(mainMenu.path);	
		folder.Refresh();
			
		// The tiles follow the order that GetFiles returns, which is not guaranteed to be sorted.
		FileInfo[] filePaths = folder.GetFiles("*.lanvilix");
		
		
		float columns;
		float perGroup;
		if(PlayerPrefs.GetString("curDev") =="L"){
			columns = 6;
			perGroup = 24;
		}else{
			columns = 3;
			perGroup = 9;
		}
		
			int itemIndex = 0;
			sSwipe.objs = null;
			swObj.obj = null;
			if(filePaths.Length >= 1){
				sSwipe.objs = new Transform[filePaths.Length];
				swObj.obj = new Transform[(int)Mathf.Ceil(sSwipe.objs.Length/perGroup)];
			}else{
				sSwipe.objs = new Transform[0];
				swObj.obj = new Transform[0];
			}
			int k;
		
		Transform[] groups = new Transform[(int)Mathf.Ceil(sSwipe.objs.Length/perGroup)];
		
		string[] fileNames = new string[filePaths.Length];
		int gi = 0;
		foreach(FileInfo fInf in filePaths){
		 	// The name before the last dot, with underscores as spaces: "My_Book.lanvilix"
		 	// becomes "My Book".
		 	fileNames[gi] = fInf.Name.Substring(0, fInf.Name.LastIndexOf(".")).Replace("_", " ");
			gi++;
		}
		
		// Pages are Ceil(count / perGroup): 20 files at 9 per page gives 3 pages, the last holding 2.
		for(k = 0; k < Mathf.Ceil(sSwipe.objs.Length/perGroup);k++){
			GameObject g = (GameObject)Instantiate(prefabGroup, prefabGroup.transform.position, prefabGroup.transform.rotation);
			g.name = "group"+(k+1);
			g.transform.parent = mainLibs.transform;
			g.gameObject.SetActive(true);
			groups[k] = g.transform;
			// Tiles are positioned relative to the new page g, with rows stepping down and columns
			// stepping right.
			for(int c = 0; c < (perGroup/columns);c++){
			
			for(int d=0; d < columns;d++){
				
					if(itemIndex < sSwipe.objs.Length){
		 				if(PlayerPrefs.GetString("curDev") =="L")
		 		 	 		tGO = (Transform)Instantiate(pref, new Vector3(g.transform.position.x+(d*1.6f-2),g.transform.position.y+(2-c*1.9f),g.transform.position.z), pref.transform.rotation);
						else if(PlayerPrefs.GetString("curDev") =="P")
							tGO = (Transform)Instantiate(pref, new Vector3(g.transform.position.x+(d*1.8f-2),g.transform.position.y+(2-c*2.15f),g.transform.position.z), pref.transform.rotation);
						tGO.transform.parent = groups[k];
		 				tGO.gameObject.SetActiveRecursively(true);
		 				sSwipe.objs[itemIndex] = tGO;
		 				tFN = tGO.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		 				// A long name keeps its first 7 characters, and the spaces after them
		 				// become line breaks. For example, "The Art of War" becomes "The Art",
		 				// "of" and "War" on separate lines.
		 				if(fileNames[itemIndex].Length > 11)
		 					tFN.text = (""+fileNames[itemIndex].Substring(0,7))+fileNames[itemIndex].Substring(7).Replace(" ","\n");
		 				else
		 					tFN.text = (""+fileNames[itemIndex]);
		 				itemIndex++;
		 			}
		 	}
		 	
		 	swObj.obj[k] = g.transform;
		 }

		}
		
		// gStartup is activated only if it has been assigned.
		BGLibs.SetActiveRecursively(true);
		readLibs();
		if(gStartup)
			gStartup.gameObject.SetActive(true);
	}
	/// <summary>
	/// SwipeObjs is restarted only when there is at least one page. Every BGS background is then
	/// hidden.
	/// </summary>
	private void readLibs (){
		sSwipeGO.SetActiveRecursively(true);
		if(swObj.obj.Length >= 1)
			swObj.Start();
		for(int i = 0; i < BGS.Length; i++)
			BGS[i].SetActiveRecursively(false);
	}
}
