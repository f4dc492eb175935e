using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    // The winner label is empty at first and names P2 once P2 has won; the P1 and P2 labels
    // name the chosen GameMaster prefabs and the showcases show the chosen models, bobbing.
    [Fact]
    public void MenuShowsChoicesShowcasesAndWinner()
    {
        Play.Menu();
        MainMenu menu = Play.MainMenu;
        Assert.Equal("", menu.winnerTxt.text);
        Assert.Equal("Ship 1 Skin 1", menu.player1txt.text);
        Assert.Equal("Ship 1 Skin 3", menu.player2txt.text);
        Assert.Equal("Model 1-1(Clone)", menu.showcase1.GetChild(0).name);
        Assert.Equal("Model 1-3(Clone)", menu.showcase2.GetChild(0).name);
        float y = menu.showcase1.GetChild(0).position.y;
        Play.Seconds(1f);
        Assert.NotEqual(y, menu.showcase1.GetChild(0).position.y, 2);

        // P1 turns back and flies 500 past the map's edge.
        Play.Run("0 click Play\n9 Horizontal1 1\n9 Fly1 1\n12.6 Horizontal1 0");
        Play.Until(() => Play.Find("MapCenter") == null, 30f);
        Host.Step();
        Assert.Equal("Winner: P2!", Play.MainMenu.winnerTxt.text);
    }

    // A ship or a skin button sets that player's choice and rebuilds the showcase.
    [Fact]
    public void SelectionButtonsSetChoicesAndRebuildShowcases()
    {
        Play.Menu();
        Play.Run("0 click P1 Ship 3\n0.02 click P2 Skin 2\n0.04 click P2 Ship 2");
        Host.Step();
        GameMaster master = Play.Master;
        Assert.Equal((3, 1, 2, 2), (master.playerShip1, master.playerSkin1, master.playerShip2, master.playerSkin2));
        MainMenu menu = Play.MainMenu;
        Assert.Equal(1, menu.showcase1.childCount);
        Assert.Equal("Model 3-1(Clone)", menu.showcase1.GetChild(0).name);
        Assert.Equal("Model 2-2(Clone)", menu.showcase2.GetChild(0).name);
        Assert.Equal("Ship 2 Skin 2", menu.player2txt.text);
    }

    // While ship 4 is chosen a skin button changes nothing, for either player.
    [Fact]
    public void SkinButtonIsIgnoredForShipFour()
    {
        Play.Menu();
        Play.Run("0 click P1 Ship 4\n0.02 click P1 Skin 3\n0.04 click P2 Ship 4\n0.06 click P2 Skin 1");
        Assert.Equal((4, 1, 4, 3), (Play.Master.playerShip1, Play.Master.playerSkin1, Play.Master.playerShip2, Play.Master.playerSkin2));
        Assert.Equal("Model 99-1(Clone)", Play.MainMenu.showcase1.GetChild(0).name);
    }

    // The keys b e b o p 1 (or 2) give that player ship 4 with skin 1.
    [Fact]
    public void CheatCodeGivesShipFour()
    {
        Play.Menu();
        Play.Run("0 click P1 Skin 2\n0.1 key b\n0.12 key e\n0.14 key b\n0.16 key o\n0.18 key p\n0.2 key 1");
        Host.Step();
        Assert.Equal((4, 1), (Play.Master.playerShip1, Play.Master.playerSkin1));
        Assert.Equal(1, Play.Master.playerShip2);
        Assert.Equal("Model 99-1(Clone)", Play.MainMenu.showcase1.GetChild(0).name);
        Play.Run("0 key b\n0.02 key e\n0.04 key b\n0.06 key o\n0.08 key p\n0.1 key 2");
        Assert.Equal((4, 1), (Play.Master.playerShip2, Play.Master.playerSkin2));
    }

    // A wrong key starts the code over.
    [Fact]
    public void CheatCodeResetsOnWrongKey()
    {
        Play.Menu();
        Play.Run("0 key b\n0.02 key e\n0.04 key b\n0.06 key x\n0.08 key o\n0.1 key p\n0.12 key 1");
        Assert.Equal(1, Play.Master.playerShip1);
    }

    // Play fades the camera to black, changes the snapshots and loads "Space" 1 s later.
    [Fact]
    public void PlayFadesAndLoadsSpace()
    {
        Play.Menu();
        Play.Run("0 click Play");
        Play.Seconds(0.5f);
        Draw fade = Assert.Single(Host.Draws, d => d.owner is CameraFading);
        Assert.Equal((0f, 0f, 0f), (fade.color.r, fade.color.g, fade.color.b));
        Assert.InRange(fade.color.a, 0.2f, 0.3f);
        Assert.Equal(Screen.width, fade.rect.width);
        Assert.Equal("MidFade", Game.mixer.activeSnapshot.name);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Play.Seconds(0.5f);
        Assert.Equal("Space", SceneManager.GetActiveScene().name);
        Assert.Equal("PlayPressed", Game.mixer.activeSnapshot.name);
    }

    // Play does nothing while both players chose the same ship and skin.
    [Fact]
    public void PlayIsRefusedOnEqualChoices()
    {
        Play.Menu();
        Play.Run("0 click P2 Skin 1\n0.1 click Play");
        Play.Seconds(1.5f);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain(Host.Draws, d => d.owner is CameraFading);
        Assert.Null(Game.mixer.activeSnapshot);
    }
}
