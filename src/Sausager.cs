using UnityEngine;

/// <summary>
/// The grill for sausages; the sink uses it for salad too.
/// </summary>
public class Sausager : MonoBehaviour
{
    public Transform[] places;

    public bool CheckFreePlace()
    {
        return Places.Free(places) != null;
    }

    public void SetSausagePlace(Transform sausage)
    {
        Places.Put(places, sausage);
    }
}
