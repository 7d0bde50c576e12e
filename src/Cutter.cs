using UnityEngine;

/// <summary>
/// An empty behaviour. Attaching it has no effect.
/// </summary>
public class Cutter : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
