/*
 * Turns touch and GUI input into changes on textured scene objects. rotMultiTexture and rotTexture
 * scroll a material's main texture offset while a finger drags the object, and keep a smoothed
 * speed that becomes a coasting fling after release and then decays. sideBar and sideBarBackUp
 * place a panel at camera-relative points picked from the "curDev" PlayerPrefs string or the
 * device model, and the backup version lets the user drag it between two x stops. thumbnails loads
 * each item's image from a local cache or a URL, saving downloads back to the cache, and a static
 * DLing flag makes instances take turns. trigThumbs switches child objects on and off as colliders
 * pass through its trigger.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Timers;

/// <summary>
/// Lets the user drag to scroll a texture and pick which texture is shown from a column of
/// on-screen buttons.
/// </summary>
[Serializable]
public class rotMultiTexture:MonoBehaviour{
    /// <summary>
    /// Converts speed into texture-offset units per frame; a touch delta of 100 px in x gives
    /// speed.x 2, so the offset moves by 0.02 each frame.
    /// </summary>
    public float rotationSpeed=0.01f;
    /// <summary>
    /// Multiplied by deltaTime to get the decay factor; at 0.01 and 60 fps, t is about 0.00017, so
    /// the coast fades very slowly.
    /// </summary>
    public float lerpSpeed=0.01f;
    /// <summary>
    /// OnGUI reads bTex[i] for every index of tex, so bTex needs at least as many entries as tex.
    /// </summary>
    public Texture2D[] tex;
    public Texture2D[] bTex;
    
    /// <summary>
    /// speed is the value applied each frame; avgSpeed is its smoothed version while dragging and
    /// becomes the release speed.
    /// </summary>
    private Vector2 speed;
    private Vector2 avgSpeed;
    private bool dragging=false;
    private float targetSpeedX;
    void Start(){
        // Shows the first texture, so tex must not be empty.
        renderer.material.mainTexture=tex[0];
    }
    
    void OnMouseDown(){
        // Touching the object clears the shared "reset" key, which rotTexture checks before
        // re-applying its default framing.
        if(PlayerPrefs.HasKey("reset")){PlayerPrefs.DeleteKey("reset");}
        dragging=true;
        // Zeroing both speeds stops any coasting left over from the previous fling.
        speed=new Vector2(0,0);
        avgSpeed=new Vector2(0,0);
    }
    void OnGUI(){
        for(int i=0;i<tex.Length;i++){ 
            // Square buttons 0.26 screen heights wide, at 82.5% of the screen width, stacked
            // upward 0.195 heights apart; at height 1000, button 0 sits at y 775 and button 1 at y
            // 580.
            if(GUI.Button(new Rect(Screen.width*0.825f,(Screen.height*0.775f)-Screen.height*0.26f*(i*0.75f),Screen.height*0.26f,Screen.height*0.26f),bTex[i],GUIStyle.none)){
                renderer.material.mainTexture=tex[i];}
        }
    }
    
    void Update (){    
        // Input only counts while the drag began on this object's collider; the x and y deltas are
        // scaled differently, by 1/50 and 1/60.
        if(Input.touchCount>0 && Input.GetTouch(0).tapCount>=1 && dragging){
            speed.x=Input.GetTouch(0).deltaPosition.x/50;     
            speed.y=Input.GetTouch(0).deltaPosition.y/60;   
            // A lerp factor of deltaTime*5 moves avgSpeed about 8% toward the raw speed per frame
            // at 60 fps, which filters out a jerky final touch delta.
            avgSpeed.x=Mathf.Lerp(avgSpeed.x,speed.x,Time.deltaTime*5);
            avgSpeed.y=Mathf.Lerp(avgSpeed.y,speed.y,Time.deltaTime*5);
        }else{
            // On the first frame without a qualifying touch, the smoothed speed replaces the raw
            // one, so the object flings at the averaged rate.
            if(dragging){
                speed.x=avgSpeed.x;
                speed.y=avgSpeed.y;
                
                dragging=false;
            }
            
            float t=Time.deltaTime*lerpSpeed;
            speed.x=Mathf.Lerp(speed.x,0,t);
            speed.y=Mathf.Lerp(speed.y,0,t);
        }
        
        // The x offset accumulates without bounds, while y is clamped to [-0.2, 0.35], which
        // limits vertical scrolling.
        renderer.material.SetTextureOffset("_MainTex",new Vector2(renderer.material.mainTextureOffset.x+(-speed.x*rotationSpeed),Mathf.Clamp(renderer.material.mainTextureOffset.y+(-speed.y*rotationSpeed),-0.2f,0.35f)));
    }
}

/// <summary>
/// Same drag-and-coast scrolling as rotMultiTexture with one texture. It skips all work while the
/// renderer is hidden.
/// </summary>
[Serializable]
public class rotTexture:MonoBehaviour{
    public float rotationSpeed=0.01f;
    public float lerpSpeed=0.01f;
    public Texture2D tex;
    
    private Vector2 speed;
    private Vector2 avgSpeed;
    private bool dragging=false;
    private float targetSpeedX;
    void Start(){
        renderer.material.mainTexture=tex;
        // Only the object named tbook_003 gets a 1.12 horizontal scale and a 0.75 starting offset.
        if(this.name=="tbook_003"){
            renderer.material.mainTextureScale=new Vector2(1.12f,1f);
            renderer.material.mainTextureOffset=new Vector2(0.75f,0);
        }
    }
    
    void OnMouseDown(){
        if(PlayerPrefs.HasKey("reset")){PlayerPrefs.DeleteKey("reset");}
        dragging=true;
        speed=new Vector2(0,0);
        avgSpeed=new Vector2(0,0);
    }
    
    void Update (){   
        if(renderer.enabled){ 
            // While the "reset" key exists, tbook_003's framing is rewritten every frame until a
            // touch on any of these objects deletes the key.
            if(PlayerPrefs.HasKey("reset") && this.name=="tbook_003"){
                renderer.material.mainTextureScale=new Vector2(1.12f,1f);
                renderer.material.mainTextureOffset=new Vector2(0.75f,0);
            }
            if(Input.touchCount>0 && Input.GetTouch(0).tapCount>=1 && dragging){
                speed.x=Input.GetTouch(0).deltaPosition.x/50;     
                speed.y=Input.GetTouch(0).deltaPosition.y/60;   
                avgSpeed.x=Mathf.Lerp(avgSpeed.x,speed.x,Time.deltaTime*5);
                avgSpeed.y=Mathf.Lerp(avgSpeed.y,speed.y,Time.deltaTime*5);
            }else{
                if(dragging){
                    speed.x=avgSpeed.x;
                    speed.y=avgSpeed.y;
                
                    dragging=false;
                }
            
                float t=Time.deltaTime*lerpSpeed;
                speed.x=Mathf.Lerp(speed.x,0,t);
                speed.y=Mathf.Lerp(speed.y,0,t);
            }
            
            renderer.material.SetTextureOffset("_MainTex",new Vector2(renderer.material.mainTextureOffset.x+(-speed.x*rotationSpeed),Mathf.Clamp(renderer.material.mainTextureOffset.y+(-speed.y*rotationSpeed),-0.2f,0.35f)));
        }
    }
}

/// <summary>
/// Places this panel once at a screen point converted to world space at depth 4.65, and applies
/// background textures.
/// </summary>
[Serializable]
public class sideBar:MonoBehaviour{
    public Camera cam;
    public Transform bgHeader;
    public Renderer bContai;
    public Texture2D[] bgTex;
    
    private Vector3 posAkhir;
    void Start(){
        // For "L" the point is (h/6, h/2.8); at h=768 that is (128, 274.3). If curDev is neither
        // "L" nor "P", posAkhir stays zero and the panel goes to the world origin.
        if(PlayerPrefs.GetString("curDev")=="L")
            posAkhir=cam.ScreenToWorldPoint(new Vector3((Screen.height/6f),(Screen.height/2.8f),4.65f));
        else if(PlayerPrefs.GetString("curDev")=="P"){
            posAkhir=cam.ScreenToWorldPoint(new Vector3(0,(Screen.height/3.3f),4.65f));
            if(bgTex.Length>2)
                bContai.material.mainTexture=bgTex[2];
        }
        transform.position=posAkhir;
        
        // Indexes 0 and 1 are read unconditionally, so bgTex needs at least two entries; null
        // entries are skipped by Unity's object truth test.
        if(bgTex[0])renderer.material.mainTexture=bgTex[0];
        if(bgTex[1])bgHeader.renderer.material.mainTexture=bgTex[1];
    }
}

/// <summary>
/// On an iPhone or iPod Touch only, a panel slides between a hidden x (posAwal) and a shown x
/// (posAkhir), dragged by its slider handle.
/// </summary>
[Serializable]
public class sideBarBackUp:MonoBehaviour{
    public Camera cam;
    public Renderer slider;
    public Texture2D texR;
    public Texture2D texL;
    public Texture2D[] bgTex;
    
    private Vector3 posAwal;
    private Vector3 posAkhir;
    
    public RaycastHit hit;
    private bool maju;
    private bool drag;
    
    void Start(){
        if(SystemInfo.deviceModel.ToString()=="iPhone" || SystemInfo.deviceModel.ToString()=="iPod Touch"){
            renderer.material.mainTexture=bgTex[1];
            // The stops lie at -h/10.25 and h/9.5 pixels; at h=640 that is about -62.4 and 67.4.
            posAwal=cam.ScreenToWorldPoint(new Vector3(-Screen.height/10.25f,(Screen.height/2f),4.65f));
            posAkhir=cam.ScreenToWorldPoint(new Vector3(Screen.height/9.5f,(Screen.height/2f),4.65f));
            transform.position=posAwal;
            slider.material.mainTexture=this.texR;
        }else
            renderer.material.mainTexture=bgTex[0];
    }
    void Update(){
        if(SystemInfo.deviceModel.ToString()=="iPhone" || SystemInfo.deviceModel.ToString()=="iPod Touch"){
            // Releasing after a drag re-enables SwipeControl and sets maju, so the panel settles
            // to one of the two stops.
            if(Input.GetMouseButtonUp(0)&&drag){SwipeControl.controlEnabled=true;drag=false;maju=true;}
            // Only a press hitting the slider collider within 100 units starts a drag. It also
            // turns off swiping and makes the handle half transparent.
            if(Input.GetMouseButtonDown(0) && slider.collider.Raycast(cam.ScreenPointToRay(Input.mousePosition),out hit,100)){
                SwipeControl.controlEnabled=false;
                maju=false;
                drag=true;
                Color warna=slider.material.color;warna.a=0.5f;slider.material.color=warna;
            }
            // Eases toward the touch x minus one world unit while the panel is between posAwal and
            // posAkhir+1.
            if(drag && !(transform.position.x>(posAkhir.x)+1f) && !(transform.position.x<(posAwal.x))){
                Vector3 pos=transform.position;
                pos.x=Mathf.Lerp(transform.position.x,cam.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x,0,0)).x-1,Time.deltaTime*4f);
                transform.position=pos;
            }
            // The threshold is (posAwal.x+posAkhir.x+1.25)/2; with stops at -1 and 1 it is 0.625.
            // Right of it the panel eases to posAkhir and shows texL; left of it, to posAwal with
            // texR.
            if(maju && !(transform.position.x>=(posAkhir.x)) && !(transform.position.x<=(posAwal.x+posAkhir.x+1.25f)/2)){
                Vector3 pos=transform.position;
                pos.x=Mathf.Lerp(transform.position.x,posAkhir.x,Time.deltaTime*3f);
                transform.position=pos;
                slider.material.mainTexture=this.texL;
            }else if(maju && !(transform.position.x<=(posAwal.x)) && !(transform.position.x>=(posAwal.x+posAkhir.x+1.25f)/2)){
                Vector3 pos=transform.position;
                pos.x=Mathf.Lerp(transform.position.x,posAwal.x,Time.deltaTime*3f);
                transform.position=pos;
                slider.material.mainTexture=this.texR;
            }
            // Snaps any overshoot back onto the nearer stop and sets the matching arrow texture.
            if(!(transform.position.x<=posAkhir.x)){
                Vector3 pos=transform.position;
                pos.x=posAkhir.x;
                transform.position=pos;
                slider.material.mainTexture=this.texL;
            }else if(!(transform.position.x>=posAwal.x)){
                Vector3 pos=transform.position;
                pos.x=posAwal.x;
                transform.position=pos;
                slider.material.mainTexture=this.texR;
            }
            // When not dragging, the handle's alpha eases toward 0.1 and stops once it reaches
            // 0.1.
            if(!drag && !(slider.material.color.a<=0.1f)){
                Color warna=slider.material.color;
                warna.a=Mathf.Lerp(slider.material.color.a,0.1f,Time.deltaTime*0.75f);
                slider.material.color=warna;
            }
        }
    }
    
}

/// <summary>
/// Calls BE.tambahanBScan unless _ARefresh.dariRefresh is set, then destroys its own GameObject
/// after two seconds.
/// </summary>
[Serializable]
public class startup:MonoBehaviour{
    public bExclusiveAR BE;
    
    IEnumerator Start(){if(!_ARefresh.dariRefresh){BE.tambahanBScan();}
	yield return new WaitForSeconds(2);
    Destroy(gameObject);}
}

/// <summary>
/// Assigns selTex once on start, then disables itself.
/// </summary>
[Serializable]
public class texture:MonoBehaviour{
    public Texture2D selTex;
    void Start(){
        renderer.material.mainTexture=selTex;
        enabled=false;
    }
}

/// <summary>
/// Shows the thumbnail for the item named in fName. The name's line breaks and spaces become
/// underscores; "My\nBook" maps to My_Book. The file is read from persistentDataPath/Thumbs as
/// .octatex if present, otherwise downloaded as .png from mMenu.lkThumbs and cached.
/// </summary>
[Serializable]
public class thumbnails:MonoBehaviour
{
    public TextMesh fName;
    public SwipeSwipe sSwipe;
    public mainMenu mMenu;
    public Texture2D tDef;
    public Texture2D thumbs;
    private bool stream;
    public WWW www;
    private string tempPath;
    /// <summary>
    /// Static, so it is shared by every instance; Update starts a load only while it is false, so
    /// at most one instance begins loading at a time.
    /// </summary>
    [NonSerialized]
    public static bool DLing;
    /// <summary>
    /// Marks this instance as finished, whether loaded, failed or skipped, so Update stops
    /// restarting RendStart.
    /// </summary>
    private bool DLed;
    IEnumerator RendStart (){
        if(!System.IO.Directory.Exists(Application.persistentDataPath+"/Thumbs"))
		    System.IO.Directory.CreateDirectory(Application.persistentDataPath+"/Thumbs");
		// The renderer stays hidden until a texture arrives; the check below and Update both rely
		// on it being disabled.
		renderer.enabled=false;
        DLed=false;
        
        if(!renderer.enabled && !DLing && !stream){
            
            DLing=true;
            // stream is set here and never cleared, so the loading branch runs at most once per
            // instance.
            stream=true;
            
            tempPath=Application.persistentDataPath+"/Thumbs/";
            // Downloads only when no cached file exists and Login.offlineMode is false.
            if(!File.Exists(tempPath+fName.text.Replace("\n"," ").Replace(" ","_")+".octatex") && !Login.offlineMode){
                DLing=true;
                string temp=(mMenu.lkThumbs+fName.text.Replace("\n"," ").Replace(" ","_")+".png");
                www=new WWW(temp);
                yield return www;renderTex();
            }else if(File.Exists(tempPath+fName.text.Replace("\n"," ").Replace(" ","_")+".octatex")){
                string temp="file://"+tempPath+fName.text.Replace("\n"," ").Replace(" ","_")+".octatex";
                www=new WWW(temp);
                yield return www;
                renderer.enabled=true;
                thumbs=www.texture;renderer.material.mainTexture=thumbs;
                DLed=true;
                DLing=false;
				enabled=false;
            }else{
				DLed=true;
                DLing=false;
				enabled=false;renderer.enabled=false;
			}
        }
    }
    /// <summary>
    /// Frees the texture and this renderer's material instance, and clears the shared flag so
    /// another thumbnail can start.
    /// </summary>
    void OnDestroy(){
		DestroyImmediate(thumbs);
		DestroyImmediate(renderer.material);
        DLed=false;DLing=false;    
	}
    void Update(){if(!DLing && !DLed && !renderer.enabled)StartCoroutine(RendStart());}
    void renderTex(){
        // A complete download is shown and saved. A partial one is logged and marked done, leaving
        // the renderer hidden.
        if(www.error==null){
            if(www.progress>=1){
                renderer.enabled=true;
                thumbs=www.texture;renderer.material.mainTexture=thumbs;
                StartCoroutine(SaveDownloaded());
            }else{
                Debug.Log(fName.text+", gagal tengah2 = "+www.progress);
                DLed=true;
                DLing=false;
            }
        }else{
            Debug.Log(www.error+", "+fName.text+",  = "+fName.text);
            renderer.enabled=false;
            DLed=true;
            DLing=false;
            enabled=false;
            
        }
    }
    /// <summary>
    /// Re-encodes the texture as PNG bytes and writes them under the .octatex name after yielding
    /// one frame. Only then is the instance marked done.
    /// </summary>
    IEnumerator SaveDownloaded (){
        byte[] bytes=thumbs.EncodeToPNG();yield return bytes;
        File.WriteAllBytes(tempPath+fName.text.Replace("\n"," ").Replace(" ","_")+".octatex",bytes);
        DLed=true;DLing=false;enabled=false;
    }
}

/// <summary>
/// Inside the trigger, activates the first child of colliders not tagged "DL" and enables their
/// DL_DEL_PLAY_ext. Each such collider needs at least one child.
/// </summary>
[Serializable]
public class trigThumbs : MonoBehaviour{
    void OnTriggerStay(Collider other){
        if(other.tag!="DL")
            if(!other.transform.GetChild(0).gameObject.active){
                other.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                ((DL_DEL_PLAY_ext)other.GetComponent(typeof(DL_DEL_PLAY_ext))).enabled=true;
            }
    }
    void OnTriggerExit(Collider other){
        // Any exit releases the shared thumbnails.DLing flag, letting another thumbnail's Update
        // start loading.
        if(thumbnails.DLing)thumbnails.DLing=false;
        // The child is hidden again only while DLFile.count is false.
        if(other.tag!="DL" && !DLFile.count)
            if(other.transform.GetChild(0).gameObject.active)other.transform.GetChild(0).gameObject.SetActiveRecursively(false);
    }
}
