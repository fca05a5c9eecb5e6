/*
 * Unity entry component: on Start it logs, then builds an AppContext whose dispatch sets off the
 * whole boot chain.
 */
using UnityEngine;
using BetaLog;

public class AppStart : MonoBehaviour
{
    /// <summary>
    /// 临时代码用于初始化项目框架和启动游戏.
    /// </summary>
    private void Start()
    {
        Log.Info("开始启动游戏...");

        // 初始化 游戏应用上下文.
        new AppContext().DispatchCommand();
    }
}
