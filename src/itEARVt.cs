/*
 * Downloads or loads one texture file named after this object and shows it on img. Update starts
 * itEARCheck once, when the "TFTF" preference names this object. itEARCheck either downloads the
 * file through RetrieveBundle, which saves it under mainMenu.path/VT, or reads the saved copy
 * through LoadLocalBundle. The shared www field is how each loader hands its request back to
 * itEARCheck. Several preference keys act as flags that other scripts set and clear around the
 * download.
 */
using System;
using UnityEngine;

[Serializable]
public class itEARVt : MonoBehaviour
{
    public mainMenu mMenu;
    public string fName;
    public Animation tDownloading;
    public GameObject img;
    /// <summary>
    /// True while a download started by itEARCheck is in flight, so a second check cannot start
    /// another one.
    /// </summary>
    private bool onDL;
    public WWW www;

    public itEARVt()
    {
        fName = string.Empty;
    }

    public virtual void Start()
    {
        // The object's name is the file name, so each instance is tied to one remote file.
        fName = gameObject.name;
        // Clears a stale in-progress marker left by an earlier session.
        PlayerPrefs.DeleteKey("DL..." + fName);
        if (!System.IO.Directory.Exists(mainMenu.path + "/VT")) System.IO.Directory.CreateDirectory(mainMenu.path + "/VT");
    }

    public virtual void Update()
    {
        // "RunOnce" is a global key, so only the first instance to match starts a check;
        // mainMenu.delAsset deletes the key to allow the next one.
        if (fName != string.Empty && PlayerPrefs.GetString("TFTF") == fName && !PlayerPrefs.HasKey("RunOnce"))
        {
            StartCoroutine(itEARCheck());
            PlayerPrefs.SetInt("RunOnce", 99);
        }

        // With no selection stored, the image stays hidden.
        if (fName != string.Empty && !PlayerPrefs.HasKey("TFTF") && img.renderer.enabled) img.renderer.enabled = false;
    }

    public virtual System.Collections.IEnumerator itEARCheck()
    {
        GameObject tempDL = null;
        if (!System.IO.File.Exists(mainMenu.path + "/VT/" + fName + ".octavt") && !onDL)
        {
            if (img.renderer.enabled) img.renderer.enabled = false;

            // StartCoroutine runs RetrieveBundle up to its first yield at once, so www already
            // holds the new request when it is yielded on below.
            StartCoroutine(RetrieveBundle(mMenu.lkEar + "vtt/" + fName + ".octavt"));
            onDL = true;
            Application.runInBackground = true;
            // The downloading indicator is placed and parented at the first child, so it follows
            // this object until it is destroyed.
            tempDL = (GameObject)Instantiate(tDownloading.gameObject, transform.GetChild(0).position,
                tDownloading.transform.rotation);
            tempDL.transform.parent = transform.GetChild(0);
            print("downloading ...");
            PlayerPrefs.SetString("DL..." + fName, "DL");
            PlayerPrefs.SetString("forceBtn", "289)29*@%#");
            PlayerPrefs.SetString("EAR", "yayaya");
            yield return www;
            if (www.error == null)
            {
                PlayerPrefs.DeleteKey("DL..." + fName);
                PlayerPrefs.DeleteKey("forceBtn");
                print("downloaded ...");
                // The downloaded bytes are decoded straight into a texture.
                img.renderer.material.mainTexture = www.texture;
                img.renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;

                // The image is only shown if the selection still names this object once the
                // download ends.
                if (PlayerPrefs.GetString("TFTF") == fName)
                {
                    img.SetActive(true);
                    img.renderer.enabled = true;
                }

                Application.runInBackground = false;
                Destroy(tempDL);
                onDL = false;
                PlayerPrefs.DeleteKey("EAR");
                if (!PlayerPrefs.HasKey("terambil")) PlayerPrefs.SetString("terambil", "ya");
            }
            else
            {
                onDL = false;
                Destroy(tempDL);
                Application.runInBackground = false;
                PlayerPrefs.DeleteKey("EAR");
                PlayerPrefs.DeleteKey("DL..." + fName);
            }
        }
        else if (System.IO.File.Exists(mainMenu.path + "/VT/" + fName + ".octavt") && !onDL)
        {
            PlayerPrefs.DeleteKey("DL..." + fName);
            PlayerPrefs.DeleteKey("forceBtn");
            img.renderer.enabled = false;
            // Like the download branch, the load coroutine sets www before its first yield, so the
            // next yield waits for the file read.
            StartCoroutine(LoadLocalBundle(mainMenu.path + "/VT/" + fName + ".octavt"));
            yield return www;
            img.renderer.enabled = true;
            img.SetActiveRecursively(true);
            if (img.transform.childCount > 0) img.transform.GetChild(0).renderer.enabled = true;
            if (tempDL != null) Destroy(tempDL);
            if (!PlayerPrefs.HasKey("terambil")) PlayerPrefs.SetString("terambil", "ya");
            PlayerPrefs.DeleteKey("EAR");
        }
    }

    private System.Collections.IEnumerator RetrieveBundle(string url)
    {
        www = new WWW(url);
        mainMenu.loading = true;
        yield return www;
        // The saved name comes from the URL, e.g. ".../vtt/abc.octavt" gives "abc.octavt", the
        // same path that itEARCheck tests.
        mMenu.tempFileName = System.IO.Path.GetFileName(url);
        mainMenu.loading = false;
        if (www.error == null)
        {
            SaveBytesAsFile(mainMenu.path + "/VT/" + mMenu.tempFileName, www.bytes);
            // fExists records whether the write actually produced the file.
            if (System.IO.File.Exists(mainMenu.path + "/VT/" + mMenu.tempFileName)) mainMenu.fExists = true;
            else mainMenu.fExists = false;
            yield return new Action<string, byte[]>(SaveBytesAsFile);
        }
        else
            print(www.error);
    }

    public virtual System.Collections.IEnumerator LoadLocalBundle(string fPath)
    {
        www = new WWW("file://" + fPath);
        yield return www;
        if (www.error == null)
        {
            img.renderer.material.mainTexture = www.texture;
            img.renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
        }
        else
            print(www.error);
    }

    private void SaveBytesAsFile(string fPath, byte[] arr)
    {
        System.IO.File.WriteAllBytes(fPath, arr);
    }
}
