/*
 * Walks a customer character with a NavMeshAgent. Start gives it a random skin and sends it to
 * WP[0]. A coroutine checks twice a second until the agent has arrived, then plays Idle and calls
 * GM.Inst.BurgerOrdering. FuckOffClient sends it to WP[1], where it destroys itself, and spawns
 * the next customer there at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class BotController : MonoBehaviour
{
    [SerializeField]
    private Texture[] skinsTextures;
    [SerializeField]
    private GameObject BaseMashMaterial;
    [SerializeField]
    private GameObject player;



    /// <summary>
    /// WP[0] is the stopping point for ordering; WP[1] is both the exit and the spawn point of the
    /// next customer.
    /// </summary>
    public Transform[] WP;
    NavMeshAgent NMA;

    void Start()
    {
        NMA = GetComponent<NavMeshAgent>();
        SetRandomSkin();
        StartCoroutine(CheckFinalDestination(0));
    }

    void SetRandomSkin()
    {
        BaseMashMaterial.GetComponent<Renderer>().material.mainTexture = skinsTextures[Random.Range(0, skinsTextures.Length)];
    }

    public void FuckOffClient()
    {
        StartCoroutine(CheckFinalDestination(1));
        // The replacement appears while this one is still walking out, and its own Start sends it
        // to WP[0].
        GameObject newClient = Instantiate(player, WP[1].position, Quaternion.identity);
        newClient.name = "Client";

    }

    IEnumerator CheckFinalDestination(int i)
    {
        NMA.SetDestination(WP[i].transform.position);
        GetComponent<Animator>().Play("Walk");
        while (true)
        {
            // Arrival needs a computed path, a remaining distance within the stopping distance,
            // and either no path left or zero speed.
            if (!NMA.pathPending)
            {
                if (NMA.remainingDistance <= NMA.stoppingDistance)
                {
                    if (!NMA.hasPath || NMA.velocity.sqrMagnitude == 0f)
                    {
                        // 0 is the inbound trip; any other index is treated as leaving.
                        if (i == 0)
                        {
                            GetComponent<Animator>().Play("Idle");
                            GM.Inst.BurgerOrdering();
                        }
                        else
                        {
                            Destroy(this.gameObject);
                        }
                        break;

                    }
                }

            }

            yield return new WaitForSeconds(0.5f);
        }


    }

}
