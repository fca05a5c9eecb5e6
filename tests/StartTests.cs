/*
 * Checks that starting a world sets the frame rate and creates the named manager objects, and that
 * CommandBinder handles a command removing its own binding inside Execute.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void AppStartAddsTheStartManagersAndRunsTheStartCommands()
    {
        using var world = new GameWorld();
        world.Start();
        world.Frames(3);
        Assert.Equal(30, Application.targetFrameRate);
        foreach (var name in new[] { "DownloadManager", "DataManager", "ResourceManager", "BusinessConfigManager", "NetWorkManager", "LevelRewardManager", "KeyEventManager" })
            Assert.NotNull(GameObject.Find(name));
        Assert.NotNull(AppFacade.Instance.GetDataManager());
        Assert.NotNull(AppFacade.Instance.GetKeyEventManager());
    }

    class SelfRemovingCommand : ICommand
    {
        /// <summary>
        /// Static, so it outlives the command instances. The test resets it first.
        /// </summary>
        public static int Runs;
        public void Execute()
        {
            Runs++;
            CommandBinder.RemoveBinding("self_removing");
        }
    }

    [Fact]
    public void ACommandCanRemoveItsOwnBindingWhileItRuns()
    {
        SelfRemovingCommand.Runs = 0;
        CommandBinder.AddBinding<SelfRemovingCommand>("self_removing");
        CommandBinder.DispatchBinding("self_removing");
        // The second dispatch finds no binding, so Runs stays 1.
        CommandBinder.DispatchBinding("self_removing");
        Assert.Equal(1, SelfRemovingCommand.Runs);
    }
}
