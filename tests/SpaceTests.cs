using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpaceTests
{
    // Invert1 and Invert2 toggle invertY once per 0.2 s, and the ship's pitch reverses.
    [Fact]
    public void InvertYReversesPitch()
    {
        Play.Space(1, 2);
        dynamic ship = Play.Ship(1);
        float y = ((Transform)ship.transform).forward.y;
        Play.Run("0 Vertical1 1\n0.3 Vertical1 0");
        float pitchUp = ((Transform)ship.transform).forward.y - y;
        Assert.True(pitchUp > 0.1f);

        Play.Run("0 Invert1 1\n0.04 Invert1 0\n0.08 Invert1 1\n0.12 Invert1 0\n0.14 Invert2 1\n0.16 Invert2 0");
        Assert.True(Play.Master.invertY1);
        Assert.True(Play.Master.invertY2);
        y = ((Transform)ship.transform).forward.y;
        Play.Run("0 Vertical1 1\n0.3 Vertical1 0");
        Assert.True(((Transform)ship.transform).forward.y - y < -0.1f);
    }

    // Once P2 has spawned the transition loop ends, "CR" blinks six times, C3 C2 C1 show in
    // turn, and with the 1 the music starts and the game really starts.
    [Fact]
    public void IntroCountsDownThenStartsTheGame()
    {
        Play.Menu();
        Play.Run("0 click Play");
        Play.Until(() => Play.Find("SpawnP2") != null, 2f);
        Host.Step();
        GameMaster master = Play.Master;
        Assert.False(master.transLoop.loop);
        Dictionary<string, bool> shown = new Dictionary<string, bool> { { "CR", false }, { "C3", false }, { "C2", false }, { "C1", false } };
        List<string> shows = new List<string>();
        while (!master.gameStartedReal && Time.time < 20f)
        {
            Host.Step();
            foreach (string name in new List<string>(shown.Keys))
            {
                bool enabled = Play.Label(name).enabled;
                if (enabled && !shown[name])
                    shows.Add(name);
                shown[name] = enabled;
            }
        }
        Assert.Equal(new[] { "CR", "CR", "CR", "CR", "CR", "CR", "C3", "C2", "C1" }, shows);
        Assert.True(shown["C1"]);
        Assert.True(master.audio.isPlaying);
        Assert.Equal(master.music1, master.audio.clip);
    }

    // Each spawn point makes its player's prefab and sets that controller's playerIndex;
    // the ship takes its layer, tag and camera tag, and P2's camera the bottom half.
    [Fact]
    public void SpawnPointsMakeTheChosenShips()
    {
        Play.Space(2, 3);
        PlayerShipController one = Assert.IsType<PlayerShipController>(Play.Ship(1));
        PlayerShip two = Assert.IsType<PlayerShip>(Play.Ship(2));
        Assert.Equal("Ship 2 Skin 1(Clone)", one.name);
        Assert.Equal("Ship 3 Skin 3(Clone)", two.name);
        Assert.Equal((1, 8, "Player1", "Cam1"), (one.playerIndex, one.gameObject.layer, one.tag, one.aimCam.tag));
        Assert.Equal((2, 9, "Player2", "Cam2"), (two.playerIndex, two.gameObject.layer, two.tag, two.aimCam.tag));
        Assert.Equal(new Rect(0f, 0.5f, 1f, 0.5f), one.aimCam.rect);
        Assert.Equal(new Rect(0f, 0f, 1f, 0.5f), two.aimCam.rect);
    }

    // HideOnRuntime hides its object, SimpleTarget goes on a trigger contact and the
    // CamScript camera follows its target.
    [Fact]
    public void DecorationHidesTargetGoesCameraFollows()
    {
        Play.Space(1, 2);
        Assert.Null(Play.Find("Decoration"));
        Assert.NotNull(Play.Find("Target"));
        Play.Seconds(2f);
        Assert.Null(Play.Find("Target"));
        Transform camera = Play.Find("SpectatorCam").transform, center = Play.Find("MapCenter").transform;
        Assert.Equal(center.position, camera.position);
        // It copies the turning figure's rotation in FixedUpdate, one Update behind.
        Assert.InRange(Vector3.Angle(center.up, camera.up), 0.1f, 2f);
        Assert.True(Vector3.Angle(Vector3.up, camera.up) > 10f);
    }
}
