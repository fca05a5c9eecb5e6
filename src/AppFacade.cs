/*
 * Gives the game one shared AppFacade with a getter for each manager type. Each getter finds its
 * manager by name through the inherited GetManager call and then keeps it in a static field. The
 * first call of a getter does the lookup, and later calls return the cached reference without
 * asking the base Facade again. Because the fields are static, every AppFacade object shares this
 * cache, not only Instance.
 */
using UnityEngine;

public class AppFacade : Facade
{

    static AppFacade _instance;
    static DataManager _dataManager;//玩家数据管理器
    static DownLoadManager _downloadManager;//下载管理器
    static ResourceManager _resourceManager;//资源管理器
    static PurchaserManager _purchaserManager;
    static AdManager _adManager;
    static PromoteManager _promoteManager;
    static SceneLoadManager _sceneloadManager;
    static NetWorkManager _netWorkManager;
    static LevelRewardManager _LevelRewardManager;
    static KeyEventManager _KeyEventManager;

    /// <summary>
    /// Created on first read with a plain null check, and every later read returns the same object.
    /// </summary>
    public static AppFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppFacade();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Every getter below follows this pattern. A null result from GetManager is stored but still
    /// fails the null check, so the next call repeats the lookup until a manager with that name
    /// exists.
    /// </summary>
    public DataManager GetDataManager()
    {
        if (_dataManager != null)
            return _dataManager;
        _dataManager = GetManager<DataManager>("DataManager");
        return _dataManager;
    }

    public DownLoadManager GetDownloadManager()
    {
        if (_downloadManager != null)
            return _downloadManager;
        _downloadManager = GetManager<DownLoadManager>("DownloadManager");
        return _downloadManager;
    }

    public ResourceManager GetResourceManager()
    {
        if (_resourceManager != null)
            return _resourceManager;
        _resourceManager = GetManager<ResourceManager>("ResourceManager");
        return _resourceManager;
    }

    public PurchaserManager GetPurchaserManager()
    {
        if (_purchaserManager != null)
            return _purchaserManager;
        _purchaserManager = GetManager<PurchaserManager>("PurchaserManager");
        return _purchaserManager;
    }

    public AdManager GetAdManager()
    {
        if (_adManager != null)
            return _adManager;
        _adManager = GetManager<AdManager>("AdManager");
        return _adManager;
    }
    public PromoteManager GetPromoteManager()
    {
        if (_promoteManager != null)
            return _promoteManager;
        _promoteManager = GetManager<PromoteManager>("PromoteManager");
        return _promoteManager;
    }
    public SceneLoadManager GetSceneLoadManager()
    {
        if (_sceneloadManager != null)
            return _sceneloadManager;
        _sceneloadManager = GetManager<SceneLoadManager>("SceneLoadManager");
        return _sceneloadManager;
    }

    public NetWorkManager GetNetWorkManager()
    {
        if (_netWorkManager != null)
            return _netWorkManager;
        _netWorkManager = GetManager<NetWorkManager>("NetWorkManager");
        return _netWorkManager;
    }

    public LevelRewardManager GetLevelRewardManager()
    {
        if (_LevelRewardManager != null)
            return _LevelRewardManager;
        _LevelRewardManager = GetManager<LevelRewardManager>("LevelRewardManager");
        return _LevelRewardManager;
    }
    /// <summary>
    /// Adding a manager means adding one more static field and a getter written in this same
    /// cache-then-lookup form.
    /// </summary>
    public KeyEventManager GetKeyEventManager()
    {
        if (_KeyEventManager != null)
            return _KeyEventManager;
        _KeyEventManager = GetManager<KeyEventManager>("KeyEventManager");
        return _KeyEventManager;
    }
}
