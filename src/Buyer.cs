/*
 * Spends money when its buy button is used. Start shows the price on the child Text. BuyIngras
 * first tries to spawn a fresh set of prefabs at an empty spawn point. If that is not possible, it
 * tops up the linked IngraCtrl while it is not full. In every other case it only plays the denial
 * sound.
 */
using UnityEngine;

public class Buyer : MonoBehaviour
{
    public int price;
    public GameObject[] prefs;
    [Space(10f)]
    public Transform spawnPoint;
    [Space(10f)]
    public IngraCtrl ingra;

    void Start()
    {
        GetComponentInChildren<UnityEngine.UI.Text>().text = price.ToString();
    }

    public void BuyIngras()
    {
        Debug.Log("Buying");
        // Any item still parented under the spawn point blocks a new purchase, because childCount
        // must be 0.
        if (spawnPoint && spawnPoint.childCount == 0 && GM.Inst.Money >= price)
        {
            GM.Inst.Money -= price;

            for (int i = 0; i < prefs.Length; i++)
            {
                // Each item gets up to 0.1 of horizontal offset and a random rotation, so the
                // spawned items do not sit exactly on top of each other.
                GameObject obj = Instantiate(prefs[i], spawnPoint.position + new Vector3(Random.Range(-0.1f, 0.1f), 0, Random.Range(-0.1f, 0.1f)), Quaternion.Euler(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180)));
                // Parenting is what makes the childCount check above see these items.
                obj.transform.SetParent(spawnPoint);
            }

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "ingredient");

            if (AudioManager.Instance)
            {
				AudioManager.Instance.ApplySound();
            }
        }
        else if (ingra != null && GM.Inst.Money >= price && ingra.fillAmount < 1)
        {
            Debug.Log("OK");
            GM.Inst.Money -= price;
            ingra.ChangeFillAmount(2);

			LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "ingredient");
			
			if (AudioManager.Instance)
			{
				AudioManager.Instance.ApplySound();
			}
        }
        else
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.DeniedSound();
            }
        }
    }
}
