// The scenes in build order, laid out as the editor would have them: the objects, their
// components and the references the inspector sets. Sprites, sounds and clips are blank
// placeholders.
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds each scene's objects when Host loads it, by way of the builders given to Register.
    /// Panels collects the panels that Commands.Show lists.
    /// </summary>
    public static class Scenes
    {
        // LoadWaiting's inspector checkbox.
        public static bool ClearPreferences;
        // DecideGame's inspector field: this game's id in the cross-promotion list.
        public const string OwnGameId = "7";
        // UnityAdsScript's inspector fields: the ad service's game id for each store.
        public const string AndroidAdsGameId = "1000001", IosAdsGameId = "1000002";
        /// <summary>
        /// Holds every object made through Panel, plus the PopUp object. Entries for destroyed
        /// objects are pruned each time a new panel is added.
        /// </summary>
        public static readonly List<GameObject> Panels = new List<GameObject>();

        public static void Register()
        {
            Host.Register("Splash", Splash);
            Host.Register("Loading", Loading);
            Host.Register("HomeScene", HomeScene);
            Host.Register(Valuables.SCENE_SELECTMAP, SelectMap);
            // The preload scene holds nothing but one object carrying the Preload component.
            Host.Register(Valuables.SCENE_PRELOAD, () => Add<Preload>("Preload"));
            Host.Register(Valuables.SCENE_PLAY, Play);
        }

        /// <summary>
        /// Passing false to SetParent keeps the transform's local values, so x and y are positions
        /// relative to the parent. The object is activated or deactivated only after it is placed.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(string name, Transform parent = null, bool active = true, float x = 0, float y = 0) where T : Component
        {
            return Obj(name, parent, active, x, y).AddComponent<T>();
        }

        /// <summary>
        /// Unlike Obj, a panel starts inactive unless asked otherwise. Destroyed entries compare
        /// equal to null and are dropped before each add, so the static list does not keep objects
        /// from scenes already left.
        /// </summary>
        static GameObject Panel(string name, Transform parent = null, bool active = false)
        {
            GameObject go = Obj(name, parent, active);
            Panels.RemoveAll(panel => panel == null);
            Panels.Add(go);
            return go;
        }

        // A panel whose child 0 is the popup that plays the show and hide animations.
        static GameObject Popup(string name)
        {
            GameObject panel = Panel(name);
            // The popup is the panel's child 0, and its Animation is the component that plays the
            // show and hide animations.
            Obj(name + "Popup", panel.transform).AddComponent<Animation>();
            return panel;
        }

        /// <summary>
        /// A 1×1 texture; Commands.Show skips images this narrow, so placeholders never appear in
        /// its output.
        /// </summary>
        static Sprite Blank(string name)
        {
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// Names are numbered from 0; for example, Blanks("jewel", 7) gives jewel0 to jewel6.
        /// </summary>
        static Sprite[] Blanks(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = Blank(name + i);
            return sprites;
        }

        static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        static Text Label(string name, string text, Transform parent = null, bool active = true, float x = 0, float y = 0)
        {
            Text label = Add<Text>(name, parent, active, x, y);
            label.text = text;
            return label;
        }

        /// <summary>
        /// The MainCamera tag is what lets Camera.main find this camera, which Commands.Screen uses
        /// to turn cells into screen points.
        /// </summary>
        static void MainCamera()
        {
            Camera camera = Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 0, -10);
        }

        static void Splash()
        {
            MainCamera();
            Add<LoadingLabel_UNITYUI>("LoadingLabel").gameObject.AddComponent<Text>();
            GameObject promo = Obj("InHouse");
            Add<DownloadFile>("DownloadFile", promo.transform);
            Add<TextParser>("TextParser", promo.transform);
            Add<DecideGame>("DecideGame", promo.transform).currentGameID = OwnGameId;
            SoundController sound = Add<SoundController>("SoundController");
            sound.audiosource = sound.gameObject.AddComponent<AudioSource>();
            // The clips go into Effects in the order listed, so each keeps that index within the
            // array.
            sound.Effects = new[] { Clip("magic"), Clip("lighting"), Clip("loselife"), Clip("bird"), Clip("rocket"), Clip("using"), Clip("rocketfire"), Clip("winstar") };
            sound.click = Clip("click");
            sound.crash = Clip("crash");
            sound.fusion = Clip("fusion");
            sound.boom = Clip("boom");
            sound.hammer = Clip("hammer");
            sound.suggestion = Clip("suggestion");
            sound.bonusTime = Clip("bonustime");
            MusicController music = Add<MusicController>("MusicController");
            music.audiosource = music.gameObject.AddComponent<AudioSource>();
            music.menu = Clip("menu");
            music.play = Clip("play");
            Add<Ads>("Ads");
            Add<GameServices>("GameServices");
            Add<IAPManager>("IAPManager");
        }

        static void Loading()
        {
            MainCamera();
            LoadWaiting waiting = Add<LoadWaiting>("LoadWaiting");
            // The static flag is copied in when the scene is built, so it has to be set before the
            // Loading scene loads to take effect.
            waiting.isClearPreferences = ClearPreferences;
            waiting.loadbar = Add<Image>("LoadBar");
            waiting.loadbar.fillAmount = 0f;
        }

        static void HomeScene()
        {
            MainCamera();
            Home home = Add<Home>("Home");
            // Index 0 is the sound button and index 1 the music button, the order Commands.Show
            // reads them in.
            home.AudioButton = new[] { Add<Image>("SoundButton"), Add<Image>("MusicButton") };
            home.AudioSprites = new[] { Blank("sound off"), Blank("sound on"), Blank("music on"), Blank("music off") };
            home.Setting = Popup("Setting");
            // The login panel starts visible and the logout panel hidden.
            home.LoginFB = Panel("LoginFB", null, true);
            home.LogoutFB = Panel("LogoutFB");
            GameObject ad = Panel("InHouseBanner", null, true);
            GameObject bannerObject = new GameObject("Banner", typeof(RectTransform));
            bannerObject.transform.SetParent(ad.transform, false);
            FullBanner_UnityUI banner = bannerObject.AddComponent<FullBanner_UnityUI>();
            bannerObject.AddComponent<Image>().enabled = false;
            banner.BGObject = Obj("BannerBG", ad.transform, false);
            banner.closeButtonObject = Obj("BannerClose", ad.transform, false);
            // The two icons get iconNumber 0 and 1, and their images start disabled.
            for (int i = 0; i < 2; i++)
            {
                InHouseIcon_UnityUI icon = Add<InHouseIcon_UnityUI>("Icon" + i);
                icon.iconNumber = i;
                icon.gameObject.AddComponent<Image>().enabled = false;
            }
        }

        static void SelectMap()
        {
            MainCamera();
            Add<DataLoader>("DataLoader");
            // DataLoader fills MyData, and CameraMovement takes level button presses such as
            // "press CameraMovement.LevelClick 1".
            Add<CameraMovement>("LevelMap");
        }

        /// <summary>
        /// The prefab starts inactive, with a collider sized to the 0.59 cell spacing, a sprite and
        /// animator on a child named Render, and a bird renderer that starts hidden.
        /// </summary>
        static GameObject JewelPrefab(string name)
        {
            GameObject go = Obj(name, null, false);
            go.tag = "Jewel";
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.59f, 0.59f);
            Jewel jewel = go.AddComponent<Jewel>();
            GameObject render = Obj("Render", go.transform);
            jewel.Render = render.AddComponent<SpriteRenderer>();
            jewel.Render.sprite = Blank(name);
            jewel.RenderAnimator = render.AddComponent<Animator>();
            jewel.BirdRender = Add<SpriteRenderer>("Bird", go.transform, false);
            return go;
        }

        static void Play()
        {
            MainCamera();
            Add<Common>("Common");
            Transform board = Obj("Board", null, true, 0, -2.4f).transform;
            GameObject intro = Obj("IntroBoard", null, true, -543, 0);
            Panel("Tap", intro.transform);
            GameObject block = Obj("Block", intro.transform, true, 0, 2.5f);
            block.tag = "block";
            block.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);

            Res res = Add<Res>("Res");
            res.BG = Add<SpriteRenderer>("Background");
            res.BGSprite = Blanks("background", 3);
            res.JewelPrefab = JewelPrefab("Jewel");
            res.VirusPrefab = JewelPrefab("Virus");
            res.jewelSprites = Blanks("jewel", 7);
            res.BoomPowerSprite = Blanks("boom", 6);
            res.LightPowerSprite = Blanks("lighting", 6);
            res.BirdSprites = Blanks("bird", 1);
            res.BirdCrySprites = Blanks("crying bird", 1);
            res.CellSprites = Blanks("cell", 1);
            res.FzBoomSprites = Blanks("frozen cell", 1);
            res.ItemSprite = Blanks("item", 4);
            res.SuperBird = Blank("super bird");
            // The order gives 0 boom, 1 lighting, 2 rocket fire, 3 fire, 4 bird and 5 magic, as
            // EffectManager indexes them. Only the magic prefab gets a MagicEffect component with
            // a child renderer.
            res.EffectPrefabs = new GameObject[6];
            string[] effects = { "BoomEffect", "LightingEffect", "RocketFireEffect", "FireEffect", "BirdEffect", "MagicEffect" };
            for (int i = 0; i < effects.Length; i++)
            {
                res.EffectPrefabs[i] = Obj(effects[i], null, false);
                res.EffectPrefabs[i].AddComponent<SpriteRenderer>();
            }
            res.EffectPrefabs[5].AddComponent<MagicEffect>().Render = Add<SpriteRenderer>("Render", res.EffectPrefabs[5].transform);

            GribManager grib = Add<GribManager>("GribManager");
            // The board transform is element 0 and the intro board element 1.
            grib.Parent = new[] { board, intro.transform };
            // All 72 cells are children of the board, and each has its highlight child hidden to
            // start with.
            grib.Cells = new Cell[72];
            for (int i = 0; i < grib.Cells.Length; i++)
            {
                Cell cell = Add<Cell>("Cell" + i, board);
                cell.tag = "Cell";
                cell.Render = cell.gameObject.AddComponent<SpriteRenderer>();
                cell.Render.sprite = res.CellSprites[0];
                cell.Effect = Obj("Effect", cell.transform, false);
                grib.Cells[i] = cell;
            }

            GameController game = Add<GameController>("GameController");
            game.Tornados = new List<Tornado>();
            game.Raycaster = Add<GraphicRaycaster>("Canvas");
            game.BlackPanel = Panel("BlackPanel", null, true);
            game.ItemColliders = new GameItem[5];
            game.Items = new ItemUpdate[5];
            game.UIItem = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // The five slots sit 1.1 units apart at y = -4.2, at x = -2.2, -1.1, 0, 1.1 and
                // 2.2. Slot i gets type (Item)i, and its cursor gets the same type.
                GameItem slot = Add<GameItem>("ItemSlot" + i, null, true, -2.2f + 1.1f * i, -4.2f);
                slot.tag = "Item";
                slot.Type = (Valuables.Item)i;
                slot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
                game.ItemColliders[i] = slot;
                game.Items[i] = Add<ItemUpdate>("ItemCursor" + i, null, false);
                game.Items[i].Type = slot.Type;
                // Only slots 1 to 4 get a count label, stored at UIItem[0] to UIItem[3]; UIItem[4]
                // is filled with the Selected object below.
                if (i > 0)
                {
                    game.UIItem[i - 1] = Obj("ItemCount" + i, slot.transform);
                    Label("Count", "0", game.UIItem[i - 1].transform);
                }
            }
            game.UIItem[4] = Obj("Selected", null, false);
            game.buyPanelHammer = Panel("BuyHammer");
            game.buyPanelBomb = Panel("BuyBomb");
            game.buyPanelSpiral = Panel("BuySpiral");
            game.buyPanelRocket = Panel("BuyRocket");
            game.buyPanelCoins = Panel("BuyCoins");
            game.coinDisplay = Obj("CoinDisplay");
            game.textCoins = Label("Coins", "0", game.coinDisplay.transform).gameObject;
            game.LifeFakeObj = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                game.LifeFakeObj[i] = Obj("LifeLost" + i, null, false);
                game.LifeFakeObj[i].AddComponent<Animation>();
            }
            game.BotUI = Obj("BottomBar");
            game.BotCollider = Obj("BottomCollider");
            game.ScreenObj = Obj("Screen");

            EffectManager effect = Add<EffectManager>("EffectManager");
            GameObject superBird = Obj("SuperBird", board, false);
            superBird.AddComponent<SuperBird>();
            Hammer hammer = Add<Hammer>("Hammer", null, false);
            Animation swing = hammer.gameObject.AddComponent<Animation>();
            swing.clip = new AnimationClip { name = "hammer" };
            // The clip calls HammerActive at 0.3 seconds and HammerEnding at 0.5 seconds, by name,
            // on the hammer's object.
            swing.clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "HammerActive" });
            swing.clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "HammerEnding" });
            GameObject rocket = Obj("Rocket", board, false);
            rocket.AddComponent<Rocket>();
            // The order is 0 super bird, 1 hammer, 2 rocket, as EffectManager expects.
            effect.ItemAnimation = new[] { superBird, hammer.gameObject, rocket };
            effect.Tesla = new[] { Obj("Tesla", null, false) };
            effect.MagicParent = Obj("MagicParent", board).transform;
            // Three hearts; Commands.Show counts the active ones as lives.
            effect.Hearts = new[] { Obj("Heart1"), Obj("Heart2"), Obj("Heart3") };
            // The label starts in the same "count/target" form that EffectManager writes after
            // each rescue.
            effect.TargetText = Label("Target", "0/" + Valuables.GAMETARGET, null, true, -2f, 4.3f);
            effect.TornadoText = Label("Tornado", "", null, false, 2f, 4.3f);
            effect.ItemEffect = Add<SpriteRenderer>("ItemEffect", null, false);
            effect.ItemEffect.gameObject.AddComponent<Animation>();

            GPButtonController buttons = Add<GPButtonController>("GPButtonController");
            buttons.pausebt = Add<Button>("PauseButton");
            buttons.PauseUI = Popup("PauseUI");
            buttons.GameOverUI = Popup("GameOverUI");
            buttons.WinTitle = Panel("WinTitle");
            buttons.WinUI = Panel("WinUI");
            // The stars panel sits under WinUI, and WinUI gets its own WinUI component, whose
            // three stars are panels under that star panel.
            GameObject stars = Panel("WinStars", buttons.WinUI.transform);
            GameObject winPopup = Obj("WinPopup", buttons.WinUI.transform);
            winPopup.AddComponent<Animation>();
            WinUI win = buttons.WinUI.AddComponent<WinUI>();
            win.Star = new[] { Panel("Star1", stars.transform), Panel("Star2", stars.transform), Panel("Star3", stars.transform) };
            win.UIText = new[] { Label("HighScore", "", winPopup.transform), Label("WinScore", "", winPopup.transform) };
            win.spriteItem = res.ItemSprite;
            win.imgItem = Add<Image>("FreeItem", winPopup.transform, false);
            win.RateUs = Panel("RateUs", winPopup.transform);

            Supporter supporter = Add<Supporter>("Supporter");
            // Two hint markers; Commands.Show prints the hint only while the first one is active.
            supporter.ObjRender = new[] { Obj("Hint0", board, false), Obj("Hint1", board, false) };
            Help help = Add<Help>("Help");
            help.gameObject.AddComponent<SpriteRenderer>().enabled = false;
            Obj("HelpHand", help.transform, false);
            // The tutorial panel's SpriteRenderer shows one of ten sprites, and Commands.Show
            // prints the current sprite's name.
            help.Panel = Panel("Tutorial", help.transform).AddComponent<SpriteRenderer>();
            help.PanelSprites = Blanks("tutorial", 10);
            Panel("HowToPlay", null, true).AddComponent<HowToPlay>();

            UnityAdsScript ads = Add<UnityAdsScript>("UnityAds");
            // Both game id fields are non-public, so they are set through reflection rather than
            // by assignment.
            typeof(UnityAdsScript).GetField("androidGameId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, AndroidAdsGameId);
            typeof(UnityAdsScript).GetField("iosGameId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, IosAdsGameId);
            PopUp popUp = Add<PopUp>("PopUp");
            // PopUp is made with Add rather than Panel, so it is put into Panels directly and Show
            // can list it; its three sub-panels go through Panel.
            Panels.Add(popUp.gameObject);
            popUp.coins = Panel("PopUpCoins", popUp.transform);
            popUp.boosters = Panel("PopUpBoosters", popUp.transform);
            popUp.levelUnlocked = Panel("PopUpLevelUnlocked", popUp.transform);
        }
    }
}
