/*
 * Builds and opens the public library view from the login data. The view is a swipeable set of
 * group pages, each holding a grid of item prefabs. A click on this object calls callLib, which
 * first tears down any library view that is already open. It then sets the static flags so that
 * only onPubLibs is true, lays the items out by device orientation and hands the groups to
 * SwipeObjs. LateUpdate keeps this object's texture in step with those shared flags.
 */
using System;
using UnityEngine;

[Serializable]
public class PUB_LIB : MonoBehaviour
{
	public mainMenu mMenu;

	public Transform pref;

	public Transform mainLibs;

	public GameObject BGLibs;

	public SwipeSwipe sSwipe;

	public SwipeObjs swObj;

	public TextMesh sumAll;

	/// <summary>
	/// Index 0 is the idle texture and index 1 the texture used while any library view is open;
	/// both entries must exist.
	/// </summary>
	public Texture2D[] texULib;

	public GameObject[] BGS;

	public GameObject bgBtn;

	public TextMesh stats;

	/// <summary>
	/// gos[0] is shown when the public view opens, and gos[1] is hidden if the array has a second
	/// entry.
	/// </summary>
	public GameObject[] gos;

	public startup gStartup;

	/// <summary>
	/// A static flag shared with the other library views, which read it to decide which screen is
	/// active.
	/// </summary>
	[NonSerialized]
	public static bool onPubLibs;

	private Transform tGO;

	private TextMesh tFN;

	/// <summary>
	/// Set on mouse down and cleared on exit, so a release only counts when the press started here
	/// and the pointer never left.
	/// </summary>
	private bool pressed;

	[NonSerialized]
	public static bool animated;

	public Transform prntBGBtn;

	public GameObject prefabGroup;

	public UR_LIB uLIB;

	public virtual void Start()
	{
		this.renderer.material.mainTexture = this.texULib[0];
	}

	public virtual void LateUpdate()
	{
		// Switches to texture 1 when any library flag is set and back to texture 0 when none are.
		// A texture other than these two is left unchanged.
		if (this.renderer.material.mainTexture == this.texULib[0] && (PUB_LIB.onPubLibs || PUB_CAT_LIB.onPubCatLibs || UR_LIB.onLibs))
		{
			this.renderer.material.mainTexture = this.texULib[1];
		}
		else
		{
			if (this.renderer.material.mainTexture != this.texULib[1] || PUB_LIB.onPubLibs || PUB_CAT_LIB.onPubCatLibs || UR_LIB.onLibs)
			{
				return;
			}
			this.renderer.material.mainTexture = this.texULib[0];
		}
	}

	public virtual void OnMouseDown()
	{
		this.pressed = true;
	}

	public virtual void OnMouseExit()
	{
		this.pressed = false;
	}

	public virtual void OnMouseUp()
	{
		if (this.pressed)
		{
			// Ignores the click while the public view is already open, or when this object carries
			// a tag other than "Untagged".
			if (!PUB_LIB.onPubLibs)
			{
				if (this.gameObject.tag == "Untagged")
				{
					if (this.bgBtn != null)
					{
						this.bgBtn.transform.parent = this.prntBGBtn;
					}
					this.pressed = false;
					this.stats.text = "| All";
					this.callLib();
				}
			}
		}
	}

	public virtual void callLib()
	{
		// In online mode the view is rebuilt from the login data. In offline mode the work passes
		// to uLIB.
		if (!Login.offlineMode)
		{
			if (this.bgBtn != null)
			{
				this.bgBtn.transform.parent = this.prntBGBtn;
			}
			PUB_LIB.onPubLibs = true;
			PUB_CAT_LIB.categories = tCAll.all;
			this.gos[0].SetActiveRecursively(true);
			if (this.gos.Length > 1)
			{
				this.gos[1].SetActiveRecursively(false);
			}
			// Destroys the item and group objects of whichever view was open before, so old
			// objects do not stay in the scene under the new ones.
			if (UR_LIB.onLibsPub)
			{
				for (int i = 0; i < this.BGS[0].GetComponent<SwipeSwipe>().objs.Length; i++)
				{
					UnityEngine.Object.DestroyImmediate(this.BGS[0].GetComponent<SwipeSwipe>().objs[i].gameObject);
				}
				for (int j = 0; j < this.BGS[0].GetComponent<SwipeObjs>().obj.Length; j++)
				{
					UnityEngine.Object.DestroyImmediate(this.BGS[0].GetComponent<SwipeObjs>().obj[j].gameObject);
				}
				this.BGS[0].GetComponent<SwipeSwipe>().objs = new Transform[0];
				this.BGS[0].GetComponent<SwipeObjs>().obj = new Transform[0];
			}
			else if (URPriv_LIB.onPrivLibs)
			{
				for (int i = 0; i < this.BGS[1].GetComponent<SwipeSwipe>().objs.Length; i++)
				{
					UnityEngine.Object.DestroyImmediate(this.BGS[1].GetComponent<SwipeSwipe>().objs[i].gameObject);
				}
				for (int j = 0; j < this.BGS[1].GetComponent<SwipeObjs>().obj.Length; j++)
				{
					UnityEngine.Object.DestroyImmediate(this.BGS[1].GetComponent<SwipeObjs>().obj[j].gameObject);
				}
				this.BGS[1].GetComponent<SwipeSwipe>().objs = new Transform[0];
				this.BGS[1].GetComponent<SwipeObjs>().obj = new Transform[0];
			}
			else if (PUB_CAT_LIB.onPubCatLibs)
			{
				for (int i = 0; i < this.sSwipe.objs.Length; i++)
				{
					UnityEngine.Object.DestroyImmediate(this.sSwipe.objs[i].gameObject);
				}
				for (int j = 0; j < this.swObj.obj.Length; j++)
				{
					UnityEngine.Object.DestroyImmediate(this.swObj.obj[j].gameObject);
				}
			}
			// Clears every other view flag, which leaves onPubLibs as the only view flag set.
			UR_LIB.onLibs = false;
			UR_LIB.onLibsPub = false;
			URPriv_LIB.onPrivLibs = false;
			PUB_CAT_LIB.onPubCatLibs = false;
			float columns;
			float perGroup;
			// A landscape device ("L") uses 6 columns × 4 rows (24 per group). Any other device
			// uses 3 × 3 (9 per group).
			if (PlayerPrefs.GetString("curDev") == "L")
			{
				columns = 6f;
				perGroup = 24f;
			}
			else
			{
				columns = 3f;
				perGroup = 9f;
			}
			this.sSwipe.objs = null;
			this.sSwipe.objs = new Transform[Login.dataSplitedPublic.Length];
			this.swObj.obj = null;
			// The group count rounds up. For example, 20 items at 9 per group gives ceil(2.22) = 3
			// groups, and the last group holds 2 items.
			this.swObj.obj = new Transform[(int)Mathf.Ceil(this.sSwipe.objs.Length / perGroup)];
			int itemIndex = 0;
			// The item array is sized from dataSplitedPublic, but names are read from
			// fNameSplitedPublic by the same index. The name array must therefore be at least as
			// long.
			Transform[] groups = new Transform[(int)Mathf.Ceil(this.sSwipe.objs.Length / perGroup)];
			for (int groupIndex = 0; groupIndex < Mathf.Ceil(this.sSwipe.objs.Length / perGroup); groupIndex++)
			{
				GameObject group = UnityEngine.Object.Instantiate(this.prefabGroup, this.prefabGroup.transform.position, this.prefabGroup.transform.rotation) as GameObject;
				group.name = "group" + (groupIndex + 1);
				group.transform.parent = this.mainLibs.transform;
				group.gameObject.SetActive(true);
				groups[groupIndex] = group.transform;
				for (int i = 0; i < perGroup / columns; i++)
				{
					for (int j = 0; j < columns; j++)
					{
						if (itemIndex >= this.sSwipe.objs.Length)
						{
							// Skips the empty cells in the last, partly filled group.
							continue;
						}
						if (PlayerPrefs.GetString("curDev") == "L")
						{
							// Landscape columns sit at x offsets -2, -0.4, …, 6 and rows at y
							// offsets 2, 0.1, -1.8, -3.7 from the group prefab's position.
							this.tGO = (Transform)UnityEngine.Object.Instantiate(this.pref, new Vector3(this.prefabGroup.transform.position.x + (j * 1.6f - 2f), this.prefabGroup.transform.position.y + (2f - i * 1.9f), this.prefabGroup.transform.position.z), this.pref.transform.rotation);
						}
						else if (PlayerPrefs.GetString("curDev") == "P")
						{
							// Portrait columns sit at x offsets -2, -0.2, 1.6 and rows at y
							// offsets 2, -0.15, -2.3.
							this.tGO = (Transform)UnityEngine.Object.Instantiate(this.pref, new Vector3(this.prefabGroup.transform.position.x + (j * 1.8f - 2f), this.prefabGroup.transform.position.y + (2f - i * 2.15f), this.prefabGroup.transform.position.z), this.pref.transform.rotation);
						}
						this.tGO.transform.parent = groups[groupIndex];
						this.tGO.gameObject.SetActiveRecursively(true);
						this.sSwipe.objs[itemIndex] = this.tGO;
						this.tFN = (TextMesh)this.tGO.GetComponentInChildren(typeof(TextMesh));
						// Names longer than 11 characters keep their first 8 characters on one
						// line, and each space after that becomes a line break. For example, "My
						// Library Name" becomes "My Libra" + "ry\nName".
						if (Login.fNameSplitedPublic[itemIndex].Length > 11)
						{
							if (this.tFN != null)
							{
								this.tFN.text = string.Empty + Login.fNameSplitedPublic[itemIndex].Substring(0, 8) + Login.fNameSplitedPublic[itemIndex].Substring(8).Replace(" ", "\n");
							}
						}
						else if (this.tFN != null)
						{
							this.tFN.text = string.Empty + Login.fNameSplitedPublic[itemIndex];
						}
						itemIndex++;
					}
				}
				this.swObj.obj[groupIndex] = group.transform;
			}
			this.BGLibs.SetActiveRecursively(true);
			// Shows the total item count.
			this.sumAll.text = string.Empty + this.sSwipe.objs.Length;
			this.readLibs();
			if (this.gStartup)
			{
				this.gStartup.gameObject.SetActive(true);
			}
		}
		else if (Login.offlineMode && !UR_LIB.onLibs)
		{
			// In offline mode, this runs only when the user-library view is not already open.
			URPriv_LIB.onPrivLibs = false;
			PUB_CAT_LIB.onPubCatLibs = false;
			this.uLIB.callLib();
			this.mMenu.guestMenu.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Starts the swipe controller only when at least one group exists, then hides every background
	/// in BGS.
	/// </summary>
	private void readLibs()
	{
		if (this.swObj.obj.Length >= 1)
		{
			this.swObj.Start();
		}
		for (int i = 0; i < this.BGS.Length; i++)
		{
			this.BGS[i].SetActiveRecursively(false);
		}
	}
}
