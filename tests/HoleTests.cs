/*
 * Tests for the black hole controllers. Each test builds player or enemy holes and props from
 * Prefabs, advances time with Engine.Run (frames) or Engine.RunSeconds, and then checks scores,
 * levels, states, tags, UI text and the notifications sent through AppFacade. Kernel singletons,
 * BattleRankData and the captured notification list are shared by all tests, so parallel runs are
 * disabled and the constructor resets that state before each test. Most tests follow the same
 * order: create objects, let a few frames run so Start logic finishes, and only then assert or
 * change state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BlackHole;
using BlackHole.Battle;
using BlackHole.Managers;
using BlackHole.Player;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZallaVexFramework.Base;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HoleTests
{
    /// <summary>
    /// Every notification is stored as its name and body joined by one space, for example
    /// "SHOWADDSCORE 5", so tests can match a message and its payload as a single string.
    /// </summary>
    private static readonly List<string> s_sent = new List<string>();
    private readonly SpawnPool m_pool;

    /// <summary>
    /// The subscription happens once per process. If it were made in the instance constructor, each
    /// test would add another handler and every notification would be recorded several times.
    /// </summary>
    static HoleTests()
    {
        GarvedexGameKernel.Get<AppFacade>().NotificationEvent += (name, body) => s_sent.Add(name + " " + body);
    }

    /// <summary>
    /// xUnit creates a new instance for every test, so this resets the shared state: the engine's
    /// objects, the captured notifications, Classic scene mode and the battle rank fields. The pool
    /// is created last, after Engine.Clear, so that it survives into the test.
    /// </summary>
    public HoleTests()
    {
        Engine.Clear();
        s_sent.Clear();
        GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType = SceneType.Classic;
        BattleRankData.PlayerKillCount = 0;
        BattleRankData.IsPlayerDead = false;
        m_pool = new GameObject("BlackHoles").AddComponent<SpawnPool>();
    }

    private static PlayerHoleCtrl Player() { return Prefabs.Hole("Player", Vector3.zero).AddComponent<PlayerHoleCtrl>(); }

    private static EnemyHoleCtrl Enemy(string name, float x) { return Prefabs.Hole(name, new Vector3(x, 0, 0)).AddComponent<EnemyHoleCtrl>(); }

    /// <summary>
    /// The last argument, 5, is the score the prop gives when eaten, as HoleEatsSmallerPropInsideIt
    /// shows (one prop, score 5).
    /// </summary>
    private static GameObject Prop(float x, int level, float z = 0) { return Prefabs.Prop(new Vector3(x, 0, z), level, 5).gameObject; }

    /// <summary>
    /// Adds exactly the score still missing for the next level. For example, with a RequiredScore
    /// of 15 and 0 points so far, it adds 15. It then runs 30 frames so the growth and any eating
    /// caused by the new size can finish.
    /// </summary>
    private static void LevelUp(BlackHoleCtrl hole)
    {
        hole.HoleData.AddScore(hole.HoleData.NextHoleLevelData.RequiredScore - hole.HoleData.CurrentScore_ThisLife);
        hole.HoleData.CheckLevelUp();
        Engine.Run(30);
    }

    /// <summary>
    /// SizeScaler is the child that holds the collider and most per-hole controllers, and the tests
    /// look them up from there.
    /// </summary>
    private static Transform Scaler(BlackHoleCtrl hole) { return hole.transform.Find("SizeScaler"); }

    [Fact]
    public void PlayerHoleStartsWired()
    {
        PlayerHoleCtrl player = Player();
        Engine.Run(1);
        Transform scaler = Scaler(player);
        Assert.True(player.transform.Find("ScaleSyncHolder_PlayerCamera"));
        Assert.True(scaler.GetComponent<PlayerReviveCtrl>() && scaler.GetComponent<HoleConsumeCtrl>() && player.HoleMoveCtrl);
        // A level-1 hole starts with a collider radius of 1.5, which is the basis for the "inside"
        // distances used in the eating tests.
        Assert.Equal(1.5f, scaler.GetComponent<SphereCollider>().radius);
        Assert.Equal("Player", scaler.Find("ColliderScaleSyncHolder/HoleUI").GetComponent<Text>().text);
        Assert.Equal("Player", player.tag);
        Assert.Equal("Player", scaler.tag);
        Assert.Equal(BlackHoleState.Alive, player.BlackHoleState);
    }

    [Fact]
    public void InputAxesMoveThePlayerOverTheGround()
    {
        PlayerHoleCtrl player = Player();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        Engine.RunSeconds(1);
        // Full axis input for one second moves the player 5 units along x and 5 along z, so
        // movement runs at 5 units per second on each axis.
        Assert.Equal(5f, player.transform.position.x, 2);
        Assert.Equal(-5f, player.transform.position.z, 2);
    }

    [Fact]
    public void HoleEatsSmallerPropInsideIt()
    {
        PlayerHoleCtrl player = Player();
        // The prop is 0.5 from the centre, well inside radius 1.5, and at level 0, below the
        // hole's level 1, so it qualifies to be eaten.
        GameObject prop = Prop(0.5f, 0);
        Engine.Run(2);
        Assert.Equal(5, player.HoleData.CurrentScore_ThisLife);
        Assert.Contains("SHOWADDSCORE 5", s_sent);
        Assert.Equal("Unconsumable", prop.tag);
        AudioSource sfx = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.True(sfx.isPlaying);
        Assert.Equal("SfxConsume", sfx.clip.name);
        // The prop is only tagged at first. It is deactivated after the swallow time of under 0.6
        // s, by which point it has been pulled to the hole's centre at x 0.
        Engine.RunSeconds(0.6f);
        Assert.False(prop.activeSelf);
        Assert.Equal(0f, prop.transform.position.x, 2);
    }

    [Fact]
    public void ReachingRequiredScoreLevelsUpAndGrows()
    {
        PlayerHoleCtrl player = Player();
        // A single prop worth 15 is enough to reach level 2 in one bite.
        Prefabs.Prop(new Vector3(0.5f, 0, 0), 0, 15);
        Engine.Run(2);
        Assert.Equal(2, player.HoleData.CurrentHoleLevel);
        Assert.Contains("SHOWHOLELEVELTITLE 2", s_sent);
        Engine.RunSeconds(0.6f);
        // After growing, the collider reaches a world extent of 2 and the camera holder scale is
        // 1.2.
        Assert.Equal(2f, Scaler(player).GetComponent<SphereCollider>().bounds.extents.x, 3);
        Assert.Equal(1.2f, player.transform.Find("ScaleSyncHolder_PlayerCamera").localScale.x, 3);

        HoleData data = player.HoleData;
        // Even with a huge score, starting from MaxHoleLevel the player level is expected to end
        // at 6.
        data.CurrentHoleLevel = GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel;
        data.AddScore(10000);
        data.CheckLevelUp();
        Assert.Equal(6, data.CurrentHoleLevel);
    }

    [Fact]
    public void EnemyLevelStopsAtMaxAndInBattleTwoBelow()
    {
        LocalDataMgr dataMgr = GarvedexGameKernel.Get<LocalDataMgr>();
        EnemyHoleData data = new EnemyHoleData();
        data.InitializeData();
        data.AddScore(10000);
        data.CurrentHoleLevel = dataMgr.MaxHoleLevel;
        data.CheckLevelUp();
        Assert.Equal(dataMgr.MaxHoleLevel, data.CurrentHoleLevel);

        // In Battle scenes an enemy stops two levels below the maximum. Starting at max-3, two
        // CheckLevelUp calls reach only max-2.
        dataMgr.CurLoadSceneType = SceneType.Battle;
        data.CurrentHoleLevel = dataMgr.MaxHoleLevel - 3;
        data.CheckLevelUp();
        data.CheckLevelUp();
        Assert.Equal(dataMgr.MaxHoleLevel - 2, data.CurrentHoleLevel);
    }

    [Fact]
    public void HoleEatsSmallerHoleInsideIt()
    {
        PlayerHoleCtrl player = Player();
        // Bob sits at the same spot and the same level, so he survives until the player levels up.
        EnemyHoleCtrl bob = Enemy("Bob", 0);
        Engine.Run(5);
        Assert.Equal(BlackHoleState.Alive, bob.BlackHoleState);
        LevelUp(player);
        Assert.Equal("Player", bob.HoleData.AttackerName);
        Assert.Equal(BlackHoleState.Dead, bob.BlackHoleState);
        Assert.Equal(1, player.HoleData.CurrentKillCount_Total);
        Assert.Equal(25, player.HoleData.CurrentScore_Total);
        Assert.Contains("CHANGEATOTHER 1", s_sent);
        Assert.Contains("SHOWKILLSTREAKTITLE 1", s_sent);
    }

    [Fact]
    public void BattleKeepsRankDataAndNoRevive()
    {
        // Battle mode is set before the player is created so that it takes effect during setup.
        GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType = SceneType.Battle;
        PlayerHoleCtrl player = Player();
        Engine.Run(1);
        player.AddKillCount(1);
        Assert.Equal(1, BattleRankData.PlayerKillCount);
        // In Battle mode the kill goes into BattleRankData rather than a CHANGEATOTHER
        // notification.
        Assert.DoesNotContain("CHANGEATOTHER 1", s_sent);
        player.SetAttackerName("Ann");
        player.Death();
        Assert.Equal("Ann", BattleRankData.KillName);
        Assert.True(BattleRankData.IsPlayerDead);
        // Seven seconds is well past the roughly 3 s revive delay seen in the Classic tests, yet
        // the hole stays dead with its collider disabled: there is no revive in Battle mode.
        Engine.RunSeconds(7);
        Assert.Equal(BlackHoleState.Dead, player.BlackHoleState);
        Assert.False(Scaler(player).GetComponent<SphereCollider>().enabled);
    }

    [Fact]
    public void DeadHoleComesBackAtLevelOneInvincibleThenAlive()
    {
        EnemyHoleCtrl bob = Enemy("Bob", 0);
        Engine.Run(1);
        LevelUp(bob);
        bob.Death();
        Transform scaler = Scaler(bob);
        Assert.False(scaler.Find("SpinHolder").gameObject.activeSelf);
        // The revive happens at about 3 s: the hole is still dead at 2.9 s and invincible at 3.1
        // s. It comes back at level 1 with this-life score 0, while the total score is kept, and
        // it stays invincible for about another 3 s.
        Engine.RunSeconds(2.9f);
        Assert.Equal(BlackHoleState.Dead, bob.BlackHoleState);
        Engine.RunSeconds(0.2f);
        Assert.Equal(BlackHoleState.Invincible, bob.BlackHoleState);
        Assert.Equal(1, bob.HoleData.CurrentHoleLevel);
        Assert.Equal(0, bob.HoleData.CurrentScore_ThisLife);
        Assert.Equal(15, bob.HoleData.CurrentScore_Total);
        Assert.True(scaler.Find("ColliderScaleSyncHolder").gameObject.activeSelf && scaler.GetComponent<SphereCollider>().enabled);
        Engine.RunSeconds(3);
        Assert.Equal(BlackHoleState.Alive, bob.BlackHoleState);
    }

    [Fact]
    public void PlayerReviveScreenCountsDown()
    {
        PlayerHoleCtrl player = Player();
        Engine.Run(1);
        // Console output is captured only around Death so that the logged death event name can be
        // checked. The original writer is restored right away so later output is not lost.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        player.SetAttackerName("Ann");
        player.Death();
        Console.SetOut(console);
        Assert.Contains("hd_death", log.ToString());
        GameObject view = UIManager.Instance.transform.Find("ResumeView").gameObject;
        Assert.Equal("Eaten by Ann, revive in 3", view.GetComponent<Text>().text);
        Engine.RunSeconds(2);
        Assert.Equal("Eaten by Ann, revive in 1", view.GetComponent<Text>().text);
        Assert.True(view.activeSelf);
        Engine.RunSeconds(1);
        Assert.False(view.activeSelf);
        // Because s_sent is cleared per test, this is the complete sequence: the attacker name,
        // then one tick per second of the countdown.
        Assert.Equal(new[] { "CHANGENAME Ann", "CHANGETIME 3", "CHANGETIME 2", "CHANGETIME 1" }, s_sent);
    }

    [Fact]
    public void EnemyWaitsThenHuntsSmallerActivePropsOneAfterAnother()
    {
        // The enemy waits about 3 s before moving. It ignores the larger level-1 prop and the
        // inactive one, eats the prop at x 5 first and then the one at z 4, for a total of 10 from
        // two props worth 5 each.
        EnemyHoleCtrl ann = Enemy("Ann", 0);
        GameObject larger = Prop(3, 1);
        Prop(-4, 0).SetActive(false);
        GameObject first = Prop(5, 0);
        GameObject second = Prop(5, 0, 4);
        Engine.RunSeconds(2.9f);
        Assert.Equal(0f, ann.transform.position.x);
        Engine.RunSeconds(1.5f);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Engine.RunSeconds(2);
        Assert.False(second.activeSelf);
        Assert.Equal(10, ann.HoleData.CurrentScore_Total);
        Assert.Equal("Consumable", larger.tag);
    }

    [Fact]
    public void CrownShowsAndHides()
    {
        EnemyHoleCtrl ann = Enemy("Ann", 0);
        Engine.Run(1);
        GameObject crown = Scaler(ann).Find("ColliderScaleSyncHolder/Crown").gameObject;
        HoleLevelUpCtrl levelUpCtrl = Scaler(ann).GetComponent<HoleLevelUpCtrl>();
        Assert.False(crown.activeSelf);
        levelUpCtrl.SetFirstPlaceIndicatorActive(true);
        Assert.True(crown.activeSelf);
        levelUpCtrl.SetFirstPlaceIndicatorActive(false);
        Assert.False(crown.activeSelf);
    }

    [Fact]
    public void DestroyingPlayerCtrlRemovesControllersAndReturnsCamera()
    {
        PlayerHoleCtrl player = Player();
        Engine.Run(1);
        Transform camera = player.transform.Find("ScaleSyncHolder_PlayerCamera");
        // Only the component is destroyed, not the GameObject. Its teardown removes the other
        // controllers, resets the tag and parks the camera holder inactive under the pool.
        UnityEngine.Object.Destroy(player);
        Assert.False(player.GetComponent<HoleMoveCtrl>() || player.GetComponent<PlayerMoveCtrl>() || Scaler(player).GetComponent<HoleConsumeCtrl>() || Scaler(player).GetComponent<PlayerReviveCtrl>());
        Assert.Equal("Untagged", player.gameObject.tag);
        Assert.True(camera.parent == m_pool.transform && !camera.gameObject.activeSelf);
    }

    [Fact]
    public void DespawningPlayerUnhooksDataAndReturnsCameraUntilRespawned()
    {
        PlayerHoleCtrl player = Player();
        Engine.Run(1);
        Transform camera = player.transform.Find("ScaleSyncHolder_PlayerCamera");
        // While despawned, the hole's data is unhooked, so adding score sends nothing. Spawning
        // again hooks it back up, so exactly one notification follows. A newly created player then
        // takes the camera even after the despawned one is destroyed.
        m_pool.Despawn(player.transform, m_pool.transform);
        player.HoleData.AddScore(5);
        Assert.Empty(s_sent);
        Assert.True(camera.parent == m_pool.transform && !camera.gameObject.activeSelf);
        m_pool.Spawn("Player", null);
        player.HoleData.AddScore(5);
        Assert.Single(s_sent);
        Assert.True(camera.parent == player.transform && camera.gameObject.activeSelf);
        m_pool.Despawn(player.transform, m_pool.transform);
        PlayerHoleCtrl next = Player();
        UnityEngine.Object.Destroy(player.gameObject);
        Assert.True(camera.parent == next.transform && camera.gameObject.activeSelf);
    }

    [Fact]
    public void PropIsNotEatenAtEqualLevelOutsideNotPlayingOrByDeadHole()
    {
        PlayerHoleCtrl player = Player();
        // An equal-level prop is not eaten, and one at x 1.4 is not counted as inside even though
        // the radius is 1.5.
        GameObject equal = Prop(0, 1);
        GameObject notInside = Prop(1.4f, 0);
        Engine.Run(5);
        Assert.Equal("Consumable", equal.tag);
        Assert.Equal("Consumable", notInside.tag);

        // Eating also needs the Playing game state and a hole that is not Dead. Only once both
        // hold again is the prop eaten, giving a total of just its 5 points.
        GameController.Instance.CurGameState = GameController.GameState.Ready;
        GameObject inside = Prop(0, 0, 0.5f);
        Engine.Run(2);
        Assert.Equal("Consumable", inside.tag);
        GameController.Instance.CurGameState = GameController.GameState.Playing;
        player.BlackHoleState = BlackHoleState.Dead;
        Engine.Run(2);
        Assert.Equal("Consumable", inside.tag);
        player.BlackHoleState = BlackHoleState.Alive;
        Engine.Run(1);
        Assert.Equal("Unconsumable", inside.tag);
        Assert.Equal(5, player.HoleData.CurrentScore_Total);
    }

    [Fact]
    public void InvincibleHoleIsNotEaten()
    {
        PlayerHoleCtrl player = Player();
        // An invincible hole overlapping the player is spared even after the player levels up.
        // Once it is set back to Alive, the next frame eats it.
        EnemyHoleCtrl bob = Enemy("Bob", 0.3f);
        Engine.Run(1);
        bob.BlackHoleState = BlackHoleState.Invincible;
        LevelUp(player);
        Assert.Equal(BlackHoleState.Invincible, bob.BlackHoleState);
        bob.BlackHoleState = BlackHoleState.Alive;
        Engine.Run(1);
        Assert.Equal(BlackHoleState.Dead, bob.BlackHoleState);
    }
}
