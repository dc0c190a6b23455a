/*
 * Slides a category-button bar into place and manages which of its nine text labels shows the
 * highlight material. Update runs every frame: while either library view is open it shows the bar
 * and eases it toward local y 0.04, otherwise it hides the bar and parks it at world y 3.2.
 * SetTMats runs as a coroutine when a category is picked; it resets the other eight labels to
 * tMats[0] and, after a short delay, gives the chosen label the passed material. The static rst
 * flag is shared by every instance and controls when the labels are reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BG_Btn : MonoBehaviour {
	
	public	Material[] 			tMats; 
	public TextMesh[] 			tMesh;
	/// <summary>
	/// Static, so all BG_Btn instances share one value; SetTMats raises it, Update raises it once
	/// the parent takes tMats[1], and the moving-bar reset clears it.
	/// </summary>
	[System.NonSerialized]public static bool rst;
	
	public 	virtual void 			Update () {
		// Hidden by default each frame and shown again only while a library flag is on.
		this.renderer.enabled = false;		
		if ( PUB_LIB.onPubLibs == true || PUB_CAT_LIB.onPubCatLibs == true ) {
			this.renderer.enabled = true;
			// True whenever y is not exactly 0.04. Lerp with t = deltaTime*7 closes a fixed share
			// of the gap each frame: at 60 fps t is about 0.117, so from y 3.2 the next frame
			// lands near 0.04 + 3.16*0.883 ≈ 2.83.
			if ( this.transform.localPosition.y > 0.04f || this.transform.localPosition.y < 0.04f) {
				float ly = Mathf.Lerp( this.transform.localPosition.y, 0.04f, Time.deltaTime * 7 );
				Vector3 pos = transform.localPosition;
				pos.y = ly;
				this.transform.localPosition = pos;
				
				// While the bar is still moving, a raised rst resets all nine labels to tMats[0]
				// and is cleared here.
				if ( rst == true ) {
					rst = false;
					ResAllTMats( tMesh[0].renderer,
						 		 tMesh[1].renderer,
						 		 tMesh[2].renderer,
						 		 tMesh[3].renderer,
						 		 tMesh[4].renderer,
						 		 tMesh[5].renderer,
						 		 tMesh[6].renderer,
						 		 tMesh[7].renderer,
						 		 tMesh[8].renderer,
						 		 tMats[0] );
				}
			}
			// Once the bar is within ±0.5 of its parent's origin on y, the parent takes tMats[1]
			// and rst is raised, so the reset above runs again on the next frame in which the bar
			// is still moving.
			if ( rst == false ) {
				if ( this.transform.localPosition.y < 0.5f ) {
					if ( this.transform.localPosition.y > -0.5f ) {
						this.transform.parent.renderer.material = tMats[1];
						rst = true;
					}
				}
			}
		}
		else {
			// Uses world y, not local, so while hidden the bar sits at a fixed height whatever its
			// parent's position.
			Vector3 posis = this.transform.position;
			posis.y =  3.2f;
			this.transform.position = posis;
			// This branch leaves rst raised, so the labels are reset again on every frame until
			// something clears it.
			if (rst == true)		ResAllTMats( tMesh[0].renderer,
						 		 tMesh[1].renderer,
						 		 tMesh[2].renderer,
						 		 tMesh[3].renderer,
						 		 tMesh[4].renderer,
						 		 tMesh[5].renderer,
						 		 tMesh[6].renderer,
						 		 tMesh[7].renderer,
						 		 tMesh[8].renderer,
						 		 tMats[0] );
		}
			
	}
	
	/// <summary>
	/// Gives the same material to nine renderers. tMesh needs at least nine entries and tMats at
	/// least two, or Update throws.
	/// </summary>
	public	virtual void 			ResAllTMats ( Renderer r1, Renderer r2, Renderer r3, Renderer r4, Renderer r5,
						 				   Renderer r6, Renderer r7, Renderer r8, Renderer r9, 
						 				   Material m ) {
		r1.material = m;
		r2.material = m;
		r3.material = m;
		r4.material = m;
		r5.material = m;
		r6.material = m;
		r7.material = m;
		r8.material = m;
		r9.material = m;
	}
	
	/// <summary>
	/// Eight-renderer variant that SetTMats uses to reset every label except the selected one.
	/// </summary>
	public	virtual void 			ResTMats ( Renderer r1, Renderer r2, Renderer r3, Renderer r4, Renderer r5,
						 				   Renderer r6, Renderer r7, Renderer r8, Material m ) {
		r1.material = m;
		r2.material = m;
		r3.material = m;
		r4.material = m;
		r5.material = m;
		r6.material = m;
		r7.material = m;
		r8.material = m;
	}
	
	/// <summary>
	/// Maps the category to a label index in branch order, from all at 0 to misc at 8. For cars, it
	/// resets labels 0, 1 and 3–8 to tMats[0], waits 0.215 s, then gives tMesh[2] the material m. A
	/// category that matches no branch only raises rst.
	/// </summary>
	public 	virtual IEnumerator 	SetTMats ( Material m ) {
		rst = true;
			tCAll select = PUB_CAT_LIB.categories;
			if ( select == tCAll.all ) {
				ResTMats( tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				// Every branch pauses for the same 0.215 s between resetting the other labels and
				// highlighting the chosen one.
				yield return new WaitForSeconds(0.215f);
				tMesh[0].renderer.material = m;
			}
			else if( select == tCAll.animals ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[1].renderer.material = m;
			}
			else if( select == tCAll.cars ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[2].renderer.material = m;
			}
			else if(  select == tCAll.cartoons ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[3].renderer.material = m;
			}
			else if( select == tCAll.educations ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[4].renderer.material = m;
			}
			else if( select == tCAll.engineerings ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[5].renderer.material = m;
			}
			else if( select == tCAll.greetingCards ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[7].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[6].renderer.material = m;
			}
			else if( select == tCAll.landmarks ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[8].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[7].renderer.material = m;
			}
			else if( select == tCAll.misc ) {
				ResTMats( tMesh[0].renderer,
						 tMesh[1].renderer,
						 tMesh[2].renderer,
						 tMesh[3].renderer,
						 tMesh[4].renderer,
						 tMesh[5].renderer,
						 tMesh[6].renderer,
						 tMesh[7].renderer,
						 tMats[0] );
				yield return new WaitForSeconds(0.215f);
				tMesh[8].renderer.material = m;
			}
	}
	
 	public	virtual void 			Main () {
		
	}
}
