using UnityEngine;

/// <summary>
/// Cooks what is put on it. Cutlet places also take donuts; loaf places take loaves.
/// </summary>
public class Stove : MonoBehaviour
{
    public Transform[] cutletPlaces;
    public Transform[] loafPlaces;

    public bool CheckFreeCutletPlace()
    {
        return Places.Free(cutletPlaces) != null;
    }

    public bool CheckFreeLoafPlace()
    {
        return Places.Free(loafPlaces) != null;
    }

    public void SetCutletPlace(Transform cutlet)
    {
        Places.Put(cutletPlaces, cutlet);
    }

    public void SetLoafPlace(Transform loaf)
    {
        Places.Put(loafPlaces, loaf);
    }
}
