/*
 * Runs one of four inspector-chosen actions: set a texture on target renderers, open a URL, play a
 * clip on target Animations, or play a sound on target AudioSources. btnController draws a GUI
 * button for each btn entry, placed from recsL or recsP according to the "curDev" PlayerPrefs
 * string. objController runs its single action when a press and release both land on its collider.
 */
using UnityEngine;
using System;

/// <summary>
/// One inspector entry: the action, its button image, landscape and portrait rects, and the payload
/// for each action.
/// </summary>
[Serializable]
public class btn{
    public funct fungsi;
    public Texture2D TextureBtn;
    /// <summary>
    /// Rect values are in tenths; OnGUI turns them into pixels, mostly as fractions of screen
    /// height.
    /// </summary>
    public Rect recsL;
    public Rect recsP;
    public string URL;
    public Texture2D cTexture;
    public AnimationClip anim;
    public AudioClip audi;    
}

[Serializable]
public class btnController:MonoBehaviour{
    public Renderer[] targetsTex;
    public Animation[] targetsAni;
    public AudioSource[] targetsAud;
    public bool setTextureAwal;
    public btn[] buttons;
    /// <summary>
    /// Pushes buttons[0].cTexture onto every target renderer, so at least one button must exist
    /// when the flag is set.
    /// </summary>
    void Start(){
        if(setTextureAwal){
            for(int i=0;i<targetsTex.Length;++i)
                targetsTex[i].material.mainTexture=buttons[0].cTexture;
        }
    }
    private void setTex(btn b,int jml, Texture2D t){
        // A null texture or an empty target list leaves the renderers unchanged.
        if(jml>0 && t!=null){    
            for(int i=0;i<jml;i++)
                targetsTex[i].material.mainTexture=t;
        }
    }
    private void opeLink(string u){
        if(!u.Contains("http://") && !u.Contains("https://"))
            Application.OpenURL("http://"+u);
        else
            Application.OpenURL(u);
    }
    private void playAnim(btn b,int jml,AnimationClip a){
        if(jml>0 && a!=null){
            for(int i=0;i<jml;i++){
                // Replaces the clip on each target's Animation and plays it at once.
                targetsAni[i].animation.clip=a;
                targetsAni[i].animation.Play();  
            }
        }
    }
    private void playAudio(btn b, int jml, AudioClip a){
        if(jml>0 && a!=null){
            for(int i=0;i<jml;i++){
                targetsAud[i].audio.clip=a;
                targetsAud[i].audio.Play();  
            }
        }
    }
    private void cekGToBL(btn b){
        // Enum values other than these four do nothing.
        switch(b.fungsi){
            case funct.Ganti_Texture:setTex(b,targetsTex.Length,b.cTexture);break;
            case funct.Buka_Link:opeLink(b.URL);break;
            case funct.Mainkan_Animasi:playAnim(b,targetsAni.Length,b.anim);break;
            case funct.Mainkan_Suara:playAudio(b,targetsAud.Length,b.audi);break;
        }
    }
    void OnGUI(){
       for(int i=0;i<buttons.Length;i++){
            if(buttons[i].TextureBtn!=null){
                // In landscape, x = Screen.width + h*x/10, so a negative recsL.x measures from the
                // right edge; w=1024, h=768, x=-2 gives 870.4. y = (h - h*y/10)/2, so y=2 gives
                // 307.2.
                if(PlayerPrefs.GetString("curDev")=="L"){
                    if(GUI.Button(
                        new Rect(
                                 Screen.width+Screen.height*(buttons[i].recsL.x/10),
                                 (Screen.height-(Screen.height*(buttons[i].recsL.y/10)))/2,
                                 Screen.height*(buttons[i].recsL.width/10),
                                 Screen.height*(buttons[i].recsL.height/10)), 
                        buttons[i].TextureBtn,
                        GUIStyle.none)){cekGToBL(buttons[i]);
                    }
                }else if(PlayerPrefs.GetString("curDev")=="P"){
                    // In portrait, x is a fraction of screen width; y and the size use the same
                    // height-based formula.
                    if(GUI.Button(
                        new Rect(
                                 Screen.width*(buttons[i].recsP.x/10),
                                 (Screen.height-Screen.height*(buttons[i].recsP.y/10))/2,
                                 Screen.height*(buttons[i].recsP.width/10),
                                 Screen.height*(buttons[i].recsP.height/10)), 
                        buttons[i].TextureBtn,
                        GUIStyle.none)){cekGToBL(buttons[i]);
                    }
                }
            }else{
                // Entries without an image get a default-styled button labelled "test" at the same
                // position.
                if(PlayerPrefs.GetString("curDev")=="L"){
                    if(GUI.Button(
                        new Rect(
                                 Screen.width+Screen.height*(buttons[i].recsL.x/10),
                                 (Screen.height-(Screen.height*(buttons[i].recsL.y/10)))/2,
                                 Screen.height*(buttons[i].recsL.width/10),
                                 Screen.height*(buttons[i].recsL.height/10)), 
                        "test")){cekGToBL(buttons[i]);
                    }
                }else if(PlayerPrefs.GetString("curDev")=="P"){
                    if(GUI.Button(new Rect(
                                 Screen.width*(buttons[i].recsP.x/10),
                                 (Screen.height-Screen.height*(buttons[i].recsP.y/10))/2,
                                 Screen.height*(buttons[i].recsP.width/10),
                                 Screen.height*(buttons[i].recsP.height/10)), 
                        "test")){cekGToBL(buttons[i]);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Requires a BoxCollider so Unity delivers the mouse events that trigger the action.
/// </summary>
[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class objController:MonoBehaviour{
    public functObj fungsi;
    public Renderer[] targetsTex;
    public Animation[] targetsAni;
    public AudioSource[] targetsAud;
    public Rect recsL;
    public Rect recsP;
    public string URL;
    public Texture2D cTexture;
    public AnimationClip anim;
    public AudioClip audi;
    private bool pressed;
    private void setTex(int jml, Texture2D t){
        if(jml>0 && t!=null){    
            for(int i=0;i<jml;i++)
                targetsTex[i].material.mainTexture=t;
        }
    }
    private void opeLink(string u){
        if(!u.Contains("http://") && !u.Contains("https://"))
            Application.OpenURL("http://"+u);
        else
            Application.OpenURL(u);
    }
    private void playAnim(int jml,AnimationClip a){
        if(jml>0 && a!=null){
            for(int i=0;i<jml;i++){
                targetsAni[i].animation.clip=a;
                targetsAni[i].animation.Play();  
            }
        }
    }
    private void playAudio(int jml, AudioClip a){
        if(jml>0 && a!=null){
            for(int i=0;i<jml;i++){
                targetsAud[i].audio.clip=a;
                targetsAud[i].audio.Play();  
            }
        }
    }
    private void cekGToBL(){
        switch(fungsi){
            case functObj.Ganti_Texture:setTex(targetsTex.Length,cTexture);break;
            case functObj.Buka_Link:opeLink(URL);break;
            case functObj.Mainkan_Animasi:playAnim(targetsAni.Length,anim);break;
            case functObj.Mainkan_Suara:playAudio(targetsAud.Length,audi);break;
        }
    }
    void OnMouseDown(){pressed=true;}
    /// <summary>
    /// Leaving the collider while pressed cancels the press.
    /// </summary>
    void OnMouseExit(){pressed=false;}
    /// <summary>
    /// The action fires only when the release follows a press that stayed on the collider.
    /// </summary>
    void OnMouseUp(){
        if(pressed){
            pressed=false;
            cekGToBL();
        }
    }
}
