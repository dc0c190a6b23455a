/*
 * Plays the santa animation, the text animation and the music together while the object is active.
 * Once the santa animation and the music have both stopped, it stops all three and clears nyala,
 * so the next Update starts them again.
 */
using UnityEngine;

[System.Serializable]
public class xmas : MonoBehaviour {

	public ParticleAnimator sFlakes;
	public Animation santa, textXM;
	public AudioSource bgm;
	private bool nyala;
	
	public	virtual void 	Start () {
		nyala = false;
		textXM.transform.GetChild(0).renderer.enabled = false;
	}
	
	public	virtual void 	Update () {
		if ( nyala == false && this.gameObject.active ) { 
			animate();
			nyala = true;
		}
		
		if ( !santa.isPlaying && !bgm.isPlaying ) {
			santa.Stop();
			textXM.Stop();
			bgm.Stop();
			nyala = false;
		}
	}
	
	public	virtual void 	animate () {
		santa.Play();
		textXM.Play();
		bgm.Play();
	}
	
	public	virtual void 	Main () {
		
	}
	
}
