/*
 * Stacks ingredients into a burger: each added object is parented to ingraSP and constrained to
 * slide vertically and spin about Y, and the second loaf marks it finished.
 */
using UnityEngine;

public class Gamburger : MonoBehaviour
{
    public Transform ingraSP;
    private int loafCount;
    public bool isFinished;
    private bool isLoaf;

    /// <summary>
    /// The first piece gets an extra 180° X flip; Y adds childCount × 180, so odd counts face 180°
    /// and even ones 360°. loafCount is never reset, so isFinished stays true.
    /// </summary>
    public void AddIngra(GameObject ingra)
    {
        ingra.transform.SetParent(ingraSP);
        ingra.transform.localPosition = Vector3.zero;
        ingra.transform.localEulerAngles = Vector3.zero;

        if (ingraSP.childCount == 1)
            ingra.transform.localEulerAngles += new Vector3(180f, 0f, 0f);

        ingra.transform.localEulerAngles += new Vector3(0f, ingraSP.childCount * 180, 0f);

        ingra.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        ingra.GetComponent<Rigidbody>().isKinematic = false;

        if (ingra.GetComponent<IngraCtrl>().IngraType == GM.ObjectType.loaf)
        {
            loafCount++;
            if (loafCount == 2)
                isFinished = true;
        }


    }
}
