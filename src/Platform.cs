using UnityEngine;

/// <summary>
/// Folders of the running platform.
/// </summary>
public static class Platform
{
    public static string PERSISTENT_DATA_PATH
    {
        get { return Application.persistentDataPath; }
    }
}
