/*
 * Starts scene loads and reacts to each finished load: it releases the bundle, texture and dialog
 * caches, records the scene name, reports scene events and notifies the promote manager, in that
 * order. The sceneLoaded handler is attached only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadManager : MonoBehaviour
{
    private AsyncOperation _sceneAsyncOperation;
    System.String activeSceneName = System.String.Empty;

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Starts a load without tracking it, so unlike LoadSceneAsync it is not dropped while another
    /// load is running.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }

    public void LoadSceneAsync(string sceneName, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        // A request made while the tracked load is still running is ignored.
        if (_sceneAsyncOperation != null && !_sceneAsyncOperation.isDone)
        {
            return;
        }
        _sceneAsyncOperation = SceneManager.LoadSceneAsync(sceneName, loadSceneMode);
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Runs for every loaded scene, including additive loads, and clears caches before the new
        // scene's events are handled.
        AppFacade.Instance.GetResourceManager().Release();
        UiManager.Instance.Release();
        OnSceneLoad(scene.name);
        AppFacade.Instance.GetPromoteManager().OnLevelFinishedLoading(scene, mode);
    }

    /// <summary>
    /// Record the loaded scene and report scene specific events
    /// </summary>
    private void OnSceneLoad(string sceneName)
    {
        activeSceneName = sceneName;
        switch (sceneName)
        {
            case "Init":
                break;
            case "Home":
                ReportDataManager.teach_home_loaded_end();
                // shop_user_active is reported only on a Home load while userActive is false; the
                // flag is set first, so later Home loads skip it.
                if (!AppFacade.Instance.GetDataManager().ProcessData.userActive)
                {
                    AppFacade.Instance.GetDataManager().ProcessData.userActive = true;
                    ReportDataManager.shop_user_active();
                }
                break;
            case "Main":
                break;
        }
    }

    /// <summary>
    /// Get active scene name
    /// </summary>
    public string GetActiveSceneName()
    {
        return activeSceneName;
    }

    void OnApplicationFocus(bool focus)
    { 
        // Reports both gaining and losing focus.
        ReportDataManager.system_backtogame(focus);
    }
}
