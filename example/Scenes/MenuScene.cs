// SettingsMenu (build index 1), as its scene file would hold it: the menu camera with its four
// panels (characters, shop, achievements, leaderboard) and panel buttons, the settings screen,
// the medal, the start panel with the tower selection,
// MenuSounds, AdvertScript, EventSystem, Transition with its map, LoadingPurchase, the Gold text,
// and the persistent AudioAmbiance and Purchaser that first appear here.
// World layout: panels at x 0, 10, 20, 30 (camera at z -100, orthographic size 5, so a 1080x1920
// screen shows x +-2.8125 and y +-5 around it); the settings screen at x 50.
using System.Collections.Generic;
using System.Linq;
using BlendModes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// Builds the menu scene in code: it creates each GameObject, attaches its components and fills
/// their inspector fields. Build runs top to bottom. It makes the shared pieces first (music, event
/// system, sounds, the reward overlay, the four camera stops), then each panel, the tower
/// selection, the camera with its buttons and top bar, the settings screen, the transition map and
/// the purchase objects. Later steps wire in objects made earlier; the camera, advert and purchaser
/// all receive the ShopScript. The private helpers build repeated shapes whose child order the
/// reading scripts index into, so reordering the Make calls inside them shifts those indices.
/// </summary>
public static class MenuScene
{
    const int UILayer = 5;
    const float PanelSpacing = 10f;

    public static void Build()
    {
        // Sprites("Character", 38) yields Character0 to Character37. The same list instance goes
        // to both SelectCharacter and ShopScript, as does the weapon list.
        List<Sprite> charaSprites = Sprites("Character", 38);
        List<Sprite> weaponSprites = Sprites("Weapon", 39);

        // Persistent objects: later copies destroy themselves in Awake.
        GameObject ambiance = Make("AudioAmbiance", null, "AudioAmbiance");
        ambiance.Add<AudioSource>();
        AudioAmbiance music = ambiance.Add<AudioAmbiance>();
        music.MusicMultiplier = 1.3f;
        music.dungeonMusic = Enumerable.Range(0, 4).Select(i => Clip("DungeonMusic" + i, 60f)).ToList();
        music.MenuMusic = new List<AudioClip> { Clip("MenuMusic0", 60f), Clip("MenuMusic1", 60f) };
        music.Interlude = new List<AudioClip> { Clip("Interlude", 10f) };

        GameObject eventSystem = Make("EventSystem", null, "EventSystem");

        MenuSounds ms = MenuSoundsObject();

        // The reward overlay shared by the shop and the achievement chests.
        GameObject rewardGradient = Gradient("RewardGradient", null, 0.8f);
        // Built active and switched off right away, so the overlay only shows when the shop or
        // achievements turn it on.
        rewardGradient.SetActive(false);

        // Panels and their scrolled lists; ScreenPos marks where the camera stands for each.
        var screenPos = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject pos = Make("ScreenPos" + i);
            // The stops sit at z -100, the camera's own depth, so moving the camera to any stop
            // changes only x. Stop i lines up with the panel built at x i * PanelSpacing.
            pos.transform.position = new Vector3(i * PanelSpacing, 0f, -100f);
            screenPos.Add(pos);
        }

        // Characters panel: two tabs swap the scrolled list (characters or weapons).
        GameObject charaPanel = Make("CharacterPanel", null, null, 0f, 0f);
        GameObject charaList = Make("CharaList", charaPanel.transform);
        // The weapon list starts inactive and the character list active, so the characters tab is
        // the selected one at start.
        GameObject weaponList = Make("WeaponList", charaPanel.transform, null, 0f, 0f, false);
        for (int i = 0; i < 6; i++)
        {
            // Entries step down by 2 from y 1.5, so entry 5 sits at y -8.5 inside its list.
            Sr(Make("CharaEntry" + i, charaList.transform, null, 0f, 1.5f - 2f * i), "CharacterCard");
            Sr(Make("WeaponEntry" + i, weaponList.transform, null, 0f, 1.5f - 2f * i), "WeaponCard");
        }
        GameObject charaTab = Make("CharaTab", charaPanel.transform);
        charaTab.transform.localPosition = new Vector3(-1.2f, 2.853f, -11f);
        GameObject weaponTab = Make("WeaponTab", charaPanel.transform);
        weaponTab.transform.localPosition = new Vector3(1.2f, 2.94f, 0.9f);
        Sr(charaTab, "Tab");
        Sr(weaponTab, "Tab");
        // The characters tab starts non-interactable, matching the character list being the one
        // shown.
        charaTab.Add<Button>().interactable = false;
        weaponTab.Add<Button>();
        // Both tabs get the same two lists and the same tab pair in the same order. Only max
        // differs: 6 for the character tab and 8 for the weapon tab.
        foreach (var (tab, max) in new[] { (charaTab, 6f), (weaponTab, 8f) })
        {
            TabScript ts = tab.Add<TabScript>();
            ts.TabSelect = new List<GameObject> { charaList, weaponList };
            ts.Tabs = new List<GameObject> { charaTab, weaponTab };
            ts.max = max;
        }

        GameObject preview = Make("CharacterPreview", charaPanel.transform, null, 0f, 3.6f);
        SelectCharacter selectChara = preview.Add<SelectCharacter>();
        // Sr returns the renderer, so SelectCharacter keeps direct handles to the sprites it
        // swaps.
        selectChara.charaShown = Sr(Make("ShownCharacter", preview.transform, null, -0.5f, 0f), "Character0");
        selectChara.weaponShown = Sr(Make("ShownWeapon", preview.transform, null, 0.5f, 0f), "Weapon0");
        selectChara.CharaSprites = charaSprites;
        selectChara.WeaponSprites = weaponSprites;

        // Medal: one object per medal, the last also labels counts past it.
        GameObject medalHolder = Make("Medal", charaPanel.transform, null, -2f, 3.6f);
        ActivateMedal medal = medalHolder.Add<ActivateMedal>();
        medal.Medals = new List<GameObject>();
        string[] medalNames = { "NoMedal", "BronzeMedal", "SilverMedal", "GoldMedal", "DiamondMedal" };
        foreach (string n in medalNames)
        {
            // Every medal starts inactive. The list order, from NoMedal to DiamondMedal, is the
            // order ActivateMedal indexes.
            GameObject m = Make(n, medalHolder.transform, null, 0f, 0f, false);
            Sr(m, n);
            medal.Medals.Add(m);
        }
        // medal.Medals.Last() is the DiamondMedal object, so the count badge becomes its child.
        Label("MedalCount", Make("CountBadge", medal.Medals.Last().transform).transform, "");

        // Shop panel (tagged for Purchaser), its chests, boards and pouch price labels.
        GameObject shopPanel = Make("ShopPanel", null, "ShopScript", PanelSpacing, 0f);
        ShopScript shop = shopPanel.Add<ShopScript>();
        GameObject shopList = Make("ShopList", shopPanel.transform);
        shop.Chests = new List<GameObject>();
        for (int i = 0; i < 13; i++)
        {
            // Three chests per row: x is -1.4, 0 or 1.4 from i % 3, and each row drops 2.5. Chest
            // 4 lands at (0, -0.5), and chest 12 starts a fourth row alone at (-1.4, -8).
            GameObject chest = Chest("Chest" + i, shopList.transform, -1.4f + 1.4f * (i % 3), 2f - 2.5f * (i / 3));
            shop.Chests.Add(chest);
        }
        // Chests 0-2 characters, 3-5 weapons, 6-8 the store's gold pouches (already paid),
        // 9-11 gold, 12 the ad chest.
        shop.ChestPrices = new List<int> { 300, 900, 1500, 300, 900, 1500, 0, 0, 0, 250, 750, 1250, 0 };
        shop.DiamondText = new List<Text>();
        // Only the pouch chests 6 to 8 get a price label, and (i - 6) names them PouchPrice0 to
        // PouchPrice2. Each label is added after the chest's Glow, so it becomes that chest's
        // fourth child.
        for (int i = 6; i <= 8; i++)
        {
            Text price = Label("PouchPrice" + (i - 6), shop.Chests[i].transform, "");
            price.fontSize = 60;
            shop.DiamondText.Add(price);
        }
        shop.Boards = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // Each board starts hidden. Its buy button is child 0 and its close button child 1.
            GameObject b = Make("ChestBoard" + i, shopPanel.transform, null, 0f, 0f, false);
            Sr(b, "ChestBoard");
            Make("BuyButton", b.transform, null, 0f, -1.5f).Add<Button>();
            Make("BoardCloseButton", b.transform, null, 1.8f, 2f).Add<Button>();
            shop.Boards.Add(b);
        }
        // The same overlay object is later handed to AchievementScript, so both panels show one
        // shared darkening.
        shop.gradient = rewardGradient;
        shop.Chestscale = new Vector3(1.5f, 1.5f, 1f);
        shop.GoldSprite = Blank("Gold");
        shop.CharacterSprites = charaSprites;
        shop.WeaponSprites = weaponSprites;
        shop.CharactersInChests = 37;
        shop.WeaponsInChests = 36;
        // Made through Gradient, so it fades like the other overlays. StartingColor is added on
        // top, after the OpacityUp component.
        GameObject tutoGradient = Gradient("TutoGradient", shopPanel.transform, 0.6f);
        tutoGradient.SetActive(false);
        tutoGradient.Add<StartingColor>();
        GameObject tutoTriangle = Make("TutoTriangle", shopPanel.transform, null, 0f, 1f, false);
        Sr(tutoTriangle, "TutoTriangle");

        // Achievements panel: nine cards, child layout as AchievementScript.GetObjs reads it.
        GameObject achievPanel = Make("AchievPanel", null, null, 2f * PanelSpacing, 0f);
        GameObject achievList = Make("AchievList", achievPanel.transform);
        AchievementScript achiev = achievPanel.Add<AchievementScript>();
        string[] cardNames = { "TravelCard", "KillCard", "BreakCard", "ReachCard", "DeathCard", "FallCard", "UnlockCharaCard", "UnlockWeaponCard", "ComeBackCard" };
        achiev.AllCards = new List<GameObject>();
        for (int i = 0; i < cardNames.Length; i++)
            achiev.AllCards.Add(Card(cardNames[i], achievList.transform, 0.57f - 3.5f * i));
        // The assignments below index AllCards by position, so cardNames must keep this order for
        // each named field to get its matching card.
        Transform Card_(int i) => achiev.AllCards[i].transform;
        achiev.TravelDistanceCard = Card_(0);
        achiev.KillCard = Card_(1);
        achiev.BreakCard = Card_(2);
        achiev.ReachCard = Card_(3);
        achiev.DeathCard = Card_(4);
        achiev.FallCard = Card_(5);
        achiev.UnlockCharaCard = Card_(6);
        achiev.UnlockWeaponCard = Card_(7);
        achiev.ComeBackCard = Card_(8);
        // Each goal list has four tiers, the same count as the Chests sprites and Rewards below.
        achiev.TravelDistanceGoal = new List<int> { 1000, 5000, 20000, 50000 };
        achiev.KillGoal = new List<int> { 50, 250, 1000, 5000 };
        achiev.BreakGoal = new List<int> { 50, 250, 1000, 5000 };
        achiev.ReachGoal = new List<int> { 100, 250, 500, 1000 };
        achiev.DeathGoal = new List<int> { 10, 50, 200, 1000 };
        achiev.FallGoal = new List<int> { 10, 50, 200, 1000 };
        achiev.UnlockCharaGoal = new List<int> { 3, 10, 20, 36 };
        achiev.UnlockWeaponGoal = new List<int> { 3, 10, 20, 37 };
        achiev.ComeBackGoal = new List<int> { 1, 3, 7, 30 };
        achiev.Chests = new List<Sprite> { Blank("ChestWood"), Blank("ChestSilver"), Blank("ChestGold"), Blank("ChestDiamond") };
        achiev.Rewards = new List<int> { 100, 250, 500, 1000 };
        achiev.Gems = new List<Sprite> { Blank("Gold") };
        achiev.fullStar = Blank("FullStar");
        // AchievementScript gets the ShopScript built above, so the shop panel must be created
        // before this line.
        achiev.shopScript = shop;
        achiev.gradient = rewardGradient;

        // Leaderboard panel.
        GameObject leaderPanel = Make("LeaderPanel", null, null, 3f * PanelSpacing, 0f);
        GameObject leaderList = Make("LeaderList", leaderPanel.transform);
        for (int i = 0; i < 5; i++)
            Label("LeaderEntry" + i, Make("LeaderRow" + i, leaderList.transform, null, 0f, 3f - 1.5f * i).transform, "");

        // Start panel: the tower selection (SelectTower on its root) holding Startgame.
        GameObject towerCenter = Make("TowerCenter", null, null, 0f, -3.2f);
        // TowerCenter and TowerSelect start at the same point, (0, -3.2). SelectTower moves its
        // towers relative to this center.
        GameObject towerSelect = Make("TowerSelect", null, null, 0f, -3.2f);
        SelectTower selectTower = towerSelect.Add<SelectTower>();
        selectTower.center = towerCenter.transform;
        selectTower.Towers = new List<Transform>();
        for (int i = 0; i < 4; i++)
        {
            // Towers are 3 apart along local x: 0, 3, 6 and 9.
            GameObject t = Make("Tower" + i, towerSelect.transform, null, 3f * i, 0f);
            Sr(t, "Tower" + i);
            selectTower.Towers.Add(t.transform);
        }
        // StartGame is added after the four towers, so it is child 4 of TowerSelect, not one of
        // the Towers entries.
        GameObject startObj = Make("StartGame", towerSelect.transform, null, 0f, 0f);
        Startgame start = startObj.Add<Startgame>();
        start.StartBtn = Make("StartButton", startObj.transform, null, 0f, -0.6f);
        start.StartBtn.Add<Button>();
        start.StartBtn.Box(2f, 0.8f);
        GameObject diffButton = Make("DifficultyButton", startObj.transform, null, 0f, 0.6f);
        start.chooseDifbtn = diffButton.Add<Button>();
        diffButton.Box(1.5f, 0.6f);
        // The difficulty board is built at the scene root and starts inactive, so it is not moved
        // along with the tower selection.
        start.diff = Make("Difficulty", null, null, 0f, 0f, false);
        Sr(start.diff, "DifficultyBoard");
        Make("NormalButton", start.diff.transform, null, 0f, 0.8f).Add<Button>();
        Make("ExpertButton", start.diff.transform, null, 0f, -0.8f).Add<Button>();
        start.gradient = Gradient("StartGradient", null, 0.7f);
        start.gradient.SetActive(false);
        start.selectchara = selectChara;
        // 1 << 5 gives 32, the bit mask for Unity's built-in UI layer 5.
        start.uiMask = 1 << UILayer;
        start.FlagSprite = new List<Sprite> { Blank("Flag") };
        // The flag renderer is kept so Startgame can swap its sprite from FlagSprite.
        start.FlagSprtRdr = Sr(Make("Flag", startObj.transform, null, 1.5f, 0.6f), "Flag");

        // Advert: the shop's rewarded ad opens the ad chest (the daily reward board is the
        // dungeon's, where its ad branch finds the game over screen and the banner).
        GameObject advertObj = Make("AdvertScript", null, "AdvertScript");
        // The advert gets the same ShopScript instance as the camera and purchaser.
        advertObj.Add<AdvertScript>().shopScript = shop;

        // Menu camera; the panel buttons and top bar are its children.
        GameObject camObj = Make("MainCamera", null, "MainCamera");
        // The camera starts on stop 0 at (0, 0, -100), over the characters panel.
        camObj.transform.position = screenPos[0].transform.position;
        Camera cam = camObj.Add<Camera>();
        cam.orthographicSize = 5f;
        MenuCamera menuCam = camObj.Add<MenuCamera>();
        IphoneXfix fix = camObj.Add<IphoneXfix>();

        GameObject panelButtons = Make("PanelButtons", camObj.transform, null, 0f, 1f);
        // Overrides the position given to Make. With the camera at z -100, a local z of 100 places
        // the buttons on the panels' plane at world z 0.
        panelButtons.transform.localPosition = new Vector3(0f, 1f, 100f);
        string[] buttonNames = { "CharaButton", "ShopButton", "AchievButton", "LeaderButton" };
        for (int i = 0; i < 4; i++)
        {
            // Buttons are 1.4 apart at x -2.1, -0.7, 0.7 and 2.1, near the bottom edge of the
            // view.
            GameObject b = Make(buttonNames[i], panelButtons.transform, null, -2.1f + 1.4f * i, -5.6f);
            Sr(b, buttonNames[i]);
            b.Add<Button>();
            // Button i gets stop i as its destination, so the buttonNames order has to follow the
            // panel order.
            b.Add<MenuButtonScale>().destination = screenPos[i].transform;
        }
        // GetChild(0) is CharaButton and GetChild(2) is AchievButton, because the loop above
        // created them in that order.
        GameObject charaNotif = Make("CharaNotif", panelButtons.transform.GetChild(0), null, 0.4f, 0.4f, false);
        GameObject achievNotif = Make("AchievNotif", panelButtons.transform.GetChild(2), null, 0.4f, 0.4f, false);
        Sr(charaNotif, "Notification");
        Sr(achievNotif, "Notification");
        achiev.notif = achievNotif;

        GameObject topBar = Make("TopBar", camObj.transform);
        // As with the panel buttons, local z 100 puts the top bar at world z 0 in front of the
        // camera.
        topBar.transform.localPosition = new Vector3(0f, 4.4f, 100f);
        GameObject goldHolder = Make("GoldHolder", topBar.transform, null, -1.6f, 0f);
        goldHolder.Add<Animator>();
        Sr(goldHolder, "GoldIcon");
        Text goldText = Label("Gold", goldHolder.transform, "0", "Gold");
        // Startgame holds the gold text, which is created with the text "0".
        start.Gold = goldText;
        GameObject settingsButton = Make("SettingsButton", topBar.transform, null, 2.3f, 0f);
        settingsButton.Add<Button>();

        // Settings screen, where SetSettings moves the camera.
        GameObject settings = Make("Settings", null, null, 50f, 0f, false);
        SetSettings set = settings.Add<SetSettings>();
        // Toggle returns the cross, not the button, so SetSettings holds the crosses directly.
        set.musicCross = Toggle("MusicButton", "MusicCross", settings.transform, 2f);
        set.soundCross = Toggle("SoundButton", "SoundCross", settings.transform, 0.8f);
        set.recCross = Toggle("RecButton", "RecCross", settings.transform, -0.4f);
        // Each tuple pairs a button name with its y. The close button sits at the top (y 4), and
        // the others step down by 1 from -1.6.
        foreach (var (n, y) in new[] { ("TwitterButton", -1.6f), ("UnlockAllButton", -2.6f), ("DeleteButton", -3.6f), ("SettingsCloseButton", 4f) })
            Make(n, settings.transform, null, 0f, y).Add<Button>();
        start.settingsScreen = settings;

        // The menu camera's inspector values.
        menuCam.ScreenPosList = screenPos;
        // Only stops 0, 1 and 2 are set as the left, center and right positions. The leaderboard
        // stop appears only in ScreenPosList.
        menuCam.ScreenLeftpos = screenPos[0];
        menuCam.ScreenCenterpos = screenPos[1];
        menuCam.ScreenRightpos = screenPos[2];
        menuCam.SelectChara = charaList;
        // Select and SelectChara both start on the character list, matching the camera's start
        // over the characters panel.
        menuCam.Select = charaList;
        menuCam.SelectShop = shopList;
        menuCam.SelectAchiev = achievList;
        menuCam.SelectLeader = leaderList;
        menuCam.CharaNotif = charaNotif;
        menuCam.settingsScreen = settings;
        menuCam.achievScreen = achievPanel;
        menuCam.YmaxCharaScreen = 6f;
        menuCam.YmaxShop = 8f;
        menuCam.YmaxAchiev = 26f;
        menuCam.YmaxLeader = 3f;
        menuCam.eventSystem = eventSystem;
        menuCam.tutoGradient = tutoGradient;
        menuCam.tutoTriangle = tutoTriangle;
        menuCam.shopScript = shop;
        // IphoneXfix receives the top bar for MoveUp, the character preview for MoveUpper, and the
        // tower selection with its center for MoveDown.
        fix.MoveUp = new List<GameObject> { topBar };
        fix.MoveUpper = new List<GameObject> { preview };
        fix.MoveDown = new List<GameObject> { towerSelect, towerCenter };

        // A glow that blend modes draw; low-end devices hide it.
        GameObject glow = Make("MenuGlow", charaPanel.transform, null, 0f, 3.6f);
        Sr(glow, "Glow");
        glow.Add<BlendModeEffect>();
        // The grab effect is given its own sprite material, named SpriteDefault.
        glow.Add<BlendModeToGrab>().spriteDefault = new Material { name = "SpriteDefault" };

        // Transition: child 0 the dots (shrinking in on load, growing out before a tower starts),
        // whose child 0 is the tower map shown while the tower loads.
        GameObject transition = Make("Transition", null, "Transition");
        GameObject dots = Make("Dots", transition.transform);
        start.dots = dots;
        GameObject map = Make("Map", dots.transform, null, 0f, 0f, false);
        // The map lives under Dots and starts inactive.
        BuildMap(map);
        GameObject circles = Make("Circles", dots.transform);
        circles.Add<AudioSource>().clip = Clip("Transition", 0.5f);
        ReduceCircle reduce = circles.Add<ReduceCircle>();
        reduce.Sound = true;
        reduce.dots = new List<GameObject>();
        for (int i = 0; i < 8; i++)
        {
            // Dots form two rows of four: x runs -2.25, -0.75, 0.75, 2.25 from i % 4, and y is -3
            // or -1 from i / 4. For example, i = 5 gives (-0.75, -1).
            GameObject dot = Make("Dot" + i, circles.transform, null, -2.25f + 1.5f * (i % 4), -3f + 2f * (i / 4));
            dot.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            Sr(dot, "Dot");
        }

        GameObject loading = Make("LoadingPurchase", null, "LoadingPurchase");
        // The spinner starts inactive and is the only child of LoadingPurchase, which is why
        // GetChild(0) below finds it.
        Sr(Make("Spinner", loading.transform, null, 0f, 0f, false), "Loading");

        GameObject purchaserObj = Make("Purchaser");
        Purchaser purchaser = purchaserObj.Add<Purchaser>();
        purchaser.shopScript = shop;
        // This copies the reference, so the purchaser and the shop share one list of pouch price
        // labels.
        purchaser.DiamondText = shop.DiamondText;
        purchaser.EventSystem = eventSystem;
        purchaser.LoadingPurchase = loading.transform.GetChild(0).gameObject;
    }

    /// <summary>The floor map: backgrounds, clouds and foregrounds by tower, the floors, path labels and marker.</summary>
    static void BuildMap(GameObject map)
    {
        // The map's own AudioSource carries the marker climbing clip.
        map.Add<AudioSource>().clip = Clip("MarkerClimb", 0.3f);
        TowerMap tm = map.Add<TowerMap>();
        tm.Backgrounds = new List<GameObject>();
        tm.Foregrounds = new List<GameObject>();
        tm.Clouds = new List<GameObject>();
        // Each tuple holds the same list instance as the TowerMap field, so adding to list fills
        // tm's lists directly.
        foreach (var (holder, list) in new[] { ("Backgrounds", tm.Backgrounds), ("Foregrounds", tm.Foregrounds), ("Clouds", tm.Clouds) })
        {
            GameObject h = Make(holder, map.transform);
            for (int i = 0; i < 4; i++)
            {
                // TrimEnd('s') drops the trailing s: "Clouds" becomes "Cloud", giving objects
                // named Cloud0 to Cloud3, all starting inactive.
                GameObject g = Make(holder.TrimEnd('s') + i, h.transform, null, 0f, 0f, false);
                Sr(g, holder.TrimEnd('s') + i);
                list.Add(g);
            }
        }
        // The floor, path, final floor and marker all sit under UIFloor at y -3.
        GameObject uiFloor = Make("UIFloor", map.transform, null, 0f, -3f);
        tm.UIFloor = uiFloor;
        tm.floorObj = Make("Floor", uiFloor.transform);
        Sr(tm.floorObj, "Floor");
        GameObject path = Make("Path", uiFloor.transform);
        // The path keeps this child order: dot, tower number, digit, then a second digit that
        // starts hidden.
        Sr(Make("PathDot", path.transform, null, -0.8f, 0f), "PathDot");
        Sr(Make("TowerNumber", path.transform, null, 0.3f, 0f), "Number");
        Sr(Make("Digit", path.transform, null, 0.6f, 0f), "Number");
        Sr(Make("Digit2", path.transform, null, 0.8f, 0f, false), "Number");
        tm.pathObj = path;
        tm.finalFloor = Make("FinalFloor", uiFloor.transform);
        Sr(tm.finalFloor, "FinalFloor");
        tm.marker = Make("Marker", uiFloor.transform, null, -0.8f, 0f);
        marker mk = tm.marker.Add<marker>();
        // Only one marker character is created. It starts with the Character0 sprite and the first
        // sword and shield sprites.
        mk.CharactersChild = new List<GameObject> { Make("MarkerCharacter", tm.marker.transform) };
        Sr(mk.CharactersChild[0], "Character0");
        mk.swords = new List<Sprite> { Blank("Weapon0") };
        mk.shields = new List<Sprite> { Blank("Shield0") };
        // Ten number sprites, Number0 to Number9.
        tm.numbers = Sprites("Number", 10);
    }

    /// <summary>
    /// A chest as ShopScript and AchievementScript read it: child 0 the sprite with its Animator,
    /// whose child 1 shows the reward (label under child 0 / 0 / 0, icon and marks under child 1);
    /// child 1 shown once open; child 2 the glow while it waits.
    /// </summary>
    static GameObject Chest(string name, Transform parent, float x, float y)
    {
        GameObject chest = Make(name, parent, null, x, y);
        // Created first, so it is child 0 of the chest. Shine and RewardDisplay then become its
        // children 0 and 1.
        GameObject sprite = Make("ChestSprite", chest.transform);
        Sr(sprite, "ChestWood");
        sprite.Add<Animator>();
        Sr(Make("Shine", sprite.transform), "Shine");
        GameObject display = Make("RewardDisplay", sprite.transform, null, 0f, 0.8f);
        GameObject labelBack = Make("LabelBack", display.transform);
        // Path from the reward display: LabelBack (child 0), then LabelHolder (child 0), then the
        // Amount label.
        Label("Amount", Make("LabelHolder", labelBack.transform).transform, "");
        GameObject icon = Make("IconHolder", display.transform);
        Sr(Make("Icon", icon.transform), "Gold");
        Sr(Make("GoldMark", icon.transform), "GoldMark");
        Sr(Make("NewMark", icon.transform, null, 0f, 0f, false), "NewMark");
        // Opened and Glow are added in that order after the sprite, making them children 1 and 2,
        // both hidden at start.
        Sr(Make("Opened", chest.transform, null, 0f, 0f, false), "ChestOpened");
        Sr(Make("Glow", chest.transform, null, 0f, 0f, false), "ChestGlow");
        return chest;
    }

    /// <summary>An achievement card: child 0 the info (fill image, title, counter, claim button, completed mark), child 1 three stars, child 2 the chest holder.</summary>
    static GameObject Card(string name, Transform parent, float y)
    {
        GameObject card = Make(name, parent, null, 0f, y);
        Sr(card, "AchievementCard");
        GameObject info = Make("Info", card.transform);
        // The fill image is child 0 of Info. After it come the title, counter, claim button and
        // completed mark, in creation order.
        Make("Fill", info.transform, null, -0.5f, -0.6f).Add<Image>();
        Tmp("Title", info.transform, "");
        Label("Counter", info.transform, "");
        Make("ClaimButton", info.transform, null, 1.6f, -0.6f, false).Add<Button>();
        Sr(Make("Completed", info.transform, null, 1.6f, -0.6f, false), "Completed");
        GameObject stars = Make("Stars", card.transform, null, -1.6f, 0.6f);
        // Three empty stars, 0.4 apart along local x.
        for (int i = 0; i < 3; i++) Sr(Make("Star" + i, stars.transform, null, 0.4f * i, 0f), "EmptyStar");
        GameObject slot = Make("ChestSlot", card.transform, null, 1.8f, 0.3f);
        // The card's chest goes inside ChestSlot, so the chest is one level deeper than the card's
        // child 2.
        Chest("Chest", slot.transform, 0f, 0f);
        return card;
    }

    /// <summary>A settings button with its cross, shown while the setting is off.</summary>
    static GameObject Toggle(string button, string cross, Transform parent, float y)
    {
        GameObject b = Make(button, parent, null, 0f, y);
        b.Add<Button>();
        // The cross is the button's only child.
        GameObject c = Make(cross, b.transform);
        Sr(c, "Cross");
        return c;
    }

    /// <summary>A full-screen darkening sprite that fades in (OpacityUp).</summary>
    static GameObject Gradient(string name, Transform parent, float alpha)
    {
        GameObject g = Make(name, parent);
        Sr(g, "Gradient");
        OpacityUp up = g.Add<OpacityUp>();
        // Only alpha varies between overlays (0.8, 0.6, 0.7); the color is always black.
        up.col = new Color(0f, 0f, 0f, alpha);
        up.multy = 1f;
        return g;
    }

    static SpriteRenderer Sr(GameObject go, string role)
    {
        SpriteRenderer sr = go.Add<SpriteRenderer>();
        // The renderer gets the placeholder sprite for the role string, and the renderer is
        // returned so callers can store it.
        sr.sprite = Blank(role);
        return sr;
    }

    /// <summary>
    /// Names are role plus index. For example, Sprites("Number", 10) asks for Number0 to Number9.
    /// </summary>
    static List<Sprite> Sprites(string role, int count) =>
        Enumerable.Range(0, count).Select(i => Blank(role + i)).ToList();
}
