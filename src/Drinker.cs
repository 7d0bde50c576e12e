/*
 * Handles a glass placed on this spot. AddIngra parents the glass here. On a spot that is not
 * final, an empty glass has its IngraCtrl removed and is replaced by spawnObject after 5 seconds.
 * Otherwise the glass's type replaces the drink entry in the burger or hot dog final order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Drinker : MonoBehaviour {

	public GameObject spawnObject;

	private GameObject voidGlass;

	public bool isFinale;

	public bool isBurger;



	public void AddIngra(GameObject glass)
	{
		glass.transform.SetParent(this.transform);
		glass.transform.localPosition = Vector3.zero;
		glass.transform.localEulerAngles = Vector3.zero;
		voidGlass = glass;
		if(!isFinale && glass.GetComponent<IngraCtrl>().IngraType == GM.ObjectType.glass)
		{
			StartCoroutine("DrinkerPreparer", glass);
		}
		else
		{
			ChangeDrink(glass);
		}
	}



	IEnumerator DrinkerPreparer(GameObject glass)
	{
		// DestroyImmediate removes the component in this frame, before the wait begins.
		DestroyImmediate(glass.GetComponent<IngraCtrl>());
		yield return new WaitForSeconds(5f);
		Destroy(voidGlass);
		Instantiate(spawnObject, this.transform.position, this.transform.rotation);
	}

	void ChangeDrink(GameObject glass)
	{
		List<GM.ObjectType> curOrder;
		if(isBurger)
			curOrder = GM.Inst.BurgerFinalOrder;
		else
			curOrder = GM.Inst.HotDogFinalOrder;
		// sauce1 serves as the "no drink found" marker; when several drinks or glasses are listed,
		// only the last one is replaced.
		GM.ObjectType deletableItem = GM.ObjectType.sauce1;
		foreach(GM.ObjectType item in curOrder)
		{
			// Example: with a final order of [bun, drink2] and a drink4 glass added, drink2 is
			// removed and drink4 is appended.
			if(item == GM.ObjectType.drink1 || item == GM.ObjectType.drink2 || item == GM.ObjectType.drink3 || item == GM.ObjectType.drink4 || item == GM.ObjectType.drink5 || item == GM.ObjectType.glass)
			{
				deletableItem = item;
			}
		}
		if(deletableItem != GM.ObjectType.sauce1)
			curOrder.Remove(deletableItem);

		curOrder.Add(glass.GetComponent<IngraCtrl>().IngraType);
		
	}


}
