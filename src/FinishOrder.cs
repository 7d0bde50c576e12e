/*
 * Scores a served order, pays for it and sends the customer away. CheckOrder matches each entry of
 * the customer's order (BurgerOrder or HotDogOrder) against the built list (BurgerFinalOrder or
 * HotDogFinalOrder). It removes matches from the built list as it goes. CheckDonutOrder scores the
 * drink and donut found on the OrderTray against BurgerOrder, shows the score as floating text and
 * destroys the served items. Both methods add Points to GM.Inst.Money. Each mistake raises the
 * chance of an angry client by 20 percentage points.
 */
using UnityEngine;

public class FinishOrder : MonoBehaviour
{

    public bool isBurger;

    bool isEqual;
    /// <summary>
    /// Mistake count; each one adds 20 percent to the angry-client chance.
    /// </summary>
    int proeb;

    [SerializeField]
    int Points = 50;
    /// <summary>
    /// The number of points won or lost per matched or missed item.
    /// </summary>
    int adder = 10;

	public void CheckOrder()
	{
		// The base value is 50 for a burger and 15 for a hot dog; it and the mistake count are reset
		// on every call.
		proeb = 0;
		if (isBurger)
            Points = 50;
        else
            Points = 15;

        System.Collections.Generic.List<GM.ObjectType> curOrder;
        System.Collections.Generic.List<GM.ObjectType> finalOrder;
        if (isBurger)
        {
            curOrder = GM.Inst.BurgerOrder;
            finalOrder = GM.Inst.BurgerFinalOrder;
            FindObjectOfType<BotController>().FuckOffClient();
            GM.Inst.CloseOrder("burger");
        }
        else
        {
            curOrder = GM.Inst.HotDogOrder;
            finalOrder = GM.Inst.HotDogFinalOrder;
            GM.Inst.CloseOrder("hotdog");
            FindObjectOfType<CarController>().FuckOffClient();
        }

        // Only a shorter order is penalised here, at 10 points per missing entry; extra entries in
        // a longer order are penalised one by one in the loop below.
        if (curOrder.Count < finalOrder.Count)
        {
            Points -= Mathf.Abs(curOrder.Count - finalOrder.Count) * adder;
            proeb = Mathf.Abs(curOrder.Count - finalOrder.Count);
        }
        // Example for a burger: 3 ordered entries, 4 built, 2 of them matching. 50 - 10 = 40, then
        // +10, +10, -10 gives 50 points and 2 mistakes, so there is a 40% chance of an angry
        // client.
        foreach (GM.ObjectType item in curOrder)
        {
            GM.ObjectType delItem = GM.ObjectType.sauce1;
            foreach (GM.ObjectType finalItem in finalOrder)
            {
                if (finalItem == item)
                {
                    Points += adder;
                    isEqual = true;
                    delItem = finalItem;
                    break;
                }
            }
            // Only one matching entry is removed, so a duplicated order entry needs as many copies
            // in the built list.
            if (isEqual)
                finalOrder.Remove(delItem);
            else
            {
                Points -= adder;
                proeb++;
            }
            isEqual = false;
        }

        GM.Inst.Money += Points;
        // Random.Range(0, 100) returns 0 to 99, so 5 or more mistakes always give an angry client.
        if (Random.Range(0, 100) < proeb * 20)
            GM.Inst.AngryClient += 1;
	}


    public void CheckDonutOrder()
    {
        IngraCtrl[] servedItems = GameObject.FindGameObjectWithTag("OrderTray").GetComponentsInChildren<IngraCtrl>();
        int proeb = 0;
        // Logs the value left from the previous call, before the reset below.
        Debug.Log("Points: " + Points);

        // When the tray holds several drinks or donuts, the last one found is the one scored.
        IngraCtrl drinkItem = null, donutItem = null;
        Points = 50;
        foreach (IngraCtrl item in servedItems)
        {
            // Both checks depend on the enum order: the cups must lie between drink1 and drink8,
            // and the donuts between donutS_raw and donutL_raw.
            if (item.IngraType >= GM.ObjectType.drink1 && item.IngraType <= GM.ObjectType.drink8)
            {
                drinkItem = item;
            }
            else if (item.IngraType >= GM.ObjectType.donutS_raw && item.IngraType <= GM.ObjectType.donutL_raw)
            {
                donutItem = item;
            }
        }
        // A missing drink counts as a wrong one.
        if (drinkItem && GM.Inst.BurgerOrder.Contains(drinkItem.IngraType))
        {
            Points += adder;
            Debug.Log("Напиток верный");
        }
        else
        {
            Points -= adder;
            proeb++;
            Debug.Log("Напиток ОШИБОЧНЫЙ");
        }

        Debug.Log("Points: " + Points);
        if (donutItem)
        {
            if (GM.Inst.BurgerOrder.Contains(donutItem.IngraType))
            {
                Points += adder;
                Debug.Log("Размер пончика верный");
            }
            else
            {
                Points -= adder;
                proeb++;
                Debug.Log("Размер пончика ОШИБОЧНЫЙ");
            }

            Debug.Log("Points: " + Points);
            // curFilling starts at 1, so a value of 1 maps to pozzy. The enum values after
            // it must follow the same order. The same holds for topping and grits below.
            if (GM.Inst.BurgerOrder.Contains(GM.ObjectType.pozzy + donutItem.curFilling - 1))
            {
                Points += adder;
                Debug.Log("Начинка верная");
            }
            else
            {
                Points -= adder;
                proeb++;
                Debug.Log("Начинка ОШИБОЧНАЯ");
            }
            Debug.Log("Points: " + Points);
            if (GM.Inst.BurgerOrder.Contains(GM.ObjectType.chocolate_top + donutItem.curTopping - 1))
            {
                Points += adder;
                Debug.Log("Поливка верная");
            }
            else
            {
                Points -= adder;
                proeb++;
                Debug.Log("Поливка ОШИБОЧНАЯ");
            }

            Debug.Log("Points: " + Points);
            if (GM.Inst.BurgerOrder.Contains(GM.ObjectType.cunjut + donutItem.curGrits - 1))
            {
                Points += adder;
                Debug.Log("Посыпка верная");
            }
            else
            {
                Points -= adder;
                proeb++;
                Debug.Log("Посыпка ОШИБОЧНАЯ");
            }
        }
        else
        {
            Debug.Log("Нет пончика!");
            // With no donut, all four donut checks count as missed. Example: correct drink, no
            // donut: 50 + 10 - 40 = 20 points and 4 mistakes, giving an 80% chance of an angry
            // client.
            Points -= adder * 4;
            proeb += 4;
        }

        Debug.Log("Points: " + Points);

        FloatingText floatingText = Instantiate(GM.Inst.floatingCanvasPrefab, Vector3.zero, Quaternion.identity, GM.Inst.floatingSP).GetComponent<FloatingText>();
        floatingText.transform.localPosition = Vector3.zero;
        floatingText.transform.localRotation = Quaternion.identity;
        floatingText.text = Points.ToString();
        // The colour is set right after Instantiate, before FloatingText.Start copies the text;
        // zero or negative scores show red.
        floatingText.isRed = Points <= 0;

        FindObjectOfType<BotController>().FuckOffClient();
        GM.Inst.CloseOrder("burger");


        GM.Inst.Money += Points;
        if (Random.Range(0, 100) < proeb * 20)
        {
            GM.Inst.AngryClient += 1;
            GM.Inst.AngrySound();
        }
        else
        {
            GM.Inst.HappySound();
        }

        // The served items are removed only after scoring, so nothing from this order is left on
        // the tray.
        if (drinkItem)
        {
            Destroy(drinkItem.gameObject);
        }
        if (donutItem)
        {
            Destroy(donutItem.gameObject);
        }

        GM.Inst.currentStage = 0;
    }



}
