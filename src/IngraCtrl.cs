/*
 * Controls one ingredient or item: cutting hides it, spawns replacement pieces under spawnPoint
 * and destroys it; cooking runs a 21-step countdown that sets the raw, cooked and burnt flags and
 * swaps meshes or materials; other methods switch meshes and toggle topping or grits objects by
 * index. isActive is cleared in every LateUpdate, so it is true only in frames where another
 * script sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class IngraCtrl : MonoBehaviour
{
    public GM.ObjectType IngraType;
    public GameObject[] SpawnObj;
    [Space(20)]
    public MeshFilter[] meshFilters;
    public Material[] donutConditions;
    public Mesh[] conditions;


    public bool useToppingsInstead;

    [SerializeField] private GameObject[] toppingMilk,toppingJam,toppingPozzy;
    [SerializeField] private Mesh[] fillings;

    [SerializeField] private GameObject[] grits,gritsCandy,gritsCunjut,gritsNuts;
    [Space(20)] public Text _2DText;
    [Space(20)]
    public Transform spawnPoint;
    [Space(20)]
    public int fillAmount;
    [Space(20)]
    public bool isHandable;
    public bool isCuttable;

    public bool isActive;
    public bool Undestroyable;

    public bool isRaw, isCooked, isBurnt;

    [HideInInspector] public int curFilling, curTopping, curGrits;

    /// <summary>
    /// Without an assigned spawnPoint, pieces spawn at and under the parent; _2DText is always
    /// replaced by the first Text found in children, overriding any inspector value.
    /// </summary>
    void Start()
    {
        if (spawnPoint == null)
        {
            spawnPoint = transform.parent;
        }

        _2DText = GetComponentInChildren<Text>();
    }

    public void CutItOff()
    {
        StartCoroutine(_CutItOff());
    }

    /// <summary>
    /// Renderer and collider are disabled first so the item vanishes and cannot be hit while pieces
    /// appear one per 0.5 s; with three SpawnObj the object is destroyed about 1.5 s later. Each
    /// piece lands within ±0.1 in X and Z, 0.1 above spawnPoint, with a random yaw of 0–179°.
    /// </summary>
    IEnumerator _CutItOff()
    {
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<Collider>().enabled = false;

        for (int i = 0; i < SpawnObj.Length; i++)
        {
            GameObject go = Instantiate
                (SpawnObj[i], spawnPoint.position +
                        new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f)),
                    Quaternion.Euler(0f, Random.Range(0, 180), 0f));
            go.transform.SetParent(spawnPoint);
            yield return new WaitForSeconds(0.5f);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Like one step of _CutItOff, but spawns only SpawnObj[num] and destroys the item at once.
    /// </summary>
    public void Cut(int num)
    {
        GetComponentInChildren<MeshRenderer>().enabled = false;
        GetComponentInChildren<Collider>().enabled = false;

        GameObject go = Instantiate
                (SpawnObj[num], spawnPoint.position +
                        new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f)),
                    Quaternion.Euler(0f, Random.Range(0, 180), 0f));
            go.transform.SetParent(spawnPoint);
        
        Destroy(gameObject);
    }
    void LateUpdate()
    {
        isActive = false;
    }

    

    /// <summary>
    /// Started by name so StoptCooking can stop it with StopCoroutine(string).
    /// </summary>
    public void StartCooking()
    {
        StartCoroutine("_StartCooking");
    }

    /// <summary>
    /// Stopping keeps whatever raw, cooked or burnt state was reached and clears the countdown text
    /// when a Text exists.
    /// </summary>
    public void StoptCooking()
    {
        StopCoroutine("_StartCooking");

        if (_2DText)
            _2DText.text = string.Empty;
    }

    /// <summary>
    /// i runs from 10 down to -10, 21 steps one second apart: cooked at i = 0 after 10 s, burnt at
    /// -10 after 20 s. Donut types set filling 0 when cooked and, when burnt, give
    /// donutConditions[0] to every renderer whose material is not named "texture glow"; other items
    /// swap their own mesh to conditions[0], then conditions[1]. _2DText must exist here.
    /// </summary>
    IEnumerator _StartCooking()
    {
        _2DText.color = Color.white;
        // zarka plays for sausage, cutlet and loaf, moika for everything else.
        if (IngraType == GM.ObjectType.sausage || IngraType == GM.ObjectType.cutlet || IngraType == GM.ObjectType.loaf)
        {
            AudioSource.PlayClipAtPoint(GM.Inst.zarka, transform.position);
        }
        else
        {
            AudioSource.PlayClipAtPoint(GM.Inst.moika, transform.position);
        }
        for (int i = 10; i >= -10; i--)
        {
            _2DText.text = i + string.Empty;

            if (IngraType == GM.ObjectType.donutS_raw || IngraType == GM.ObjectType.donutM_raw ||
                IngraType == GM.ObjectType.donutL_raw)
            {
                if (i == 0)
                {
                    isRaw = false;
                    isCooked = true;
                    _2DText.color = Color.red;
                    ChangeFilling(0);
                }
                if (i == -10)
                {
                    isBurnt = true;
                    isCooked = false;
                    foreach (MeshRenderer m in GetComponentsInChildren<MeshRenderer>())
                    {
                        if (m.sharedMaterial.name != "texture glow")
                            m.sharedMaterial = donutConditions[0];
                    }
                }
            }
            else
            {
                if (i == 0)
                {
                    isRaw = false;
                    isCooked = true;
                    _2DText.color = Color.red;
                    GetComponent<MeshFilter>().mesh = conditions[0];
                }
                if (i == -10)
                {
                    isBurnt = true;
                    isCooked = false;
                    GetComponent<MeshFilter>().mesh = conditions[1];
                }
            }


            yield return new WaitForSeconds(1);
        }
        _2DText.text = string.Empty;
    }

    /// <summary>
    /// With useToppingsInstead, cond is shifted by one into ChangeTopping (0 → pozzy, 1 → milk, 2 →
    /// jam); otherwise it picks conditions[cond] for the first child MeshFilter and is stored in
    /// fillAmount.
    /// </summary>
    public void ChangeFillAmount(int cond)
    {
        if (useToppingsInstead)
        {
            ChangeTopping(cond+1);
        }
        else
        {
            GetComponentInChildren<MeshFilter>().mesh = conditions[cond];
            fillAmount = cond;
        }
    }

    public void ChangeCondition(int cond)
    {
        foreach (MeshFilter m in meshFilters)
        {
            m.mesh = conditions[cond];
        }
    }

    /// <summary>
    /// 1 shows pozzy, 2 milk, 3 jam; any other value, such as 0, hides all three groups.
    /// ChangeGritsOnDonut uses the same scheme with cunjut, candy and nuts.
    /// </summary>
    public void ChangeTopping(int index)
    {
        foreach (GameObject s in toppingPozzy)
        {
            s.SetActive(index == 1);
        }
        foreach (GameObject s in toppingMilk)
        {
            s.SetActive(index == 2);
        }
        foreach (GameObject s in toppingJam)
        {
            s.SetActive(index == 3);
        }
        curTopping = index;
    }

    public void ChangeGritsOnDonut(int index)
    {
        foreach (GameObject s in gritsCunjut)
        {
            s.SetActive(index == 1);
        }
        foreach (GameObject s in gritsCandy)
        {
            s.SetActive(index == 2);
        }
        foreach (GameObject s in gritsNuts)
        {
            s.SetActive(index == 3);
        }
        curGrits = index;
    }

    /// <summary>
    /// Applies fillings[index] to every listed MeshFilter.
    /// </summary>
    public void ChangeFilling(int index)
    {
        foreach (MeshFilter m in meshFilters)
        {
            m.mesh = fillings[index];
        }
        curFilling = index;
    }

    /// <summary>
    /// index is 1-based: 2 shows only grits[1], 0 hides them all; the value is stored in
    /// fillAmount, not curGrits.
    /// </summary>
    public void ChangeGrits(int index)
    {
        for (int i = 0; i < grits.Length; i++)
        {
            grits[i].SetActive(i == index - 1);
        }
        fillAmount = index;
    }
}
