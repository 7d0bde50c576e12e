/*
 * Each frame, shows every button in btns when at least one non-null menu object is active, and
 * hides them otherwise.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {

	public GameObject[] menu,btns;
	private bool b = false;
	private int i;

	void Update () 
	{
		b = false;
		foreach (GameObject item in menu)
		{
			if(item != null && item.activeSelf)
				b = true;
		}
		foreach (GameObject item in btns)
		{
			item.SetActive(b);
		}
	}
	
}
