using UnityEngine;

/// <summary>
/// The bun tray of a hot dog order. GM.HotDogOrdering makes it from hotdogOrderPref and
/// CloseOrder("hotdog") destroys it by its "hotdogOrder" tag.
/// </summary>
public class HotDog : MonoBehaviour
{
    // Hidden until SetLongLoaf shows it.
    public GameObject long_loaf;
    public Transform[] sausage;
    public Transform[] onion;
    public Transform[] ketchup;
    // One visual per sauce, in the order sauce1, sauce2, sauce3.
    public GameObject[] sauceVisuals;

    public void SetLongLoaf()
    {
        long_loaf.SetActive(true);
    }

    public bool CheckFreePlace(Transform[] places)
    {
        return Places.Free(places) != null;
    }

    public void SetSausagePlace(GameObject sausageGo)
    {
        Places.Put(sausage, sausageGo.transform);
    }

    public void SetOnionPlace(GameObject onionGo)
    {
        Places.Put(onion, onionGo.transform);
    }

    public void SetKetchupPlace(GM.ObjectType sauce)
    {
        GameObject visual = Instantiate(sauceVisuals[sauce - GM.ObjectType.sauce1]);
        visual.SetActive(true);
        Places.Put(ketchup, visual.transform);
    }

    /// <summary>
    /// Sauce goes on a sausage, so it needs one in the bun.
    /// </summary>
    public bool CanAddKetchup()
    {
        foreach (Transform place in sausage)
        {
            if (place.childCount > 0)
            {
                return true;
            }
        }
        return false;
    }
}
