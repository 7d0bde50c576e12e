/*
 * Drives a car customer with a NavMeshAgent along GM.Inst.carWp. Start sends it to carWp[1], where
 * arrival calls GM.Inst.HotDogOrdering. FuckOffClient sends it to carWp[2], where it destroys
 * itself, and spawns a random car prefab at carWp[0].
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class CarController : MonoBehaviour
{
    NavMeshAgent NMA;
    [SerializeField]
    private GameObject[] player;

    void Start()
    {
        NMA = GetComponent<NavMeshAgent>();
        StartCoroutine(CheckFinalDestination(1));
    }

    public void FuckOffClient()
    {
        StartCoroutine(CheckFinalDestination(2));
        // The next car appears at carWp[0] while this one is leaving.
        Instantiate(player[Random.Range(0, player.Length)], GM.Inst.carWp[0].position, Quaternion.identity);
    }

    IEnumerator CheckFinalDestination(int i)
    {
        yield return new WaitForEndOfFrame();
        NMA.SetDestination(GM.Inst.carWp[i].transform.position);

        while (true)
        {
            if (!NMA.pathPending)
            {
                // Arrival uses the same test as BotController: a computed path, within the
                // stopping distance, and either no path or standing still.
                if (NMA.remainingDistance <= NMA.stoppingDistance)
                {
                    if (!NMA.hasPath || NMA.velocity.sqrMagnitude == 0f)
                    {
                        if (i == 1)
                        {
                            GM.Inst.HotDogOrdering();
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
