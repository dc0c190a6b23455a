/*
 * Cycles a Renderer's main texture through the imgs array with next and previous buttons drawn in
 * OnGUI. Start shows the first image and resets the shared index cT, which nTex and pTex then move
 * forward or back, wrapping at either end. The PlayerPrefs key "curDev" picks which rect set
 * places the buttons: the L rects for "L", the P rects for "P".
 */
using UnityEngine;

[System.Serializable]
public enum efxSS {
	none,
	fade
}

[System.Serializable]
public class sshowController : MonoBehaviour {
	
	public efxSS efx;
	public Texture2D nBtn;
	public Rect nRecL;
	public Rect nRecP;
	public Texture2D pBtn;
	public Rect pRecL;
	public Rect pRecP;
	public Renderer target;
	public Texture2D[] imgs;
	
	/// <summary>
	/// Index into imgs of the texture now shown; stays within 0..imgs.Length-1 while imgs is
	/// non-empty.
	/// </summary>
	private int cT;
	
	public void Start () {
	    // IF IMGS IS NOT EMPTY
	    if (imgs.Length > 0)
	        target.renderer.material.mainTexture = imgs[0];
	    
	    cT = 0;
	}
	
	/// <summary>
	/// Moves forward one image and wraps from the last back to 0; with 3 images, cT goes 2 to 0.
	/// With an empty array, cT &lt; -1 fails and the else branch needs Length &gt; 0, so nothing
	/// changes.
	/// </summary>
	private void nTex() {
	    if (cT < imgs.Length-1) { //IF CURRENT TEXTURE INDEX IS NOT THE LAST INDEX
	        // IF TEXTURE CHANGE EFFECT
	        if (efx == efxSS.none) {                    
	            cT++;
	            target.material.mainTexture = imgs[cT];
	        }
	        else if (efx == efxSS.fade) {
	            
	        }
	    }
	    else { //IF ITS THE LAST INDEX
	        if (efx == efxSS.none && imgs.Length > 0) {                    
	            cT = 0;
	            target.material.mainTexture = imgs[cT];
	        }
	        else if (efx == efxSS.fade) {
	            
	        }
	    }
	}
	
	private void pTex() {
	    // Stepping back from index 0 wraps to the last image; with no images nothing changes.
	    if (cT > 0) { //IF CURRENT TEXTURE INDEX IS NOT THE FIRST INDEX
	        // IF TEXTURE CHANGE EFFECT
	        if (efx == efxSS.none) {                    
	            cT--;
	            target.material.mainTexture = imgs[cT];
	        }
	        else if (efx == efxSS.fade) {
	            
	        }
	    }
	    else { //IF ITS THE FIRST INDEX
	        if (efx == efxSS.none && imgs.Length > 0) {                    
	            cT = imgs.Length-1;
	            target.material.mainTexture = imgs[cT];
	        }
	        else if (efx == efxSS.fade) {
	            
	        }
	    }
	}
	
	public void Update () {
	    
	}
	
	public void OnGUI () {
	    if (nBtn != null && pBtn != null) {
	        // Rect values are in tenths of screen height. With Screen.height 800 and width 1, the
	        // button is 80 px wide; with y 2, top is (800-160)/2 = 320. In L mode x is added to
	        // Screen.width, so x of -1 puts the button 80 px left of the right edge; in P mode x
	        // is tenths of Screen.width.
	        if (PlayerPrefs.GetString("curDev") == "L" && GUI.Button(new Rect(Screen.width+(Screen.height*(nRecL.x/10)), (Screen.height-(Screen.height*(nRecL.y/10)))/2, Screen.height*(nRecL.width/10), Screen.height*(nRecL.height/10)), nBtn, GUIStyle.none)) {
	            nTex();
	        }
	        else  if (PlayerPrefs.GetString("curDev") == "P" && GUI.Button(new Rect(Screen.width*(nRecP.x/10), (Screen.height-(Screen.height*(nRecP.y/10)))/2, Screen.height*(nRecP.width/10), Screen.height*(nRecP.height/10)), nBtn, GUIStyle.none)) {
	            nTex();
	        }
	        
	        // Checked separately from the next button so both buttons are drawn on every OnGUI
	        // call. If curDev is neither "L" nor "P", no button is drawn.
	        if (PlayerPrefs.GetString("curDev") == "L" && GUI.Button(new Rect(Screen.width+(Screen.height*(pRecL.x/10)), (Screen.height-(Screen.height*(pRecL.y/10)))/2, Screen.height*(pRecL.width/10), Screen.height*(pRecL.height/10)), pBtn, GUIStyle.none)) {
	            pTex();
	        }
	        else if (PlayerPrefs.GetString("curDev") == "P" && GUI.Button(new Rect(Screen.width*(pRecP.x/10), (Screen.height-(Screen.height*(pRecP.y/10)))/2, Screen.height*(pRecP.width/10), Screen.height*(pRecP.height/10)), pBtn, GUIStyle.none)) {
	            pTex();
	        }    
	    }
	    else {
	        // Used when either button texture is unassigned: the same rects show text-labelled
	        // default buttons instead.
	        if (PlayerPrefs.GetString("curDev") == "L" && GUI.Button(new Rect(Screen.width+(Screen.height*(nRecL.x/10)), (Screen.height-(Screen.height*(nRecL.y/10)))/2, Screen.height*(nRecL.width/10), Screen.height*(nRecL.height/10)), "next")) {
	            nTex();
	        }
	        else  if (PlayerPrefs.GetString("curDev") == "P" && GUI.Button(new Rect(Screen.width*(nRecP.x/10), (Screen.height-(Screen.height*(nRecP.y/10)))/2, Screen.height*(nRecP.width/10), Screen.height*(nRecP.height/10)), "next")) {
	            nTex();
	        }
	        
	        if (PlayerPrefs.GetString("curDev") == "L" && GUI.Button(new Rect(Screen.width+(Screen.height*(pRecL.x/10)), (Screen.height-(Screen.height*(pRecL.y/10)))/2, Screen.height*(pRecL.width/10), Screen.height*(pRecL.height/10)), "prev")) {
	            pTex();
	        }
	        else if (PlayerPrefs.GetString("curDev") == "P" && GUI.Button(new Rect(Screen.width*(pRecP.x/10), (Screen.height-(Screen.height*(pRecP.y/10)))/2, Screen.height*(pRecP.width/10), Screen.height*(pRecP.height/10)), "prev")) {
	            pTex();
	        }
	    }
	}
}
