// Infinite_Dungeon (build index 2), as its scene file would hold it: the player and its visuals,
// Generation with the block prefabs it stacks, the camera, the pit, the clock, the game over
// screen, the daily quest banners, the level controller and the lists, sheets and helpers the
// dungeon's scripts find by tag. The camera's HUD holds the UI; its colliders sit on layer 5 so
// the scripts' uiMask raycasts find them (screen pixel (px, py) is HUD point
// ((px / 1080 - 0.5) * 5.625, (py / 1920 - 0.5) * 10)).
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// Builds the whole Infinite_Dungeon object graph in one Build call, which Host.Start registers
/// with SceneManager under build index 2. Build creates objects top-down and fills the scripts'
/// public fields by hand, so anything copied from another object's field must already exist. For
/// example, the daily reward board comes before the start banner's MoveText takes its chest and
/// fade, and the game over screen comes before AdvertScript and the quest banners receive it. The
/// coin and point-label prefabs are made first and passed into every block, ribbon and floor-end,
/// so all loot shares those two prefabs. Layer numbers become bit masks for the scripts' raycasts.
/// </summary>
public static class DungeonScene
{
    /// <summary>
    /// Layer numbers: 5 for UI hits, 9 for solid walls and floors, 10 for the player, enemies and
    /// props.
    /// </summary>
    const int UI = 5, Walls = 9, Chara = 10;
    /// <summary>
    /// 1 &lt;&lt; 5 = 32, a mask that selects only the UI layer. Every script below that raycasts
    /// for taps gets this mask.
    /// </summary>
    static readonly LayerMask UiMask = 1 << UI;

    public static void Build()
    {
        // ---- Shared prefabs: loot coin and point label (pooled under LootList / PointsList).
        GameObject coin = MakePrefab(Coin());
        GameObject points = MakePrefab(PointLabel());

        // ---- Camera with the gradient holder (child 0, BackgroundSelect) and the HUD.
        GameObject cam = Make("Main Camera", null, "MainCamera", 0f, 3.5f);
        // The camera sits at z -10. Its children below are placed 10, 15 and 20 in front of it in
        // local space, so the HUD is nearest and the gradient holder farthest.
        cam.transform.position = new Vector3(0f, 3.5f, -10f);
        // An orthographic size of 5 shows 10 world units of height. On a 1080×1920 screen that is
        // 10 × 1080 / 1920 = 5.625 units wide, which are the two factors in the HUD pixel mapping.
        cam.Add<Camera>().orthographicSize = 5f;
        cam.Add<CamFollow>().offsetY = 2f;
        IphoneXfix fix = cam.Add<IphoneXfix>();
        // The three lists start empty rather than null.
        fix.MoveUp = new List<GameObject>();
        fix.MoveUpper = new List<GameObject>();
        fix.MoveDown = new List<GameObject>();
        GameObject gradHolder = Make("GradientHolder", cam.transform);
        gradHolder.transform.localPosition = new Vector3(0f, 0f, 20f);
        Transform hud = Make("HUD", cam.transform).transform;
        hud.localPosition = new Vector3(0f, 0f, 10f);

        Make("EventSystem", null, "EventSystem");
        Make("FPSCounter").Add<DisplayFPS>();
        Make("LowEndCheck").Add<DetectLowEnd>();
        // Kept so the game over screen can take it as leaderboardScript further down.
        LeaderboardScript leaderboard = Make("Leaderboard").Add<LeaderboardScript>();

        // ---- Player: root with visuals (child 0, followBall) and the ball (child 1).
        GameObject playerRoot = Make("PlayerRoot", null, null, 0f, 1.5f);
        // Created before the ball, so the visuals come first under PlayerRoot. The chain is
        // visuals > body > sprite, with the Animator on the sprite.
        GameObject visuals = Make("PlayerVisuals", playerRoot.transform);
        visuals.Add<followBall>();
        GameObject body = Make("PlayerBody", visuals.transform);
        GameObject sprite = Make("PlayerSprite", body.transform);
        sprite.Add<SpriteRenderer>().sprite = Blank("player");
        sprite.Add<Animator>();
        // Two landing effects, FallDust and FallSplash. Each has a Falling component that points
        // at its own inactive effect sprite named after it, for example FallDustEffect.
        for (int i = 0; i < 2; i++)
        {
            GameObject fall = Make(i == 0 ? "FallDust" : "FallSplash", visuals.transform);
            GameObject fx = Make(fall.name + "Effect", fall.transform, null, 0f, 0f, false);
            fx.Add<SpriteRenderer>().sprite = Blank(fall.name);
            fall.Add<Falling>().effect = fx;
        }
        // Tagged Player and on the character layer, with a 0.3 radius collider, the same radius
        // the enemies get.
        GameObject ball = Make("Player", playerRoot.transform, "Player");
        ball.layer = Chara;
        ball.Add<Rigidbody2D>();
        ball.Add<CircleCollider2D>().radius = 0.3f;
        PlayerScript player = ball.Add<PlayerScript>();
        player.uiMask = UiMask;
        // The touch area is a bare HUD child with no collider. PlayerScript only receives its
        // reference.
        GameObject touch = Make("TouchControl", hud);
        player.touchControl = touch;

        GameObject playerAudio = Make("PlayerAudio", null, "PlayerAudio");
        PlayerAudioScript pas = playerAudio.Add<PlayerAudioScript>();
        // Each of the four sources sits on its own child of PlayerAudio. LaunchBasic below holds a
        // single clip.
        pas.soundAudioBounce = Source("BounceSource", playerAudio.transform);
        pas.soundAudioLaunch = Source("LaunchSource", playerAudio.transform);
        pas.soundAudioAttack = Source("AttackSource", playerAudio.transform);
        pas.soundAudioAttackParticle = Source("AttackParticleSource", playerAudio.transform);
        pas.GetSquished = Clip("squished");
        pas.Revive = Clip("revive");
        pas.LaunchBasic = new List<AudioClip> { Clip("launch_basic") };

        // The sounds sheet: one PlayerSounds a character (0-37) and one a weapon (0-38).
        GameObject sheet = Make("UpgradeSheet", null, "UpgradeSheet");
        UpgradeScript upgrade = sheet.Add<UpgradeScript>();
        // Character i gets pitch 1.1 when i is a multiple of 3 (0, 3, …, 36, thirteen characters)
        // and 0 otherwise. The list position equals the character number.
        for (int i = 0; i < 38; i++) upgrade.CharacterSounds.Add(Sounds("Character" + i, sheet.transform, i % 3 == 0 ? 1.1f : 0f));
        // All 39 weapon entries get pitch 0. Each entry is its own child of the sheet.
        for (int i = 0; i < 39; i++) upgrade.SwordSounds.Add(Sounds("Weapon" + i, sheet.transform, 0f));

        // ---- Hearts (HealthScript on HeartPlayer).
        GameObject hearts = Make("Hearts", hud, "HeartPlayer", -0.6f, 4.4f);
        HealthScript health = hearts.Add<HealthScript>();
        for (int i = 0; i < 3; i++)
        {
            // Full hearts at x 0, 0.5 and 1 inside the Hearts holder. All three go into
            // health.Hearts in that order.
            GameObject h = Make("Heart" + i, hearts.transform, null, i * 0.5f, 0f);
            h.Add<SpriteRenderer>().sprite = Blank("heart");
            h.Add<StartingColor>();
            health.Hearts.Add(h);
        }
        for (int i = 0; i < 3; i++)
        {
            // Temporary hearts continue the row at x 1.5, 2 and 2.5 and start inactive.
            GameObject h = Make("TempHeart" + i, hearts.transform, null, 1.5f + i * 0.5f, 0f, false);
            h.Add<SpriteRenderer>().sprite = Blank("temp_heart");
            health.TempHearts.Add(h);
        }

        // ---- Gold counter: the Gold text with its pulsing parent.
        GameObject goldCounter = Make("GoldCounter", hud, null, -2f, 4.4f);
        // The Animator sits on the parent, not the Gold label. The game over screen later gets
        // this parent as moneyScore.
        goldCounter.Add<Animator>();
        Label("Gold", goldCounter.transform, "", "Gold");

        // ---- Menu sounds, ads, recording.
        MenuSoundsObject();

        // AdvertScript is created here, but it receives its game over and daily board links only
        // near the end of Build, once both exist.
        GameObject advert = Make("AdvertScript", null, "AdvertScript");
        AdvertScript ads = advert.Add<AdvertScript>();
        ads.dungeonScene = true;

        // ---- Transition: child 0 the dots that shrink at the start and grow at the exit.
        GameObject transition = Make("Transition", hud, "Transition");
        // Exit is Transition's only child, and Dots is Exit's only child.
        GameObject exit = Make("Exit", transition.transform);
        GameObject dots = Make("Dots", exit.transform);
        dots.Add<AudioSource>().clip = Clip("transition");
        ReduceCircle circle = dots.Add<ReduceCircle>();
        circle.Sound = true;
        circle.wait = 0.2f;
        circle.dots = new List<GameObject>();
        // Six dots at x -2.5, -1.5, …, 2.5. They are one unit apart but scaled to 1.5, so
        // neighbours overlap.
        for (int i = 0; i < 6; i++)
        {
            GameObject d = Make("Dot" + i, dots.transform, null, -2.5f + i, 0f);
            d.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            d.Add<SpriteRenderer>().sprite = Blank("dot");
        }

        // ---- Pit and its visual.
        GameObject pit = Make("Pit", null, "Pit", 0f, -3f);
        // A 10 by 2 trigger box, wider than the 5.6 between the wall columns. MovingPIT gets
        // maxpos 8.
        BoxCollider2D pitBox = pit.Box(10f, 2f);
        pitBox.isTrigger = true;
        MovingPIT movingPit = pit.Add<MovingPIT>();
        movingPit.maxpos = 8f;
        // The visual is a separate root object, not a child of the trigger. The game over screen's
        // movingPit points at this visual.
        GameObject pitVisual = Make("PitVisual", null, null, 0f, -3f);
        pitVisual.Add<SpriteRenderer>().sprite = Blank("pit");
        pitVisual.Add<followPit>();
        // Blend-mode effects: the pit's glow falls back to a plain sprite on low-end devices, the
        // light beams hide.
        GameObject pitGlow = Make("PitGlow", pitVisual.transform, null, 0f, 1f);
        pitGlow.Add<SpriteRenderer>().sprite = Blank("pit_glow");
        pitGlow.Add<BlendModes.BlendModeEffect>();
        // Holds what the glow switches to without the blend effect: a plain sprite, a colour and a
        // default material named SpriteDefault.
        BlendModeToGrab glowGrab = pitGlow.Add<BlendModeToGrab>();
        glowGrab.deactivateBlend = true;
        glowGrab.spriteDefault = new Material { name = "SpriteDefault" };
        glowGrab.spriteAndroid = Blank("pit_glow_plain");
        glowGrab.newColor = new Color(1f, 0.5f, 0.2f, 0.6f);
        GameObject beams = Make("LightBeams", cam.transform, null, 0f, 0f);
        beams.transform.localPosition = new Vector3(0f, 0f, 15f);
        beams.Add<SpriteRenderer>().sprite = Blank("light_beams");
        beams.Add<BlendModes.BlendModeEffect>();
        // The beams get only the default material, none of the glow's fallback sprite or colour.
        beams.Add<BlendModeToGrab>().spriteDefault = new Material { name = "SpriteDefault" };

        // ---- Clock.
        Make("Clock", null, "Clock").Add<ClockScript>();

        // ---- Pools and the empty floor that stands in for far blocks.
        Make("LootList", null, "LootList");
        Make("PointsList", null, "PointsList");
        // Parked at y -100, far below the start floor at y 0. Its two side renderers start without
        // sprites.
        GameObject emptyFloor = Make("EmptyFloor", null, "EmptyFloor", 0f, -100f);
        Make("EmptyFloorLeft", emptyFloor.transform).Add<SpriteRenderer>();
        Make("EmptyFloorRight", emptyFloor.transform).Add<SpriteRenderer>();

        // ---- The tower's side walls, recycled upwards by moveWall.
        GameObject walls = Make("TowerWalls");
        // Three pairs of walls at x -2.8 and 2.8. They are centred at y 100, 300 and 500 and each
        // is 200 high, so the spacing equals the height and each side forms one unbroken column.
        for (int i = 0; i < 3; i++)
        {
            foreach (float x in new[] { -2.8f, 2.8f })
            {
                GameObject w = Make((x < 0 ? "WallLeft" : "WallRight") + i, walls.transform, null, x, 100f + i * 200f);
                // On the walls layer, so the stone's walls mask (1 << 9 = 512) finds them.
                w.layer = Walls;
                w.Box(0.5f, 200f);
                w.Add<moveWall>();
            }
        }

        // ---- Generation: score, tower blocks and backgrounds.
        GameObject background = MakePrefab(Background());
        // HighScore, GenerationInfinite and BackgroundSelect share the Generation object at y 4.
        GameObject gen = Make("Generation", null, "Generation", 0f, 4f);
        gen.Add<HighScore>();
        GenerationInfinite generation = gen.Add<GenerationInfinite>();
        // Block height 4, five blocks ahead, eight blocks per level. Blocks and LastBlock are
        // filled further down.
        generation.blockHeight = 4f;
        generation.blocksAhead = 5;
        generation.blocksPerLevel = 8;
        BackgroundSelect backSelect = gen.Add<BackgroundSelect>();
        // BackgroundSelect gets the shared hole background and two gradient prefabs, each theming
        // itself from its own four sprites.
        backSelect.background = background;
        backSelect.Gradient = MakePrefab(Gradient("Gradient"));
        backSelect.GradientFinal = MakePrefab(Gradient("GradientFinal"));
        backSelect.HoleUp = Blank("hole_up");
        backSelect.HoleBottom = Blank("hole_bottom");

        for (int i = 0; i < 3; i++)
        {
            // 'A' + i picks the letters, giving BlockA, BlockB and BlockC. They are built at the
            // root with start set to false and then turned into prefabs.
            GameObject block = Block("Block" + (char)('A' + i), null, background, coin, points, false);
            generation.Blocks.Add(MakePrefab(block));
        }

        // ---- The first floor: its ground, and on level 0 only (StartPillars) the pillars and a
        // fixed block holding one of each enemy, prop and hazard (its BlockScript chooses trap 1).
        GameObject startFloor = Make("StartFloor", null, null, 0f, 0f);
        // Ground at y 0.9 on the walls layer. It is 5.6 wide, so it spans from wall centre to wall
        // centre (x ±2.8).
        GameObject ground = Make("Ground", startFloor.transform, null, 0f, 0.9f);
        ground.layer = Walls;
        ground.Box(5.6f, 0.4f);
        GameObject pillars = Make("StartPillars", startFloor.transform);
        pillars.Add<StartPillars>();
        Make("PillarLeft", pillars.transform, null, -2f, 2f).Add<SpriteRenderer>().sprite = Blank("pillar");
        Make("PillarRight", pillars.transform, null, 2f, 2f).Add<SpriteRenderer>().sprite = Blank("pillar");
        // StartBlock is a child of StartPillars rather than a prefab, so it exists only together
        // with the pillars.
        Block("StartBlock", pillars.transform, background, coin, points, true);

        // ---- Medal ribbons at 100, 200 and 300 m.
        string[] medals = { "RibbonBronze", "RibbonSilver", "RibbonGold" };
        // Ribbons at y 11.5, 21.5 and 31.5, ten units apart. i is both the medal number and the
        // index into medals.
        for (int i = 0; i < medals.Length; i++) Ribbon(medals[i], i, 11.5f + i * 10f, coin, points);

        // ---- Start screen: banner, its buttons and the daily reward board.
        GameObject startBanner = Make("StartBanner", hud, null, 0f, 2f);
        Label("Title", startBanner.transform, "TAP TO CLIMB");
        // The tutorial hand under the banner starts hidden.
        GameObject tutoHand = Make("TutoHand", startBanner.transform, null, 0f, -1f, false);
        tutoHand.Add<SpriteRenderer>().sprite = Blank("tuto_hand");
        GameObject startButtons = Make("StartButtons", hud, null, 0f, -4f);
        UiButton("HomeButton", startButtons.transform, -1f, 0f, 0.8f, 0.8f);
        UiButton("ShopButton", startButtons.transform, 1f, 0f, 0.8f, 0.8f);
        // By the HUD rule, (2.29, 4.48) maps to about pixel (980, 1820), near the top right.
        GameObject pauseButton = UiButton("PauseButton", hud, 2.29f, 4.48f, 0.8f, 0.8f);

        // By the same rule, this sits at about pixel (150, 1300).
        GameObject dailyRewardButton = UiButton("DailyRewardButton", hud, -2.03f, 1.77f, 0.9f, 0.9f);
        GameObject dailyRewardObj = Make("DailyReward", hud);
        // Built before the banner's MoveText below, which copies this board's chest and fade.
        DailyRewardBoard board = DailyRewardBoardParts(dailyRewardObj, ads);

        // The slide settings are moveSpeed (0.5, 0, 0) along x and minDist 0.01, the same values
        // the start quest banner gets further down.
        MoveText bannerMove = startBanner.Add<MoveText>();
        bannerMove.banner = true;
        bannerMove.minDist = 0.01f;
        bannerMove.moveSpeed = new Vector3(0.5f, 0f, 0f);
        bannerMove.uiMask = UiMask;
        bannerMove.grad = board.openDailyChestScript.grad;
        bannerMove.chest = board.openDailyChestScript.chest;
        bannerMove.tutoHand = tutoHand;
        bannerMove.dailyRewardButton = dailyRewardButton;
        bannerMove.dailyrewardObj = dailyRewardObj;

        // ---- Game over: continue panel (child 0), final panel (child 1), fade, gold chest ad.
        GameObject gameOver = Make("GameOver", hud, "GameOver");
        // Disabled at build time. Its continue and final panels below also start inactive.
        OverGame over = gameOver.Add<OverGame>();
        over.enabled = false;
        GameObject continuePanel = Make("ContinuePanel", gameOver.transform, null, 0f, 0f, false);
        // The countdown label starts at "6". The diamond price label shows 250, the same figure as
        // DiamondValue on both resets below.
        over.Timer = Label("ContinueTimer", continuePanel.transform, "6");
        GameObject diamondContinue = UiButton("DiamondContinueButton", continuePanel.transform, 0f, 0.5f, 2.5f, 0.8f);
        Label("DiamondContinuePrice", diamondContinue.transform, "250");
        GameObject adContinue = UiButton("AdContinueButton", continuePanel.transform, 0f, -0.5f, 2.5f, 0.8f);
        // Only the diamond button's Button goes into continueButton. The ad button gets a Button,
        // but the screen references it only as a GameObject.
        over.continueButton = diamondContinue.Add<Button>();
        adContinue.Add<Button>();
        UiButton("NoThanksButton", continuePanel.transform, 0f, -1.5f, 2f, 0.6f);
        over.DiamondContinueButton = diamondContinue;
        over.AdContinueButton = adContinue;

        GameObject finalPanel = Make("FinalPanel", gameOver.transform, null, 0f, 0f, false);
        GameObject result = Make("ResultBoard", finalPanel.transform, null, 0f, 2f);
        // Score and best score each have a shadow TMP as a child. The best score's shadow is kept
        // in bestscoreChild.
        over.scoreTxt = Tmp("Score", result.transform, "0");
        Tmp("ScoreShadow", over.scoreTxt.transform, "0");
        over.bestscore = Tmp("BestScore", result.transform, "");
        over.bestscoreChild = Tmp("BestScoreShadow", over.bestscore.transform, "");
        over.newBest = Make("NewBest", result.transform, null, 0f, 0.5f, false);
        // NewBest and BestStars start hidden at the same spot, and the stars' Animator starts
        // disabled.
        over.dailyBestStars = Make("BestStars", result.transform, null, 0f, 0.5f, false);
        over.bestAnim = over.dailyBestStars.Add<Animator>();
        over.bestAnim.enabled = false;
        GameObject menuButtons = Make("MenuButtons", finalPanel.transform, null, 0f, -2f, false);
        UiButton("MenuHomeButton", menuButtons.transform, -1.5f, 0f, 0.8f, 0.8f);
        UiButton("MenuShopButton", menuButtons.transform, -0.5f, 0f, 0.8f, 0.8f);
        GameObject retryButton = UiButton("MenuRetryButton", menuButtons.transform, 0.5f, 0f, 0.8f, 0.8f);
        UiButton("MenuShareButton", menuButtons.transform, 1.5f, 0f, 0.8f, 0.8f);
        // minDist 1 and no banner flag, unlike the 0.01 the sliding banners use.
        MoveText menuMove = menuButtons.Add<MoveText>();
        menuMove.minDist = 1f;
        menuMove.uiMask = UiMask;
        over.menuButtons = menuButtons;
        over.GetAPrizeButton = UiButton("GetAPrizeButton", finalPanel.transform, 0f, -3f, 2.5f, 0.8f, false);
        GameObject shareFrame = Make("ShareFrame", finalPanel.transform, null, 1.5f, 0.5f, false);
        GameObject adChestButton = UiButton("GoldChestAdButton", finalPanel.transform, -1.5f, -3f, 1.5f, 0.8f, false);
        // The game over gold chest gives 100. Its holder starts active, but it sits under a button
        // that starts hidden.
        over.openAdChestScript = GoldChest("GoldChestAd", adChestButton.transform, 100, true);

        // A black fade at alpha 0.5.
        over.opa = Fade("GameOverFade", gameOver.transform, 0.5f).GetComponent<OpacityUp>();
        over.IphoneXHide = Make("ScoreBackdrop", gameOver.transform).Add<SpriteRenderer>();
        // Starts as fully transparent black.
        over.IphoneXHide.color = new Color(0f, 0f, 0f, 0f);
        over.moneyScore = goldCounter;
        over.hideScore = 850;
        over.healthPlayer = health;
        over.movingPit = pitVisual;
        over.leaderboardScript = leaderboard;
        // The revive effect and the unlock board are built at the root and turned into prefabs.
        // The screen keeps only the prefabs.
        over.reviveAnim = MakePrefab(Art("ReviveFx", null, "revive").gameObject);
        GameObject unlockBoard = Make("UnlockBoard");
        GameObject unlockPanel = Make("UnlockPanel", unlockBoard.transform);
        Label("UnlockText", unlockPanel.transform, "PRIZE");
        over.UnlockBoardprefab = MakePrefab(unlockBoard);

        // Recording: starts with the scene, its thumbnail frame on the final panel.
        GameObject recording = Make("Recording", null, "Recording");
        // The recording's thumbnail, upload button and upload icon all sit inside the share frame,
        // which starts hidden on the final panel.
        RecordingScript rec = recording.Add<RecordingScript>();
        rec.frame = shareFrame;
        rec.myImage = Make("Thumbnail", shareFrame.transform).Add<Image>();
        GameObject upload = Make("UploadButton", shareFrame.transform, null, 0f, -0.8f);
        upload.Add<Image>();
        rec.UploadButton = upload.Add<Button>();
        rec.Upload = Make("UploadIcon", upload.transform).Add<SpriteRenderer>();
        over.record = rec;

        // ---- Daily quest banners (DailyChest): the game over one, hidden until the game over
        // shows it, counts the run; the start screen's one opens a finished quest's chest on a tap
        // and leaves with the start banner.
        GameObject banner = QuestBanner("Banner", "", hud, over, false).gameObject;
        // The game over banner starts inactive and is flagged dungeon. The start banner below is
        // active and flagged bannerStart.
        banner.GetComponent<DailyChest>().dungeon = true;
        over.banner = banner;
        DailyChest startQuest = QuestBanner("StartQuestBanner", "Start", hud, over, true);
        startQuest.bannerStart = true;
        // Same slide settings as the start banner, but grad and chest come from the quest banner
        // itself.
        MoveText questMove = startQuest.gameObject.Add<MoveText>();
        questMove.banner = true;
        questMove.minDist = 0.01f;
        questMove.moveSpeed = new Vector3(0.5f, 0f, 0f);
        questMove.uiMask = UiMask;
        questMove.grad = startQuest.grad;
        questMove.chest = startQuest.chest;

        // ---- Pause screen and the level controller (tag Respawn).
        GameObject pause = Make("PauseScreen", hud, null, 0f, 0f, false);
        // The pause panel is a 4 by 3 UI-layer box, so the uiMask raycasts can hit it.
        GameObject pausePanel = UiButton("PausePanel", pause.transform, 0f, 0f, 4f, 3f);
        Label("PauseText", pausePanel.transform, "PAUSE");
        GameObject controller = Make("ResetController", null, "Respawn");
        reset levels = controller.Add<reset>();
        levels.Banner = startQuest.gameObject;
        levels.bannerStart = startBanner;
        levels.PauseScreen = pause;
        levels.FloorProgress = Make("FloorProgress", hud, null, 0f, 4f);
        levels.uiMask = UiMask;
        // DiamondValue 250 matches the diamond continue price on the game over screen.
        levels.DiamondValue = 250;
        // The game over screen's retry button: a reset with BUTTON on, back to level 0.
        reset retry = retryButton.Add<reset>();
        // The retry reset copies every reference the controller has; only BUTTON differs.
        retry.BUTTON = true;
        retry.Banner = levels.Banner;
        retry.bannerStart = startBanner;
        retry.PauseScreen = pause;
        retry.FloorProgress = levels.FloorProgress;
        retry.uiMask = UiMask;
        retry.DiamondValue = 250;

        // Filled only now, because the game over screen and the daily board did not exist when ads
        // was created.
        ads.gameOverScript = over;
        ads.dailyScript = board;

        // ---- The floor-end block (Generation's LastBlock): chest with EndLevel.
        generation.LastBlock = MakePrefab(FloorEnd(coin, points, background));

        // ---- Tutorial (TutorialScript runs it for a new player and switches it off after).
        GameObject tutorial = Make("Tutorial", hud, "Tutorial");
        // The hint and the big arrow start hidden, each with an Animator. The tutorial's blocks
        // are a prefab holding one arrow.
        GameObject hint = Make("TutoHint", tutorial.transform, null, 0f, -1f, false);
        hint.Add<Animator>();
        TutorialScript tuto = tutorial.Add<TutorialScript>();
        GameObject tutoBlocks = Make("TutoBlocks");
        Art("TutoArrow", tutoBlocks.transform, "tuto_arrow");
        tuto.tutoBlocks = MakePrefab(tutoBlocks);
        // Built last because it takes the start buttons, the banner and both daily reward objects
        // made above.
        tuto.menuButtons = startButtons;
        tuto.bannerStart = startBanner;
        tuto.dailyRewardButton = dailyRewardButton;
        tuto.dailyRewardScript = dailyRewardObj;
        GameObject bigArrow = Make("BigArrow", tutorial.transform, null, 0f, 1f, false);
        bigArrow.Add<Animator>();
        tuto.bigArrow = bigArrow;
    }

    // ---------------------------------------------------------------------------------------
    // Parts

    static GameObject MakePrefab(GameObject go) => EngineLoop.MakePrefab(go);

    /// <summary>
    /// An AudioSource on a new child object of parent.
    /// </summary>
    static AudioSource Source(string name, Transform parent) => Make(name, parent).Add<AudioSource>();

    static SpriteRenderer Art(string name, Transform parent, string role, float x = 0f, float y = 0f, bool active = true)
    {
        // A named sprite object whose sprite is chosen by role through Blank. It returns the
        // renderer, so callers take .gameObject when they need the object.
        SpriteRenderer r = Make(name, parent, null, x, y, active).Add<SpriteRenderer>();
        r.sprite = Blank(role);
        return r;
    }

    /// <summary>A UI element with a box collider on the UI layer, for the scripts' uiMask raycasts.</summary>
    static GameObject UiButton(string name, Transform parent, float x, float y, float w, float h, bool active = true)
    {
        // Layer 5 plus a w by h box is what makes the object a target for the uiMask raycasts. The
        // sprite is looked up by the object's own name.
        GameObject go = Make(name, parent, null, x, y, active);
        go.layer = UI;
        go.Box(w, h);
        go.Add<SpriteRenderer>().sprite = Blank(name);
        return go;
    }

    /// <summary>A full-screen fade (OpacityUp), off until a script shows it.</summary>
    static GameObject Fade(string name, Transform parent, float alpha)
    {
        // Created inactive. col is black at the given alpha (0.5 or 0.6 in this scene), and multy
        // is 1.
        GameObject go = Make(name, parent, null, 0f, 0f, false);
        go.Add<SpriteRenderer>().sprite = Blank("gradient");
        OpacityUp o = go.Add<OpacityUp>();
        o.col = new Color(0f, 0f, 0f, alpha);
        o.multy = 1f;
        return go;
    }

    /// <summary>A chest as DailyChest and OpenGoldChestAd read it: child 0 the animated sprite,
    /// child 1 the open lid, child 2 the glow.</summary>
    static GameObject ChestParts(string name, Transform parent, string role)
    {
        // Children are created in order: the sprite with its Animator, then the hidden open and
        // glow art. For example, role gold_chest gives gold_chest_open and gold_chest_glow.
        GameObject chest = Make(name, parent);
        GameObject art = Make(name + "Sprite", chest.transform);
        art.Add<SpriteRenderer>().sprite = Blank(role);
        art.Add<Animator>();
        Art(name + "Open", chest.transform, role + "_open", 0f, 0f, false);
        Art(name + "Glow", chest.transform, role + "_glow", 0f, 0f, false);
        return chest;
    }

    /// <summary>An OpenGoldChestAd with its button art (child 0), chest, reward and fade.</summary>
    static OpenGoldChestAd GoldChest(string name, Transform parent, int gold, bool active)
    {
        GameObject holder = Make(name, parent, null, 0f, 0f, active);
        OpenGoldChestAd chest = holder.Add<OpenGoldChestAd>();
        // Added right after the component and before the chest, so the button art comes first
        // among the holder's children.
        Art(name + "Art", holder.transform, "ad_chest_button");
        chest.chest = ChestParts(name + "Chest", holder.transform, "gold_chest");
        chest.reward = Make(name + "Reward", holder.transform, null, 0f, 0f, false);
        // The reward label is the reward object's first child, and DailyRewardBoardParts reads it
        // back with GetChild(0). Its text is "x" plus gold, for example "x100".
        Label(name + "RewardText", chest.reward.transform, "x" + gold);
        chest.grad = Fade(name + "Grad", holder.transform, 0.6f);
        // The chest is scaled 2 by 2, with z left at 1.
        chest.Chestscale = new Vector3(2f, 2f, 1f);
        chest.GoldToGive = gold;
        return chest;
    }

    /// <summary>A daily quest banner (DailyChest, tagged Banner) on the HUD, its parts named
    /// with prefix.</summary>
    static DailyChest QuestBanner(string name, string prefix, Transform hud, OverGame over, bool active)
    {
        // Both banners sit at (0, 2.81), 5 by 1.2, about pixel (540, 1500) by the HUD rule, and
        // both carry the Banner tag.
        GameObject banner = UiButton(name, hud, 0f, 2.81f, 5f, 1.2f, active);
        banner.tag = "Banner";
        DailyChest quest = banner.Add<DailyChest>();
        quest.uiMask = UiMask;
        quest.gamerOverScript = over;
        // Every part name starts with prefix, so the two banners' parts have different names, such
        // as QuestText and StartQuestText, and Host's Find by name can reach each one.
        quest.QuestText = Tmp(prefix + "QuestText", banner.transform, "");
        quest.OnlyXLeftText = Tmp(prefix + "OnlyXLeft", banner.transform, "");
        Tmp(prefix + "OnlyXLeftShadow", quest.OnlyXLeftText.transform, "");
        quest.SkipDiamondText = Label(prefix + "SkipPrice", banner.transform, "");
        quest.skipTag = Make(prefix + "SkipTag", banner.transform, null, 2f, 0f);
        // The skip tag is shown and the skip-timer button starts hidden, both at x 2.
        quest.skipButton = Make(prefix + "SkipTimerButton", banner.transform, null, 2f, 0f, false);
        quest.button = Make(prefix + "QuestButton", banner.transform);
        quest.button.Add<SpriteRenderer>().sprite = Blank("quest_button");
        quest.sprtbutton = Blank("quest_button");
        quest.sprtbutton_pressed = Blank("quest_button_pressed");
        quest.TriangleTuto = Make(prefix + "QuestTriangle", banner.transform, null, 0f, -1f, false);
        quest.DailyBoard = Make(prefix + "QuestBoard", banner.transform, null, 0f, 0f, false);
        quest.Timer = Make(prefix + "QuestTimer", banner.transform, null, 0f, 0f, false);
        // Timer is the holder object and timer is its Text child; the two fields differ only by
        // case.
        quest.timer = Label(prefix + "QuestTimerText", quest.Timer.transform, "");
        quest.Filler = Make(prefix + "QuestFiller", banner.transform);
        // The slider Image and the till-chest text both sit inside the filler.
        quest.slider = Make(prefix + "QuestSlider", quest.Filler.transform).Add<Image>();
        quest.tillChest = Tmp(prefix + "TillChest", quest.Filler.transform, "");
        quest.backupChest = Art(prefix + "BackupChest", banner.transform, "quest_chest").gameObject;
        quest.boardChest = Art(prefix + "BoardChest", banner.transform, "quest_chest").gameObject;
        quest.chest = ChestParts(prefix + "QuestChest", banner.transform, "quest_chest");
        quest.reward = Make(prefix + "QuestReward", banner.transform, null, 0f, 0f, false);
        quest.MoneyPrice = Label(prefix + "QuestRewardGold", quest.reward.transform, "");
        quest.grad = Fade(prefix + "QuestGrad", banner.transform, 0.6f);
        quest.Chestscale = new Vector3(2f, 2f, 1f);
        // Two chest sprites: the plain quest chest and the fifth one.
        quest.chestSprite = new List<Sprite> { Blank("quest_chest"), Blank("quest_chest_fifth") };
        // Three tiers a quest; the travel quest has a fourth, for before any quest is done.
        quest.QuestMeters = new List<int> { 200, 400, 600, 100 };
        // Each quest type lists its three tier targets in order. For example, QuestEnemy asks for
        // 10, then 20, then 30.
        quest.QuestEnemy = new List<int> { 10, 20, 30 };
        quest.QuestPots = new List<int> { 5, 10, 15 };
        quest.QuestCoins = new List<int> { 20, 40, 60 };
        quest.QuestReach = new List<int> { 150, 300, 450 };
        quest.QuestGoblin = new List<int> { 5, 10, 15 };
        quest.QuestBlob = new List<int> { 5, 10, 15 };
        quest.QuestWizard = new List<int> { 3, 6, 9 };
        quest.QuestBombs = new List<int> { 3, 6, 9 };
        quest.QuestCoinsSingle = new List<int> { 10, 20, 30 };
        quest.QuestKaktus = new List<int> { 3, 6, 9 };
        quest.QuestEnemiesSingle = new List<int> { 5, 10, 15 };
        quest.QuestPotsSingle = new List<int> { 3, 6, 9 };
        quest.QuestBombsSingle = new List<int> { 2, 4, 6 };
        quest.QuestEnemiesHole = new List<int> { 3, 6, 9 };
        // prices has three entries and prices02 has two.
        quest.prices = new List<int> { 150, 200, 250 };
        quest.prices02 = new List<int> { 500, 750 };
        return quest;
    }

    static DailyRewardBoard DailyRewardBoardParts(GameObject root, AdvertScript ads)
    {
        DailyRewardBoard board = root.Add<DailyRewardBoard>();
        board.uiMask = UiMask;
        board.board = Make("DailyBoard", root.transform, null, 0f, 0f, false);
        // The panel is tagged DailyBoard and the claim button is tagged Button; both are UI-layer
        // boxes.
        GameObject panel = UiButton("DailyBoardPanel", board.board.transform, 0f, 0.75f, 4.5f, 3.5f);
        panel.tag = "DailyBoard";
        GameObject claim = UiButton("DailyClaimButton", board.board.transform, 0f, -1.875f, 2f, 0.8f);
        claim.tag = "Button";
        board.dailyButton = claim;
        // dailyButton and DailyRewardButton are the same claim object.
        board.DailyRewardButton = claim;
        board.sprtbutton = Blank("claim_button");
        board.sprtbutton_pressed = Blank("claim_button_pressed");
        board.Halo = Art("DailyHalo", board.board.transform, "halo").gameObject;
        board.RewardGot = new List<GameObject>();
        board.RewardDay = new List<TextMeshProUGUI>();
        // Six day slots at x -1.75 + 0.7i, which gives -1.75, -1.05, …, 1.75, centred on the
        // panel. Each slot adds its hidden collected mark to RewardGot and its day text to
        // RewardDay at the same index.
        for (int i = 0; i < 6; i++)
        {
            GameObject slot = Make("DailySlot" + i, panel.transform, null, -1.75f + i * 0.7f, 0f);
            board.RewardGot.Add(Art("DailyGot" + i, slot.transform, "collected", 0f, 0f, false).gameObject);
            TextMeshProUGUI day = Tmp("DailyDay" + i, slot.transform, "");
            Tmp("DailyDayShadow" + i, day.transform, "");
            board.RewardDay.Add(day);
        }
        // One selection marker shared by all slots.
        board.RewardSelected = Art("DailySelected", panel.transform, "selected").gameObject;
        board.CountdownReward = Tmp("DailyCountdown", board.board.transform, "");
        board.CountdownReward02 = Tmp("DailyCountdownShadow", board.board.transform, "");
        // The claim button's own sprite is the first, so its colour tells Update whether it is live.
        board.GemChestButton = new List<GameObject>
        {
            claim,
            Art("DailyChestIcon", claim.transform, "chest").gameObject,
            Art("DailyAdIcon", claim.transform, "ad_icon").gameObject,
            Make("DailyReadyMark", claim.transform),
        };
        // The chest holder starts hidden. The gold chest inside it is created with 0 gold, so its
        // label reads x0.
        GameObject chestHolder = Make("DailyRewardChest", root.transform, null, 0f, 0f, false);
        board.DailyRewardChest = chestHolder;
        OpenGoldChestAd open = GoldChest("DailyGoldChest", chestHolder.transform, 0, true);
        board.openDailyChestScript = open;
        // GetChild(0) relies on GoldChest creating the reward label as the reward object's first
        // child.
        board.RewardTextChest = open.reward.transform.GetChild(0).GetComponent<Text>();
        board.advertScript = ads;
        return board;
    }

    static PlayerSounds Sounds(string name, Transform parent, float pitch)
    {
        // Each category gets two clips named after the entry, for example Character3_get_hit and
        // Character3_get_hit2.
        PlayerSounds s = Make(name, parent).Add<PlayerSounds>();
        s.pitch = pitch;
        List<AudioClip> L(string role) => new List<AudioClip> { Clip(name + "_" + role), Clip(name + "_" + role + "2") };
        s.GetHit = L("get_hit");
        s.LaunchLow = L("launch_low");
        s.LaunchMedium = L("launch_medium");
        s.LaunchHigh = L("launch_high");
        s.PrepLaunch = L("prep_launch");
        s.Fall = L("fall");
        s.Bounce = L("bounce");
        s.Death = L("death");
        s.Weapon = L("weapon");
        s.WeaponParticle = L("weapon_particle");
        return s;
    }

    /// <summary>The pooled loot: child 0 its shadow, child 1 the coin (GoldScript).</summary>
    static GameObject Coin()
    {
        // The coin body has value 1, a Rigidbody2D and a trigger collider.
        GameObject coin = Make("Coin");
        Art("CoinShadow", coin.transform, "coin_shadow");
        GameObject body = Make("CoinBody", coin.transform);
        body.Add<SpriteRenderer>().sprite = Blank("coin");
        body.Add<Rigidbody2D>();
        body.Add<CircleCollider2D>().isTrigger = true;
        body.Add<GoldScript>().value = 1;
        return coin;
    }

    /// <summary>The pooled point label as DropLoot.GetPointText writes it.</summary>
    static GameObject PointLabel()
    {
        GameObject p = Make("Points");
        // The hierarchy is Points > PointValue, and PointValue holds Combo (with its shadow) and
        // PointShadow (with PointValueShadow).
        Text value = Label("PointValue", p.transform, "");
        TextMeshProUGUI combo = Tmp("Combo", value.transform, "");
        Tmp("ComboShadow", combo.transform, "");
        GameObject shadow = Make("PointShadow", value.transform);
        Label("PointValueShadow", shadow.transform, "");
        return p;
    }

    static GameObject Background()
    {
        GameObject bg = Make("HoleBackground");
        bg.Add<SpriteRenderer>();
        // Theme sprites in the order prairie, forest, desert, night, the same order as the block
        // faces.
        bg.Add<RandomBackground>().BG = new List<Sprite> { Blank("bg_prairie"), Blank("bg_forest"), Blank("bg_desert"), Blank("bg_night") };
        return bg;
    }

    static GameObject Gradient(string name)
    {
        GameObject g = Make(name);
        g.Add<SpriteRenderer>().sprite = Blank(name);
        // The same four-theme list, named from the gradient, for example Gradient_forest.
        // Connection is set only on the gradients.
        g.Add<RandomBackground>().BG = new List<Sprite> { Blank(name + "_prairie"), Blank(name + "_forest"), Blank(name + "_desert"), Blank(name + "_night") };
        g.GetComponent<RandomBackground>().Connection = true;
        return g;
    }

    static DropLoot Loot(GameObject go, GameObject coin, GameObject points, int value, int drops)
    {
        // Loot always drops the shared coin. value becomes points and drops becomes numberToDrop:
        // enemies pass 1, props 2 and ribbons 1.
        DropLoot loot = go.Add<DropLoot>();
        loot.Loot = new List<GameObject> { coin };
        loot.PointDrop = points;
        loot.points = value;
        loot.numberToDrop = drops;
        return loot;
    }

    static GameObject Enemy(string name, Transform parent, float x, float y, GameObject coin, GameObject points, int value, int hp)
    {
        // Tagged Enemy, on the character layer, with a 0.3 radius like the player. hp goes to
        // EnemyScript.health: 1 for most enemies, 2 for the wizard.
        GameObject e = Make(name, parent, "Enemy", x, y);
        e.layer = Chara;
        e.Add<SpriteRenderer>().sprite = Blank(name);
        e.Add<Rigidbody2D>();
        e.Add<CircleCollider2D>().radius = 0.3f;
        Loot(e, coin, points, value, 1);
        e.Add<EnemyScript>().health = hp;
        return e;
    }

    static GameObject Prop(string name, Transform parent, float x, float y, GameObject coin, GameObject points, int value)
    {
        // Props are tagged Props, have a 0.5 square box and drop two coins. Every prop gets a
        // Cactus component, pots and barrels included.
        GameObject p = Make(name, parent, "Props", x, y);
        p.layer = Chara;
        p.Add<SpriteRenderer>().sprite = Blank(name);
        p.Add<Rigidbody2D>();
        p.Add<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Loot(p, coin, points, value, 2);
        p.Add<Cactus>();
        return p;
    }

    /// <summary>A tower block: backdrop, theme faces, walls, a hole and its traps. The start
    /// block is fixed on trap 1, which holds one of each enemy, prop and hazard.</summary>
    static GameObject Block(string name, Transform parent, GameObject background, GameObject coin, GameObject points, bool start)
    {
        // Placed at (0, 0) under parent; for the three prefabs the parent is null.
        GameObject block = Make(name, parent, null, 0f, 0f);
        BlockScript bs = block.Add<BlockScript>();
        bs.background = background;
        BlockFace face = block.Add<BlockFace>();
        face.Faces = new List<GameObject>();
        string[] themes = { "Prairie", "Forest", "Desert", "Night" };
        // Faces for Prairie, Forest, Desert and Night sit at y 2, all hidden. Each Face list below
        // is true only at its own theme's index.
        foreach (string t in themes) face.Faces.Add(Art("Face" + t, block.transform, "face_" + t.ToLower(), 0f, 2f, false).gameObject);
        face.FacePrairie = new List<bool> { true, false, false, false };
        face.FaceForest = new List<bool> { false, true, false, false };
        face.FaceDesert = new List<bool> { false, false, true, false };
        face.FaceNight = new List<bool> { false, false, false, true };

        GameObject backdrop = Make("Backdrop", block.transform, null, 0f, 2f);
        backdrop.Add<SpriteRenderer>();
        backdrop.Add<BGFlip>();
        GameObject ledge = Make("Ledge", block.transform, null, -1.5f, 0f);
        ledge.layer = Walls;
        ledge.Box(2.5f, 0.3f);
        // Tagged Hole, a 1.5 by 0.3 trigger, with HoleUp and HoleBottom as its two children.
        GameObject hole = Make("Hole", block.transform, "Hole", 1.4f, 0f);
        hole.Box(1.5f, 0.3f).isTrigger = true;
        Make("HoleUp", hole.transform);
        Make("HoleBottom", hole.transform);

        // A trap's position in this list is its index. Index 0 is always NoTrap.
        bs.Traps = new List<GameObject>();
        GameObject Trap(string trapName)
        {
            GameObject t = Make(trapName, block.transform, null, 0f, 0f, false);
            bs.Traps.Add(t);
            return t;
        }
        Trap("NoTrap");
        if (start)
        {
            // On the start block, index 1 is Training, and CHOOSETRAP with choosetrap 1 fixes it.
            bs.CHOOSETRAP = true;
            bs.choosetrap = 1;
            Transform all = Trap("Training").transform;
            Enemies(all, coin, points, 0f);
            Hazards(all, coin, points);
        }
        else
        {
            // Indices on a normal block: 1 Goblin, 2 Blob, 3 Wizard, 4 Pot, 5 Cactus, 6 Bomb, 7
            // Hazard, 8 GoldenCactus, 9 EightBall.
            Enemy("Goblin", Trap("GoblinTrap").transform, -1f, 2f, coin, points, 10, 1).GetComponent<DropLoot>().Goblin = true;
            Enemy("Blob", Trap("BlobTrap").transform, 1f, 2f, coin, points, 10, 1).GetComponent<DropLoot>().Blob = true;
            Enemy("Wizard", Trap("WizardTrap").transform, 0f, 2.5f, coin, points, 20, 2).GetComponent<DropLoot>().Wizard = true;
            Transform pots = Trap("PotTrap").transform;
            Prop("Pot", pots, -1f, 0.5f, coin, points, 5).GetComponent<DropLoot>().Pot = true;
            Prop("Barrel", pots, 0f, 0.5f, coin, points, 5).GetComponent<DropLoot>().Barrel = true;
            Prop("Cactus", Trap("CactusTrap").transform, -1f, 0.5f, coin, points, 10).GetComponent<DropLoot>().Kaktus = true;
            BombPart(Trap("BombTrap").transform, 0f, 2f, coin, points);
            Transform h = Trap("HazardTrap").transform;
            Hazards(h, coin, points);
            GameObject golden = Prop("GoldenCactus", Trap("GoldenCactusTrap").transform, 1f, 0.5f, coin, points, 50);
            golden.GetComponent<DropLoot>().Kaktus = true;
            golden.GetComponent<DropLoot>().GoldenKaktus = true;
            Enemy("EightBall", Trap("EightBallTrap").transform, 0f, 2f, coin, points, 100, 1).GetComponent<DropLoot>().EightBall = true;
            // Each quest list names the trap index that holds that enemy: Goblin 1, Blob 2, Wizard
            // 3.
            bs.GoblinQuest = new List<int> { 1 };
            bs.BlobQuest = new List<int> { 2 };
            bs.WizardQuest = new List<int> { 3 };
        }
        // Only the start block reaches these with null lists. It gets 1 for all three, the
        // Training trap, which holds every enemy.
        bs.GoblinQuest ??= new List<int> { 1 };
        bs.BlobQuest ??= new List<int> { 1 };
        bs.WizardQuest ??= new List<int> { 1 };
        return block;
    }

    static void Enemies(Transform t, GameObject coin, GameObject points, float y)
    {
        // Enemies stand in a row at y + 1.5, and the props and eight ball at y + 3. With y 0, that
        // is 1.5 and 3.
        Enemy("Goblin", t, -1.5f, y + 1.5f, coin, points, 10, 1).GetComponent<DropLoot>().Goblin = true;
        Enemy("Blob", t, -0.5f, y + 1.5f, coin, points, 10, 1).GetComponent<DropLoot>().Blob = true;
        Enemy("Wizard", t, 0.5f, y + 1.5f, coin, points, 20, 2).GetComponent<DropLoot>().Wizard = true;
        Prop("Pot", t, -2f, y + 3f, coin, points, 5).GetComponent<DropLoot>().Pot = true;
        Prop("Barrel", t, -1f, y + 3f, coin, points, 5).GetComponent<DropLoot>().Barrel = true;
        Prop("Cactus", t, 0f, y + 3f, coin, points, 10).GetComponent<DropLoot>().Kaktus = true;
        GameObject golden = Prop("GoldenCactus", t, 1f, y + 3f, coin, points, 50);
        golden.GetComponent<DropLoot>().Kaktus = true;
        golden.GetComponent<DropLoot>().GoldenKaktus = true;
        Enemy("EightBall", t, 2f, y + 3f, coin, points, 100, 1).GetComponent<DropLoot>().EightBall = true;
        // The bomb holder goes at (1.5, y + 1.5), beside the enemy row.
        BombPart(t, 1.5f, y + 1.5f, coin, points);
    }

    /// <summary>A bomb (tag Enemy) in its holder, which Bomb switches off after the blast.</summary>
    static void BombPart(Transform parent, float x, float y, GameObject coin, GameObject points)
    {
        GameObject holder = Make("BombHolder", parent, null, x, y);
        // The bomb gives 0 points but always drops (dropChance 1).
        GameObject bomb = Enemy("Bomb", holder.transform, 0f, 0f, coin, points, 0, 1);
        bomb.GetComponent<DropLoot>().Bomb = true;
        bomb.GetComponent<DropLoot>().dropChance = 1f;
        Bomb b = bomb.Add<Bomb>();
        b.strengh = 1;
        // The explosion is the bomb's sibling under the holder, not its child, and starts hidden.
        b.explosion = Art("Explosion", holder.transform, "explosion", 0f, 0f, false).gameObject;
    }

    /// <summary>One of each hazard: the sliding stone, a moving and a spinning hazard, a spinning
    /// blade, blinking spikes and a fire spitter with its despawning projectile.</summary>
    static void Hazards(Transform t, GameObject coin, GameObject points)
    {
        // Stone: StoneScript's children 0 and 1 are its points, each with a marker child.
        GameObject track = Make("StoneTrack", t, null, 0f, 2f);
        // The track sits at y 2, with its two points at x -1.8 and 1.8.
        GameObject pa = Make("StonePointA", track.transform, null, -1.8f, 0f);
        Art("StoneMarkerA", pa.transform, "stone_marker");
        GameObject pb = Make("StonePointB", track.transform, null, 1.8f, 0f);
        Art("StoneMarkerB", pb.transform, "stone_marker");
        StoneScript stone = track.Add<StoneScript>();
        stone.points = new List<Transform> { pa.transform, pb.transform };
        stone.speedStart = 0.3f;
        // Masks: 1 << 9 = 512 for walls and 1 << 10 = 1024 for characters.
        stone.walls = 1 << Walls;
        stone.chara = 1 << Chara;
        // The moving stone is a prefab with the shadow first and then a kinematic body on the
        // walls layer, which holds three clips in PlayStoneSounds.
        GameObject stonePrefab = Make("StoneBlock");
        Art("StoneShadow", stonePrefab.transform, "stone_shadow");
        GameObject stoneBody = Make("Stone", stonePrefab.transform);
        stoneBody.layer = Walls;
        stoneBody.Box(0.8f, 0.8f);
        stoneBody.Add<Rigidbody2D>().isKinematic = true;
        stoneBody.Add<AudioSource>();
        PlayStoneSounds pss = stoneBody.Add<PlayStoneSounds>();
        pss.hitWall = Clip("stone_hit_wall");
        pss.Squish = Clip("stone_squish");
        pss.Move = Clip("stone_move");
        // Both probes are at x 0.45, just past the 0.8 box's half width of 0.4, at y 0.3 and -0.3.
        Make("StoneProbeFront", stoneBody.transform, null, 0.45f, 0.3f);
        Make("StoneProbeBack", stoneBody.transform, null, 0.45f, -0.3f);
        stone.stone = MakePrefab(stonePrefab);

        // Moving hazard along its points (child 1 of the spawned hazard is the moving part).
        GameObject saw = Make("SawPath", t, null, 0f, 3f);
        // Moves at speed 5 with a 0.5 wait, between path points at x -1.5 and 1.5.
        MovingHazard mh = saw.Add<MovingHazard>();
        mh.translate = true;
        mh.speed = 5f;
        mh.wait = 0.5f;
        mh.points = new List<GameObject>
        {
            Art("SawPointA", saw.transform, "path_point", -1.5f, 0f).gameObject,
            Art("SawPointB", saw.transform, "path_point", 1.5f, 0f).gameObject,
        };
        // Each hazard prefab has the chain first and the body second.
        mh.hazard = MakePrefab(HazardPrefab("Saw"));

        // Rotating hazard: the hub (points[1]) spins and carries the pivot (points[0]), its child
        // at an offset, where the body is pinned.
        GameObject spin = Make("SpinArm", t, null, 0f, 1f);
        MovingHazard sh = spin.Add<MovingHazard>();
        sh.rotate = true;
        sh.speed = 90f;
        GameObject hub = Art("SpinHub", spin.transform, "path_point").gameObject;
        sh.points = new List<GameObject> { Art("SpinPivot", hub.transform, "path_point", 1.2f, 0f).gameObject, hub };
        sh.hazard = MakePrefab(HazardPrefab("Spinner"));

        // A live trap placed directly in the block: tagged Trap, with a trigger circle and Rotate
        // at speed 5.
        GameObject blade = Make("Blade", t, "Trap", 1.5f, 1f);
        blade.Add<SpriteRenderer>().sprite = Blank("blade");
        blade.Add<CircleCollider2D>().isTrigger = true;
        blade.Add<Rotate>().speed = 5f;

        // Blinking spikes.
        GameObject spikes = Make("Spikes", t, null, -1.5f, 0.3f);
        // scds is 1. The spike blade is the only child of Spikes and is the Trap's trap.
        Trap trap = spikes.Add<Trap>();
        trap.scds = 1f;
        GameObject spikeBlade = Make("SpikeBlade", spikes.transform, "Trap");
        spikeBlade.Add<SpriteRenderer>().sprite = Blank("spikes");
        spikeBlade.Box(1f, 0.3f).isTrigger = true;
        trap.trap = spikeBlade;

        // Fire spitter: the fireball grows toward its trajectory point and despawns.
        GameObject spitter = Make("FireSpitter", t, null, 2.2f, 2.5f);
        // FireShot holds the fireball. FireTarget sits 3 units left of the spitter.
        GameObject shot = Make("FireShot", spitter.transform);
        GameObject target = Make("FireTarget", spitter.transform, null, -3f, 0f);
        GameObject fireball = Make("Fireball", shot.transform, "Trap");
        // Starts at scale 0.3, with MaxSize 1.
        fireball.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        fireball.Add<SpriteRenderer>().sprite = Blank("fireball");
        fireball.Add<CircleCollider2D>().isTrigger = true;
        fireball.Add<AudioSource>().clip = Clip("fireball_vanish");
        StoneSpitFire fire = fireball.Add<StoneSpitFire>();
        fire.trajectory = target;
        fire.MaxSize = 1f;
        Disappear dis = fireball.Add<Disappear>();
        // Disappear uses the fireball's own Animator and a hidden trail, with disTime 2.
        dis.anim = fireball.Add<Animator>();
        dis.trail = Art("FireTrail", fireball.transform, "fire_trail", 0f, 0f, false).gameObject;
        dis.disTime = 2f;
    }

    static GameObject HazardPrefab(string name)
    {
        // The holder is named after the hazard, for example SawHazard holding SawChain and Saw.
        // The body sprite is the lowercased name, such as saw.
        GameObject h = Make(name + "Hazard");
        Art(name + "Chain", h.transform, "chain");
        GameObject body = Make(name, h.transform, "Trap");
        body.Add<SpriteRenderer>().sprite = Blank(name.ToLower());
        // A kinematic body with a trigger collider, tagged Trap.
        body.Add<Rigidbody2D>().isKinematic = true;
        body.Add<CircleCollider2D>().isTrigger = true;
        return h;
    }

    static void Ribbon(string name, int medal, float y, GameObject coin, GameObject points)
    {
        GameObject r = Make(name, null, null, 0f, y);
        // A 5 by 0.5 trigger across the shaft. It always drops one coin worth 1000 points.
        r.Box(5f, 0.5f).isTrigger = true;
        r.Add<AudioSource>();
        Loot(r, coin, points, 1000, 1).dropChance = 1f;
        BreakRibbon br = r.Add<BreakRibbon>();
        // medal is 0 to 2 and also names the medal art (medal_0, medal_1, medal_2), placed two
        // units to the right.
        br.medalNumb = medal;
        br.ribbon = Art(name + "Tape", r.transform, "ribbon").gameObject;
        br.ribbonBroken = Art(name + "Broken", r.transform, "ribbon_broken", 0f, 0f, false).gameObject;
        br.medal = Art(name + "Medal", r.transform, "medal_" + medal, 2f, 0f).gameObject;
        // The distance text has a shadow child. The platinum number label is a child of the medal.
        br.distance = Label(name + "Distance", r.transform, "");
        Label(name + "DistanceShadow", br.distance.transform, "");
        br.PlatinumNumber = Label(name + "Platinum", br.medal.transform, "");
        // Two clips in order: ribbon_break, then medal_fly.
        br.audioClips = new List<AudioClip> { Clip("ribbon_break"), Clip("medal_fly") };
    }

    /// <summary>The last block of a floor: the chest stand (Animator) with the chest (EndLevel):
    /// child 0 its sprite, 1 the tap hint, 2 the open flash, 3 the reward.</summary>
    static GameObject FloorEnd(GameObject coin, GameObject points, GameObject background)
    {
        GameObject block = Make("FloorEnd");
        // The ground is 5.6 wide on the walls layer, matching the start floor.
        GameObject ground = Make("FloorEndGround", block.transform, null, 0f, 0f);
        ground.layer = Walls;
        ground.Box(5.6f, 0.3f);
        // The chest stand sits one unit up, and the chest under it has a collider of radius 0.5.
        GameObject stand = Make("ChestStand", block.transform, null, 0f, 1f);
        stand.Add<Animator>();
        GameObject chestGo = Make("Chest", stand.transform);
        chestGo.Add<CircleCollider2D>().radius = 0.5f;
        chestGo.Add<AudioSource>();
        GameObject art = Make("ChestSprite", chestGo.transform);
        art.Add<SpriteRenderer>().sprite = Blank("floor_chest");
        art.Add<Animator>();
        Art("ChestTapHint", chestGo.transform, "tap_hint", 0f, 0f, false);
        Art("ChestOpenFlash", chestGo.transform, "open_flash", 0f, 0f, false);
        GameObject reward = Make("ChestReward", chestGo.transform, null, 0f, 0.5f, false);

        EndLevel end = chestGo.Add<EndLevel>();
        // Three chest sprites: floor_chest, then the uncommon and rare ones.
        end.SpriteChest = new List<Sprite> { Blank("floor_chest"), Blank("floor_chest_uncommon"), Blank("floor_chest_rare") };
        end.uiMask = UiMask;
        end.collide = Clip("chest_collide");
        end.tap = Clip("chest_tap");
        end.Open = Clip("chest_open");
        end.Spring = Clip("chest_spring");
        end.RewardValueText = Label("ChestRewardValue", reward.transform, "");

        GameObject gold = Make("GoldReward", reward.transform, null, 0f, 0f, false);
        end.GoldIcon = Art("GoldIcon", gold.transform, "gold_icon").gameObject;
        // Each reward kind pairs a value list with a pile list of the same length: gold 5 and 5,
        // diamonds 5 and 5, hearts 3 and 3, temporary hearts 3 and 3. For example, gold pile 3
        // goes with 100.
        end.GoldrewardValues = new List<int> { 10, 20, 30, 100, 250 };
        end.GoldObj = Enumerable.Range(0, 5).Select(i => Art("GoldPile" + i, gold.transform, "gold_pile", 0f, 0f, false).gameObject).ToList();
        GameObject diamond = Make("DiamondReward", reward.transform, null, 0f, 0f, false);
        end.DiamondIcon = Art("DiamondIcon", diamond.transform, "diamond_icon").gameObject;
        end.DiamondrewardValues = new List<int> { 1, 2, 3, 10, 25 };
        end.DiamondObj = Enumerable.Range(0, 5).Select(i => Art("DiamondPile" + i, diamond.transform, "diamond_pile", 0f, 0f, false).gameObject).ToList();
        GameObject heart = Make("HeartReward", reward.transform, null, 0f, 0f, false);
        end.HeartIcon = Art("HeartIcon", heart.transform, "heart_icon").gameObject;
        // The heart reward has a plain icon and a shield icon that starts hidden.
        end.HeartShieldIcon = Art("HeartShieldIcon", heart.transform, "heart_shield_icon", 0f, 0f, false).gameObject;
        end.HeartrewardValues = new List<int> { 1, 2, 3 };
        end.HeartObj = Enumerable.Range(0, 3).Select(i => Art("HeartPile" + i, heart.transform, "heart_pile", 0f, 0f, false).gameObject).ToList();
        GameObject temp = Make("TempHeartReward", reward.transform, null, 0f, 0f, false);
        end.TempHeartrewardValues = new List<int> { 1, 2, 3 };
        end.TempHeartObj = Enumerable.Range(0, 3).Select(i => Art("TempHeartPile" + i, temp.transform, "temp_heart_pile", 0f, 0f, false).gameObject).ToList();
        // Reward order: gold, diamond, heart, temporary heart.
        end.Rewards = new List<GameObject> { gold, diamond, heart, temp };

        // The player spot is 1.5 up. The exit hole is 3.5 up, with its polygon collider off at the
        // start.
        end.playerSpot = Make("PlayerSpot", block.transform, null, 0f, 1.5f);
        GameObject exitHole = Make("ExitHole", block.transform, null, 0f, 3.5f);
        exitHole.Add<PolygonCollider2D>().enabled = false;
        end.hole = exitHole;
        // A fade at alpha 0.6, like the quest banners and chests.
        end.grad = Fade("FloorGrad", block.transform, 0.6f);
        return block;
    }
}
