/*
 * Base of AppFacade: keeps the game's managers, one named GameObject each that survives scene
 * loads. Adding a name that is already there hands back the component it holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Facade
{
    private readonly Dictionary<string, GameObject> m_Managers = new Dictionary<string, GameObject>();

    public T AddManager<T>(string name) where T : Component
    {
        GameObject go;
        if (!m_Managers.TryGetValue(name, out go) || go == null)
        {
            go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
            m_Managers[name] = go;
        }
        var manager = go.GetComponent<T>();
        if (manager == null)
        {
            manager = go.AddComponent<T>();
        }
        return manager;
    }

    public T GetManager<T>(string name) where T : Component
    {
        GameObject go;
        if (m_Managers.TryGetValue(name, out go) && go != null)
        {
            return go.GetComponent<T>();
        }
        return null;
    }
}
