// The host's scene table: what Unity's scene files would hold. For each scene it creates the
// objects that the game finds rather than creates (the start objects of "Init", HomeStart in
// "Home", the level screen in "Main") and the prefabs they instantiate. Inspector references to
// the game's own components are wired to the scene's object of that type; the other inspector
// references get blank placeholders (an empty child object, a blank component, blank art).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Called with the name of the scene being loaded. It creates that scene's objects, then wires
    /// every root object of the active scene in one pass. An unknown name creates nothing, but the
    /// wiring pass still runs over whatever roots exist.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Init": Init(); break;
            case "Home": Home(); break;
            case "Main": MainScene(); break;
        }
        // Wiring runs only after all of the scene's objects exist, so a reference to a game
        // component can find its single match anywhere in the scene. Wire skips fields that
        // already hold an object, so every assignment made by the scene code above is kept.
        Wire(SceneManager.GetActiveScene().GetRootGameObjects());
    }

    static void Init()
    {
        Add<AppStart>("AppStart");
        // UiManager keeps its object across scenes: the singletons under it stay with it.
        var ui = Add<UiManager>("UiManager");
        // One prefab per DialogType, indexed by the type's integer value (see DialogPrefabs).
        ui.BaseDialogs = DialogPrefabs();
        ui.MessageDialog = Add<MessageDialog>("MessageDialog", ui.transform);
        var sound = Add<Sound>("Sound", ui.transform);
        // Each clip array is sized from the member count of its enum, so indexing by any enum
        // value stays in range. For example, an enum with 6 members gets clips clip0 to clip5.
        sound.otherClips = Clips(Enum.GetValues(typeof(Sound.Others)).Length);
        sound.buttonClips = Clips(Enum.GetValues(typeof(Sound.Button)).Length);
        sound.comboClips = Clips(Enum.GetValues(typeof(Sound.Combo)).Length);
        // These two arrays get a fixed count of three clips rather than a count taken from an
        // enum.
        sound.settlementClips = Clips(3);
        sound.switchLetters = Clips(3);
        var music = Add<Music>("Music", ui.transform);
        music.musicClips = Clips(Enum.GetValues(typeof(Music.Type)).Length);
        Add<ConsoleManager>("ConsoleManager", ui.transform);
        Add<AppsFlyerTrackerCallbacks>("AppsFlyerTrackerCallbacks", ui.transform);
        Add<LoadingBar>("LoadingBar");
    }

    static void Home()
    {
        Add<HomeStart>("HomeStart");
        // A bare root object with no components; it only groups the home buttons.
        var canvas = new GameObject("HomeCanvas").transform;
        Add<GamePlayButton>("PlayButton", canvas);
        // Type is an enum field, which Wire never touches, so setting it here is final.
        Add<OpenDialogButton>("SettingButton", canvas).Type = DialogType.SettingDialog;
        Add<FbLoginButton>("FbLoginButton", canvas);
        // Read from the inside out: a CoinEntrance under the canvas gets a Shop-opening button
        // from StoreEntrance, then a CurrencyBallance child named CoinBalance is added under it,
        // with a Text beside it on the same object.
        Add<CurrencyBallance>("CoinBalance", StoreEntrance(Add<CoinEntrance>("CoinEntrance", canvas))).gameObject.AddComponent<Text>();
        Add<BackgroundChanger>("Background", canvas);
        LimitSaleButton(canvas);
    }

    static void MainScene()
    {
        // Unity's Camera.main finds the camera through the MainCamera tag.
        Child("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        var master = Add<PlayMaster>("PlayMaster");
        master.ArtParam = ArtParams();
        var game = Add<ClassicGame>("ClassicGame", master.transform);
        // Each prefab's builder wires only that prefab's own object, so references between its
        // parts resolve inside the prefab and not against the scene.
        var cell = Prefab.Create("Cell", go => Wire(go.AddComponent<Cell>()));
        var block = Prefab.Create("Block", go => Wire(go.AddComponent<Block>()));
        // Layout is read after Wire, which is what gives it an object if the field was empty.
        // Fitted then puts a ContentSizeFitter on that object.
        var word = Prefab.Create("WordContent", go => Fitted(Wire(go.AddComponent<WordContent>()).Layout));
        // Built after the Cell, Block and WordContent prefabs so it can point at their components.
        // These fields are set before Wire, so Wire keeps them.
        var area = Prefab.Create("GameArea", go =>
        {
            var a = go.AddComponent<GameArea>();
            a.cellPrefab = cell.GetComponent<Cell>();
            a.blockPrefab = block.GetComponent<Block>();
            a.wordContentPrefab = word.GetComponent<WordContent>();
            a.hintBGImage = Child("HintBG", a.transform, typeof(CanvasGroup));
            Fitted(Wire(a).Layout);
        });
        // ClassicGame points at the same prefab components as GameArea does.
        game.cellPrefab = cell.GetComponent<Cell>();
        game.blockPrefab = block.GetComponent<Block>();
        game.wordContentPrefab = word.GetComponent<WordContent>();
        game.gameAreaPrefab = area.GetComponent<GameArea>();

        // CanvasGroup is passed to the constructor, so the group exists before any child is added.
        var bottom = new GameObject("BottomArea", typeof(CanvasGroup)).transform;
        bottom.SetParent(master.transform);
        Add<SkillManager>("SkillManager", bottom);
        // Each name is taken from childCount before the new object is parented. SkillManager is
        // already child 0, so the four hints are named hint1 to hint4. Each carries a Button,
        // which HintButtonsAndGuides hooks up later.
        foreach (var hint in new[] { typeof(NormalHint), typeof(FingerHint), typeof(WordHint), typeof(SuperHint) })
            new GameObject("hint" + (bottom.childCount), typeof(Button), hint).transform.SetParent(bottom);
        var combos = Add<ComboManager>("ComboManager", master.transform);
        // Five Combo objects, Combo0 to Combo4, each on its own child. All start inactive (next
        // line).
        combos.ComboGameObjectList = Enumerable.Range(0, 5).Select(i => Add<Combo>("Combo" + i, combos.transform).gameObject).ToArray();
        foreach (var c in combos.ComboGameObjectList) c.SetActive(false);
        var bonus = Add<BonuswordComponent>("BonuswordComponent", master.transform);
        Add<CircleProgressBar>("ProgressBar", bonus.transform);
        Add<BonusView>("BonusView", bonus.transform);
        Add<RuntimeEffectPool>("RuntimeEffectPool");
        Add<ForbidenCtrlCover>("ForbidenCtrlCover", master.transform);
        Add<OpenDialogButton>("SettingButton", master.transform).Type = DialogType.SettingDialog;
        Add<CurrencyBallance>("CoinBalance", StoreEntrance(Add<CoinEntrance>("CoinEntrance", master.transform))).gameObject.AddComponent<Text>();
        Add<BlankAreaScript>("BlankArea", master.transform);
        LimitSaleButton(master.transform);

        var win = Add<WinDialog>("WinDialog", master.transform);
        Add<LevelRewardCtrl>("LevelReward", Add<LevelWinContent>("WinContent", win.transform).transform);
        var gift = Add<LevelRewardGiftContent>("GiftContent", win.transform);
        gift.CoinComponent = CoinBurst(gift.transform);
        gift.GiftCoin = Add<LevelRewardGiftItem>("GiftCoin", gift.transform);
        gift.GiftHint1 = Add<LevelRewardGiftItem>("GiftHint1", gift.transform);
        gift.GiftHint2 = Add<LevelRewardGiftItem>("GiftHint2", gift.transform);
        gift.GiftHint3 = Add<LevelRewardGiftItem>("GiftHint3", gift.transform);
        gift.GiftHint4 = Add<LevelRewardGiftItem>("GiftHint4", gift.transform);
        win.gameObject.SetActive(false);

        // Each guide is made by Guide<T>, which returns it already inactive.
        var guide = Add<UserGuid>("UserGuid", master.transform);
        guide.SwitchTwoLettersGuidance = Guide<FirstLevelGuide>(guide, "SwitchTwoLettersGuidance");
        // FirstLevelGuide's Hand is set here by hand. Wire will not replace it, because it only
        // fills fields that are still empty.
        guide.SwitchTwoLettersGuidance.GetComponent<FirstLevelGuide>().Hand = Child("Hand", guide.SwitchTwoLettersGuidance.transform, typeof(CanvasGroup));
        guide.FirstLevelStepTwoGuide = Guide<FirstLevelStepTwoGuide>(guide, "FirstLevelStepTwoGuide");
        guide.SwitchOnlyLettersGuidance = Guide<TwoAreaGuide>(guide, "SwitchOnlyLettersGuidance");
        guide.BuyCoinsRemoveAdGuidanc = Guide<BuyCoinsRemoveAdGuidance>(guide, "BuyCoinsRemoveAdGuidanc");
        guide.FillBonusGuidance = Guide<FillBonusGuidance>(guide, "FillBonusGuidance");
        guide.GetBonusWordGuidance = Guide<GetBonusWordGuidance>(guide, "GetBonusWordGuidance");
        guide.UseHintGuidance = Guide<UseHintGuidance>(guide, "UseHintGuidance");
        guide.PickSpaceGuidance = Guide<PickSpaceGuidance>(guide, "PickSpaceGuidance");
        guide.RevealsWordsGuidance = Guide<RevealsWordsGuidance>(guide, "RevealsWordsGuidance");
        guide.LightningGuidance = Guide<LightningGuidance>(guide, "LightningGuidance");
        guide.FixedLetterGuidance = Guide<FixedLettersGuidance>(guide, "FixedLetterGuidance");
        guide.GroupHintGuidance = Guide<GroupHintGuidance>(guide, "GroupHintGuidance");
        // The UserGuid's own hand, separate from the FirstLevelGuide's Hand.
        guide.Hand = Child("Hand", guide.transform, typeof(CanvasGroup));
        guide.maskImage = Add<Image>("Mask", guide.transform);
        guide.maskImage.gameObject.AddComponent<CanvasGroup>();
        // Runs last because it looks up the hints, the bonus icon and the coin entrance under the
        // master, and all of those must already exist.
        HintButtonsAndGuides(master, guide);
    }

    /// <summary>The hint buttons' clicks and animators, and what the guides lift: each unlock guide
    /// its hint button, the bonus guides the bonus icon, the buy-coins guide the coin entrance. The
    /// guides' hand starts hidden.</summary>
    static void HintButtonsAndGuides(PlayMaster master, UserGuid guide)
    {
        // Passing true includes inactive objects. Every hint gets an Animator and a click listener
        // that sends "Click" to that same hint's object.
        foreach (var hint in master.GetComponentsInChildren<HintBase>(true))
        {
            hint.ani = hint.gameObject.AddComponent<Animator>();
            hint.GetComponent<Button>().onClick.AddListener(() => hint.SendMessage("Click"));
        }
        // The no-argument GetComponentInChildren skips inactive objects. The hint objects are
        // never deactivated, so each lookup finds its hint.
        var normal = master.GetComponentInChildren<NormalHint>();
        var use = guide.UseHintGuidance.GetComponent<UseHintGuidance>();
        use.extraWordIconTrans = normal.transform;
        // Each unlock guide shares the Animator of the hint button it points at.
        use.ani = normal.ani;
        var finger = master.GetComponentInChildren<FingerHint>();
        var pick = guide.PickSpaceGuidance.GetComponent<PickSpaceGuidance>();
        pick.extraWordIconTrans = finger.transform;
        pick.ani = finger.ani;
        var word = master.GetComponentInChildren<WordHint>();
        var reveal = guide.RevealsWordsGuidance.GetComponent<RevealsWordsGuidance>();
        reveal.extraWordIconTrans = word.transform;
        reveal.ani = word.ani;
        var super = master.GetComponentInChildren<SuperHint>();
        var lightning = guide.LightningGuidance.GetComponent<LightningGuidance>();
        lightning.extraWordIconTrans = super.transform;
        lightning.ani = super.ani;
        // The two bonus guides point at the same bonus icon transform.
        var bonusIcon = master.GetComponentInChildren<BonuswordComponent>().transform;
        guide.FillBonusGuidance.GetComponent<FillBonusGuidance>().extraWordIconTrans = bonusIcon;
        guide.GetBonusWordGuidance.GetComponent<GetBonusWordGuidance>().extraWordIconTrans = bonusIcon;
        guide.BuyCoinsRemoveAdGuidanc.GetComponent<BuyCoinsRemoveAdGuidance>().extraWordIconTrans = master.GetComponentInChildren<CoinEntrance>().transform;
        guide.Hand.SetActive(false);
    }

    /// <summary>
    /// Returns the GameObject rather than the component because UserGuid's guide fields hold
    /// GameObjects. The object is deactivated right after it is created.
    /// </summary>
    static GameObject Guide<T>(UserGuid owner, string name) where T : NoviceGuide
    {
        var go = Add<T>(name, owner.transform).gameObject;
        go.SetActive(false);
        return go;
    }

    /// <summary>One prefab per DialogType, in enum order, carrying the Dialog class of that type
    /// (the Extra Word information page the base Dialog; a type with no class in the game gets an
    /// empty slot).</summary>
    static GameObject[] DialogPrefabs()
    {
        // Several types share a class: PromoteDialog serves both promote sizes, and PushDialog
        // serves three push types.
        var classes = new Dictionary<DialogType, Type>
        {
            { DialogType.Shop, typeof(StoreDialog) }, { DialogType.HowtoPlay, typeof(HowToPlayDialog) },
            { DialogType.Rate, typeof(RateDialog) }, { DialogType.RewardVideoDialog, typeof(RewardVideoDialog) },
            { DialogType.FbLoginSuccess, typeof(FbLoginSuccessDialog) }, { DialogType.FbLoginFail, typeof(FbLoginFailDialog) },
            { DialogType.SettingDialog, typeof(SettingDialog) }, { DialogType.ShopSuccessDialog, typeof(ShopSuccessDialog) },
            { DialogType.LimitSale, typeof(LimitSaleDialog) }, { DialogType.RateGift, typeof(RateGiftDialog) },
            { DialogType.SubscriptionDialog, typeof(SubscriptionDialog) }, { DialogType.SubscriptionPrivilegeDialog, typeof(SubscriptionPrivilegeDialog) },
            { DialogType.ShopPiggyBankDialog, typeof(PiggyBankDialog) }, { DialogType.ShopAccountSuccessDialog, typeof(ShopAccountSuccessDialog) },
            { DialogType.PiggyBankAccountDialog, typeof(PiggyBankAccountDialog) }, { DialogType.PromoteSmallDialog, typeof(PromoteDialog) },
            { DialogType.PromoteLargeDialog, typeof(PromoteDialog) }, { DialogType.HelpDialog, typeof(HelpDialog) },
            { DialogType.PushDialog, typeof(PushDialog) }, { DialogType.PushDisAbleDialog, typeof(PushDialog) },
            { DialogType.PushContinueDialog, typeof(PushDialog) }, { DialogType.SyncServerProgressDialog, typeof(SyncServerDataDialog) },
            { DialogType.SyncServerTipsDialog, typeof(SyncServerTipDialog) }, { DialogType.BonusDialog, typeof(BonusDialog) },
            { DialogType.FbLoginTipDialog, typeof(FbLoginTipsDialog) }, { DialogType.PrivacyPolicyDialog, typeof(PrivacyPolicyDialog) },
            { DialogType.ConsoleDialog, typeof(ConsoleDialog) }, { DialogType.CommingSoonDialog, typeof(CommingSoonDialog) },
            { DialogType.AnswerDialog, typeof(AnswerDialog) }, { DialogType.QuitDialog, typeof(QuitDialog) },
            { DialogType.ExtraWord, typeof(Dialog) },
        };
        // Each DialogType's integer value is its slot, so the enum's values must run from 0 to
        // count−1. A type that is missing from the map leaves its slot null.
        var prefabs = new GameObject[Enum.GetValues(typeof(DialogType)).Length];
        foreach (var pair in classes)
        {
            // Every dialog prefab gets a Canvas, a CanvasScaler and its dialog component, and that
            // component is wired first. ShopDialog and DialogChildren then add parts only when the
            // matching component is present; for any other type they add nothing.
            prefabs[(int)pair.Key] = Prefab.Create(pair.Key.ToString(), go =>
            {
                go.AddComponent<Canvas>();
                go.AddComponent<CanvasScaler>();
                Wire(go.AddComponent(pair.Value));
                ShopDialog(go);
                DialogChildren(go);
            });
        }
        // Runs after the loop because it reads specific slots by type; those prefabs must exist by
        // then.
        OfferItems(prefabs);
        return prefabs;
    }

    /// <summary>The coin counter opens the store when tapped.</summary>
    static Transform StoreEntrance(CoinEntrance entrance)
    {
        // The button goes on the entrance's own object, so tapping the counter itself opens the
        // store.
        entrance.gameObject.AddComponent<OpenDialogButton>().Type = DialogType.Shop;
        return entrance.transform;
    }

    /// <summary>The store's scroll view and its row prefabs (in ShopItemType order); the success
    /// dialog's hint counts each sit in a row of their own (a row is hidden when its count is 0).</summary>
    static void ShopDialog(GameObject go)
    {
        var store = go.GetComponent<StoreDialog>();
        if (store != null)
        {
            // scrollRect and scrollContent already hold placeholders from the Wire call in
            // DialogPrefabs, which ran before this method. The casts need those placeholders'
            // transforms to be RectTransforms.
            store.scrollRect.content = (RectTransform)store.scrollContent;
            store.scrollRect.viewport = (RectTransform)Child("Viewport", store.scrollRect.transform).transform;
            // Apart from the two gift prefabs, each row prefab carries at least one component: a
            // Button, or a shop item with its coin burst.
            store.listPrefabs = new List<GameObject>
            {
                Prefab.Create("SpaceGift"), Prefab.Create("SpaceDiscountGift"),
                ShopItem<ShopNormalItem>("FestivalItem"), ShopItem<ShopNormalItem>("NormalItem"), ShopItem<ShopNormalItem>("AdItem"),
                ShopItem<ShopSaleItem>("HintItem"), ShopItem<ShopSaleItem>("HintCoinItem"),
                Prefab.Create("MoreOffersButton", b => b.AddComponent<Button>()),
            };
        }
        var success = go.GetComponent<ShopSuccessDialog>();
        if (success != null)
            foreach (var text in new[] { success.NormalHintText, success.FingerHintText, success.WordHintText, success.SuperHintText })
                text.transform.SetParent(Child(text.name + "Row", go.transform).transform, false);
    }

    static GameObject ShopItem<T>(string name) where T : ShopBaseItem
    {
        // The Button and the coin burst are added before the item component is wired, so a
        // reference to the burst's ClaimCoinComponent can find it as the one match in the prefab.
        return Prefab.Create(name, go =>
        {
            go.AddComponent<Button>();
            CoinBurst(go.transform);
            Wire(go.AddComponent<T>());
        });
    }

    /// <summary>The children that the prefabs of the settings, Facebook tips, coin-claim, how-to-play
    /// and console dialogs hold beside their blank placeholders.</summary>
    static void DialogChildren(GameObject dialog)
    {
        var setting = dialog.GetComponent<SettingDialog>();
        if (setting != null)
        {
            // The NotificationToggle component is added before the listener below, because the
            // listener looks it up when it starts.
            setting.NotificationToggle.gameObject.AddComponent<NotificationToggle>().toggle = setting.NotificationToggle;
            setting.NotificationToggle.gameObject.AddComponent<NotificationToggleListener>();
            // The back button is moved under a new BackGroup child, keeping its local transform.
            setting.BackButton.transform.SetParent(Child("BackGroup", dialog.transform).transform, false);
        }
        var tips = dialog.GetComponent<FbLoginTipsDialog>();
        if (tips != null) tips.FbLoginButton.gameObject.AddComponent<FbLoginButton>();
        // Every dialog derived from ClaimCoinBaseDialog gets its own coin burst.
        if (dialog.GetComponent<ClaimCoinBaseDialog>() != null)
            CoinBurst(dialog.transform);
        if (dialog.GetComponent<HowToPlayDialog>() != null)
        {
            // Three dots and three pages, with a fixed page width of 720. The navigation's private
            // content and buttons fields are then set through reflection.
            var nav = Add<HowToPlayNavigation>("Navigation", dialog.transform);
            var dots = Child("Dots", nav.transform).transform;
            var view = Add<UI.PageView>("PageView", nav.transform);
            view.content = (RectTransform)Child("Pages", view.transform).transform;
            view.pageWidth = 720;
            for (int i = 0; i < 3; i++)
            {
                Child("Dot" + i, dots, typeof(Image));
                Child("Page" + i, view.content);
            }
            Set(nav, "content", dots);
            // The Previous and Next children each carry an Image and a Button; only the Button
            // components go into the array.
            Set(nav, "buttons", new[] { "Previous", "Next" }.Select(n => Child(n, nav.transform, typeof(Image), typeof(Button)).GetComponent<Button>()).ToArray());
        }
        var console = dialog.GetComponent<ConsoleDialog>();
        if (console != null)
        {
            console.prefab = Prefab.Create("ConsoleInfo", go => go.AddComponent<Text>());
            console.itemPreFab = Prefab.Create("ConsoleItem", go => Wire(go.AddComponent<ConsoleItem>()));
        }
        // A second wiring pass over the dialog. Children added after the first pass (coin burst,
        // navigation, console prefabs) can now fill fields that are still empty, and fields filled
        // by the first pass stay as they are.
        Wire(new[] { dialog });
    }

    /// <summary>The settings prefab's listener on the notification switch: once NotificationToggle
    /// has set the switch, a tap calls its OnToggleNotification.</summary>
    class NotificationToggleListener : MonoBehaviour
    {
        /// <summary>
        /// Needs a NotificationToggle on the same object. DialogChildren adds both components to
        /// the switch's object.
        /// </summary>
        void Start()
        {
            var notification = GetComponent<NotificationToggle>();
            notification.toggle.onValueChanged.AddListener(notification.OnToggleNotification);
        }
    }

    static void Set(object target, string field, object value)
    {
        // Finds only non-public instance fields that the target's type can see. If the name is not
        // found, GetField returns null and the SetValue call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // ---- offers: the limited-sale button and the items of the offer dialogs ----

    /// <summary>The limited-sale button with its countdown, shown while the sale lasts.</summary>
    static void LimitSaleButton(Transform parent)
    {
        // The countdown text sits on the button's child, and the button sits on the sale button's
        // child.
        var sale = Add<ShopLimitSaleButton>("LimitSaleButton", parent);
        sale.button = Add<Button>("Button", sale.transform);
        sale.clockText = Add<ShopClockText>("Clock", sale.button.transform);
    }

    /// <summary>The items that the promotion, limited-sale, subscription and piggy-bank dialogs hold.</summary>
    static void OfferItems(GameObject[] prefabs)
    {
        // Both promote sizes get their own ShopSaleItem.
        foreach (var type in new[] { DialogType.PromoteSmallDialog, DialogType.PromoteLargeDialog })
        {
            var promote = prefabs[(int)type].GetComponent<PromoteDialog>();
            promote.promotionItem = Item<ShopSaleItem>(promote.transform);
        }
        var sale = prefabs[(int)DialogType.LimitSale].GetComponent<LimitSaleDialog>();
        sale.promotionItem = Item<ShopLimitSaleItem>(sale.transform);
        sale.clockText = Item<ShopClockText>(sale.transform);
        var subscription = prefabs[(int)DialogType.SubscriptionDialog].GetComponent<SubscriptionDialog>();
        // The extra builder adds the subscription item's price text before the item is wired, so
        // Wire keeps it.
        subscription.promotionItem = Item<ShopSubscriptionItem>(subscription.transform, go => go.GetComponent<ShopSubscriptionItem>().m_textPrice = Add<LinkImageText>("Price", go.transform));
        var piggy = prefabs[(int)DialogType.ShopPiggyBankDialog].GetComponent<PiggyBankDialog>();
        // The piggy-bank item gets five sprites, named cat0 to cat4.
        piggy.promotionItemList.Add(Item<ShopPiggyBankItem>(piggy.transform, go => go.GetComponent<ShopPiggyBankItem>().sprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "cat" + i }).ToArray()));
        // The claim button sits under a Claim child of the claim item.
        piggy.claimItem = Item<ShopPiggyBankClaimItem>(piggy.transform, go =>
        {
            var claim = go.GetComponent<ShopPiggyBankClaimItem>();
            claim.claimObject = Child("Claim", go.transform);
            claim.claimButton = Add<Button>("ClaimButton", claim.claimObject.transform);
        });
    }

    /// <summary>A dialog's item: a button with the item component (and, for a shop item, the coin
    /// burst that flies to the coin counter), built as a prefab part and put under the dialog.</summary>
    static T Item<T>(Transform dialog, Action<GameObject> build = null) where T : Component
    {
        var item = Prefab.Create(typeof(T).Name, go =>
        {
            // The item before its button: it still finds the button when both are destroyed.
            go.AddComponent<T>();
            // Only shop items get a Button and a coin burst; other component types such as
            // ShopClockText get just the component.
            if (typeof(ShopBaseItem).IsAssignableFrom(typeof(T)))
            {
                go.AddComponent<Button>();
                CoinBurst(go.transform);
            }
            // The caller's extra parts are added before wiring, so what they set is kept and what
            // they add can be matched.
            if (build != null) build(go);
            Wire(new[] { go });
        });
        // The built item is moved under the dialog and keeps its local transform; the item
        // component is returned, not its object.
        item.transform.SetParent(dialog, false);
        return item.GetComponent<T>();
    }

    /// <summary>The coin burst under a claim: it flies its coins to the coin counter.</summary>
    static ClaimCoinComponent CoinBurst(Transform parent)
    {
        var coins = Add<ClaimCoinComponent>("Coins", parent);
        // The CoinCollect prefab carries a ParticleTarget.
        coins.CoinCollect = Prefab.Create("CoinCollect", go => go.AddComponent<ParticleTarget>());
        return coins;
    }

    static ArtParam ArtParams()
    {
        // Fixed timing values for the level screen. Every public AnimationCurve field below
        // becomes a straight line from (0,0) to (1,1).
        var art = ScriptableObject.CreateInstance<ArtParam>();
        art.passiveCellMoveTime = 0.2f;
        art.activeCellMoveTime = 0.15f;
        art.newfindBonusWordFlyTime = 0.5f;
        art.LevelCellAppearIntervalTime = 0.02f;
        art.CellCorrectEffectIntervalTime = 0.05f;
        art.NormalHintFlyTime = 0.4f;
        art.ScanerDelay = 0.1f;
        art.ScanerInterval = 0.1f;
        art.ScanerScaleTime = 0.2f;
        art.ScanerScaleRatio = 1.2f;
        art.areaHintDelayTime = 0.5f;
        foreach (var f in typeof(ArtParam).GetFields().Where(f => f.FieldType == typeof(AnimationCurve)))
            f.SetValue(art, AnimationCurve.Linear(0, 0, 1, 1));
        return art;
    }

    static AudioClip[] Clips(int count)
    {
        // For example, count 3 gives clips named clip0, clip1 and clip2; count 0 gives an empty
        // array.
        return Enumerable.Range(0, count).Select(i => new AudioClip { name = "clip" + i }).ToArray();
    }

    static GameObject Child(string name, Transform parent, params Type[] components)
    {
        // The components are added as the object is created. Parenting with false keeps the
        // object's local transform.
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // With no parent the object stays a root of the active scene, which is where Build's
        // wiring pass looks.
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    // ---- inspector references ----

    static readonly Assembly Game = typeof(AppStart).Assembly;

    /// <summary>Wires the inspector references of the game's components under these roots: a
    /// reference to a game component goes to the one object of that type among them (or in the
    /// scene); other references that are still empty get blank placeholders.</summary>
    static void Wire(IEnumerable<GameObject> roots)
    {
        // This collects every component under the roots, including inactive ones. The list is the
        // search set for every reference match below.
        var all = roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).ToList();
        // Only components from the game's assembly have their fields filled. Placeholders created
        // during this pass are not in the list, so they are neither searched nor wired.
        foreach (var component in all.Where(c => c.GetType().Assembly == Game).ToList())
        {
            foreach (var field in SerializedFields(component.GetType()))
            {
                // A field that already holds an object is left as it is.
                if (field.GetValue(component) as UnityEngine.Object != null) continue;
                var type = field.FieldType;
                if (typeof(Component).IsAssignableFrom(type) && type.Assembly == Game)
                {
                    var matches = all.Where(c => type.IsInstanceOfType(c)).ToList();
                    // Exactly one match is required. With zero or several matches the field stays
                    // empty and gets no placeholder: for example, a field typed HintBase would see
                    // four hint objects in the level screen.
                    if (matches.Count == 1) field.SetValue(component, matches[0]);
                    continue;
                }
                // Any other reference gets a placeholder named after the field and placed under
                // the component's own object.
                var blank = Blank(type, field.Name, component.transform);
                if (blank != null) field.SetValue(component, blank);
            }
        }
    }

    /// <summary>
    /// Wires only within this one root and its children, then returns the root for chaining.
    /// </summary>
    static T Wire<T>(T prefabRoot) where T : Component
    {
        Wire(new[] { prefabRoot.gameObject });
        return prefabRoot;
    }

    static void Fitted(Component layout) { layout.gameObject.AddComponent<ContentSizeFitter>(); }

    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // Walks up through base types while they belong to the game, so fields inherited from game
        // base classes count too; it stops at the first base type outside the game. DeclaredOnly
        // keeps each field from being reported twice.
        for (var t = type; t != null && t.Assembly == Game; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                    yield return f;
    }

    static UnityEngine.Object Blank(Type type, string name, Transform parent)
    {
        // A GameObject, or a concrete component type from outside the game, becomes a new child
        // object named after the field.
        if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly != Game))
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            if (type == typeof(GameObject)) return go;
            // Every GameObject already has a Transform, so a Transform field gets the new object's
            // own transform instead of a second component.
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            return go.AddComponent(type);
        }
        // ScriptableObjects are created without a parent object.
        if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
        if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(AnimationClip) || type == typeof(Texture2D))
        {
            // A Texture2D is created at 1×1 pixels; the other asset types use their parameterless
            // constructor.
            var asset = type == typeof(Texture2D) ? new Texture2D(1, 1) : (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        // Any other type, including game components and abstract types, gets null, and the field
        // stays empty.
        return null;
    }
}
