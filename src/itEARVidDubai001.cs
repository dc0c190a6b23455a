/*
 * Fetches a video and a model bundle for the scene object this component sits on, and shows the
 * model once it is on disk. Update starts itEARCheck once, when the PlayerPrefs key TFTF equals
 * this object's name. itEARCheck uses RetrieveBundle to download missing files into mainMenu.path,
 * with a downloading indicator shown meanwhile, then calls LoadLocalBundle to place the model
 * under the first child. The www field is shared by all three coroutines: itEARCheck waits on, and
 * reads the error of, whichever request the last-started coroutine assigned. PlayerPrefs keys
 * carry flags to other code between these steps.
 */
using System.Collections;

#pragma warning disable 219
#pragma warning disable 168
[System.Serializable]
public class itEARVidDubai001 : UnityEngine.MonoBehaviour
{
	public mainMenu mMenu;
	public string fName;
	public UnityEngine.Animation tDownloading;
	public UnityEngine.GameObject vid;
	private bool onDL;
	private UnityEngine.GameObject tempDL;
	public UnityEngine.WWW www;
	private UnityEngine.GameObject fbx;
	public itEARVidDubai001()
	{
		fName = string.Empty;
	}

	public virtual void Start()
	{
		// The object's name becomes the base file name, so an object named dubai_001 maps to
		// dubai_001.m4v and dubai_001.octagons; a download flag left over from an earlier run is
		// cleared.
		fName = this.gameObject.name;
		UnityEngine.PlayerPrefs.DeleteKey("DL..." + fName);
	}

	public virtual void Update()
	{
		// RunOnce is global in PlayerPrefs, so after one instance starts its check, no instance
		// starts another until that key is deleted elsewhere.
		if (fName != string.Empty && (UnityEngine.PlayerPrefs.GetString("TFTF") == fName) && !UnityEngine.PlayerPrefs.HasKey("RunOnce"))
		{
			this.StartCoroutine_Auto(itEARCheck());
			UnityEngine.PlayerPrefs.SetInt("RunOnce", 99);
		}
		// With no TFTF key set, the first grandchild's renderer is hidden every frame it is found
		// enabled.
		if (fName != string.Empty && !UnityEngine.PlayerPrefs.HasKey("TFTF") && this.transform.GetChild(0).GetChildCount() > 0 && this.transform.GetChild(0).GetChild(0).renderer && this.transform.GetChild(0).GetChild(0).renderer.enabled)
		{
			this.transform.GetChild(0).GetChild(0).renderer.enabled = false;
		}
	}

	/// <summary>
	/// Four cases: no video yet (download video, then model if needed); video present but nothing
	/// placed under the first child (download model if needed); tbook_001 with extra children (only
	/// flags updated); or a download already running whose indicator was deactivated.
	/// </summary>
	public virtual IEnumerator itEARCheck()
	{
		// onDL stops a second download from starting while one is in progress.
		if (!System.IO.File.Exists(mainMenu.path + "/" + fName + ".m4v") && !onDL)
		{
			if (this.transform.GetChild(0).GetChildCount() > 0)
			{
				this.transform.GetChild(0).GetChild(0).renderer.enabled = false;
			}
			// StartCoroutine runs RetrieveBundle up to its first yield right away, so www already
			// holds the video request when it is awaited below.
			this.StartCoroutine_Auto(RetrieveBundle(mMenu.lkEar + "vid/" + fName + ".m4v"));
			onDL = true;
			// Keeps the player, and so the download, running while the app is out of focus.
			UnityEngine.Application.runInBackground = true;
			if (tempDL == null)
			{
				// The indicator is reused if one already exists, and is placed at the first
				// child's position with the prefab's own rotation.
				tempDL = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(tDownloading.gameObject, this.transform.GetChild(0).position, tDownloading.transform.rotation);
			}
			tempDL.transform.parent = this.transform.GetChild(0);
			tempDL.SetActiveRecursively(true);
			UnityEngine.PlayerPrefs.SetString("DL..." + fName, "DL");
			UnityEngine.PlayerPrefs.SetString("forceBtn", "289)29*@%#");
			UnityEngine.PlayerPrefs.SetString("EAR", "yayaya");
			yield return www;
			if (www.error == null)
			{
				if (!System.IO.File.Exists(mainMenu.path + "/" + fName + ".octagons"))
				{
					// The model request replaces www, so the following wait and error check refer
					// to the model and no longer to the video.
					this.StartCoroutine_Auto(RetrieveBundle(mMenu.lkEar + "obj/andro/" + fName + ".octagons"));
					yield return www;
					// Unity treats a yielded object it does not recognise as a one-frame wait;
					// this gives RetrieveBundle time to write the model file before
					// LoadLocalBundle reads it.
					yield return new System.Func<string, IEnumerator>(RetrieveBundle);
					if (www.error == null)
					{
						UnityEngine.PlayerPrefs.DeleteKey("DL..." + fName);
						UnityEngine.PlayerPrefs.DeleteKey("forceBtn");
						this.StartCoroutine_Auto(LoadLocalBundle(mainMenu.path + "/" + fName + ".octagons"));
						vid.transform.parent = this.transform;
						if (UnityEngine.PlayerPrefs.GetString("TFTF") == fName)
						{
							vid.SetActiveRecursively(true);
							vid.renderer.enabled = true;
						}
						UnityEngine.Application.runInBackground = false;
						UnityEngine.Object.Destroy(tempDL);
						onDL = false;
					}
					else
					{
						onDL = false;
						UnityEngine.Object.Destroy(tempDL);
						UnityEngine.Application.runInBackground = false;
						UnityEngine.PlayerPrefs.DeleteKey("EAR");
					}
				}
				else
				{
					UnityEngine.PlayerPrefs.DeleteKey("DL..." + fName);
					UnityEngine.PlayerPrefs.DeleteKey("forceBtn");
					this.StartCoroutine_Auto(LoadLocalBundle(mainMenu.path + "/" + fName + ".octagons"));
					vid.transform.parent = this.transform;
					if (UnityEngine.PlayerPrefs.GetString("TFTF") == fName)
					{
						vid.SetActiveRecursively(true);
						vid.renderer.enabled = true;
					}
					UnityEngine.Application.runInBackground = false;
					UnityEngine.Object.Destroy(tempDL);
					onDL = false;
				}
				// terambil is set once the video has arrived, whatever happened to the model.
				if (!UnityEngine.PlayerPrefs.HasKey("terambil"))
				{
					UnityEngine.PlayerPrefs.SetString("terambil", "ya");
				}
			}
			else
			{
				onDL = false;
				UnityEngine.Object.Destroy(tempDL);
				UnityEngine.Application.runInBackground = false;
				UnityEngine.PlayerPrefs.DeleteKey("EAR");
			}
		}
		else if (this.transform.GetChild(0).GetChildCount() == 0 && System.IO.File.Exists(mainMenu.path + "/" + fName + ".m4v") && !onDL)
		{
			if (!System.IO.File.Exists(mainMenu.path + "/" + fName + ".octagons"))
			{
				this.StartCoroutine_Auto(RetrieveBundle(mMenu.lkEar + "obj/andro/" + fName + ".octagons"));
				onDL = true;
				UnityEngine.Application.runInBackground = true;
				if (tempDL == null)
				{
					tempDL = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(tDownloading.gameObject, this.transform.GetChild(0).position, tDownloading.transform.rotation);
				}
				tempDL.transform.parent = this.transform.GetChild(0);
				tempDL.SetActiveRecursively(true);
				UnityEngine.PlayerPrefs.SetString("DL..." + fName, "DL");
				UnityEngine.PlayerPrefs.SetString("forceBtn", "289)29*@%#");
				UnityEngine.PlayerPrefs.SetString("EAR", "yayaya");
				yield return www;
				// A frame for RetrieveBundle to write the model file before it is loaded, as above.
				yield return new System.Func<string, IEnumerator>(RetrieveBundle);
				if (www.error == null)
				{
					UnityEngine.PlayerPrefs.DeleteKey("DL..." + fName);
					UnityEngine.PlayerPrefs.DeleteKey("forceBtn");
					this.StartCoroutine_Auto(LoadLocalBundle(mainMenu.path + "/" + fName + ".octagons"));
					vid.transform.parent = this.transform;
					if (UnityEngine.PlayerPrefs.GetString("TFTF") == fName)
					{
						vid.SetActiveRecursively(true);
						vid.renderer.enabled = true;
					}
					UnityEngine.Application.runInBackground = false;
					UnityEngine.Object.Destroy(tempDL);
					onDL = false;
				}
				else
				{
					onDL = false;
					UnityEngine.Object.Destroy(tempDL);
					UnityEngine.Application.runInBackground = false;
					UnityEngine.PlayerPrefs.DeleteKey("EAR");
				}
			}
			else
			{
				UnityEngine.PlayerPrefs.DeleteKey("DL..." + fName);
				UnityEngine.PlayerPrefs.DeleteKey("forceBtn");
				this.StartCoroutine_Auto(LoadLocalBundle(mainMenu.path + "/" + fName + ".octagons"));
				vid.transform.parent = this.transform;
				if (UnityEngine.PlayerPrefs.GetString("TFTF") == fName)
				{
					vid.SetActiveRecursively(true);
					vid.renderer.enabled = true;
				}
				UnityEngine.Application.runInBackground = false;
				UnityEngine.Object.Destroy(tempDL);
				onDL = false;
				UnityEngine.PlayerPrefs.DeleteKey("EAR");
			}
			if (!UnityEngine.PlayerPrefs.HasKey("terambil"))
			{
				UnityEngine.PlayerPrefs.SetString("terambil", "ya");
			}
		}
		else if (this.transform.GetChildCount() > 1 && this.name == "tbook_001" && System.IO.File.Exists(mainMenu.path + "/" + fName + ".m4v") && !onDL)
		{
			UnityEngine.PlayerPrefs.DeleteKey("DL..." + fName);
			UnityEngine.PlayerPrefs.DeleteKey("forceBtn");
			if (UnityEngine.PlayerPrefs.GetString("TFTF") == fName)
			{
				vid.SetActiveRecursively(true);
				vid.renderer.enabled = true;
			}
			UnityEngine.Application.runInBackground = false;
			onDL = false;
			UnityEngine.PlayerPrefs.DeleteKey("EAR");
			if (!UnityEngine.PlayerPrefs.HasKey("terambil"))
			{
				UnityEngine.PlayerPrefs.SetString("terambil", "ya");
			}
		}
		else if (onDL && !tempDL.active)
		{
			tempDL.transform.parent.gameObject.SetActiveRecursively(true);
		}
	}

	private IEnumerator RetrieveBundle(string url)
	{
		// Assigning the shared field is what lets itEARCheck await and inspect this request.
		www = new UnityEngine.WWW(url);
		mainMenu.loading = true;
		yield return www;
		// The saved name is the URL's last segment, so a URL ending in vid/dubai_001.m4v is stored
		// as dubai_001.m4v directly under mainMenu.path.
		mMenu.tempFileName = System.IO.Path.GetFileName(url);
		mainMenu.loading = false;
		if (www.error == null)
		{
			SaveBytesAsFile(mainMenu.path + "/" + mMenu.tempFileName, www.bytes);
			// fExists reports whether the write actually produced the file.
			if (System.IO.File.Exists(mainMenu.path + "/" + mMenu.tempFileName))
			{
				mainMenu.fExists = true;
			}
			else
			{
				mainMenu.fExists = false;
			}
			yield return new System.Action<string, byte[]>(SaveBytesAsFile);
		}
		else
		{
			print(www.error);
		}
	}

	public virtual IEnumerator LoadLocalBundle(string fPath)
	{
		www = new UnityEngine.WWW("file://" + fPath);
		yield return www;
		// EAR is cleared as soon as loading finishes, even when it fails.
		UnityEngine.PlayerPrefs.DeleteKey("EAR");
		if (www.error == null)
		{
			fbx = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(www.assetBundle.mainAsset, this.transform.GetChild(0).position, this.transform.GetChild(0).rotation);
			// The model is copied out, so the bundle is let go and can be loaded again.
			www.assetBundle.Unload(false);
			// The target is found by file name without extension, so .../dubai_001.octagons places
			// the model under the first child of the object named dubai_001.
			fbx.transform.parent = UnityEngine.GameObject.Find(fPath.Substring(fPath.LastIndexOf("/") + 1).Replace(".octagons", string.Empty)).transform.GetChild(0);
			// localScale returns a Vector3 copy, so each axis must be changed on a copy and
			// assigned back; the end result is a scale of (1, 1, 1).
			UnityEngine.Vector3 scaleX = fbx.transform.localScale;
			scaleX.x = 1f;
			fbx.transform.localScale = scaleX;
			UnityEngine.Vector3 scaleY = fbx.transform.localScale;
			scaleY.y = 1f;
			fbx.transform.localScale = scaleY;
			UnityEngine.Vector3 scaleZ = fbx.transform.localScale;
			scaleZ.z = 1f;
			fbx.transform.localScale = scaleZ;
			// For these TFTF values the new model's parent tree is switched off; for any other
			// TFTF value only the parent itself is switched on.
			if (UnityEngine.PlayerPrefs.GetString("TFTF") == "dubai_001" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_001" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_003" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_005" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_006" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_008" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_009" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_010" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_011" || UnityEngine.PlayerPrefs.GetString("TFTF") == "octagon_012")
			{
				fbx.transform.parent.gameObject.SetActiveRecursively(false);
			}
			else if (UnityEngine.PlayerPrefs.HasKey("TFTF"))
			{
				fbx.transform.parent.gameObject.SetActive(true);
			}
			UnityEngine.PlayerPrefs.DeleteKey("EAR");
			if (!UnityEngine.PlayerPrefs.HasKey("terambil"))
			{
				UnityEngine.PlayerPrefs.SetString("terambil", "ya");
			}
		}
		else
		{
			print(www.error);
		}
	}

	private void SaveBytesAsFile(string fPath, byte[] arr)
	{
		// Creates the file, or overwrites one already at that path.
		System.IO.File.WriteAllBytes(fPath, arr);
	}

}
#pragma warning restore 219
#pragma warning restore 168
