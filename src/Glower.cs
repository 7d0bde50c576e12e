/*
 * Shows glowObject only in frames where Glow ran before this Update; LateUpdate clears the flag,
 * so callers must call Glow every frame.
 */
using UnityEngine;

public class Glower : MonoBehaviour
{
    [SerializeField] private GameObject glowObject;
    private bool isGlower;

    void Update ()
	{
	    glowObject.SetActive(isGlower);
	}


    void LateUpdate()
    {
        isGlower = false;
    }

    public void Glow()
    {
        isGlower = true;
    }
}
