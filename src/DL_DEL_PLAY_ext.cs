/*
 * Turns taps on a thumbnail into delete, download or play. A press counts only if it started while
 * no download was running and the pointer stayed on the thumbnail. It is also ignored while any
 * blocking menu state is active.
 */
using UnityEngine;
[System.Serializable]
public class DL_DEL_PLAY_ext : MonoBehaviour {

public DELETE del;
public PLAY play;
public DLFile dl;
private bool pressed;
public sidebarCategory sidebarCat;
public mainMenu mMenu;
	
	public void OnMouseDown() { 
	if (DLFile.count == false) pressed = true;
}
public void OnMouseExit() {
pressed = false;		
}	
	public void OnMouseUp () {
	if (pressed == true && mMenu.cam.enabled == true && mainMenu.loading == false && bExclusiveAR.onEAR == false && 
	SwipeControl.dragging == false && sidebarCategory.categoryPopUp == false) {
pressed = false;
// A visible delete button means the file is downloaded. When it is hidden, the fields that are set
// choose between download and play.
if (del != null && del.renderer.enabled == true){
StartCoroutine(del.deldel());
}//udah di download
else if (dl != null && del != null && play == null && del.renderer.enabled == false){
StartCoroutine(dl.dldl());
}//belum didownload
else if (dl != null && del == null && play == null){
StartCoroutine(dl.dldl());
}//extra downloader tanpa button di pojok kanan
else if (dl == null && del!= null && play != null && del.renderer.enabled == false){

play.playplay();
}
	}
	}
	
}
