using UnityEngine;

/// <summary>
/// A surface that holds items. PlayerController reads which items a free tray takes and where they
/// go: SP for items, SPGlass for drinks on the order tray.
/// </summary>
public class Tray : MonoBehaviour
{
    public bool glass;
    public bool ketchup;
    public Transform SP;
    public Transform SPGlass;
}
