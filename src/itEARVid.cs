/*
 * Does the same job as the image loader, but for an .m4v video saved directly in mainMenu.path. It
 * does not create any directory there. A finished or saved video is shown by parenting vid under
 * this object and activating it; the file is not loaded here. The download indicator is kept in
 * the tempDL field, so a later itEARCheck call can reuse it or show it again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class itEARVid : MonoBehaviour
{
	public mainMenu	mMenu;
	public string	fName = "";
	public Animation	tDownloading;
	public GameObject	vid;
	bool				onDL = false;
	/// <summary>
	/// Kept across calls so a later check can reuse the running indicator instead of creating a
	/// second one.
	/// </summary>
	GameObject	tempDL;
	public	WWW	www;

	public void Start() {
		fName = gameObject.name;
		PlayerPrefs.DeleteKey("DL..." + fName);
	}
	public void Update() {
		if((fName != "") && (PlayerPrefs.GetString("TFTF") == fName) && (PlayerPrefs.HasKey("RunOnce") == false)) {
			StartCoroutine(itEARCheck());
			PlayerPrefs.SetInt("RunOnce",99);
		}
		if((fName != "") && (!PlayerPrefs.HasKey("TFTF")) && (vid.renderer.enabled == true)) {
			vid.renderer.enabled = false;
		}
	}
	public IEnumerator itEARCheck() {
		
		if((File.Exists(mainMenu.path + "/" + fName + ".m4v") == false) && (onDL == false)) {
			if(vid.renderer.enabled == true)
				vid.renderer.enabled = false;

			StartCoroutine(RetrieveBundle( mMenu.lkEar + "vid/" + fName + ".m4v"));
			onDL = true;
			Application.runInBackground = true;
			if(tempDL == null)
				tempDL = (GameObject) Instantiate (tDownloading.gameObject, transform.GetChild(0).position, tDownloading.transform.rotation);
			tempDL.transform.parent = transform.GetChild(0);
			tempDL.SetActiveRecursively(true);
			print("downloading ...");
			PlayerPrefs.SetString("DL..."+fName,"DL");
			PlayerPrefs.SetString("forceBtn", "289)29*@%#");
			PlayerPrefs.SetString("EAR", "yayaya");
			
			yield return www;

			if (www.error == null) {
				PlayerPrefs.DeleteKey("DL..." + fName);
				PlayerPrefs.DeleteKey("forceBtn");
				
				print("downloaded ...");				
				// Parents vid under this object before activating it, so it appears at this
				// object's position.
				vid.transform.parent = transform;
				if(PlayerPrefs.GetString("TFTF") == fName)
					vid.SetActiveRecursively(true);
				if(vid.transform.GetChildCount() > 0)
					vid.transform.GetChild(0).renderer.enabled = true;
				
				Application.runInBackground = false;
				Destroy(tempDL);
				onDL = false;
				PlayerPrefs.DeleteKey("EAR");
				if(!PlayerPrefs.HasKey("terambil"))
					PlayerPrefs.SetString("terambil","ya");
			} else {
				Debug.LogError(www.error);
				onDL = false;
				Destroy(tempDL);
				Application.runInBackground = false;
				PlayerPrefs.DeleteKey("EAR");
				PlayerPrefs.DeleteKey("DL..." + fName);
			}
		}
		else if((File.Exists(mainMenu.path + "/" + fName + ".m4v") == true) && (onDL == false)) {
			PlayerPrefs.DeleteKey("DL..." + fName);
			PlayerPrefs.DeleteKey("forceBtn");
			vid.renderer.enabled = false;
			vid.transform.parent = transform;
			vid.SetActiveRecursively(true);

			if(vid.transform.childCount > 0)
				vid.transform.GetChild(0).renderer.enabled = true;
			
			if(tempDL != null)
				Destroy(tempDL);

			if(!PlayerPrefs.HasKey("terambil"))
				PlayerPrefs.SetString("terambil","ya");
			PlayerPrefs.DeleteKey("EAR");
		} else if((onDL == true) && (tempDL.active == false)) {
			tempDL.transform.parent.gameObject.SetActiveRecursively(true);
		}
	}
	IEnumerator RetrieveBundle( string url){ 
		www = new WWW(url);
		mainMenu.loading = true;
		yield return www;

		mMenu.tempFileName = Path.GetFileName(url);
		mainMenu.loading = false;

		if (www.error == null) {
			// The save path has no IMG folder, so it matches the path that itEARCheck checks.
			SaveBytesAsFile((mainMenu.path + "/" + mMenu.tempFileName), www.bytes);
			if(File.Exists((mainMenu.path + "/" + mMenu.tempFileName)))
				mainMenu.fExists = true;
			else
				mainMenu.fExists = false;

			yield return new WaitForSeconds(1);
		} else {
			print(www.error);
		}
	}
	void SaveBytesAsFile(string fPath, Byte[] arr){ 
		File.WriteAllBytes(fPath, arr);
	}
}
