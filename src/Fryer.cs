/*
 * Fries a potato on a 10-second countdown. Starter shows the raw potato and writes 10 down to 1
 * into the TextMesh one second apart. It then clears the text, hides the raw potato and spawns
 * readyPotato at readyPotatoSP.
 */
using UnityEngine;
using System.Collections;

public class Fryer : MonoBehaviour
{
    public Transform readyPotatoSP;
    public GameObject unroastedPotato;
    public GameObject readyPotato;
    public TextMesh textMesh;
    public bool isEmpty;

    public void Starter()
    {
        // Each call starts its own countdown, so overlapping calls each spawn a potato.
        StartCoroutine("_Starter");
    }

    IEnumerator _Starter()
    {
        unroastedPotato.SetActive(true);
        for (int i = 10; i > 0; i--)
        {
            textMesh.text = i + "";
            yield return new WaitForSeconds(1f);
        }
        textMesh.text = "";
        unroastedPotato.SetActive(false);
        Instantiate(readyPotato, readyPotatoSP.position, readyPotatoSP.rotation);
    }
}
