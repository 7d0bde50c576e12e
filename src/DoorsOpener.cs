/*
 * Plays the doorsOpen state when any collider enters this trigger and doorsClose when one leaves.
 */
using UnityEngine;

public class DoorsOpener : MonoBehaviour
{
    Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other)
    {
        anim.Play("doorsOpen");
    }

    void OnTriggerExit(Collider other)
    {
        anim.Play("doorsClose");
    }
}
