/*
 * Builds an in-game debug console with labelled read-only values at the top and command rows
 * below, each row holding an input field and a button. Start fills ConsoleDictionary with current
 * game values and ConsoleItem with command delegates. Init then creates one row per entry, and a
 * coroutine re-reads the values every second and rewrites the labels. Each command row is linked
 * to its delegate through textDictionary, so on click a delegate reads its own row's input by the
 * key it was registered under.
 */
using EventUtil;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 存储控制台简单内容用的类
/// 
/// </summary>
public class ConsoleDialog : MonoBehaviour {

    /// <summary>
    /// Parameterless callback used for every console command; ConsoleItem stores one and invokes it
    /// when its button is clicked.
    /// </summary>
    public delegate void Handler();
    public Text commondText;
    /// <summary>
    /// 放简单内容用的预制体
    /// 只有一个text而已
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// 放按钮+输入框的预制体
    /// </summary>
    public GameObject itemPreFab;
    /// <summary>
    /// 放简单内容prefab的 父组件
    /// </summary>
    public Transform content;
    /// <summary>
    /// 放fun加按钮 prefab的 父组件
    /// </summary>
    public Transform ItemTransform;
    /// <summary>
    /// 上面要显示的内容是这个字典里面value的值
    /// </summary>
    public Dictionary<string, string> ConsoleDictionary = new Dictionary<string, string>();

    /// <summary>
    /// 显示输入框内容的，就是setaction 里面的参数
    /// </summary>
    private Dictionary<string, Text> textDictionary = new Dictionary<string, Text>();
    /// <summary>
    /// 中间存储预制体用的 ，
    ///  ConsoleDictionary 每更新1次，就自动更新 toaster上得值；
    ///  都是仅仅为了好看
    /// </summary>
    private Dictionary<string, Text> tempDictionary = new Dictionary<string, Text>();
    /// <summary>
    ///  继续增加就从这加
    /// </summary>
    public Dictionary<string, Handler> ConsoleItem = new Dictionary<string, Handler>();
    /// <summary>
    /// Order matters: both dictionaries must be filled before Init builds rows from them, and the
    /// refresh coroutine expects every label key in tempDictionary to exist in ConsoleDictionary.
    /// </summary>
    void Start()
    {
        AddInfo();
        AddCommand();
        Init();
        StartCoroutine(RefrushItem());
            
    }
    public void Close()
    {
        // Destroying the object also stops the refresh coroutine running on it.
        Destroy(gameObject);
    }



    /// <summary>
    /// 添加信息
    /// </summary>
    private void AddInfo() {
        // Runs once in Start and again every second from RefrushItem; every call writes the same
        // fixed keys, so the key set stays the same and each label row keeps a matching value.
        AddInfoItem("Tag", AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag);
        AddInfoItem("词库分组", UPlayerPrefs.GetString("WordLibABconfig", "未确定,默认用A，请检查线上配置"));
        AddInfoItem("服务器？", ConsoleManager._instacne.UseTestURL? "测试服" : "正式服");
        AddInfoItem("内购花费：", AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerCostAllMoneyNums.ToString());
        // The purchased items are serialized to one JSON string with Json.NET so the whole
        // collection fits in a single label.
        AddInfoItem("内购IAP：", Newtonsoft.Json.JsonConvert.SerializeObject(AppFacade.Instance.GetDataManager().ShopData.PurchasedItems));
        AddInfoItem("商店打开次数：", AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes.ToString());
        AddInfoItem("用户首次登陆时间：", AppFacade.Instance.GetDataManager().localInfo.InstallDateTime.ToString());
        AddInfoItem("appsflyer数据:", AppFacade.Instance.GetDataManager().ProcessData.appsflyerconfig);
        AddInfoItem("AndroidID:", PlatformAndroid.GetImeiData() + ":" + PlatformAndroid.GetAndroidId());
        AddInfoItem("Tag切换的配置是否获取到:", AppFacade.Instance.GetDataManager().tagData.loadonlineConfig.ToString());
        AddInfoItem("推送时间:", AppFacade.Instance.GetDataManager().ProcessData.NotifiTimes);
        // Four counters are concatenated, and the key already names the first one: values 12, 15,
        // 2 and 5 show as "关卡值:currentAbsLevel:12:unlockAbsLevel15:currentLevel2:unlockLevel5".
        AddInfoItem("关卡值:currentAbsLevel", AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel + ":unlockAbsLevel" + AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel + ":currentLevel" + AppFacade.Instance.GetDataManager().LevelData.currentLevel + ":unlockLevel" + AppFacade.Instance.GetDataManager().LevelData.unlockLevel);
        AddInfoItem("词库号:", AppFacade.Instance.GetManager<AssetBundleManager>("AssetBundleManager").GetWordVersion());
        // State and load progress are joined with no separator.
        AddInfoItem("词库情况:", AppFacade.Instance.GetDataManager().ProcessData.wordLibBundleState+ AppFacade.Instance.GetDataManager().ProcessData.ABLoadProgress);
        AddInfoItem("吐司:", AppFacade.Instance.GetDataManager().ProcessData.BonusToastShowOnce.ToString());

    }

    /// <summary>
    /// 添加上面部分信息（设置显示）
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    private void AddInfoItem(string key, string value)
    {
        // Update-or-insert, so the repeated AddInfo calls overwrite values instead of throwing on
        // a duplicate key as Dictionary.Add would.
        if (ConsoleDictionary.ContainsKey(key))
        {
            ConsoleDictionary[key] = value;
        }
        else
        {
            
            ConsoleDictionary.Add(key,value);
        }
        
    }
    /// <summary>
    /// 添加下面要执行的按钮事件
    /// </summary>
    private void AddCommand() {
        // Each command reads its row's input through textDictionary by its registration key, so
        // this key, the button label and the lookup must be the same string; a non-numeric entry
        // makes int.Parse throw before any data changes.
        ConsoleItem.Add("增加金币", () =>
        {
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(textDictionary["增加金币"].text));
        });
        ConsoleItem.Add("增加Bonus灯泡", () =>
        {
            
            // Stores the parsed number as the preference value itself rather than adding to the
            // old value.
            UPlayerPrefs.SetInt("BonusLightTimes", int.Parse(textDictionary["增加Bonus灯泡"].text));
        });
        
        ConsoleItem.Add("修改关卡", () =>
        {
            // The unlock level is recalculated first, then the level is reloaded; the callback
            // clears level save data and only then loads the Main scene.
            int index = int.Parse(textDictionary["修改关卡"].text);
            //改变unlcokabslevel
            AppFacade.Instance.GetDataManager().LevelData.CalculateAccordUnlockAbsLevel(index);
            //修改当前level等级
            AppFacade.Instance.GetDataManager().LevelData.ReLoadANewLevel(() => { AppFacade.Instance.GetDataManager().LevelData.ClearLevelSaveData(); SceneManager.LoadScene("Main"); });

        });
        ConsoleItem.Add("局内增加Bonus进度", () =>
        {
            // Needs a BonuswordComponent in the loaded scene, because FindObjectOfType returns
            // null when none exists; a fixed word is passed.
            FindObjectOfType<BonuswordComponent>().AddBonusWord("asdas");
        });
        ConsoleItem.Add("切换TAG", () =>
        {
            // Inputs 1 to 11 map to a tag name, and any other number, including 0 or a negative,
            // keeps the default user_free; for example, input 7 sets pay_mid.
            int index = int.Parse(textDictionary["切换TAG"].text);
            string tag = "user_free";
            switch (index)
            {
                case 1:
                    tag = "user_free";
                    break;
                case 2:
                    tag = "campaign";
                    break;
                case 3:
                    tag = "highiap";
                    break;
                case 4:
                    tag = "superhighiap";
                    break;
                case 5:
                    tag = "lowcampaign";
                    break;
                case 6:
                    tag = "pay_low";
                    break;
                case 7:
                    tag = "pay_mid";
                    break;
                case 8:
                    tag = "pay_high";
                    break;
                case 9:
                    tag = "pay_superhigh";
                    break;
                case 10:
                    tag = "pay_huge";
                    break;
                case 11:
                    tag = "pay_superhuge";
                    break;
            }

            // The tag is stored before the change event fires, so listeners already read the new
            // value.
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag = tag;
            EventDispatcher.TriggerEvent(GlobalEvents.PlayTagChange);
            // console 三番五次检测这个，暂时写到这吧
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.UseConsole = true;

        });
        ConsoleItem.Add("锁定TAG", () =>
        {
            // Same mapping as the switch command; in addition, the chosen tag is written to the
            // PlayerTagConfirm preference.
            int index = int.Parse(textDictionary["锁定TAG"].text);
            string tag = "user_free";
            switch (index)
            {
                case 1:
                    tag = "user_free";
                    break;
                case 2:
                    tag = "campaign";
                    break;
                case 3:
                    tag = "highiap";
                    break;
                case 4:
                    tag = "superhighiap";
                    break;
                case 5:
                    tag = "lowcampaign";
                    break;
                case 6:
                    tag = "pay_low";
                    break;
                case 7:
                    tag = "pay_mid";
                    break;
                case 8:
                    tag = "pay_high";
                    break;
                case 9:
                    tag = "pay_superhigh";
                    break;
                case 10:
                    tag = "pay_huge";
                    break;
                case 11:
                    tag = "pay_superhuge";
                    break;
            }
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag = tag;
            EventDispatcher.TriggerEvent(GlobalEvents.PlayTagChange);
            // console 三番五次检测这个，暂时写到这吧
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.UseConsole = true;
            //保存数据，不让游戏切换
            UPlayerPrefs.SetString("PlayerTagConfirm", tag);
        });
        ConsoleItem.Add("切换免费TAG", () =>
        {
            // Only inputs 1 to 5 are mapped here, so 6 and above fall back to user_free; unlike
            // the other two tag commands, this one neither sets UseConsole nor stores the tag.
            int index = int.Parse(textDictionary["切换免费TAG"].text);
            string tag = "user_free";
            switch (index)
            {
                case 1:
                    tag = "user_free";
                    break;
                case 2:
                    tag = "campaign";
                    break;
                case 3:
                    tag = "highiap";
                    break;
                case 4:
                    tag = "superhighiap";
                    break;
                case 5:
                    tag = "lowcampaign";
                    break;
                  
            }

            AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag = tag;
            EventDispatcher.TriggerEvent(GlobalEvents.PlayTagChange);
        });
        ConsoleItem.Add("解锁四道具", () =>
        {
            AppFacade.Instance.GetDataManager().PlayerData.NormalHintUnlocked = true;
            AppFacade.Instance.GetDataManager().PlayerData.PickspaceHintUnlocked = true;
            AppFacade.Instance.GetDataManager().PlayerData.RevealWordHintUnlocked = true;
            AppFacade.Instance.GetDataManager().PlayerData.SuperHintUnlocked = true;


            // The hint status is refreshed only when a game with a skill manager exists; outside
            // play, the four flags are still set in PlayerData.
            if (PlayMaster.instance != null && PlayMaster.instance.classicGame != null && PlayMaster.instance.classicGame.skillManager != null)
            {
                PlayMaster.instance.classicGame.skillManager.RefreshHintStatus();
            }
        });

    }
    private void Init() {
        // Label rows are created first, then command rows, each in dictionary enumeration order.
        // Init must run only once, because AddItem and AddButtonItem use Dictionary.Add, which
        // throws on a key already present.
        foreach (string key in ConsoleDictionary.Keys)
        {
            // The label reads key:value, the same format RefrushItem writes.
            AddItem(key, key + ":" + ConsoleDictionary[key]);
        }
        foreach (string key in ConsoleItem.Keys)
        {
            AddButtonItem(key, ConsoleItem[key]);
        }
    }
    /// <summary>
    /// 上方 添加float
    /// </summary>
    /// <param name="key"></param>
    /// <param name="textContent"></param>
    private void AddItem(string key, string textContent)
    {
        // The prefab must carry a Text on its root; that Text is kept in tempDictionary so the
        // refresh can rewrite it.
        GameObject item = Instantiate(prefab);
        Text text = item.GetComponent<Text>();
        text.text = textContent;
        tempDictionary.Add(key, text);
        // Passing false keeps the prefab's local layout under the content parent instead of its
        // world position.
        item.transform.SetParent(content, false);
        
    }
    /// <summary>
    /// 添加按钮和输入框
    /// </summary>
    /// <param name="key"></param>
    private void AddButtonItem(string text, Handler action)
    {
        GameObject item = Instantiate(itemPreFab);
        // The row's input Text is stored under the command key so the matching delegate can read
        // it at click time.
        textDictionary.Add(text, item.GetComponent<ConsoleItem>().GetInputString());
        
        // The command key also becomes the button label.
        item.GetComponent<ConsoleItem>().SetAction(text, action);
        item.transform.SetParent(ItemTransform, false);
    }
    /// <summary>
    /// 刷新基本参数用的
    /// </summary>
    /// <returns></returns>
    private IEnumerator RefrushItem() {
        while (true)
        {
            // Repeats every second until the object is disabled or destroyed.
            yield return new WaitForSeconds(1f);
            AddInfo();
            ///更新上面部分
            foreach (string key in tempDictionary.Keys)
            {
              
                // Every label key came from ConsoleDictionary during Init, and AddInfo rewrites
                // the same keys, so this lookup always finds a value.
                tempDictionary[key].text = (key + ":" + ConsoleDictionary[key]);
                
                
            }
        }
    }
}
