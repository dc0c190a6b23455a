/*
 * Runs an on-screen login form and, once the server accepts the credentials, downloads the user's
 * name, the user's upload list and the public item list before showing the library screens. OnGUI
 * draws the form on every GUI event and starts checkids when both fields are filled. On a 'right'
 * reply, checkids sets userOK and starts getUser, which fills dataUser. OnGUI then sees userOK
 * set, dataUser filled and dataUpload still empty, and starts getUploads. siip stops a second
 * start while that coroutine runs. getUploads fills the shared static arrays and finally sets
 * loged, which hides the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[System.Serializable]
public class LoginBackup : MonoBehaviour
{
	public Texture2D blogin, bregis, loginContainer;
	/// <summary>
	/// Recomputed from screen size in every OnGUI call, so the values set in Start are overwritten
	/// before the form is first drawn.
	/// </summary>
	private Rect rectLoginContainer;
	private string log = string.Empty;
	public string uname = string.Empty;
	private string upass = string.Empty;
	private bool userOK;
	private bool getData;
	/// <summary>
	/// dataUser holds the getUser reply. The shown code writes dataUpload only on error paths, so
	/// it stays empty after a successful fetch.
	/// </summary>
	public string dataUser = string.Empty, dataUpload = string.Empty;
	[System.NonSerialized]
	public static string[] dataSplited, dataSplitedPublic, fNameSplited, fNameSplitedPublic;
	public string getUserURL = "http://ar-portal.example/AR/logUnity/checkid.php";
	public string UserDataURL = "http://ar-portal.example/AR/logUnity/getUser.php";
	public string UploadDataURL = "http://ar-portal.example/AR/logUnity/getUpload.php";
	public string PublicDataURL = "http://ar-portal.example/AR/logUnity/getItemPublic.php";
	private string secretKey = "12345"; //change for production
	/// <summary>
	/// Set while getUploads runs and left true after it succeeds, so OnGUI never starts it twice.
	/// Error paths reset it to false.
	/// </summary>
	private bool siip; // check if still in progres
	[System.NonSerialized]
	public static bool loged;

	public GameObject BTNS;
	public PUB_LIB PLib;
	public UR_LIB ULib;
	public GameObject loading, BGLibs;
	public Camera cam;
	public GUIStyle stysty;

	// Use this for initialization
	public void Start()
	{
		rectLoginContainer.width = -0.8f * cam.ScreenToWorldPoint(cam.transform.localScale).x;
		rectLoginContainer.height = -80f * cam.ScreenToWorldPoint(cam.transform.localScale).y;
		rectLoginContainer.x = -0.5f * cam.ScreenToWorldPoint(cam.transform.position).x;
		rectLoginContainer.y = -0.5f * cam.ScreenToWorldPoint(cam.transform.position).y;
		loged = false;
		BTNS.SetActiveRecursively(false);
	}

	public void Main()
	{

	}
	
	public void OnGUI() {
		// The form is a fraction of the screen and centred. On 1920x1080 it is about 711 by 982 at
		// (604, 49).
		rectLoginContainer.width = Screen.width/2.7f;
		rectLoginContainer.height = Screen.height/1.1f;
		rectLoginContainer.x = Screen.width/2-rectLoginContainer.width/2;
		rectLoginContainer.y = Screen.height/2-rectLoginContainer.height/2;

		if (!loged) {
			GUI.Box(rectLoginContainer, loginContainer, stysty);
			// The x offsets use Screen.height, so field positions scale with height. Both fields
			// accept at most 15 characters.
			uname = GUI.TextArea(new Rect(rectLoginContainer.x+Screen.height/9f, rectLoginContainer.y+Screen.height/1.64f, rectLoginContainer.width/1.5f, rectLoginContainer.height/20), uname, 15, stysty);
			upass = GUI.PasswordField(new Rect(rectLoginContainer.x+Screen.height/9f, rectLoginContainer.y+Screen.height/1.508f, rectLoginContainer.width/1.5f, rectLoginContainer.height/20), upass, '*', 15, stysty);

			// The buttons are hidden while the loading object is active, so no second login
			// request can start during one in progress.
			if (!loading.active) {
				if (GUI.Button(new Rect(Screen.width/2-(Screen.width*0.1f) / 2 + (Screen.height/12f), rectLoginContainer.y+Screen.height/1.35f, Screen.width*0.1f, Screen.height*0.06f), blogin, stysty)) {
					// Both fields must be non-empty. The values go to PlayerPrefs before the
					// request is sent.
					if (uname != string.Empty && upass != string.Empty) {
						loading.SetActiveRecursively(true);
						PlayerPrefs.SetString("userName", uname);
						PlayerPrefs.SetString("userPass", upass);
						StartCoroutine(checkids());
					}
				}
				if (GUI.Button(new Rect(Screen.width/2-(Screen.width*0.12f) / 2 - (Screen.height/12f), rectLoginContainer.y+Screen.height/1.35f, Screen.width*0.12f, Screen.height*0.061f), bregis, stysty))
					Application.OpenURL("http://www.ar-portal.example/AR");
			}

			// Checked on every GUI event. getUploads can only start after getUser has set
			// dataUser.
			if (userOK == true && dataUser != string.Empty && dataUpload == string.Empty && !siip)
				StartCoroutine(getUploads());
		}
	}

	// Use for check if ID not exist yet or wrong pass
	IEnumerator checkids()
	{
		// The credentials and the key are sent as escaped query parameters. The reply is plain
		// text, compared exactly against fixed words.
		string getusers_url = getUserURL + "?username=" + WWW.EscapeURL(uname) + "&password=" + WWW.EscapeURL(upass) + "&secretKey=" + WWW.EscapeURL(secretKey);
		WWW hs_get = new WWW(getusers_url);
		yield return hs_get;

		// A transport error hides the loading object, so the buttons come back.
		if (!string.IsNullOrEmpty(hs_get.error)) {
			loading.SetActiveRecursively(false);
			log = "There was an error getting data user " + hs_get.error;
		} else if (hs_get.text == "wrong") {
			if (userOK == false) {
				loading.SetActiveRecursively(false);
				log = "check your username and password";
			}
		} else if (hs_get.text == "right") {
			Debug.Log("join with us now");
			userOK = true;
			if (userOK == true) {
				log = "thank you for coming";
				// getUser runs only the first time. On a later login the existing dataUser is
				// reused.
				if (dataUser == string.Empty)
					StartCoroutine(getUser());
			}
			siip = false;
		}
	}

	IEnumerator getUser()
	{
		WWW getuser_url = new WWW(UserDataURL + "?username=" + WWW.EscapeURL(uname));

		yield return getuser_url;

		if (!string.IsNullOrEmpty(getuser_url.error)) {
			loading.SetActiveRecursively(false);
			dataUser = getuser_url.error;
		} else {
			// A successful reply is also kept in PlayerPrefs under 'name'.
			dataUser = getuser_url.text;
			PlayerPrefs.SetString("name", dataUser);
		}
	}

	IEnumerator getUploads()
	{
		WWW getupload_url = new WWW(UploadDataURL + "?username=" + WWW.EscapeURL(dataUser));
		// Both requests start here, so the public download runs while the upload reply is awaited.
		WWW getPublic = new WWW(PublicDataURL);

		// Set before the first yield, so the next OnGUI call already sees the coroutine as
		// running.
		siip = true;

		yield return getupload_url;

		if (!string.IsNullOrEmpty(getupload_url.error)) {
			siip = false;
			dataUpload = getupload_url.error;
			loading.SetActiveRecursively(false);
			yield break;
		}

		if (!string.IsNullOrEmpty(getupload_url.text)) {
			// The count drops the piece after the final newline. A reply 'a/x.png\nb/y.png\n'
			// splits into three parts and yields two entries.
			dataSplited = new string[getupload_url.text.Split('\n').Length - 1];
			fNameSplited = new string[dataSplited.Length];

			for (int i=0; i < dataSplited.Length; i++) {
				dataSplited[i] = getupload_url.text.Split('\n')[i];
				// delete extension
				fNameSplited[i] = dataSplited[i].Substring(dataSplited[i].LastIndexOf("/")+1);
				if (fNameSplited[i] == "not allow")
					fNameSplited[i] = "In progress ...";
				else
					fNameSplited[i] = fNameSplited[i].Substring(0, fNameSplited[i].LastIndexOf("."));
				
				print("link : " + dataSplited[i]);
				print("file name : " + fNameSplited[i]);
			}
		}

		yield return getPublic;
		
		if (!string.IsNullOrEmpty(getPublic.error)) {
			siip = false;
			dataUpload = getPublic.error;
			loading.SetActiveRecursively(false);
			yield break;
		}
		
		if (!string.IsNullOrEmpty(getPublic.text)) {
			dataSplitedPublic = new string[getPublic.text.Split('\n').Length - 1];
			fNameSplitedPublic = new string[dataSplitedPublic.Length];
			
			for (int i=0; i < dataSplitedPublic.Length; i++) {
				dataSplitedPublic[i] = getPublic.text.Split('\n')[i];
				// delete extension
				fNameSplitedPublic[i] = dataSplitedPublic[i].Substring(dataSplitedPublic[i].LastIndexOf("/")+1);
				// Public entries have no marker case, so each name is always cut at its last '.'.
				fNameSplitedPublic[i] = fNameSplitedPublic[i].Substring(0, fNameSplitedPublic[i].LastIndexOf("."));
			}

			// Reached only when the public reply is non-empty.
			siip = true;
			loged = true;
			PlayerPrefs.SetString("loged", "true");
			// BGLibs is enabled before PLib.callLib is called. BTNS is shown and the loading
			// object is hidden last.
			yield return new WaitForSeconds(0.5f);
			BGLibs.SetActiveRecursively(true);
			PLib.callLib();
			BTNS.SetActiveRecursively(true);
			loading.SetActiveRecursively(false);
		}
	}

}
