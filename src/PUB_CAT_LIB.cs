/*
 * Acts as a tappable category button that rebuilds the swipeable item grid for one public
 * category. A press is armed on mouse down, cancelled when the pointer leaves and acted on at
 * mouse up. There the object's tag picks which Login arrays are passed to callLibCat. callLibCat
 * destroys the items and groups held by the swipe components, clears the library flags, then
 * instantiates one group per page and fills it row by row with labelled item prefabs. readLibs
 * then restarts paging and hides every background in BGS.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PUB_CAT_LIB : MonoBehaviour
{
	public Transform pref, mainLibs;
	public SwipeSwipe sSwipe;
	public SwipeObjs swObj;
	public GameObject[] BGS;
	public TextMesh stats;
	public GameObject bgBtn;
	private Transform tGO;
	private TextMesh tFN;
	/// <summary>
	/// Armed by OnMouseDown and cleared by OnMouseExit or after handling, so dragging off the
	/// button before release does nothing.
	/// </summary>
	private bool pressed;

	[NonSerialized]
	public static bool onPubCatLibs;
	[NonSerialized]
	public static tCAll categories;

	public GameObject prefabGroup;

	public void Main()
	{
	
	}

	#region TAP gameobj
	public void OnMouseDown()
	{
		// Taps are ignored while Login.offlineMode is true.
		if (!Login.offlineMode)
			pressed = true;
	}
	
	public void OnMouseExit()
	{
		pressed = false;
	}
	
	public void OnMouseUp()
	{
		if (pressed) {
			if (bgBtn != null)
				bgBtn.transform.parent = transform;
			// The status text is the tag with its first letter upper-cased: 'cars' gives '| Cars'.
			// greetingCards gets a spaced label.
			stats.text = "| "+tag.Substring(0, 1).ToUpper() + tag.Substring(1);
			if (stats.text == "| GreetingCards")		stats.text = "| Greeting Cards";
			switch (tag)
			{
				case "animals"        :	categories = tCAll.animals;
					pressed = false;
					// A null data array passes a count of zero. That clears the grid and builds
					// nothing, because the name array is read only when the count is positive.
					if (Login.dataSplitedPublicAnimals != null)
						callLibCat(Login.dataSplitedPublicAnimals.Length, Login.fNameSplitedPublicAnimals, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicAnimals, tag);
					break;
				case "cars"        :		categories = tCAll.cars;
					pressed = false;
					if (Login.dataSplitedPublicCars != null)
						callLibCat(Login.dataSplitedPublicCars.Length, Login.fNameSplitedPublicCars, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicCars, tag);
					break;
				case "cartoons"        :	categories = tCAll.cartoons;
					pressed = false;
					if (Login.dataSplitedPublicCartoons != null)
						callLibCat(Login.dataSplitedPublicCartoons.Length, Login.fNameSplitedPublicCartoons, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicCartoons, tag);
					break;
				case "educations"        :	categories = tCAll.educations;
					pressed = false;
					if (Login.dataSplitedPublicEducations != null)
						callLibCat(Login.dataSplitedPublicEducations.Length, Login.fNameSplitedPublicEducations, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicEducations, tag);
					break;
				case "greetingCards"        :	categories = tCAll.greetingCards;
					pressed = false;
					if (Login.dataSplitedPublicGreetingCards != null)
						callLibCat(Login.dataSplitedPublicGreetingCards.Length, Login.fNameSplitedPublicGreetingCards, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicGreetingCards, tag);
					break;
				case "landmarks"        :	categories = tCAll.landmarks;
					pressed = false;
					if (Login.dataSplitedPublicLandmarks != null)
						callLibCat(Login.dataSplitedPublicLandmarks.Length, Login.fNameSplitedPublicLandmarks, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicLandmarks, tag);
					break;
				case "engineerings"        :	categories = tCAll.engineerings;
					pressed = false;
					if (Login.dataSplitedPublicEngineerings != null)
						callLibCat(Login.dataSplitedPublicEngineerings.Length, Login.fNameSplitedPublicEngineerings, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicEngineerings, tag);
					break;
				case "misc"        :			categories = tCAll.misc;
					pressed = false;
					if (Login.dataSplitedPublicMisc != null)
						callLibCat(Login.dataSplitedPublicMisc.Length, Login.fNameSplitedPublicMisc, tag);
					else
						callLibCat(0, Login.fNameSplitedPublicMisc, tag);
					break;
			}
			
		}
	}
	#endregion

	public void callLibCat(int banyakOBJ, string[] tFNCat, string kategori)
	{

		sSwipe.gameObject.SetActiveRecursively(true);
		float columns, perGroup;
		// The stored 'curDev' value sets the layout. 'L' gives 6 columns and 24 items per page;
		// any other value gives 3 columns and 9 items per page.
		if (PlayerPrefs.GetString("curDev") == "L") {
			columns = 6;
			perGroup = 24;
		} else {
			columns = 3;
			perGroup = 9;
		}

		onPubCatLibs = true;

		if (bgBtn != null)
			bgBtn.transform.parent = transform;
		
		// Items left by a previously open public or private library are destroyed through that
		// background's own swipe components before the flags are cleared.
		if (UR_LIB.onLibsPub) {
			for (int i=0; i < BGS[0].GetComponent<SwipeSwipe>().objs.Length; i++) {
				DestroyImmediate(BGS[0].GetComponent<SwipeSwipe>().objs[i].gameObject);
			}
			for (int i=0; i < BGS[0].GetComponent<SwipeObjs>().obj.Length; i++) {
				DestroyImmediate(BGS[0].GetComponent<SwipeObjs>().obj[i].gameObject);
			}
			BGS[0].GetComponent<SwipeSwipe>().objs = new Transform[0];
			BGS[0].GetComponent<SwipeObjs>().obj = new Transform[0];
		} else if (URPriv_LIB.onPrivLibs) {
			for (int i=0; i < BGS[1].GetComponent<SwipeSwipe>().objs.Length; i++) {
				DestroyImmediate(BGS[1].GetComponent<SwipeSwipe>().objs[i].gameObject);
			}
			for (int i=0; i < BGS[1].GetComponent<SwipeObjs>().obj.Length; i++) {
				DestroyImmediate(BGS[1].GetComponent<SwipeObjs>().obj[i].gameObject);
			}
			BGS[1].GetComponent<SwipeSwipe>().objs = new Transform[0];
			BGS[1].GetComponent<SwipeObjs>().obj = new Transform[0];
		}
		PUB_LIB.onPubLibs = false;
		UR_LIB.onLibs = false;
		UR_LIB.onLibsPub = false;
		URPriv_LIB.onPrivLibs = false;

		
		// This category's current items are removed too, so repeated taps never stack grids.
		for (int i=0; i < sSwipe.objs.Length; i++) {
				DestroyImmediate(sSwipe.objs[i].gameObject);
			}

		for (int i=0; i < swObj.obj.Length; i++) {
				DestroyImmediate(swObj.obj[i].gameObject);
			}

		sSwipe.objs = new Transform[0];
		swObj.obj = new Transform[0];
		
		if (banyakOBJ > 0) {
			sSwipe.objs = new Transform[banyakOBJ];
			// The page count is a float division rounded up: 25 items at 24 per page gives
			// ceil(1.04) = 2 groups.
			swObj.obj = new Transform[(int)Mathf.Ceil(sSwipe.objs.Length/perGroup)];
			int itemIndex = 0;
			
			Transform[] groups = new Transform[(int)Mathf.Ceil(sSwipe.objs.Length/perGroup)];

			for (int x=0; x < Mathf.Ceil(sSwipe.objs.Length/perGroup); x++) {
				GameObject group = (GameObject)Instantiate(prefabGroup, prefabGroup.transform.position, prefabGroup.transform.rotation);
				group.name = "group" + (x+1);
				group.transform.parent = mainLibs.transform;
				group.gameObject.SetActive(true);
				groups[x] = group.transform;
				
				// Items fill left to right, then downward, perGroup/columns rows per page. The
				// index check stops on the last partial page, so 25 items leave one item in the
				// second group.
				for (int a=0; a < perGroup/columns; a++)
						for (int b=0; b < columns; b++)
							if (itemIndex < sSwipe.objs.Length) {
								// 'L' spaces columns 1.6 and rows 1.9 apart from an offset of (-2,
								// +2) relative to prefabGroup. 'P' uses 1.8 and 2.15.
								if (PlayerPrefs.GetString("curDev") == "L")
									tGO = (Transform)Instantiate(pref, new Vector3(prefabGroup.transform.position.x + (b*1.6f-2), prefabGroup.transform.position.y + (2-a*1.9f), prefabGroup.transform.position.z), pref.transform.rotation);
								else if (PlayerPrefs.GetString("curDev") == "P")
									tGO = (Transform)Instantiate(pref, new Vector3(prefabGroup.transform.position.x + (b*1.8f-2), prefabGroup.transform.position.y + (2-a*2.15f), prefabGroup.transform.position.z), pref.transform.rotation);
								
								tGO.transform.parent = groups[x];
								
								tGO.gameObject.SetActiveRecursively(true);
								
								sSwipe.objs[itemIndex] = tGO;
								
								tFN = (TextMesh)tGO.GetComponentInChildren(typeof(TextMesh));
								// The label carries the category name as its tag.
								tFN.tag = kategori;
								// Names longer than 11 characters keep their first 8 characters,
								// and later spaces become line breaks: 'Big Red Fire Truck'
								// becomes 'Big Red Fire\nTruck'.
								if (tFNCat[itemIndex].Length > 11)
									tFN.text = string.Empty + tFNCat[itemIndex].Substring(0, 8) + tFNCat[itemIndex].Substring(8).Replace(" ", "\n");
								else
									tFN.text = string.Empty + tFNCat[itemIndex];
								itemIndex++;
						}
				swObj.obj[x] = group.transform;
			}
			readLibs();
		}
	}

	void readLibs()
	{
		// swObj.Start is called again only when at least one group was built.
		if (swObj.obj.Length >= 1)
			swObj.Start();
		//for backgroud texture
		for (int i=0; i < BGS.Length; i++) {
			// Every background in BGS is deactivated, including the one whose items were destroyed
			// above.
			BGS[i].SetActiveRecursively(false);
		}
	}

}
