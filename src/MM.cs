/*
 * Menu-scene controller: it shares the "money" PlayerPrefs balance with the game scene, spawns a
 * persistent location object once, starts menu music, and keeps the loading panel up until
 * GBNHZinit reports its load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MM : MonoBehaviour
{

    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private GameObject locationPrefab;

    public int Money
    {
        set
        {
            PlayerPrefs.SetInt("money", value);
            PlayerPrefs.Save();
        }
        get
        {
            if (!PlayerPrefs.HasKey("money"))
            {
                PlayerPrefs.SetInt("money", 0);
            }
            return PlayerPrefs.GetInt("money");
        }
    }

    public void FreeCoins(int amount)
    {
        Money += amount;
    }

    void Start()
    {
        // The tag check stops a second copy being made when the menu loads again, as long as the
        // spawned object carries the Location tag.
        if (GameObject.FindGameObjectWithTag("Location") == null)
        {
            DontDestroyOnLoad(Instantiate(locationPrefab));
        }

        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnLoad);

        AudioManager.Instance.PlayMusic(0);
    }
    /// <summary>
    /// Unregisters so the listener does not call into a destroyed menu.
    /// </summary>
    void OnDestroy()
    {
        GBNHZinit.RemoveOnLoadListener(OnLoad);
    }
    /// <summary>
    /// Hides the panel whether or not ok is true.
    /// </summary>
    void OnLoad(bool ok)
    {
        loadingPanel.SetActive(false);               
    }

    void OnEnable()
    {
    }

    public void ClickSound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.ClickSound();
        }
    }
}
