/*
 * Animates a counter in populationText up to populationNumber whenever the text object is active
 * and the count is back at zero, then shows the exact number. The "reset" PlayerPrefs key makes
 * Update zero the count so the animation can replay, and Count deletes that key when it finishes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class countPopulation : MonoBehaviour 
{
	public TextMesh populationText;
	public int populationNumber;
	public int count = 0;
	public bool activePopulation = false;
	public int tempCount = 1;
	
	public virtual void Update() 
	{
		if(PlayerPrefs.HasKey("reset") && !activePopulation) // not while a count runs
		{
			activePopulation = false;
			count = 0;
		}
		if(populationText.gameObject.active && count < 1 && !activePopulation) // aktif lg ga dan angkanya 0
		{
			activePopulation = true;
			count = 1;
			tempCount = 4;
			StartCoroutine(Count());
		}
		else if (count < 1 && activePopulation) activePopulation = false;
	}
	
	public virtual IEnumerator Count()
	{
		while(count <= populationNumber)
		{
			// Each step adds a fifth of the previous total in integer division, so growth is
			// roughly geometric: from count 1 and step 4 the count goes 5, 6, 7, 8, 9, 10, 12, 14,
			// 16, 19.
			count += tempCount;
			tempCount = count/5;
			populationText.text = string.Format("{0:#,###0}",count);
			yield return new WaitForSeconds(0.05f);
		}
		
		// The loop stops only after passing populationNumber, so the exact value is written here.
		populationText.text = string.Format("{0:#,###0}",populationNumber);
		PlayerPrefs.DeleteKey("reset");
		activePopulation = false;
	}
}
