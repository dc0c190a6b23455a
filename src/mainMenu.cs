using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class mainMenu : MonoBehaviour
{
    public string lkEar;
    public string lkThumbs;
    public string lkDL;
    public GameObject fbx;
    public GameObject GOLoad;
    public Camera cam;
    public Camera camAR;
    public Camera[] camARSte;
    public GameObject backGO;
    public Texture2D texBack;
    public Texture2D addTexBack;
    public GameObject UDTBuild;
    public TextMesh tempCurName;
    public GameObject guestMenu;
    public Texture2D regHere;
    public GameObject regForm;
    public Login login;
    public SwipeSwipe[] SWSW;
    public bExclusiveAR bEAR;
    public GameObject addCam;
    [NonSerialized]
    public static bool fExists;
    private AssetBundle assetBundle;
    private object bundleInstance;
    [NonSerialized]
    public static string path;
    [NonSerialized]
    public static WWW www;
    public string temppath;
    [NonSerialized]
    public static bool loading;
    public string tempFileName;
    /// <summary>
    /// Path of the bundle last loaded by LoadLocalBundle; its last eight characters pick the unload
    /// branch.
    /// </summary>
    private string s;
    private string androidPath;
    private string path2;
    private string pathonly;
    public GameObject bsInfo;

    public mainMenu()
    {
    }

    public virtual System.Collections.IEnumerator Start()
    {
        Resources.UnloadUnusedAssets();
        // Inspector values win; these defaults fill only empty fields.
        if (lkEar == string.Empty) lkEar = "http://models.example/AR/exclusive_AR/";
        if (lkThumbs == string.Empty) lkThumbs = "http://models.example/AR/thumbnails/";
        if (lkDL == string.Empty) lkDL = "http://models.example/AR/publicAndroid/";
        PlayerPrefs.DeleteKey("EAR");
        PlayerPrefs.DeleteKey("terambil");
        if (!PlayerPrefs.HasKey("tutDone")) PlayerPrefs.SetInt("tutDone", 99);
        // Points inside the packaged app, which only WWW can read; the sample copy below depends
        // on this.
        temppath = "jar:file://" + Application.dataPath + "!/assets/";
        androidPath = "/../../../../LanviLix/3D_Models/_LanviLix.cky";
        path2 = Application.persistentDataPath + androidPath;
        // GetDirectoryName drops the file name from path2, leaving the same 3D_Models folder as
        // path, so the folder exists before anything is saved there.
        pathonly = System.IO.Path.GetDirectoryName(path2);
        System.IO.Directory.CreateDirectory(pathonly);

        path = Application.persistentDataPath + "/../../../../LanviLix/3D_Models";


        // "1stStart" is set once the copy is tried, even if a file failed, so samples are copied
        // at most once; signOut sets it too.
        if (!PlayerPrefs.HasKey("1stStart"))
        {
            WWW first = new WWW(temppath + "1st/1.lanvilix");
            yield return first;
            if (first.error == null) SaveBytesAsFile(path + "/Lohort_Gatehouse.lanvilix", first.bytes);
            WWW second = new WWW(temppath + "1st/2.lanvilix");
            yield return second;
            if (second.error == null) SaveBytesAsFile(path + "/Mini_Cooper.lanvilix", second.bytes);
            PlayerPrefs.SetInt("1stStart", 1);
        }

        if (System.IO.File.Exists(temppath + "/1st/1.lanvilix") ||
            System.IO.File.Exists(temppath + "/1st/2.lanvilix"))
        {
            System.IO.File.Delete(temppath + "/1st/1.lanvilix");
            System.IO.File.Delete(temppath + "/1st/2.lanvilix");
        }

        var obj = new AndroidJavaClass("com.ryanwebb.androidscreenshot.MainActivity");
        // The loop never ends, so this coroutine runs for the life of the object and rescans the
        // folder every half second.
        while (true)
        {
            obj.CallStatic<bool>("scanMedia", path);
            yield return new WaitForSeconds(0.5f);
        }
    }


    public virtual void OnGUI()
    {
        if (PlayerPrefs.GetString("info") == "info1" && !bsInfo.active && Camera.main != null) bsInfo.SetActive(true);


        // During exclusive AR the buttons stay live; otherwise they are disabled while a bundle
        // field is set or a download runs.
        GUI.enabled = bExclusiveAR.onEAR
            ? true
            : !assetBundle && !loading;
        // The back button only appears while the main camera is off, meaning the AR view is
        // showing, and "oSC" is unset; the exclusive-AR and normal layouts differ only in size and
        // texture.
        if (!cam.enabled && !PlayerPrefs.HasKey("oSC"))
            if (bExclusiveAR.onEAR &&
                GUI.Button(new Rect(Screen.width * 0.02f, Screen.height * 0.005f, Screen.width * 0.3f,
                    Screen.height * 0.05f),
                    addTexBack, GUIStyle.none))
                StartCoroutine(delAsset());
            else if (!bExclusiveAR.onEAR &&
                     GUI.Button(new Rect(Screen.width * 0.03f, Screen.height * 0.01f, Screen.width * 0.3f,
                             Screen.height * 0.125f),
                         texBack, GUIStyle.none)) StartCoroutine(delAsset());

        // The guest menu with its register button appears only for guests on the private library;
        // the public libraries hide it again.
        if ((Login.guest && cam.enabled) || (Login.loged && cam.enabled))
            if (URPriv_LIB.onPrivLibs && Login.guest)
            {
                guestMenu.gameObject.SetActiveRecursively(true);
                guestMenu.transform.GetChild(0).renderer.enabled = true;
                // Login.regis stays true after the click, so only one registration form is
                // spawned.
                if (!Login.regis && GUI.Button(new Rect((Screen.width - Screen.height * 0.2f) / 2, Screen.height * 0.62f,
                        Screen.height * 0.2f, Screen.height * 0.04f), regHere, GUIStyle.none))
                {
                    Login.regis = true;
                    Instantiate(regForm);
                }
            }
            else if (PUB_LIB.onPubLibs || PUB_CAT_LIB.onPubCatLibs)
                if (!URPriv_LIB.onPrivLibs && Login.guest)
                    guestMenu.gameObject.SetActiveRecursively(false);
    }


    /// <summary>
    /// Removes every saved bundle, then recreates the empty folder after a short pause.
    /// </summary>
    public virtual System.Collections.IEnumerator deleteAll()
    {
        System.IO.Directory.Delete(path, true);
        yield return new WaitForSeconds(0.25f);
        System.IO.Directory.CreateDirectory(pathonly);
    }

    /// <summary>
    /// Returns to the login screen: each open library list has its items destroyed and is hidden,
    /// then stored credentials are cleared.
    /// </summary>
    public virtual void signOut()
    {
        login.transform.parent.gameObject.SetActiveRecursively(true);
        if (PUB_LIB.onPubLibs)
        {
            PUB_LIB.onPubLibs = false;
            for (int i = 0; i < SWSW[0].objs.Length; i++) Destroy(SWSW[0].objs[i].gameObject);
            SWSW[0].gameObject.SetActiveRecursively(false);
        }

        if (URPriv_LIB.onPrivLibs)
        {
            UR_LIB.onLibs = false;
            URPriv_LIB.onPrivLibs = false;
            for (int i = 0; i < SWSW[1].objs.Length; i++) Destroy(SWSW[1].objs[i].gameObject);
            SWSW[1].gameObject.SetActiveRecursively(false);
        }

        if (UR_LIB.onLibsPub)
        {
            UR_LIB.onLibs = false;
            UR_LIB.onLibsPub = false;
            for (int i = 0; i < SWSW[2].objs.Length; i++) Destroy(SWSW[2].objs[i].gameObject);
            SWSW[2].gameObject.SetActiveRecursively(false);
        }

        PlayerPrefs.DeleteKey("tutDone");
        PlayerPrefs.DeleteKey("name");
        PlayerPrefs.DeleteKey("loged");
        PlayerPrefs.DeleteKey("userName");
        PlayerPrefs.DeleteKey("userPass");
        PlayerPrefs.DeleteKey("beres");
        // Marking first start as done stops the next Start from copying the samples back after
        // deleteAll empties the folder.
        PlayerPrefs.SetInt("1stStart", 1);
        Login.dataSplited = new string[0];
        Login.fNameSplited = new string[0];
        login.uname = "Username";
        login.upass = "Password";
        login.dataUser = string.Empty;
        StartCoroutine(deleteAll());
        StartCoroutine(delAsset());
        login.Start();
    }


    /// <summary>
    /// Leaves the AR view and frees the loaded model: AR cameras off, main camera on, flags reset.
    /// </summary>
    private System.Collections.IEnumerator delAsset()
    {
        PlayerPrefs.DeleteKey("ste");
        bsInfo.SetActiveRecursively(false);
        if (PlayerPrefs.HasKey("info")) PlayerPrefs.DeleteKey("info");
        PlayerPrefs.DeleteKey("terambil");
        PlayerPrefs.DeleteKey("RunOnce");
        camAR.enabled = false;
        // When the array is not empty, it is expected to hold at least two cameras, since both
        // indexes are used.
        if (camARSte.Length > 0)
        {
            camARSte[0].enabled = false;
            camARSte[1].enabled = false;
        }

        cam.enabled = true;
        tempCurName.text = string.Empty;
        // The model is kept while exclusive AR's object is active, and destroyed only otherwise.
        if (!bEAR.itEAR.gameObject.active)
        {
            UDTBuild.SetActiveRecursively(false);
            if (fbx) Destroy(fbx);
        }

        fbx = null;
        if (www != null && www.assetBundle)
        {
            yield return new WaitForSeconds(0.02f);
            // Both model extensions are eight characters, e.g. ".../Mini_Cooper.lanvilix" gives
            // "lanvilix", so the branch matches the kind of bundle last loaded.
            if (s.Substring(s.Length - 8) == "lanvilix")
            {
                // Unload(true) also frees the objects created from the bundle.
                www.assetBundle.Unload(true);
                www = null;
                s = null;
            }
            else if (s.Substring(s.Length - 8) == "octagons")
            {
                www.assetBundle.Unload(true);
                www = null;
                s = null;
            }
        }

        PLAY.onPLAY = false;
        bExclusiveAR.onEAR = false;
        loading = false;
        PlayerPrefs.DeleteKey("texInfo");
        addCam.SetActive(false);
    }


    public virtual System.Collections.IEnumerator RetrieveBundle(string url)
    {
        www = new WWW(url);
        loading = true;
        yield return www;
        tempFileName = System.IO.Path.GetFileName(url);
        // Re-checking loading after the yield lets delAsset cancel a download: if it cleared the
        // flag meanwhile, neither branch runs.
        if (loading && www.error == null)
        {
            loading = false;
            SaveBytesAsFile(path + "/" + tempFileName, www.bytes);
            if (System.IO.File.Exists(path + "/" + tempFileName)) fExists = true;
            else fExists = false;
            yield return new Action<string, byte[]>(SaveBytesAsFile);
        }
        else if (loading)
        {
            print(www.error);
            loading = false;
            // A failed download switches to offline mode and reloads the current scene.
            Login.offlineMode = true;
            _ARefresh.dariRefresh = true;
            Application.LoadLevel(Application.loadedLevel);
        }
    }


    public virtual System.Collections.IEnumerator LoadLocalBundle(string fPath)
    {
        www = new WWW("file://" + fPath);
        yield return www;
        if (www.error == null)
        {
            s = fPath;
            // The extension chooses where the new model goes; either way it starts hidden until
            // something activates it.
            if (s.Substring(s.Length - 8) == "lanvilix")
            {
                fbx = (GameObject) Instantiate(www.assetBundle.mainAsset, GOLoad.transform.position,
                    GOLoad.transform.rotation);
                fbx.transform.parent = GOLoad.transform;
                fbx.transform.localScale = Vector3.one;
                fbx.SetActiveRecursively(false);
            }
            else if (s.Substring(s.Length - 8) == "octagons")
            {
                fbx = (GameObject) Instantiate(www.assetBundle.mainAsset, GOLoad.transform.position,
                    GOLoad.transform.rotation);
                // An "octagons" model goes under the first child of the object named after the
                // file, e.g. ".../abc.octagons" goes under the first child of "abc".
                fbx.transform.parent = GameObject.Find(s.Substring(s.LastIndexOf("/") + 1)
                        .Replace(".octagons", string.Empty))
                    .transform.GetChild(0);
                fbx.transform.localScale = Vector3.one;
                fbx.transform.parent.gameObject.SetActiveRecursively(false);
            }
        }
        else
            print(www.error);
    }

    private void SaveBytesAsFile(string fPath, byte[] arr)
    {
        // Logs the target path and byte count before writing.
        print("Saving =  " + fPath + "  ::  " + arr.Length);
        System.IO.File.WriteAllBytes(fPath, arr);
    }
}
