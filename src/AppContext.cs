/// <summary>
/// Builds the startup command table and starts the boot chain. The constructor binds each startup
/// command class to a string key through CommandBinder, so every key exists before anything is
/// dispatched. DispatchCommand fires only the entry keys. Most other keys are fired later by the
/// commands themselves as each stage finishes.
/// </summary>
public class AppContext {
    /// <summary>
    /// 初始化绑定的 框架命令.
    /// </summary>
    public AppContext() {
        this.InitFrameWork();
    }

    /// <summary>
    /// 初始化绑定的 框架命令.
    /// </summary>
    public void InitFrameWork() {

        // 配置配置成功 相关操作
        CommandBinder.AddBinding<AppConfigCommand>("game_config");
        CommandBinder.AddBinding<AppStartUpCommand>("game_start");

        // 启动流程
        CommandBinder.AddBinding<ResourcesManifestCommand>("manifest_load");
        // Several keys bound here are dispatched by other commands. ResourcesManifestCommand fires
        // business_load, config_bonus, config_passlevel, config_hintUserGuide, config_LevelUpdate
        // and config_tag. BusinessCommand fires word_load, and AppSdkCommand fires game_loadscene.
        CommandBinder.AddBinding<BusinessCommand>("business_load");
        CommandBinder.AddBinding<WordLoadCommand>("word_load");
        CommandBinder.AddBinding<BonusCommand>("config_bonus");
        CommandBinder.AddBinding<LevelUpdateCommand>("config_LevelUpdate");
        CommandBinder.AddBinding<PassLevelCommand>("config_passlevel");
        CommandBinder.AddBinding<LoadBackGroundCommand>("bg_load");
        CommandBinder.AddBinding<TagCommand>("config_tag");
        CommandBinder.AddBinding<AppSdkCommand>("sdk_load");
        CommandBinder.AddBinding<LoadSceneCommand>("game_loadscene");
        CommandBinder.AddBinding<HomeSceneCommand>("home_load");
        //HintUserGuide动效数据
        CommandBinder.AddBinding<HintUserGuideCommand>("config_hintUserGuide");
        
        //网络重连
        CommandBinder.AddBinding<AppReConnectCommand>("game_reconnect");
    }

    /// <summary>
    /// 分发绑定命令.
    /// </summary>
    public void DispatchCommand()
    {
        // 游戏入口启动
        CommandBinder.DispatchBinding("game_config");
        // game_start registers the managers, including the resource manager that manifest_load
        // then uses, so it is dispatched before manifest_load.
        CommandBinder.DispatchBinding("game_start");

        // 资源和广告管理
        CommandBinder.DispatchBinding("manifest_load");

        // Home阶段
        CommandBinder.DispatchBinding("bg_load");

        // 移除初始化命令
        CommandBinder.RemoveBinding("game_start");
    }

} // class AppContext
