/*
 * Initializes the resource manager, and in its completion callback fans out to the business,
 * bonus, pass-level, hint guide, word-library A/B and tag stages. It removes "manifest_load"
 * before dispatching "config_tag".
 */
using UnityEngine;
using BetaLog;

public class ResourcesManifestCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~ResourcesManifestCommand Start~~~~~~~~~~~~~~~~");
        AppFacade.Instance.GetResourceManager().Initialize(() =>
        {
            CommandBinder.DispatchBinding("business_load");
            CommandBinder.DispatchBinding("config_bonus");
            CommandBinder.DispatchBinding("config_passlevel");
            CommandBinder.DispatchBinding("config_hintUserGuide");
            CommandBinder.DispatchBinding("config_LevelUpdate");
            CommandBinder.RemoveBinding("manifest_load");
            CommandBinder.DispatchBinding("config_tag");
        });
    }

} // class ResourcesManifestCommand
