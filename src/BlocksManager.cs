using UnityEngine;


/// <summary>
/// Block管理类
/// </summary>
public class BlocksManager:MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
