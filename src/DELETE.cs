/*
 * Deletes the selected library item. For local libraries it removes the file and its prefs key at
 * once; for private libraries it sends a delete request with the file and user name and waits for
 * the reply before clearing the swipe items.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class DELETE : MonoBehaviour {
	
	public 	mainMenu 			mMenu;
	public 	TextMesh 			fName;
	public 	SwipeSwipe 			sSwipe;	
	public	UR_LIB 				URlib;
	public 	URPriv_LIB 			URPlib;
	public 	PUB_LIB 			PUBlib;
	public 	TrashTrigger 		TT;
	[System.NonSerialized]public static bool pressed;
	private string delfileURL = "http://uploads.example/logUnity/delUpload.php";
	
	public 	virtual IEnumerator 	deldel() {
		if ( UR_LIB.onLibsPub == true ) {
			for ( int a = 0; a < sSwipe.objs.Length; a++ ) Destroy(sSwipe.objs[a].gameObject);
			// Newlines become spaces and then spaces become underscores, so "My\nBook" maps to
			// mainMenu.path/My_Book.lanvilix. The prefs key uses the raw text.
			File.Delete(mainMenu.path + "/" + fName.text.Replace( "\n", " " ).Replace( " ", "_" ) + ".lanvilix");
			PlayerPrefs.DeleteKey(fName.text);
			URlib.callLib();
			// With one item fewer, the swipe range shrinks by one.
			sSwipe.maxXPos -= 1;
			pressed = false;
			TT.renderer.material.mainTexture = TT.tex[0];
		}
		else if ( URPriv_LIB.onPrivLibs == true ) {
			if ( fName.text != "In progress ..." ) {
 				WWW www = new WWW(delfileURL + "?fname=" + WWW.EscapeURL(fName.text.Replace( "\n", " " ).Replace( " ", "_" ) + ".lanvilix") + "&username=" + WWW.EscapeURL(PlayerPrefs.GetString("name")));
				// Swiping stays disabled while the request is pending, and this method does not
				// turn it back on.
				sSwipe.enabled = false;
				sSwipe.swipeCtrl.enabled = false;
				Login.chkMode = true;
				yield return www;
				// Login reads chkMode in its OnGUI, which runs only while its panel is active.
				mMenu.login.transform.parent.gameObject.SetActiveRecursively(true);
				for ( int a = 0; a < sSwipe.objs.Length; a++ ) Destroy(sSwipe.objs[a].gameObject);
				pressed = false;
				TT.renderer.material.mainTexture = TT.tex[0];
			}
		}
	}
	
	public		virtual void Main () {
		
	}
}
