/*
 * Scrolls the material's main texture diagonally, with y at a tenth of x, and wraps the offset to
 * zero once x reaches 50.
 */
using UnityEngine;

[System.Serializable]
public class aer : MonoBehaviour {
	 
	public float 	speedAer = 0.2f;
	 private float 	offset;
	 
	public	virtual void 	Update () {
		offset += Time.deltaTime * speedAer;
		Vector2 finOffset = new Vector2( offset, offset/10 ); 
		if ( finOffset.x < 50 ) 	renderer.material.SetTextureOffset( "_MainTex", finOffset );
		else 								offset = 0;
	}
	
	public	virtual void 	Main () {
		
	}
}
