// Jobs 19-30 (Infinite_Dungeon: floor-end chest, level control, score and loot, ribbons, hazards,
// tower blocks, low-end devices, screen helpers, tutorial, recording, player sounds, frame rate)
// and the end-level reward roll.
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests for the infinite tower scene; each one drives the game through Host clicks, taps, swipes,
/// moves and forced collisions, waits on the engine clock, then checks scene objects, Data fields
/// and PlayerPrefs.
/// </summary>
public class DungeonTests : GameTest
{
    /// <summary>
    /// Looked up again on every access, so after a test reloads Infinite_Dungeon it returns the
    /// player of the new scene rather than a destroyed one.
    /// </summary>
    static PlayerScript Player => Find<PlayerScript>("Player");
    /// <summary>
    /// The score component sits on the object named Generation, the same object whose children are
    /// the tower blocks counted in Job24.
    /// </summary>
    static HighScore Score => Find<HighScore>("Generation");

    /// <summary>Starts the infinite tower for a player past the first quest chest (and so the
    /// tutorial), or for a new player.</summary>
    void EnterDungeon(bool newPlayer = false)
    {
        Launch();
        // Set after Launch but before the start click; newPlayer true clears it, which Job27
        // relies on to get the tutorial.
        Data.FirstDailyChest = !newPlayer;
        // The string argument is passed to StartInfiniteTower as given; Job24 passes "2" to the
        // same handler.
        Host.Click("StartGame", "Startgame.StartInfiniteTower", "0");
        Host.Wait(2.5f);
        // The 2.5 s wait must cover the scene change, or this assert stops the test before any job
        // is checked.
        Assert.Equal("Infinite_Dungeon", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// A vertical drag at x = 540 from y = 300 to y = 900 in 0.2 s, used wherever a test needs the
    /// ball launched before the run goes on.
    /// </summary>
    static void LaunchBall() => Host.Swipe(540, 300, 540, 900, 0.2f);

    /// <summary>Seeds Random so that the next Random.value is within 0.01 of v.</summary>
    static void NextRandomNear(float v)
    {
        // The loop has no exit test: it tries seeds from 0 upward until the first Random.value of
        // one lands within 0.01 of v, so a v that no seed can reach would spin forever.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            if (Mathf.Abs(Random.value - v) < 0.01f)
            {
                // Reseeding with the same seed rewinds the generator, so the value just inspected
                // is the one the game draws next; if some seed gives 0.495 for v = 0.5, the game's
                // next Random.value is 0.495.
                Random.InitState(seed);
                return;
            }
        }
    }

    [Fact]
    public void Job19_FloorEndChest()
    {
        EnterDungeon();
        LaunchBall();
        Host.Move("Player", 0f, 20f);
        Host.Wait(1f);
        // The chest is taken before the touch, but rewardchosen is read only after the taps, once
        // the roll has been made.
        EndLevel chest = Find<EndLevel>("Chest");
        // Gold is read before the chest so the final check proves that exactly the shown amount
        // was added.
        int gold = Data.Gold;
        // Seeded just before the touch, so the reward roll reads a value near 0.5; Roll shows a
        // common chest gives a GoldReward at that value.
        NextRandomNear(0.5f);
        Host.Hit("Chest", "Player");
        Host.Tap(540, 300);
        Host.Wait(1.5f);
        Assert.True(Host.Find("GoldReward").activeSelf);
        // The label is "x" plus the amount picked by rewardchosen, so index 3 holding 100 reads
        // "x100", as in Roll's table.
        Assert.Equal("x" + chest.GoldrewardValues[chest.rewardchosen], Find<Text>("ChestRewardValue").text);
        // The second tap collects the reward; after it the run moves to floor 1 in the same scene,
        // with StartPillars hidden.
        Host.Tap(540, 300);
        Host.Wait(4f);
        Assert.Equal(gold + chest.GoldrewardValues[chest.rewardchosen], Data.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Infinite_Dungeon", SceneManager.GetActiveScene().name);
        Assert.False(Host.Find("StartPillars").activeSelf);
    }

    /// <summary>A new floor's chest with its rarity rolled near rarity, touched with the reward
    /// rolled near choice: the chest sprite, the reward shown, its tier and its label.</summary>
    string Roll(float rarity, float choice, int health = 3, int healthTemp = 0)
    {
        // Reloading the scene for each call gives a fresh chest; HealthTemp and health are set
        // after the load so the new scene's objects hold them when the chest is touched.
        SceneManager.LoadScene("Infinite_Dungeon");
        Host.Wait(0.2f);
        PlayerPrefs.SetInt("HealthTemp", healthTemp);
        Player.health = health;
        Host.Move("Player", 0f, 15.9f);
        Host.Move("Player", 0f, 20f);
        // The rarity seed is used during the single EngineLoop.Frame, and the choice seed is set
        // only after it, so the two rolls read separate values.
        NextRandomNear(rarity);
        EngineLoop.Frame();
        NextRandomNear(choice);
        Host.Hit("Chest", "Player");
        EndLevel chest = Find<EndLevel>("Chest");
        // Single throws unless exactly one reward object is active, so every roll must show one
        // reward and no more.
        string shown = chest.Rewards.Single(r => r.activeSelf).name;
        // Four parts joined by spaces, e.g. "floor_chest_uncommon GoldReward 3 x100": chest
        // sprite, active reward, rewardchosen and the value label.
        return chest.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name + " " + shown + " " + chest.rewardchosen + " " + chest.RewardValueText.text;
    }

    [Fact]
    public void EndLevelRewardFollowsTheRollAndTheChestRarity()
    {
        EnterDungeon();
        // With health 2 a rare chest rolled near 0.85 shows HeartReward tier 2, whose label holds
        // the spaces shown; at full health the same two rolls give GoldReward tier 4 x250 on the
        // next line.
        Assert.Equal("floor_chest_rare HeartReward 2 x2     x1", Roll(0.98f, 0.85f, health: 2));
        // ShieldCount is 4 after the heart roll; the later TempHeartReward roll on a common chest
        // leaves it at 1.
        Assert.Equal(4, PlayerPrefs.GetInt("ShieldCount"));
        Assert.Equal("floor_chest_rare GoldReward 4 x250", Roll(0.98f, 0.85f));
        Assert.Equal("floor_chest_uncommon GoldReward 3 x100", Roll(0.8f, 0.5f));
        // A common chest at 0.5 may land on tier 0, 1 or 2 with 10, 20 or 30, so a pattern is
        // matched instead of one string.
        Assert.Matches("^floor_chest GoldReward [012] x(10|20|30)$", Roll(0.5f, 0.5f));
        // The same 0.2 choice gives TempHeartReward on a common chest with no temporary health,
        // but with healthTemp 1 a common chest falls back to GoldReward 3, and with healthTemp 3 a
        // rare chest gives DiamondReward.
        Assert.Equal("floor_chest TempHeartReward 0 x1", Roll(0.5f, 0.2f));
        Assert.Equal(1, PlayerPrefs.GetInt("ShieldCount"));
        Assert.Equal("floor_chest_uncommon TempHeartReward 1 x2", Roll(0.8f, 0.2f, healthTemp: 1));
        Assert.Equal("floor_chest GoldReward 3 x100", Roll(0.5f, 0.2f, healthTemp: 1));
        Assert.Equal("floor_chest_rare DiamondReward 4 x25", Roll(0.98f, 0.2f, healthTemp: 3));
        // A choice near 0.05 gives diamonds even at full temporary health; this uncommon chest's
        // x10 is left open for the taps below.
        Assert.Equal("floor_chest_uncommon DiamondReward 3 x10", Roll(0.8f, 0.05f));
        int gold = Data.Gold;
        Host.Tap(540, 300);
        Host.Wait(1.5f);
        // The second tap collects the x10 diamond chest from the last roll, so gold must rise by
        // exactly 10.
        Host.Tap(540, 300);
        Host.Wait(0.5f);
        Assert.Equal(gold + 10, Data.Gold); // the diamonds taken are paid as gold
    }

    [Fact]
    public void Job20_LevelControl()
    {
        EnterDungeon();
        Host.Tap(540, 300); // the tap launches the ball: the run has started
        // PauseGame stops the clock and shows the pause screen; Escape must undo both.
        Host.Click("ResetController", "reset.PauseGame");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.Find("PauseScreen").activeSelf);
        Host.Key("Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Host.Find("PauseScreen").activeSelf);

        Host.Move("Player", 0f, 10f);
        // FinalScore is called with the player at y = 10, and the best score saved from that state
        // is expected to be 85.
        Host.Click("ResetController", "reset.FinalScore");
        Assert.Equal(85, Data.BestScore);
        // Resetet after a run leaves Level at 1.
        Host.Click("ResetController", "reset.Resetet");
        Host.Wait(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));

        // One point of damage, then a fall into the pit low in the tower; the retry afterwards
        // must bring Level back to 0 and health back to 3.
        Player.Damage(1);
        Host.Move("Player", 0f, 5f);
        Host.Hit("Player", "Pit");
        Host.Key("Escape");
        Host.Wait(2f);
        Assert.True(Host.Find("MenuRetryButton").activeInHierarchy);
        Host.Click("MenuRetryButton", "reset.Resetet");
        Host.Wait(0.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        Assert.Equal(3, Player.health);

        // With weapon 0 locked and 31 unlocked, the random weapon pick below is expected to land
        // on 31; GetNumbChara is called after changing the arrays, as in Job15.
        Data.WeaponUnlocked[0] = false;
        Data.WeaponUnlocked[31] = true;
        Data.CharactersUnlocked[5] = true;
        Data.GetNumbChara();
        PlayerPrefs.SetInt("CharaRandom", 1);
        PlayerPrefs.SetInt("WeaponRandom", 1);
        // With TowerRate at 19, BackToBottom is expected to ask for exactly one review.
        PlayerPrefs.SetInt("TowerRate", 19);
        Host.Click("ResetController", "reset.BackToBottom");
        Host.Wait(0.6f);
        Assert.Equal(31, PlayerPrefs.GetInt("SwordCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("ShieldCount"));
        // Character 5 is unlocked and the pick is random, so either 0 or 5 is accepted.
        Assert.Contains(PlayerPrefs.GetInt("CharaCount"), new[] { 0, 5 });
        Assert.Equal(1, NativeReviewRequest.Requests);

        Host.Tap(540, 300);
        // BackToMenu with "1" sets goToShop to 1; 2.6 s later the menu scene is active, and Job06
        // shows the menu clears goToShop to 0 on load.
        Host.Click("ResetController", "reset.BackToMenu", "1");
        Assert.Equal(1, Data.goToShop);
        Host.Wait(2.6f);
        Assert.Equal("SettingsMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job21_ScoreAndLoot()
    {
        EnterDungeon();
        LaunchBall();
        // All four hits come after one launch, so they score as one flight.
        Host.Hit("Player", "Goblin");
        Host.Hit("Blob", "Hole");
        Host.Hit("Player", "Pot");
        Host.Hit("Player", "Cactus");
        Host.Wait(0.3f);
        // Loot that was not squished stays where it dropped.
        Transform coins = Host.Find("LootList").transform;
        // For every loot item the Rigidbody2D sits on its second child, and each must have zero
        // velocity.
        Assert.All(Enumerable.Range(0, coins.childCount), i => Assert.Equal(Vector2.zero, coins.GetChild(i).GetChild(1).GetComponent<Rigidbody2D>().velocity));
        // One flight: the goblin, then the pot x2 and the cactus x3; the blob's hole bonus is x3.
        Assert.Equal(10 + 10 * 3 + 5 * 2 + 10 * 3, Score.pointScore);
        // Counters in the order goblins, blobs, enemies, falls, pots and cacti; enemies is 2 where
        // each of the others is 1.
        Assert.Equal(new[] { 1, 1, 2, 1, 1, 1 }, new[] { Score.GoblinDefeated, Score.BlobDefeated, Score.EnemyDefeated, Score.EnemiesFall, Score.PotBroken, Score.KaktusDefeated });
        Transform labels = Host.Find("PointsList").transform;
        // Each label's first child holds a Text with the points and that child's child a
        // TextMeshProUGUI with the combo; some label must read "+10 Combo x2" once joined.
        Assert.Contains("+10 Combo x2", Enumerable.Range(0, labels.childCount).Select(i => labels.GetChild(i).GetChild(0).GetComponent<Text>().text + " " + labels.GetChild(i).GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text));
        // A new launch starts a new flight, so the barrel adds a plain 5 to the 80 from before (10
        // + 30 + 10 + 30).
        LaunchBall();
        Host.Hit("Player", "Barrel");
        Host.Wait(0.3f);
        Assert.Equal(80 + 5, Score.pointScore);

        int gold = Data.Gold;
        // One coin must add 1 to gold, count one coin and refresh the Gold label to the new total.
        Host.Hit("CoinBody", "Player");
        Assert.Equal(gold + 1, Data.Gold);
        Assert.Equal(1, Score.CoinsCollected);
        Assert.Equal(Data.Gold.ToString(), Find<Text>("Gold").text);

        Host.Hit("Player", "GoldenCactus");
        Host.Hit("EightBall", "Hole");
        Assert.True(Data.WeaponUnlocked[36]);
        Assert.True(Data.WeaponUnlocked[37]);
        // Weapons 36 and 37 are unlocked and SwordCount ends at 37, the later of the two.
        Assert.Equal(37, PlayerPrefs.GetInt("SwordCount"));
    }

    [Fact]
    public void Job22_Ribbons()
    {
        EnterDungeon();
        // The bronze ribbon is hit twice; the Single check below requires its achievement to be
        // reported only once.
        Host.Hit("RibbonBronze", "Player");
        Host.Hit("RibbonBronze", "Player"); // a second player collider during the break's freeze
        Host.Hit("RibbonGold", "Player");
        Host.Wait(0.5f);
        Assert.Equal(3, Data.Medal);
        // After the two ribbons the medal count is 3, the score 2000, and weapon 38 is unlocked
        // and selected.
        Assert.Equal(2000, Score.pointScore);
        Assert.Contains(Social.ReportedProgress, p => p.id == "GOLD_MEDAL_ACHIEVEMENT_ID");
        Assert.Single(Social.ReportedProgress, p => p.id == "BRONZE_MEDAL_ACHIEVEMENT_ID");
        Assert.True(Data.WeaponUnlocked[38]);
        Assert.Equal(38, PlayerPrefs.GetInt("SwordCount"));
        Assert.True(Host.Find("RibbonGoldBroken").activeSelf);
        // The gold ribbon shows its broken form and its medal is reparented under Main Camera.
        Assert.Same(Host.Find("Main Camera").transform, Host.Find("RibbonGoldMedal").transform.parent);
    }

    [Fact]
    public void Job23_Hazards()
    {
        EnterDungeon();
        Transform blade = Host.Find("Blade").transform, hub = Host.Find("SpinHub").transform;
        Transform saw = Host.Find("Saw").transform, fireball = Host.Find("Fireball").transform, spinner = Host.Find("Spinner").transform;
        float hubStart = hub.eulerAngles.z;
        Vector3 spinnerStart = spinner.position;
        GameObject spikes = Find<Trap>("Spikes").trap;
        float sawMin = saw.position.x, sawMax = saw.position.x;
        // The loop samples 25 times every 0.1 s, 2.5 s in all, counting spike shows and hides and
        // tracking the saw's x range.
        int changes = 0;
        bool shown = spikes.activeSelf;
        for (int i = 0; i < 25; i++)
        {
            Host.Wait(0.1f);
            if (spikes.activeSelf != shown) changes++;
            shown = spikes.activeSelf;
            sawMin = Mathf.Min(sawMin, saw.position.x);
            sawMax = Mathf.Max(sawMax, saw.position.x);
        }
        Assert.InRange(changes, 2, 3);
        Assert.NotEqual(0f, blade.eulerAngles.z);
        // Adding 360 before % 360 keeps the angle difference in 0 to 360: a start of 300 and an
        // end of 165 give (165 - 300 + 360) % 360 = 225, which over 2.5 s is 90 degrees per
        // second.
        Assert.Equal(225f, (hub.eulerAngles.z - hubStart + 360f) % 360f, 0);
        // The spinner stays 1.2 from the hub yet has moved more than 1 from its start, so it
        // circles the hub.
        Assert.Equal(1.2f, Vector3.Distance(hub.position, spinner.position), 1);
        Assert.True(Vector3.Distance(spinnerStart, spinner.position) > 1f);
        Assert.InRange(sawMax - sawMin, 2.5f, 3f);
        Assert.False(fireball.parent.gameObject.activeSelf);

        // The player strikes the bomb, the bomb then hits the player, and a bounce follows; after
        // 2.2 s only one point of health is lost.
        Host.Hit("Player", "Bomb");
        Host.Hit("Bomb", "Player");
        Host.Hit("Bomb", "Player"); // a bounce: the fuse is already lit
        Host.Wait(2.2f);
        Assert.Equal(2, Player.health);
        // The player is pushed toward negative x, one bomb counts as destroyed, the wizard is
        // damaged and BombHolder is hidden.
        Assert.True(Find<Rigidbody2D>("Player").velocity.x < 0f);
        Assert.Equal(1, Score.BombsDestroyed);
        Assert.True(Find<DropLoot>("Wizard").damaged);
        Assert.False(Host.Find("BombHolder").activeSelf);

        Host.Move("Player", 2.3f, 2f);
        // With the player at (2.3, 2) the stone moves; 2 s later the player is squished and the
        // stone plays stone_squish.
        Host.Click("StoneTrack", "StoneScript.MoveStone");
        Host.Wait(2f);
        Assert.True(Player.squish);
        Assert.Equal("stone_squish", Find<StoneScript>("StoneTrack").Stone.GetComponent<AudioSource>().clip.name);

        Host.Move("Player", 0f, 15f);
        Host.Wait(0.1f);
        // At y = 15 the pit is expected at y = 7, to two decimals.
        Assert.Equal(7f, Host.Find("Pit").transform.position.y, 2);

        Host.Move("Player", 0f, 310f);
        Host.Wait(1.1f);
        // After a move to y = 310 and 1.1 s, WallLeft0 is expected near y = 700.
        Assert.Equal(700f, Host.Find("WallLeft0").transform.position.y, 1);
    }

    [Fact]
    public void Job24_TowerBlocks()
    {
        // Launch is used here rather than EnterDungeon, because QuestSelected must be set before
        // the start click.
        Launch();
        Data.QuestSelected = 5; // the goblin quest: its trap is drawn for 70% of the blocks
        Host.Click("StartGame", "Startgame.StartInfiniteTower", "2");
        Host.Wait(2.5f);
        Transform gen = Host.Find("Generation").transform;
        // Five blocks are built; each must have one active trap, a desert face, a backdrop flipped
        // the same way as the block and matching sprites on both hole sides.
        Assert.Equal(5, gen.childCount);
        var blocks = Enumerable.Range(0, gen.childCount).Select(i => gen.GetChild(i)).ToList();
        foreach (Transform b in blocks)
        {
            Assert.Single(b.GetComponent<BlockScript>().Traps, t => t.activeSelf);
            Assert.True(b.Find("FaceDesert").gameObject.activeSelf);
            Assert.False(b.Find("FacePrairie").gameObject.activeSelf);
            Assert.Equal(b.localScale.x < 0, b.Find("Backdrop").localScale.x < 0);
            Transform hole = b.Find("Hole");
            Assert.Same(hole.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite, hole.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sprite);
        }
        // At least 3 of the 5 blocks must show the goblin trap.
        Assert.True(blocks.Count(b => b.Find("GoblinTrap").gameObject.activeSelf) >= 3);
        Transform gradient = Host.Find("GradientHolder").transform.GetChild(0);
        Assert.Equal("Gradient(Clone)", gradient.name);
        Assert.Equal("Gradient_desert", gradient.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Host.Find("StartPillars").activeSelf);

        // With no quest weighting, a block whose trap list holds a single entry activates it.
        Data.QuestSelected = 0;
        // The prefabs are changed, not the placed blocks; RemoveRange(1, 9) keeps only the first
        // trap and throws unless each list holds at least 10 entries.
        foreach (GameObject prefab in Find<GenerationInfinite>("Generation").Blocks)
            prefab.GetComponent<BlockScript>().Traps.RemoveRange(1, 9);
        // Climbing to y = 30 builds a new block as child index 5 from the trimmed prefab; the
        // first block is then inactive.
        Host.Move("Player", 0f, 30f);
        Host.Wait(1.1f);
        Assert.False(blocks[0].gameObject.activeSelf);
        Assert.InRange(Host.Find("EmptyFloor").transform.position.y, 0f, 12f);
        Assert.True(gen.GetChild(5).GetComponent<BlockScript>().Traps.Single().activeSelf);

        // Level 2 with NumberFloors 2 makes the reloaded scene use the final gradient and hide
        // StartPillars.
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("NumberFloors", 2);
        SceneManager.LoadScene("Infinite_Dungeon");
        Host.Wait(0.2f);
        Assert.Equal("GradientFinal(Clone)", Host.Find("GradientHolder").transform.GetChild(0).name);
        Assert.False(Host.Find("StartPillars").activeSelf);
    }

    [Fact]
    public void Job25_LowEndDevices()
    {
        EnterDungeon();
        // Frames are 1/60 s; a clock running 2.5 times faster makes each one last 1/24 s of game
        // time, as on a device running at 24 fps.
        Time.timeScale = 2.5f;
        // The clock goes back to 1 before the checks, so later waits run at normal speed; one
        // low-end check must have run.
        Host.Wait(2f);
        Time.timeScale = 1f;
        Assert.True(Data.lowEndDevice);
        Assert.Equal(1, Data.numbCheckLowEnd);
        // 0.2 s after detection the pit glow effect is off, its sprite swapped for the plain one
        // and the light beams hidden.
        Host.Wait(0.2f);
        Assert.False(Find<BlendModes.BlendModeEffect>("PitGlow").enabled);
        Assert.Equal("pit_glow_plain", Find<SpriteRenderer>("PitGlow").sprite.name);
        Assert.False(Host.Find("LightBeams").activeSelf);
    }

    [Fact]
    public void Job26_ScreenHelpers()
    {
        EnterDungeon();
        Host.Wait(1f);
        Transform dots = Host.Find("Dots").transform;
        // Before launch every dot has x scale 0 and the exit is hidden.
        Assert.All(Enumerable.Range(0, dots.childCount), i => Assert.Equal(0f, dots.GetChild(i).localScale.x));
        Assert.False(Host.Find("Exit").activeSelf);

        LaunchBall();
        // The banner appears right after the launch swipe; a tap and 1.1 s hide it.
        Assert.True(Host.Find("StartBanner").activeSelf);
        Host.Tap(540, 300);
        Host.Wait(1.1f);
        Assert.False(Host.Find("StartBanner").activeSelf);
        Assert.False(Host.Find("DailyRewardButton").activeSelf);

        Host.Move("Player", 0f, 20f);
        Host.Wait(0.5f);
        SpriteRenderer fade = Find<SpriteRenderer>("FloorGrad");
        Host.Hit("Chest", "Player");
        Host.Wait(1f);
        // One second after touching the chest the floor fade alpha is between 0.5 and 0.6; after
        // collection it is 0.
        Assert.InRange(fade.color.a, 0.5f, 0.6f);
        Host.Tap(540, 300);
        Host.Wait(1.5f);
        Host.Tap(540, 300);
        Host.Wait(0.5f);
        Assert.Equal(0f, fade.color.a);
        Host.Wait(1.8f);
        // 1.8 s later every dot has x scale 1.5.
        Assert.All(Enumerable.Range(0, dots.childCount), i => Assert.Equal(1.5f, dots.GetChild(i).localScale.x));

        Assert.Equal(Color.white, Find<StartingColor>("Heart0").baseColor);
        Assert.Equal(5f, Find<Camera>("Main Camera").orthographicSize);
        // With the height set to 2400 and the scene reloaded, the orthographic size becomes 6
        // instead of 5.
        Screen.height = 2400;
        SceneManager.LoadScene("Infinite_Dungeon");
        Host.Wait(0.1f);
        Assert.Equal(6f, Find<Camera>("Main Camera").orthographicSize);
    }

    [Fact]
    public void Job27_Tutorial()
    {
        // As a new player the tutorial runs: start buttons, banner and daily reward are hidden and
        // the pit does not move.
        EnterDungeon(newPlayer: true);
        Assert.False(Host.Find("StartButtons").activeSelf);
        Assert.False(Host.Find("StartBanner").activeSelf);
        Assert.False(Host.Find("DailyRewardButton").activeSelf);
        Assert.False(Find<MovingPIT>("Pit").enabled);
        Assert.Equal(0f, Find<ClockScript>("Clock").pitSpeed);
        GameObject hint = Host.Find("TutoHint");
        Assert.True(hint.activeSelf);
        // A tap hides the hint, and it returns after 1.1 s.
        Host.Tap(540, 300);
        Assert.False(hint.activeSelf);
        Host.Wait(1.1f);
        Assert.True(hint.activeSelf);
        // A death low in the tower gives one more try.
        Host.Move("Player", 0f, 5f);
        Host.Hit("Player", "Pit");
        Host.Wait(2.5f);
        Assert.False(Player.fall);
        Assert.Equal(3, Player.health);
        Assert.False(Host.Find("FinalPanel").activeSelf);
        // Climbing to y = 36 starts the pit moving at speed 1.
        Host.Move("Player", 0f, 36f);
        Assert.True(Find<MovingPIT>("Pit").enabled);
        Assert.Equal(1f, Find<ClockScript>("Clock").pitSpeed);
    }

    [Fact]
    public void Job28_Recording()
    {
        EnterDungeon();
        // Recording is on when the tower opens, with a thumbnail texture set.
        Assert.True(Everyplay.IsRecording());
        Assert.NotNull(Everyplay.ThumbnailTargetTexture);
        Host.Click("Recording", "RecordingScript.StopRecord");
        Assert.False(Everyplay.IsRecording());
        // The preview must play once and log Share_clicked.
        Host.Click("Recording", "RecordingScript.ShowPreview");
        Assert.Equal(1, Everyplay.Playbacks);
        Assert.Contains(Analytics.Events, e => e.name == "Share_clicked");
        // ShowMiniature with "true" opens the share frame with a thumbnail sprite.
        Host.Click("Recording", "RecordingScript.ShowMiniature", "true");
        Assert.True(Host.Find("ShareFrame").activeSelf);
        Assert.NotNull(Find<Image>("Thumbnail").sprite);
    }

    [Fact]
    public void Job29_PlayerSounds()
    {
        Launch();
        // The character and weapon are set before the start click; the audio then uses pitch 1.1
        // and the Weapon2 attack clip.
        PlayerPrefs.SetInt("CharaCount", 3);
        PlayerPrefs.SetInt("SwordCount", 2);
        Host.Click("StartGame", "Startgame.StartInfiniteTower", "0");
        Host.Wait(2.5f);
        PlayerAudioScript sounds = Find<PlayerAudioScript>("PlayerAudio");
        Assert.Equal(1.1f, sounds.pitchChara);
        Assert.Equal("Weapon2_weapon", sounds.Attack[0].name);
        AudioSource launch = Find<AudioSource>("LaunchSource");
        // Pressing and one frame give the prep-launch clip; releasing and one frame give the
        // launch clip at volume 0.5, same pitch.
        Input.Press(540, 300);
        EngineLoop.Frame();
        Assert.StartsWith("Character3_prep_launch", launch.clip.name);
        Assert.Equal(1.1f, launch.pitch);
        Input.Release(540, 300);
        EngineLoop.Frame();
        Assert.StartsWith("Character3_launch", launch.clip.name);
        Assert.Equal(1.1f, launch.pitch);
        Assert.Equal(0.5f, launch.volume);

        // With VolumeSound 0 and the scene reloaded, the launch sound plays at volume 0.
        PlayerPrefs.SetInt("VolumeSound", 0);
        SceneManager.LoadScene("Infinite_Dungeon");
        Host.Wait(0.2f);
        LaunchBall();
        Assert.Equal(0f, Find<AudioSource>("LaunchSource").volume);
    }

    [Fact]
    public void Job30_FrameRateDisplay()
    {
        EnterDungeon();
        Host.Wait(2f);
        // 1000 / 60 = 16.7 ms per frame, which matches the 60 fps of the host frames.
        Assert.Equal("16.7 ms (60 fps)", GUI.lastLabelText);
    }
}
