/*
 * Each test drives the game through Host.Execute, as lines from standard input would, and then
 * reads Engine.Live directly. The engine state is static, and xUnit builds a new instance for each
 * test, so the constructor reboots to a fresh menu every time. Helpers find players, bullets and
 * named objects, and reach a player's gun through the fixed child order that Host builds.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A player's children: the left arm connector with the gun, then head, chest, right arm, right
/// leg and left leg connectors.
/// </summary>
public class GameTests
{
    public GameTests() => Host.Boot();

    /// <summary>
    /// Only copies made in the level carry "(Clone)"; the template player left Live at the first
    /// scene load.
    /// </summary>
    private static GameObject[] Players => Engine.Live.Where(g => g.name == "Player(Clone)").ToArray();
    private static GameObject[] Bullets => Engine.Live.Where(g => g.GetComponent<Projectile>() != null).ToArray();
    private static GameObject Find(string name) => Engine.Live.Find(g => g.name == name);
    /// <summary>
    /// Child 0 of a player is the left arm connector, and its child 0 is the gun.
    /// </summary>
    private static Transform Gun(GameObject player) => player.transform.GetChild(0).GetChild(0);

    /// <summary>
    /// Output is discarded, and unlike in Main an exception goes straight to the test.
    /// </summary>
    private static void Do(params string[] lines) => Array.ForEach(lines, line => Host.Execute(line, TextWriter.Null));

    /// <summary>
    /// Rounding to two places lets directions be compared exactly.
    /// </summary>
    private static (float, float) Up(Transform transform) => (MathF.Round(transform.up.x, 2), MathF.Round(transform.up.y, 2));

    [Fact]
    public void Menu_TitleSlidesLeftSlowingAndEscapeQuits()
    {
        Transform title = Find("Yeehaw").transform;
        // Each "run 1" is 50 frames. The range asserts that the title moved less in the second
        // second than in the first, by at least 0.01.
        Do("run 1");
        float first = -title.position.x;
        Do("run 1");
        Assert.InRange(-title.position.x - first, 0.01f, first - 0.01f);
        Do("press Escape", "run 0.02");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void MenuButtons_CreditsShowsBackArrowAtTheColliderBackHidesItQuitQuits()
    {
        GameObject menu = Find("MainMenu"), arrow = Find("BackArrow");
        // The menu stops once its box touches the credits collider at x 8.5. The upper bound 9
        // allows for the last step overshooting.
        Do("click Credits", "run 1");
        Assert.True(arrow.activeSelf);
        Assert.Equal(0, menu.GetComponent<Rigidbody2D>().velocity.x);
        Assert.InRange(menu.transform.position.x, 8.5f, 9);
        Do("click Back", "run 0.5");
        Assert.False(arrow.activeSelf);
        Assert.True(menu.transform.position.x < 0);
        Do("click Quit");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void LevelStart_ArmsTwoPlayersOnTheirSpawnsAndTheClockStopsAt59()
    {
        // The clock reads 1 after 2 s. After 62 s in all it has stopped at 59 and the menu is
        // loaded again. LevelController is still live after that load, which in this engine needs
        // DontDestroyOnLoad on it or its root.
        Do("click Play", "run 2");
        Assert.Equal("Deckshell", SceneManager.activeSceneName);
        Assert.Equal(new[] { -4f, 4f }, Players.Select(p => p.transform.position.x));
        Assert.All(Players, p => Assert.Contains(Gun(p).gameObject.name, new[] { "Pistol(Clone)", "Blaster(Clone)" }));
        Text clock = Find("Clock").GetComponent<Text>();
        Assert.Equal("1", clock.text);
        Do("run 60");
        Assert.Equal(("59", "Menu"), (clock.text, SceneManager.activeSceneName));
        Assert.NotNull(Find("LevelController"));
        Assert.Empty(Players);
    }

    [Fact]
    public void Moving_EachPlayerReadsTheAxesOfItsMapping()
    {
        // Player one reads "Horizontal" and moves from x -4 to about 1. Player two reads
        // "PS4_Vertical" and moves from y 0 to about 5. Neither reacts to the other's axis.
        Do("click Play", "run 0.1", "axis Horizontal 1", "axis PS4_Vertical 1", "run 1");
        Vector3 one = Players[0].transform.position, two = Players[1].transform.position;
        Assert.Equal((1.0, 0.0, 4.0, 5.0), (Math.Round(one.x), Math.Round(one.y), Math.Round(two.x), Math.Round(two.y)));
    }

    [Fact]
    public void Aiming_MouseGunPointsAtTheCursorPadGunTurnsToTheStickAndKeepsItsAim()
    {
        // The cursor lies (3, 4) from player one's left arm connector at (-4.4, 0.2). The unit
        // vector is (0.6, 0.8).
        Do("click Play", "run 0.1", "mouse -1.4 4.2", "axis PS4_S2HorizontalP2 1", "run 1");
        Assert.Equal((0.6f, 0.8f), Up(Gun(Players[0])));
        Assert.Equal((1f, 0f), Up(Gun(Players[1])));
        // With the stick released, the pad gun keeps its last direction.
        Do("axis PS4_S2HorizontalP2 0", "run 0.5");
        Assert.Equal((1f, 0f), Up(Gun(Players[1])));
    }

    [Fact]
    public void Shooting_SpawnsTheBulletAtTheOriginAndRecoilGrowsWithMissingLimbs()
    {
        // The cursor straight above the left arm connector points the gun up, so a shot drives the
        // shooter down.
        Do("click Play", "mouse -4.4 10", "run 0.1");
        GameObject shooter = Players[0];
        Vector3 origin = Gun(shooter).GetChild(1).position;
        Do("press Mouse0", "run 0.02");
        Transform bullet = Bullets.Single().transform;
        BulletType type = bullet.GetComponent<Projectile>().GetBulletType();
        Assert.Equal((origin.x, origin.y, type.GetBulletSizeMod()), (bullet.position.x, bullet.position.y, bullet.localScale.x));
        Do("run 0.02");
        // One 0.02 s frame moves the bullet 0.3 times its speed modifier.
        Assert.Equal(origin.y + 0.3f * type.GetBulletSpeedMod(), bullet.position.y, 4);
        float push = shooter.transform.position.y;
        Assert.True(push < 0);
        // Player two aims left and shoots player one, which loses a limb. Its next shot then
        // leaves it at three times the first push.
        Do("axis PS4_S2HorizontalP2 -1", "run 1", "press JoystickButton7", "run 1.5", "press Mouse0", "run 0.04");
        Assert.Equal(2, shooter.GetComponent<LimbController>().limbCount);
        Assert.Equal(3 * push, shooter.transform.position.y, 3);
    }

    [Fact]
    public void Bullets_PassOtherCollidersAndVanishAtBuildingsAndAfterTheirLifetime()
    {
        Do("click Play", "run 0.1", "mouse -4.4 10");
        // The crate has a box but no body, and the bullet passes it.
        new GameObject("Crate").AddComponent<BoxCollider2D>().transform.position = new Vector3(-4.4f, 4, 0);
        Do("press Mouse0", "run 2.9");
        Assert.True(Bullets.Single().transform.position.y > 5);
        // Between 2.9 s and 3.1 s after firing, the bullet's lifetime ends.
        Do("run 0.2");
        Assert.Empty(Bullets);
        // Aimed down, the bullet hits the building within 0.2 s.
        Do("mouse -4.4 -10", "press Mouse0", "run 0.2");
        Assert.Empty(Bullets);
    }

    [Fact]
    public void BeingHit_KnocksLimbsLooseInOrderThenDestroysThePlayer()
    {
        Do("click Play", "run 0.1", "mouse 4 0");
        GameObject target = Players[1];
        // The connectors are hit in this order: right arm, right leg, left leg, head, chest. Each
        // loose limb falls below -2, next to the building's top at -2.5.
        foreach (int child in new[] { 3, 4, 5, 1, 2 })
        {
            Transform connector = target.transform.GetChild(child), limb = connector.GetChild(0);
            Do("press Mouse0", "run 1.5");
            Assert.False(connector.GetComponent<LimbConnector>().HasLimb());
            Assert.Null(limb.parent);
            Assert.True(limb.position.y < -2);
        }

        Assert.Equal(6, target.GetComponent<LimbController>().limbCount);
        Assert.Empty(Bullets);
        // A sixth hit on a player with no limbs left destroys it.
        Do("press Mouse0", "run 1");
        Assert.DoesNotContain(target, Engine.Live);
    }

    [Fact]
    public void PickingUp_RefusesALimbForHalfASecondThenPutsItOnTheEmptyConnectorOfItsType()
    {
        // The last press fires during the loop's first frame, so two shots take the right arm and
        // then the right leg.
        Do("click Play", "run 0.1", "mouse 4 0", "press Mouse0", "run 1.5", "press Mouse0");
        GameObject target = Players[1];
        LimbController limbs = target.GetComponent<LimbController>();
        Transform rightLeg = target.transform.GetChild(4), limb = rightLeg.GetChild(0);
        while (limb.parent != null)
        {
            Do("run 0.02");
        }

        Do("run 0.4");
        limb.position = target.transform.position;
        Do("run 0.02");
        Assert.Equal(3, limbs.limbCount);
        // Physics2D sends an enter message only when a pair starts to overlap. Moving the limb
        // away ends the touch, so the second placement counts as a new contact.
        limb.position = Vector3.zero;
        Do("run 0.2");
        limb.position = target.transform.position;
        Do("run 0.02");
        Assert.Equal((2, rightLeg), (limbs.limbCount, limb.parent));
    }

    [Theory]
    [InlineData(InputTypes.Mouse, "Horizontal", "Vertical", KeyCode.Mouse0, true)]
    [InlineData(InputTypes.PS4, "PS4_Horizontal", "PS4_Vertical", KeyCode.JoystickButton7, false)]
    public void Mapping_NamesTheAxesAndShootKeyOfItsInputType(InputTypes input, string horizontal, string vertical, KeyCode shoot, bool mouse)
    {
        ControllerMapping mapping = Host.Mapping(input);
        Assert.Equal((horizontal, vertical, shoot, mouse), (mapping.getHorizontal(), mapping.getVertical(), mapping.GetShootKey(), mapping.isUsingMouse()));
    }

    [Fact]
    public void Mapping_GetKeyForIndexesTheKeyArrayByControl()
    {
        ControllerMapping mapping = Host.Mapping(InputTypes.Mouse);
        typeof(ControllerMapping).GetField("keys", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapping, new[] { KeyCode.Escape, KeyCode.Mouse0 });
        // Backwards reads index 1 of the two-key array, and Shoot falls past its end.
        Assert.Equal(KeyCode.Mouse0, mapping.GetKeyFor(Control.Backwards));
        Assert.Throws<IndexOutOfRangeException>(() => mapping.GetKeyFor(Control.Shoot));
    }

    [Fact]
    public void Mapping_LookAxesAreTheAssetsOwnSoEachPadAimsWithItsStick()
    {
        ControllerMapping mapping = Host.Mapping(InputTypes.PS4);
        typeof(ControllerMapping).GetField("_lookHorizontalAxis", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(mapping, "PS4_S2HorizontalP1");
        Assert.Equal("PS4_S2HorizontalP1", mapping.getLookHorizontal());
    }
}
