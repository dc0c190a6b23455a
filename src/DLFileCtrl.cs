using UnityEngine;

[System.Serializable]
public class DLFileCtrl : MonoBehaviour {
public mainMenu mMenu;
public Texture2D tCancel;
public TextMesh mainStats;
public Transform FGBar;
private Rect nRect;
[System.NonSerialized]
public static string sFName;
[System.NonSerialized]
public static Transform tParDL;
[System.NonSerialized]
public static Transform tDL;

	// Use this for initialization
	public void  Start () {
nRect = new Rect((Screen.width - Screen.height*0.09f)/2 + Screen.height*0.145f , Screen.height*0.595f , Screen.height*0.09f , Screen.height*0.09f) ;	
	}
	
	// Update is called once per frame
	public void  Update () {
	if (DLFile.count == true){ 
		int percent = (int)(mainMenu.www.progress * 100) ;
		FGBar.localScale = new Vector3(mainMenu.www.progress, 1f, 1f);
		// Keeps the bar left-aligned: at progress 0.4 the scale is 0.4 and the centre is at -0.3.
		FGBar.localPosition = new Vector3((-1+mainMenu.www.progress)/2, 0f, 0.01f);//di depan background
		mainStats.text = percent.ToString("F0")+" %";		
	}
	//kalo ga dikasih ini, dia downloading file berapa pun di kategori manapun akan muncul semua, 
	//dan kalo lagi kategori lain tapi download di kategori lain lagi, juga akan muncul sembarangan tempat (intervene langsung)
	//sedangkan dengan ini kan isDone hanya nunggu proses download satu !
	if(mainMenu.www.isDone){

		// Runs only once per download: the object is deactivated right after, which stops this
		// check from repeating.
		if (FGBar.localScale.x == 1 && gameObject.active == true){
		PlayerPrefs.SetString(sFName,"downloaded");
		sFName = "";
		gameObject.SetActiveRecursively(false);
		DLFile.count = false;
		System.GC.Collect();		
		if (tParDL){
		tDL.parent = tParDL;		
		}else{
		Destroy(tDL.gameObject);		
		}
		}		
	}
	}
    public void OnGUI() {  
		if (mMenu.cam.enabled == true && DLFile.count == true && gameObject.active == true){
		if(GUI.Button(nRect,tCancel,GUIStyle.none)){
		DLCancel();
		}
		}
    }   
	
	public void  DLCancel (){
		if (DLFile.count == true) {
		// The thumbnail goes back to its saved parent before the request is disposed and cleared.
		tDL.parent = tParDL;
		mainMenu.www.Dispose();
		mainMenu.loading = false;
		gameObject.SetActiveRecursively(false);
		DLFile.count = false;
		System.GC.Collect();	
		// The request is cleared after Dispose, so nothing else reads the disposed request.
		mainMenu.www = null;
		sFName = "";
		}
	}
}
