/*
 * Drives Program.Run with scripted command lines and checks either the printed output or the scene
 * left behind. Each Play call starts a new run, so the engine rebuilds its objects and a new
 * LastCheckPoint is made, while Named and the helpers read the last scene of that run. Because
 * Level adds a Play click and one empty frame, the frame counts in these tests are counted after
 * that first level frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

// One class, so that the tests run one at a time: the engine is one.
public class JobTests
{
    private const string Menu = "menu: PlayGame QuitGame ItchBTN GgjBTN SettingsBTN\n";

    private static string Play(params string[] lines)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Run(new StringReader(string.Join("\n", lines) + "\n"));
        return output.ToString();
    }

    // Loads the level and runs its first frame, where Start places the player.
    private static string Level(params string[] lines) => Play(new[] { "click PlayGame", "" }.Concat(lines).ToArray());

    private static Vector3 Position(string name) => Named(name).transform.position;

    private static Vector3 Velocity => Named("Player").GetComponent<Rigidbody>().velocity;

    private static float Rage => Named("Slider").GetComponent<Slider>().value;

    private static Animator Socket(string form) => Named(form + "Socket").GetComponent<Animator>();

    private static string Material(string name) => Named(name).GetComponent<MeshRenderer>().material.name;

    /// <summary>
    /// An object with no Renderer counts as shown whenever it is active.
    /// </summary>
    private static bool Shown(string name) => Named(name).activeSelf && (Named(name).GetComponent<Renderer>()?.enabled ?? true);

    private static void AssertForm(bool dark)
    {
        // Light is layer 9 and dark is layer 10. The skybox, icon and mesh of a form show only
        // while that form is current.
        Assert.Equal(dark ? 10 : 9, Named("Player").layer);
        Assert.Equal(new[] { dark, !dark, dark, !dark, dark, !dark },
            new[] { "SkyboxDark", "SkyboxLight", "IconD", "IconL", "DarkMesh", "LightMesh" }.Select(Shown));
    }

    [Fact]
    public void PlayStartsTheLevelAtItsStart()
    {
        Level("enter EndPortal", "wait 100", "click PlayGame", "");

        Assert.Equal(new Vector3(0.22f, 0.71f, -29.29f), Position("Player"));
    }

    /// <summary>
    /// The second line is never read. The first menu line comes from the opening print and the
    /// second from the print after the quitting frame.
    /// </summary>
    [Fact]
    public void QuitLogsAndEndsTheProgram() => Assert.Equal(Menu + "quit\n" + Menu, Play("click QuitGame", "click PlayGame"));

    [Fact]
    public void LinksPrintTheirAddresses() => Assert.Equal(Menu + "OpenURL https://itch.io/\n" + Menu +
        "OpenURL https://globalgamejam.org/2022/games/mee-mii-2\n" + Menu, Play("click ItchBTN", "click GgjBTN"));

    [Fact]
    public void RunMovesAlongTheSwappedAxesAndTurnsTheSockets()
    {
        // Stub bodies never move and keep their velocity, so the jump's 6 lasts through the 60
        // waiting frames. Then w puts +5 into x and a puts -5 into z, as Vertical and Horizontal
        // are swapped.
        Level("space", "wait 60", "w a");

        Assert.Equal(new Vector3(5, 6, -5), Velocity);
        foreach (string form in new[] { "Dark", "Light" })
        {
            // One frame turns a tenth (deltaTime * rotationSpeed) of the way from +z to (1, 0, -1).
            Vector3 facing = Named(form + "Socket").transform.rotation * Vector3.forward;
            // The direction (1, 0, -1) is 0.75π (135 degrees) round from +z, so a tenth of the
            // turn is 0.075π.
            Assert.Equal(Math.Sin(0.1 * 0.75 * Math.PI), facing.x, 4);
            Assert.Equal(Math.Cos(0.1 * 0.75 * Math.PI), facing.z, 4);
            Assert.True(Socket(form).bools["Running"]);
        }

        // This is a new run: w holds for one frame, then the empty line zeroes the axes, and the
        // test expects zero velocity and Running false.
        Level("w", "");

        Assert.Equal(Vector3.zero, Velocity);
        Assert.False(Socket("Dark").bools["Running"] || Socket("Light").bools["Running"]);
    }

    [Fact]
    public void JumpWhileGroundedFillsRage()
    {
        Level("space");

        Assert.Equal(new Vector3(0, 6, 0), Velocity);
        Assert.Equal(new[] { "Jump" }, Socket("Light").triggers);
        Assert.Equal(1, Rage);
    }

    [Fact]
    public void JumpOffTheGroundDoesNothing()
    {
        // The platform carries the player past the edge of the ground.
        Level("enter Platform", "wait 70", "space");

        Assert.Equal(0, Velocity.y);
        Assert.Equal(0, Rage);
    }

    [Fact]
    public void ThreeJumpsTurnDarkAfterOneSecond()
    {
        // One second is 50 frames of 0.02 s. The form changes on the 51st frame after the third
        // jump, not on the 50th.
        Level("space", "space", "space", "wait 50");
        AssertForm(false);

        Level("space", "space", "space", "wait 51");
        AssertForm(true);
    }

    [Fact]
    public void DashPushesAlongTheFacingAndTurnsLightAfterTwoSeconds()
    {
        Level("space", "space", "space", "wait 51", "space", "");

        // The player never leaves the ground, so each of the three jumps adds 6 to y, making 18,
        // and the dash adds dashForce 12 along the facing, +z.
        Assert.Equal(new Vector3(0, 18, 12), Velocity);
        Assert.Equal(new[] { "Dash" }, Socket("Dark").triggers);
        Assert.Equal(0, Rage);
        AssertForm(true);

        Level("space", "space", "space", "wait 51", "space", "wait 100");
        AssertForm(false);
    }

    [Fact]
    public void GameManagerHoldsTheRageFlag()
    {
        Level("space", "space", "space", "");
        Assert.True(Named("GameManager").GetComponent<GameManager>().playerIsInRage);

        Level("space", "space", "space", "", "space");
        Assert.False(Named("GameManager").GetComponent<GameManager>().playerIsInRage);
    }

    [Fact]
    public void MovingPlatformCarriesAndBoostsThePlayer()
    {
        Level("enter Platform", "wait 9", "w space");

        Assert.False(Shown("PointA") || Shown("PointB"));
        // The platform moves moveSpeed 2 × 0.02 = 0.04 per frame. That makes 12 frames from the
        // first level frame to the "w space" line, and the player is carried for the 11 frames
        // from its enter.
        Assert.Equal(0.22 + 12 * 0.04, Position("Platform").x, 4);
        Assert.Equal(0.22 + 11 * 0.04, Position("Player").x, 4);
        // The boosts add BoostVelocità 2 to speed 5 and BoostSalto 3 to jump force 6.
        Assert.Equal(new Vector3(7, 9, 0), Velocity);

        Level("enter Platform", "exit Platform", "wait 260", "w space");

        // Back from PointB, reached after some 250 steps; the player was carried for one.
        Assert.Equal(10.22 - 13 * 0.04, Position("Platform").x, 0.05);
        Assert.Equal(0.22 + 0.04, Position("Player").x, 4);
        Assert.Equal(new Vector3(5, 6, 0), Velocity);
    }

    [Fact]
    public void CheckpointIsTheNextLevelStartAndUnlocksOnCollision()
    {
        // Entering the checkpoint makes it the spawn point, but its material changes only on a
        // hit.
        Level("enter CheckPoint", "enter DeathPlane", "wait 51");

        Assert.Equal(Position("CheckPoint"), Position("Player"));
        Assert.Equal("CheckpointLocked", Material("CheckPoint"));

        Level("hit CheckPoint");

        Assert.Equal("CheckpointUnlocked", Material("CheckPoint"));
    }

    [Fact]
    public void DeathShowsLoseThenReloadsTheLevel()
    {
        Level("enter DeathPlane", "wait 49");

        GameObject player = Named("Player");
        Assert.True(Shown("Lose"));
        Assert.False(Shown("DarkMesh") || Shown("LightMesh"));

        Level("enter DeathPlane", "wait 51");

        // The reload rebuilds the scene, so Named finds a new player object.
        Assert.NotSame(player, Named("Player"));
        Assert.False(Shown("Lose"));
        Assert.Equal(new Vector3(0.22f, 0.71f, -29.29f), Position("Player"));
    }

    [Fact]
    public void WinShowsWinThenLoadsTheMenu()
    {
        Level("enter EndPortal", "wait 99");

        Assert.True(Shown("Win"));
        // Frame 100 loads the menu, so the output ends with the last level line and then the menu
        // line.
        Assert.EndsWith("win=True lose=False\n" + Menu, Level("enter EndPortal", "wait 100"));
    }

    [Fact]
    public void FallingPlatformBreaksThenFalls()
    {
        // A fallingTime of 1.5 s is 75 frames. At 74 the platform is broken but still held; at 75
        // gravity is on and its FallingPortal is destroyed.
        Level("hit FallingPlatform", "wait 74");

        Assert.Equal("FallingBroken", Material("FallingPlatform"));
        Assert.False(Named("FallingPlatform").GetComponent<Rigidbody>().useGravity);

        Level("hit FallingPlatform", "wait 75");

        Assert.True(Named("FallingPlatform").GetComponent<Rigidbody>().useGravity);
        Assert.Null(Named("FallingPlatform").GetComponent<FallingPortal>());

        Level();

        Assert.Equal("FallingStart", Material("FallingPlatform"));
    }

    [Fact]
    public void PortalsTakeTheirFormsLayerAndMaterial()
    {
        Level();

        Assert.Equal(new object[] { 8, "DarkPortal", 7, "LightPortal" },
            new object[] { Named("DarkPortal").layer, Material("DarkPortal"), Named("LightPortal").layer, Material("LightPortal") });
    }
}
