/*
 * Tracks one thumbnail's package file. Start matches a PlayerPrefs "downloaded" marker against
 * whether the .lanvilix file exists under mainMenu.path, and shows the renderer with tex[1] only
 * when the file is there. dldl either downloads through mMenu.RetrieveBundle when the renderer is
 * hidden, or loads the local bundle and switches to the AR camera. During a download it puts its
 * transform and first parent into DLFileCtrl's statics and sets the static count flag, which
 * DLFileCtrl reads for progress and cancel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DLFile : MonoBehaviour {

public mainMenu mMenu;
public SwipeSwipe sSwipe;
public GameObject loading;
public GameObject downloading;
public TextMesh mainStats;
public TextMesh StatsFName;
public Transform FGBar;
public TextMesh fName;
public Texture2D[] tex;
private string s;
[System.NonSerialized]
public static bool count;
public GameObject parentAsli;
public PLAY play;
	// Use this for initialization
	public void  Start () {
// count is static and shared by every thumbnail, so the stats stay visible only while some
// download is running.
if (!count) 	mainStats.gameObject.SetActiveRecursively(false);

if (PlayerPrefs.HasKey(fName.text)==true){
	// The file name is the text with line breaks turned into spaces and spaces into underscores,
	// so "My\nBook" becomes "My_Book.lanvilix".
	if(System.IO.File.Exists(mainMenu.path + "/" + fName.text.Replace ("\n", " ").Replace (" ", "_") + ".lanvilix")==false){ 
		// The marker is set but the file is gone, so the marker is removed.
		PlayerPrefs.DeleteKey(fName.text);
		renderer.enabled = false;
		}else{
			renderer.enabled = true;
			renderer.material.mainTexture = tex[1];
			}
}else{

if (System.IO.File.Exists(mainMenu.path + "/" + fName.text.Replace ("\n", " ").Replace (" ", "_") + ".lanvilix")) { 
renderer.enabled = true;
renderer.material.mainTexture = tex[1];
PlayerPrefs.SetString(fName.text,"downloaded");			
}else{	
renderer.enabled = false;
		}
}	
	}
	public IEnumerator dldl(){
parentAsli = transform.parent.gameObject;
DLFileCtrl.tParDL = parentAsli.transform;
DLFileCtrl.tDL = transform;	
if (renderer.enabled==false && mMenu.cam.enabled == true){
// The URL is mMenu.lkDL, then the category saved under "cat" plus the name, then the file name.
s = mMenu.lkDL + PlayerPrefs.GetString("cat" + fName.text.Replace ("\n", " ")) + "/" + fName.text.Replace("\n", " ").Replace (" ", "_") + ".lanvilix";
	// Only URLs ending in the package extension start a download.
	if (s.Substring(s.Length-8) == "lanvilix" && s != string.Empty){
		downloading.SetActiveRecursively(true);
		StatsFName.text = fName.text.Replace("\n", " ");
		DLFileCtrl.sFName = StatsFName.text;
		// Names longer than 15 characters are cut to 15 characters and " ..." is added.
		if (StatsFName.text.Length > 15) StatsFName.text = StatsFName.text.Substring(0,15)+" ...";
		StartCoroutine(mMenu.RetrieveBundle(s));
		mainStats.gameObject.SetActiveRecursively(true);
		count = true;
		// The name is saved before the yield, so the marker is written under the name the download
		// started with.
		string tempName = fName.text;
		// This moves the thumbnail six levels up while it downloads. On failure it goes back under
		// parentAsli, or it is destroyed if that parent no longer exists.
		transform.parent = transform.parent.parent.parent.parent.parent.parent;
		// Waits on the shared request, so only one download can be followed at a time; a cancel
		// clears it and takes the failed download's path.
		yield return mainMenu.www;
		count = false;
		if (mainMenu.www != null && mainMenu.www.error==null){
			mainStats.text = "";
			mainStats.gameObject.SetActiveRecursively(false);	
			downloading.SetActiveRecursively(false);
			
			PlayerPrefs.SetString(tempName,"downloaded");
			renderer.enabled = true;
			renderer.material.mainTexture = tex[1];
			
		}else{		
			if (parentAsli){
				transform.parent = parentAsli.transform;
			}else{
				Destroy(gameObject);			
			}
			mainStats.text = "";
			mainStats.gameObject.SetActiveRecursively(false);	
			downloading.SetActiveRecursively(false);
		}
				
	}
	//aksi klo klik button thumb baru
}else if (PLAY.onPLAY == false && mMenu.cam.enabled == true){
play.bEAR.itEAR.SetActiveRecursively(false);
play.itEARVid.SetActiveRecursively(false);
PLAY.onPLAY = true;//melayani tombol makin gada
play.ARCam.camera.enabled = true; //cam navigation enabled
play.UDTBuilder.SetActiveRecursively(true);
string jName = play.fName.text.Replace("\n", " ").Replace (" ", "_");
// The path comes from play.fName, not from this thumbnail's fName.
StartCoroutine(mMenu.LoadLocalBundle(mainMenu.path + "/" + jName + ".lanvilix"));
play.tempCurFName.text = jName;
play.Cam.camera.enabled = false;//cam categories disabled
PlayerPrefs.SetString("beres","ulang");//di resume lagi...
}
}
}
