/*
 * Copies the main camera's rotation every frame, so this object faces the same way as the view.
 */
using UnityEngine;

public class CanvasAlign : MonoBehaviour
{
    void Update()
    {
        if (Camera.main != null)
        {
            transform.rotation = Camera.main.transform.rotation;
        }

    }
}
