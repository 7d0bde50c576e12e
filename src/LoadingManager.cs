/*
 * Lazily found singleton that starts an asynchronous scene load and shows a loading panel;
 * OnDestroy clears the cached instance so the next access searches the new scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager _instance;
    [SerializeField] private GameObject loadingPanel;

    public static LoadingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoadingManager>();
            }
            return _instance;
        }
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void LoadSceneAsync(string name)
    {
        SceneManager.LoadSceneAsync(name);

        if (loadingPanel != null)
        {
            loadingPanel.SetActive(true);
        }
    }
}
