/*
 * Fetches and shows a downloadable model for the object named after this GameObject once the
 * PlayerPrefs TFTF key selects it. Update starts itEARCheck a single time, guarded by the RunOnce
 * key. That check either downloads the .octagons bundle with RetrieveBundle, which saves the bytes
 * under mainMenu.path, or loads an already saved file through LoadLocalBundle, which instantiates
 * the bundle's main asset under the first child. The EAR key is set while a download runs and
 * cleared when it ends.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

[Serializable]
public class itEAR : MonoBehaviour
{
	public mainMenu mMenu;
	
	public GameObject loading;
	
	public string fName;
	
	public TextMesh mainStats;
	
	public Animation tDownloading;

	private bool onDL;

	public WWW www;

	private GameObject fbx;

	public itEAR()
	{
		fName = string.Empty;
	}
	
	public virtual void Start()
	{
		// Clearing RunOnce at start lets Update trigger one check in this scene.
		PlayerPrefs.DeleteKey("RunOnce");
		fName = gameObject.name;
	}
	
	public virtual void Update()
	{
		if (fName != string.Empty && PlayerPrefs.GetString("TFTF") == fName && !PlayerPrefs.HasKey("RunOnce"))
		{
			StartCoroutine_Auto(itEARCheck());
			PlayerPrefs.SetInt("RunOnce", 99);
		}
	}
	
	public virtual IEnumerator itEARCheck()
	{
		string localFile = mainMenu.path + "/" + fName + ".octagons";
		// A download starts only when the first child holds no model, no local file exists and
		// none is already running.
		if (transform.GetChild(0).GetChildCount() == 0 && !File.Exists(localFile) && !onDL)
		{
			StartCoroutine_Auto(RetrieveBundle(mMenu.lkEar + "obj/andro/" + fName + ".octagons"));
			onDL = true;
			Application.runInBackground = true;
			GameObject downloadIcon = (GameObject)Instantiate(tDownloading.gameObject, transform.GetChild(0).position, tDownloading.transform.rotation);
			downloadIcon.transform.parent = transform.GetChild(0);
			downloadIcon.SetActiveRecursively(true);
			Debug.Log("downloading ...");
			PlayerPrefs.SetString("EAR", "yayaya");
			yield return www;
			yield return (Func<string, IEnumerator>)RetrieveBundle;
			Debug.Log("downloaded ...");
			// www here is the request RetrieveBundle created, so its error decides whether the
			// saved file is loaded or the download icon, EAR key and onDL flag are reset.
			if (www.error == null)
			{
				print("beres");
				Application.runInBackground = false;
				Destroy(downloadIcon);
				StartCoroutine_Auto(LoadLocalBundle(localFile));
			}
			else
			{
				print(www.error);
				Destroy(downloadIcon);
				PlayerPrefs.DeleteKey("EAR");
				Application.runInBackground = false;
				onDL = false;
			}
		}
		else if (fbx == null && transform.GetChild(0).GetChildCount() == 0 && File.Exists(localFile) && !onDL)
		{
			StartCoroutine_Auto(LoadLocalBundle(localFile));
			PlayerPrefs.DeleteKey("EAR");
		}
	}
	
	public virtual IEnumerator RetrieveBundle(string url)
	{
		www = new WWW(url);
		yield return www;
		string tempFileName = Path.GetFileName(url);
		if (www.error == null)
		{
			SaveBytesAsFile(mainMenu.path + "/" + tempFileName, www.bytes);
			yield return (Action<string, byte[]>)SaveBytesAsFile;
		}
	}

	public virtual IEnumerator LoadLocalBundle(string fPath)
	{
		www = new WWW("file://" + fPath);
		yield return www;
		if (www.error == null)
		{
			// Only paths ending in octagons are instantiated; the parent is found by the file name
			// without its extension, which Start made equal to the GameObject name.
			if (fPath.Substring(fPath.Length - 8) == "octagons")
			{
				fbx = (GameObject)Instantiate(www.assetBundle.mainAsset, transform.GetChild(0).position, transform.GetChild(0).rotation);
				fbx.transform.parent = GameObject.Find(fPath.Substring(fPath.LastIndexOf("/") + 1).Replace(".octagons", string.Empty)).transform.GetChild(0);
				Vector3 scale = fbx.transform.localScale;
				scale.x = 1f;
				fbx.transform.localScale = scale;
				scale = fbx.transform.localScale;
				scale.y = 1f;
				fbx.transform.localScale = scale;
				scale = fbx.transform.localScale;
				scale.z = 1f;
				fbx.transform.localScale = scale;
				if (PlayerPrefs.GetString("TFTF") == fName)
				{
					fbx.transform.parent.gameObject.SetActiveRecursively(true);
				}
				else
				{
					fbx.transform.parent.gameObject.SetActiveRecursively(false);
				}
				PlayerPrefs.DeleteKey("EAR");
				if (!PlayerPrefs.HasKey("terambil"))
				{
					PlayerPrefs.SetString("terambil", "ya");
				}
			}
		}
		else
		{
			print(www.error);
		}
	}

	private void SaveBytesAsFile(string fPath, byte[] arr)
	{
		Debug.Log("Saving =  " + fPath + "  ::  " + arr.Length);
		File.WriteAllBytes(fPath, arr);
	}

	public virtual void OnDestroy()
	{
		if (www != null && www.assetBundle != null)
		{
			www.assetBundle.Unload(true);
		}
	}
}
