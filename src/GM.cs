/*
 * Runs one game scene: it generates random burger and hot-dog orders, shows them as icon prefabs
 * in the order windows, and times each order with a coroutine that counts six minutes down.
 * BurgerOrdering and HotDogOrdering empty their icon containers and order lists before filling
 * them, so a new order replaces the previous one. CloseOrder hides the window, disables the order
 * button and stops the matching timer. When a timer runs out the client counts as angry, and the
 * AngryClient setter calls Lose at five, which pauses time and shows the lose panel. Money is kept
 * in PlayerPrefs under "money", and other scripts reach this object through the static Inst
 * property.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GM : MonoBehaviour
{
    /// <summary>
    /// Item kinds shared by orders and ingredients; ReturnTool uses a value's ToString as the name
    /// of the object to find, so renaming a member changes which object is looked up.
    /// </summary>
    public enum ObjectType
    {
        sauce1,
        sauce2,
        sauce3,
        potato,
        sausage,
        loaf,
        salad, long_Loaf,
        tomato,
        glass,
        cheese,
        onion_circle,
        cutlet,
        drink1,
        drink2,
        drink3,
        drink4,
        drink5,
        drink6,
        drink7,
        drink8,
        ready_loaf,
        ready_sausage,
        ready_cutlet,
        ready_potato,
        dough,
        dough_quad,
        pozzy,
        milk,
        jam,
        chocolate_top,
        glaze_top,
        jam_top,
        cunjut,
        candy,
        nuts,
        donutS_raw, donutM_raw, donutL_raw,
        formS, formM, formL,
        injector_empty, injector_milk, injector_jam, injector_pozzy
    }
    /// <summary>
    /// Ingredients the current burger needs, in the order they were rolled; BurgerOrdering clears
    /// and rebuilds it.
    /// </summary>
    public List<ObjectType> BurgerOrder = new List<ObjectType>();
    public List<ObjectType> BurgerFinalOrder = new List<ObjectType>();
    public List<ObjectType> HotDogFinalOrder = new List<ObjectType>();
    /// <summary>
    /// Icon prefabs matched by index to StartBurgerIngras: BurgerOrdering uses the same index into
    /// both arrays, so they must stay aligned.
    /// </summary>
    [SerializeField] private GameObject[] StartBurgerImages;
    [SerializeField] private ObjectType[] StartBurgerIngras =
        {ObjectType.cheese, ObjectType.cutlet, ObjectType.onion_circle, ObjectType.salad, ObjectType.tomato};
    [SerializeField] private ObjectType[] StartHotDogIngras =
        {ObjectType.onion_circle, ObjectType.sausage, ObjectType.sauce1, ObjectType.sauce2, ObjectType.sauce3};

    /// <summary>
    /// Indexed in step with StartHotDogIngras; HotDogOrdering also always shows the entry at index
    /// 5, which has no ingredient entry, so at least six prefabs are needed.
    /// </summary>
    [SerializeField] private GameObject[] StartHotdogImages;
    /// <summary>
    /// Indexed in step with StartDrinkIngras by both ordering methods.
    /// </summary>
    [SerializeField] private GameObject[] StartdrinkImages;
    [SerializeField] private ObjectType[] StartDrinkIngras =
        {ObjectType.drink1, ObjectType.drink2, ObjectType.drink3, ObjectType.drink4, ObjectType.drink5, ObjectType.ready_potato};

    [Header("GOs")]
    public GameObject burgerOrderPref;
    public GameObject hotdogOrderPref;
    public List<ObjectType> HotDogOrder = new List<ObjectType>();

    public Transform foodContainer;
    public Transform toolsContainer;
    public Transform workTableT;

    [Space(15)]
    public Transform[] carWp;

    [Space(10)] [Header("GUI")] public RectTransform OrderWindowBurger;
    public RectTransform containerBurger, containerBurgerDrink;

    public RectTransform OrderWindowHotDog;
    public RectTransform containerHotDog, containerHotDogDrink;
    public GameObject burgerBtn;
    public GameObject hotdogBtn;
    public GameObject LosePnl;

    public Text burgerTimerTxt;
    public Text hotdogTimertxt;
    public Text moneyTxt;
    public Text angryClientsTxt;
    public GameObject handGui;
    public GameObject knifeGui;
    public GameObject trashGui;

    /// <summary>
    /// Backing count for AngryClient; the setter puts it back to 0 once it reaches 5.
    /// </summary>
    private int _angryClients;
    private static GM _gm;
    public bool canPushOrderBurgerBtn;
    public bool canPushOrderHotdogBtn;
    public AudioClip zarka, moika, happy, angry;
    [Space] public Sprite[] Shemas;
    public string[] HelpTexts;
    private bool isHelpOpened;
    [HideInInspector] public int currentStage;
    public Transform floatingSP;
    public GameObject floatingCanvasPrefab;
    /// <summary>
    /// Lazily finds the scene's GM and caches it; a destroyed Unity object compares equal to null,
    /// so after a scene reload the getter searches again instead of returning the old instance.
    /// </summary>
    public static GM Inst
    {
        get
        {
            if (_gm == null)
            {
                _gm = FindObjectOfType<GM>();
            }
            return _gm;
        }
    }

    /// <summary>
    /// The setter writes PlayerPrefs, refreshes moneyTxt and saves at once; the getter seeds 0 when
    /// the key is missing, so a new player starts at 0 and += works on first use.
    /// </summary>
    public int Money
    {
        set
        {
            PlayerPrefs.SetInt("money", value);
            moneyTxt.text = value + string.Empty;
            PlayerPrefs.Save();
        }
        get
        {
            if (!PlayerPrefs.HasKey("money"))
            {
                PlayerPrefs.SetInt("money",0);
            }
            return PlayerPrefs.GetInt("money");
        }
    }

    /// <summary>
    /// Reaching 5 calls Lose before zeroing the field, so Lose still sees the full count and sets
    /// its reason text; the label keeps showing "5 / 5" because it is written before the reset.
    /// </summary>
    public int AngryClient
    {
        set
        {
            _angryClients = value;
            angryClientsTxt.text = _angryClients + " / 5";
            if (_angryClients >= 5)
            {
                Lose();
                _angryClients = 0;
            }
        }
        get { return _angryClients; }
    }

    void Start()
    {
        LoadPP();
    }

    /// <summary>
    /// Pauser(false) restores time scale, which Lose leaves at 0 and Unity keeps across scene
    /// loads; Money = Money reads the stored balance and runs the setter to fill moneyTxt;
    /// AngryClient = 0 initialises its label.
    /// </summary>
    void LoadPP()
    {
        Pauser(false);
        Money = Money;
        AngryClient = 0;
    }


    public void BurgerOrdering()
    {
        burgerBtn.SetActive(true);
        canPushOrderBurgerBtn = true;
        // Started by name so CloseOrder can stop it through StopCoroutine(string).
        StartCoroutine("BurgerTimer");

        // Destroy is deferred to the end of the frame, so childCount does not shrink inside the
        // loop and every old icon is removed.
        for (int i = 0; i < containerBurger.childCount; i++)
        {
            Destroy(containerBurger.GetChild(i).gameObject);

        }

        for (int s = 0; s < containerBurgerDrink.childCount; s++)
        {
            Destroy(containerBurgerDrink.GetChild(s).gameObject);
        }

        BurgerOrder.Clear();
        BurgerFinalOrder.Clear();


        OpenOrder(OrderWindowBurger);
        
        // int Random.Range excludes its maximum, so rnd is 9, 10 or 11; the same index picks both
        // the icon and the ingredient.
        int rnd = Random.Range(9, 12);
        ImageInstaler(containerBurger, StartBurgerImages, rnd);
        BurgerOrder.Add(StartBurgerIngras[rnd]);

        if (Random.Range(0f, 1f) < 50)
        {
            int r = Random.Range(0, 3);
            ImageInstaler(containerBurger, StartBurgerImages, r);
            BurgerOrder.Add(StartBurgerIngras[r]);
        }

        // rnd1 and rnd2 are each 0–2, offset by 3 and 6 into indices 3–5 and 6–8; e.g. rnd1 = 1,
        // rnd2 = 2 adds entries 4 and 8.
        int rnd1 = Random.Range(0, 3);
        int rnd2 = Random.Range(0, 3);
        ImageInstaler(containerBurger, StartBurgerImages, rnd1 + 3);
        BurgerOrder.Add(StartBurgerIngras[rnd1 + 3]);
        ImageInstaler(containerBurger, StartBurgerImages, rnd2 + 6);
        BurgerOrder.Add(StartBurgerIngras[rnd2 + 6]);

        // The drink is drawn from the whole StartDrinkIngras array and its icon goes to the
        // separate drink container.
        int rd = Random.Range(0, StartDrinkIngras.Length);
        BurgerOrder.Add(StartDrinkIngras[rd]);
        ImageInstaler(containerBurgerDrink, StartdrinkImages, rd);
        // Sets the help stage to 1 and pushes the matching help text and picture through
        // UpdateHelp.
        currentStage = 1;
        UpdateHelp();
    }

    public void HotDogOrdering()
    {
        hotdogBtn.SetActive(true);
        canPushOrderHotdogBtn = true;
        StartCoroutine("HotdogTimer");
        // A fresh hotdogOrderPref instance goes under foodContainer; CloseOrder("hotdog") later
        // destroys the object it finds by the hotdogOrder tag.
        Instantiate(hotdogOrderPref).transform.SetParent(foodContainer);
        for (int i = 0; i < containerHotDog.childCount; i++)
        {
            Destroy(containerHotDog.GetChild(i).gameObject);
        }

        for (int s = 0; s < containerHotDogDrink.childCount; s++)
        {
            Destroy(containerHotDogDrink.GetChild(s).gameObject);
        }

        HotDogOrder.Clear();
        HotDogFinalOrder.Clear();

        OpenOrder(OrderWindowHotDog);

        // Icon 5 is always shown but adds nothing to HotDogOrder.
        ImageInstaler(containerHotDog, StartHotdogImages, 5);

        // 0 to 3 onion rings, then 1 or 2 sausages, each adding one icon and one list entry.
        var onionN = Random.Range(0, 4);
        for (int i = 0; i < onionN; i++)
        {
            HotDogOrder.Add(ObjectType.onion_circle);
            ImageInstaler(containerHotDog, StartHotdogImages, 0);
        }

        var sausN = Random.Range(1, 3);
        for (int i = 0; i < sausN; i++)
        {
            HotDogOrder.Add(ObjectType.sausage);
            ImageInstaler(containerHotDog, StartHotdogImages, 1);
        }

        // With one sausage exactly one sauce is added; with two, 0 to 3 sauces. sausN is reused as
        // the sauce index 2–4, e.g. 3 picks StartHotDogIngras[3], sauce2 in the default array.
        if (sausN == 1)
        {
            for (int i = 0; i <1; i++)
            {
                sausN = Random.Range(2,5);
                HotDogOrder.Add(StartHotDogIngras[sausN]);
                ImageInstaler(containerHotDog, StartHotdogImages, sausN);
            }
        }
        else
        {
            var sauceN = Random.Range(0, 4);
            for (int i = 0; i < sauceN; i++)
            {
                sausN = Random.Range(2,5);
                HotDogOrder.Add(StartHotDogIngras[sausN]);
                ImageInstaler(containerHotDog, StartHotdogImages, sausN);
            }
        }

        // Range(0, 5) yields 0–4, so only the first five drinks can be picked here; with the
        // default array ready_potato is never chosen.
        var drinkN = Random.Range(0, 5);
        HotDogOrder.Add(StartDrinkIngras[drinkN]);
        ImageInstaler(containerHotDogDrink, StartdrinkImages, drinkN);
    }

    /// <summary>
    /// Only "burger" is matched; any other string closes the hot-dog order, hides its button,
    /// destroys the tagged order object and stops HotdogTimer.
    /// </summary>
    public void CloseOrder(string order)
    {
        if (order == "burger")
        {
            CloseOrder(OrderWindowBurger);
            burgerBtn.SetActive(false);
            canPushOrderBurgerBtn = false;
            StopCoroutine("BurgerTimer");
        }
        else
        {
            CloseOrder(OrderWindowHotDog);
            hotdogBtn.SetActive(false);
            canPushOrderHotdogBtn = false;
            Destroy(GameObject.FindGameObjectWithTag("hotdogOrder").gameObject);
            StopCoroutine("HotdogTimer");
        }
    }

    /// <summary>
    /// worldPositionStays false keeps the prefab's local RectTransform values, so the icon lays out
    /// inside the container instead of holding a world position.
    /// </summary>
    void ImageInstaler(RectTransform rt, GameObject[] mass, int i)
    {
        var go = Instantiate(mass[i]);
        go.transform.SetParent(rt, false);
    }

    /// <summary>
    /// Searches the direct children of toolsContainer's parent for one named after the ingredient's
    /// type, e.g. ObjectType.glass looks for "glass"; if found, the item is parented to it, snapped
    /// to its position with zero rotation and made non-kinematic so physics acts on it again. No
    /// match leaves the item untouched.
    /// </summary>
    public void ReturnTool(IngraCtrl ingra)
    {
        var tool = toolsContainer.parent.Find(ingra.IngraType.ToString());


        if (tool != null)
        {
            ingra.GetComponent<Rigidbody>().isKinematic = false;
            ingra.transform.SetParent(tool);
            ingra.transform.position = tool.position;
            ingra.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// When the help flag is set, the hot-dog window is also sent its Close animation, which clears
    /// the flag.
    /// </summary>
    public void OpenOrder(RectTransform panel)
    {
        panel.GetComponent<Animator>().Play("Open");
        if (isHelpOpened)
        {
            CloseOrder(OrderWindowHotDog);
        }
    }

    /// <summary>
    /// Marks help as open and fills it for currentStage.
    /// </summary>
    public void OpenHelp(RectTransform panel)
    {
        panel.GetComponent<Animator>().Play("Open");
        isHelpOpened = true;
        UpdateHelp();
    }

    /// <summary>
    /// Writes HelpTexts[currentStage] and Shemas[currentStage] into the first Text and Image under
    /// containerHotDog, so both arrays need an entry for every stage used.
    /// </summary>
    public void UpdateHelp()
    {
        containerHotDog.GetComponentInChildren<Text>().text = HelpTexts[currentStage];
        containerHotDog.GetComponentInChildren<Image>().sprite = Shemas[currentStage];
    }

    /// <summary>
    /// Only closing the hot-dog window clears the help flag.
    /// </summary>
    public void CloseOrder(RectTransform panel)
    {
        panel.GetComponent<Animator>().Play("Close");
        if (panel == OrderWindowHotDog)
        {
            isHelpOpened = false;
        }
    }

    /// <summary>
    /// Freezes the game by setting time scale to 0, shows LosePnl with a reason text when the angry
    /// count reached 5, then calls GBNHZshow with "lose" and passes "Lose Game" to LANRIDORFlurry.
    /// </summary>
    void Lose()
    {
        Pauser(true);
        LosePnl.SetActive(true);

        if (_angryClients >= 5)
        {
            LosePnl.transform.Find("Background/TextReason").GetComponent<Text>().text = "Too many angry clients";
        }

        GBNHZshow.Instance.Show("lose");// реклама 
        LANRIDORFlurry.Instance.pSetEventStr("Lose Game");
    }

    /// <summary>
    /// Counts 360 seconds down with WaitForSeconds(1), which uses scaled time and so halts while
    /// time is paused. t is decremented before display: the first tick shows 5:59, t = 75 shows
    /// 1:15. At 0 it notifies the BotController found in the scene, closes the burger order, clears
    /// the label and adds an angry client.
    /// </summary>
    public IEnumerator BurgerTimer()
    {
        var t = 360;

        while (t >= 0)
        {
            t--;
            burgerTimerTxt.text = (t / 60).ToString("0") + ":" + (t % 60).ToString("00");

            if (t <= 0)
            {
                FindObjectOfType<BotController>().FuckOffClient();
                CloseOrder("burger");
                burgerTimerTxt.text = string.Empty;
                AngryClient++;
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Same countdown for hot dogs; on expiry it closes the hot-dog order first and then notifies
    /// the CarController found in the scene.
    /// </summary>
    public IEnumerator HotdogTimer()
    {
        var t = 360;

        while (t >= 0)
        {
            t--;
            hotdogTimertxt.text = (t / 60).ToString("0") + ":" + (t % 60).ToString("00");

            if (t <= 0)
            {
                CloseOrder("hotdog");
                FindObjectOfType<CarController>().FuckOffClient();
                hotdogTimertxt.text = string.Empty;
                AngryClient++;
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// true stops scaled time, which halts the order timers and physics; false restores normal
    /// speed.
    /// </summary>
    public void Pauser(bool t)
    {
        if (t)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Scene names must match scenes listed in the build settings.
    /// </summary>
    public void Menu()
    {
        SceneManager.LoadScene("Menu");
    }

    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Adds through the Money property, so the label and PlayerPrefs update together.
    /// </summary>
    public void FreeCoins(int amount)
    {
        Money += amount;
    }

    /// <summary>
    /// The sound helpers do nothing when no AudioManager instance exists.
    /// </summary>
    public void ClickSound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.ClickSound();
        }
    }

    public void HappySound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(happy, 1f);
        }
    }

    public void AngrySound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(angry, 1f);
        }
    }
}
