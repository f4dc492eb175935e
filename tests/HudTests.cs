using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    static Reticles Reticles { get { return Play.Find("Canvas").GetComponent<Reticles>(); } }

    // Outside mapSize and facing over 80 degrees away, that player's warnings show and
    // blink; turning back hides them.
    [Fact]
    public void EdgeWarningShowsWhileOutAndFacingAway()
    {
        Play.Space(1, 2);
        Play.Find("MapCenter").GetComponent<MapSize>().mapSize = 150;
        Play.Run("0 Stop1 1\n1 Stop1 0\n1 Horizontal1 1\n2.2 quit");
        Assert.True(Reticles.warningT1.activeSelf && Reticles.warningT2.activeSelf);
        Assert.False(Reticles.warningB1.activeSelf || Reticles.warningB2.activeSelf);
        float alpha = Reticles.warningT1.GetComponent<Text>().color.a;
        Play.Seconds(0.1f);
        Assert.NotEqual(alpha, Reticles.warningT1.GetComponent<Text>().color.a);
        Play.Run("0 Horizontal1 1\n1.2 Horizontal1 0");
        Assert.False(Reticles.warningT1.activeSelf || Reticles.warningT2.activeSelf);
    }

    // Inside the map no warning shows, whichever way the ship faces.
    [Fact]
    public void NoWarningInsideTheMap()
    {
        Play.Space(2, 1);
        Play.Run("0 Stop1 1\n0.6 Stop1 0\n0.6 Horizontal1 1\n2.1 Horizontal1 0\n2.2 quit");
        Assert.True(Vector3.Angle(Play.Ship(1).transform.forward, -Play.Ship(1).transform.position) > 80f);
        Assert.False(Reticles.warningT1.activeSelf);
    }

    // Crosshairs on the aim targets, the enemy marker in each player's half, bars scaled to
    // the values, labels beside the reticles, the Indicador arrow on the enemy with its distance,
    // and the CamPos camera shifting with the stick.
    [Fact]
    public void HudAndCamerasFollowTheShips()
    {
        Play.Space(3, 4);
        Host.Step();
        dynamic one = Play.Ship(1), two = Play.Ship(2);
        Camera cam = one.aimCam;
        Vector3 aim = cam.WorldToScreenPoint(((Transform)one.aimTarget1).position);
        Draw cross = Assert.Single(Host.Draws, d => d.owner == one && d.texture == one.crosshair1);
        Assert.Equal((aim.x - 16f, Screen.height - aim.y - 16f), (cross.rect.x, cross.rect.y));
        Assert.Contains(Host.Draws, d => d.owner == one && d.texture == one.crosshair3);
        Draw marker1 = Assert.Single(Host.Draws, d => d.owner == one && d.texture == one.crosshairEnemy);
        Draw marker2 = Assert.Single(Host.Draws, d => d.owner == two && d.texture == two.crosshairEnemy);
        Assert.True(marker1.rect.y < 524f && marker2.rect.y > 524f);
        Assert.Equal((640f, 35f * 18f), (Play.Bar(1, "hp"), Play.Bar(1, "bullets")));
        Assert.Equal(640f / 75f * (float)one.speed, Play.Bar(1, "speed"), 2);

        Reticles reticles = Reticles;
        Vector3 ret = cam.WorldToScreenPoint(GameObject.FindWithTag("Ret1B").transform.position);
        Assert.Equal(ret.x + 50f, reticles.text1B.transform.position.x, 2);

        Vector3 camAt = cam.transform.localPosition;
        Play.Run("0 Horizontal1 1\n0.5 Horizontal1 0");
        Assert.True(cam.transform.localPosition.x - camAt.x > 1f);

        Transform arrow = Assert.Single(Object.FindObjectsOfType<Indicador3>()).transform;
        Vector3 toEnemy = two.transform.position - arrow.position;
        Assert.True(Vector3.Angle(arrow.forward, toEnemy) < 5f);
        float distance = Vector3.Distance(one.transform.position, two.transform.position);
        string label = GameObject.FindWithTag("DisTxt1").GetComponent<Text>().text;
        Assert.EndsWith("m", label);
        Assert.InRange(float.Parse(label.TrimEnd('m')), distance - 3f, distance + 3f);
    }
}
