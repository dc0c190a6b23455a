/*
 * Fetches an image for the object whose name is stored in fName, keeps a copy under
 * mainMenu.path/IMG, and shows it as the texture on img. Update starts itEARCheck when the
 * PlayerPrefs key "TFTF" equals fName, and hides img when "TFTF" is absent. itEARCheck either
 * downloads through RetrieveBundle, which also writes the bytes to disk, or reads the saved file
 * through LoadLocalBundle. Both helpers assign the shared www field, and itEARCheck then waits on
 * that field. While a download runs, the keys "DL..."+fName, "forceBtn" and "EAR" are set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class itEARImg : MonoBehaviour
{
	public mainMenu	mMenu;
	public string	fName = "";
	public Animation	tDownloading;
	public GameObject	img;
	bool				onDL = false;
	public	WWW	www;

	public void Start() {
		fName = gameObject.name;
		// No download is running when the component starts, so any leftover "DL..." flag for this
		// name is removed.
		PlayerPrefs.DeleteKey("DL..." + fName);
		
		if(Directory.Exists(mainMenu.path + "/IMG") == false)
			Directory.CreateDirectory(mainMenu.path + "/IMG");
	}
	public void Update() {
		if((fName != "") && (PlayerPrefs.GetString("TFTF") == fName) && (PlayerPrefs.HasKey("RunOnce") == false)) {
			StartCoroutine(itEARCheck());
			// "RunOnce" is one global key, so once any instance sets it, no instance starts
			// another check until something else deletes the key.
			PlayerPrefs.SetInt("RunOnce",99);
		}
		if((fName != "") && (!PlayerPrefs.HasKey("TFTF")) && (img.renderer.enabled == true)) {
			img.renderer.enabled = false;
		}
	}
	public IEnumerator itEARCheck() {
		GameObject	tempDL = null;
		
		if((File.Exists(mainMenu.path + "/IMG/" + fName + ".octastill") == false) && (onDL == false)) {
			if(img.renderer.enabled == true)
				img.renderer.enabled = false;

			// StartCoroutine runs RetrieveBundle up to its first yield at once, so www already
			// holds the new request when it is yielded below.
			StartCoroutine(RetrieveBundle( mMenu.lkEar + "img/" + fName + ".octastill"));
			onDL = true;
			Application.runInBackground = true;
			tempDL = (GameObject) Instantiate (tDownloading.gameObject, transform.GetChild(0).position, tDownloading.transform.rotation);
			tempDL.transform.parent = transform.GetChild(0);
			tempDL.transform.parent.gameObject.SetActiveRecursively(true);
			print("downloading ...");
			PlayerPrefs.SetString("DL..."+fName,"DL");
			PlayerPrefs.SetString("forceBtn", "289)29*@%#");
			PlayerPrefs.SetString("EAR", "yayaya");
			
			yield return www;

			if (www.error == null) {
				PlayerPrefs.DeleteKey("DL..." + fName);
				PlayerPrefs.DeleteKey("forceBtn");
				
				print("downloaded ...");
				img.renderer.material.mainTexture = www.texture;
				// The image is shown only if "TFTF" still names this object when the download
				// finishes.
				if(PlayerPrefs.GetString("TFTF") == fName) {
					img.SetActive(true);
					img.renderer.enabled = true;
				}
				Application.runInBackground = false;
				Destroy(tempDL);
				onDL = false;
				PlayerPrefs.DeleteKey("EAR");
				if(!PlayerPrefs.HasKey("terambil"))
					PlayerPrefs.SetString("terambil","ya");
			} else {
				onDL = false;
				Destroy(tempDL);
				Application.runInBackground = false;
				PlayerPrefs.DeleteKey("EAR");
				PlayerPrefs.DeleteKey("DL..." + fName);
			}
		}
		else if((File.Exists(mainMenu.path + "/IMG/" + fName + ".octastill") == true) && (onDL == false)) {
			PlayerPrefs.DeleteKey("DL..." + fName);
			PlayerPrefs.DeleteKey("forceBtn");
			img.renderer.enabled = false;
			StartCoroutine(LoadLocalBundle(mainMenu.path + "/IMG/" + fName + ".octastill"));
			
			// LoadLocalBundle also assigns www before its first yield, so this waits on the local
			// read.
			yield return www;
			
			img.renderer.enabled = true;
			img.SetActiveRecursively(true);

			if(img.transform.childCount > 0)
				img.transform.GetChild(0).renderer.enabled = true;
			
			if(tempDL != null)
				Destroy(tempDL);

			if(!PlayerPrefs.HasKey("terambil"))
				PlayerPrefs.SetString("terambil","ya");
			PlayerPrefs.DeleteKey("EAR");
		}
	}
	/// <summary>
	/// Downloads url and saves it under IMG, using the last path segment as the name, e.g.
	/// ".../img/abc.octastill" becomes "abc.octastill". itEARCheck waits only on www, not on this
	/// coroutine or its one-second pause.
	/// </summary>
	IEnumerator RetrieveBundle( string url){ 
		www = new WWW(url);
		mainMenu.loading = true;
		yield return www;

		mMenu.tempFileName = Path.GetFileName(url);
		mainMenu.loading = false;

		if (www.error == null) {
			SaveBytesAsFile((mainMenu.path + "/IMG/" + mMenu.tempFileName), www.bytes);
			if(File.Exists((mainMenu.path + "/IMG/" + mMenu.tempFileName) ))
				mainMenu.fExists = true;
			else
				mainMenu.fExists = false;

			yield return new WaitForSeconds(1);
		} else {
			print(www.error);
		}
	}
	public IEnumerator LoadLocalBundle( string fPath ){
		www = new WWW("file://" + fPath);
		yield return www;

		if (www.error == null) {
			img.renderer.material.mainTexture = www.texture;
		} else {
			print(www.error);
		}
	}
	void SaveBytesAsFile(string fPath, Byte[] arr){ 
		File.WriteAllBytes(fPath, arr);
	}
}
