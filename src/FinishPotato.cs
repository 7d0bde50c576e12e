/*
 * Snaps a potato onto this spot at zero local position and rotation, and appends one ready_potato
 * to the burger's built order on each call.
 */
using UnityEngine;

public class FinishPotato : MonoBehaviour
{
    public void AddPotato(GameObject potato)
    {
        potato.transform.SetParent(this.transform);
        potato.transform.localPosition = Vector3.zero;
        potato.transform.localEulerAngles = Vector3.zero;
        GM.Inst.BurgerFinalOrder.Add(GM.ObjectType.ready_potato);
    }
}
