using UnityEngine;
using Xunit;

public class MenuTests
{
    // Job 1: the winner label is empty at first and names P2 once P2 has won; the P1 and P2 labels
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
}
