/*
 * Shows the sidebar and a greeting with the stored user name once Login reports a login, and
 * places the name and status texts relative to the screen size.
 */
using UnityEngine;

[System.Serializable]
public class BG_Login_Anim : MonoBehaviour {
	
	public GameObject uname;
	public TextMesh tUname, stats;
	public GameObject BG_Sidebar;
	public Camera cam;
	
	public	virtual void 	Start () {
 		uname.SetActiveRecursively(false);
 		// A screen x of 1.0025 times the width puts the name just past the right edge, at
 		// mid-height and 4.9 units from the camera.
 		uname.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width*1.0025f, Screen.height/2f, 4.9f));
 		float posx = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.325f, Screen.height/2f, 4.9f)).x;
 		Vector3 pos = stats.transform.position;
 		pos.x = posx;
 		stats.transform.position = pos;
	}
	
	public	virtual void 	LateUpdate () {
		if ( Login.loged == true ) {
			BG_Sidebar.SetActiveRecursively(true);
			uname.SetActiveRecursively(true);
			tUname.text = "Hi, " + PlayerPrefs.GetString("userName");
		}
		
		
		// Any mismatch between the guest flag and the label rewrites it from the stored userName.
		if ( Login.guest == false && tUname.text == "guest" ) tUname.text = "Hi, " + PlayerPrefs.GetString("userName");
		else if ( Login.guest == true && tUname.text != "guest" ) tUname.text = "Hi, " + PlayerPrefs.GetString("userName");
		
	}
	
	public	virtual void 	Main () {
		
	}
	
}
