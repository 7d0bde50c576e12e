using UnityEngine;

/// <summary>
/// Places that hold one item each, shared by Stove, Sausager and HotDog. A place is free while it
/// has no child, so taking the item away frees it.
/// </summary>
public static class Places
{
    public static Transform Free(Transform[] places)
    {
        foreach (Transform place in places)
        {
            if (place.childCount == 0)
            {
                return place;
            }
        }
        return null;
    }

    /// <summary>
    /// Puts the item into the first free place, zeroed on it.
    /// </summary>
    public static void Put(Transform[] places, Transform item)
    {
        item.SetParent(Free(places));
        item.localPosition = Vector3.zero;
        item.localRotation = Quaternion.identity;
    }
}
