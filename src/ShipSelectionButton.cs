using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls how the catalogue works for the Ship selection. It registers what the player has chosen either for ship or skin
/// and can then regenerate the showcase for player_num_ to reflect the new selection.
/// </summary>
public class ShipSelectionButton : MonoBehaviour
{
    private GameMaster gameMaster;
    private MainMenu canvas;
    public int player;

    [Header("EITHER SHIP")]
    public bool ship;
    public int shipNumber;
    [Header("OR SKIN")]
    public bool skin;
    public int skinNumber;

    // Use this for initialization
    void Start()
    {
        gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();
        canvas = GameObject.Find("Canvas").GetComponent<MainMenu>();
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(SelectShip);
    }

    void SelectShip()
    {
        if (player == 1)
        {
            if (ship)
            {
                gameMaster.playerShip1 = shipNumber;
            }
            if (skin)
            {
                // Skin buttons are ignored while ship 4 is selected, so it keeps the skin it was
                // given.
                if (gameMaster.playerShip1 != 4)
                {
                    gameMaster.playerSkin1 = skinNumber;
                }
            }

            // The showcase is rebuilt after every press, even if nothing changed.
            canvas.RegenShowcase1();

        }

        if (player == 2)
        {
            if (ship)
            {
                gameMaster.playerShip2 = shipNumber;
            }
            if (skin)
            {
                if (gameMaster.playerShip2 != 4)
                {
                    gameMaster.playerSkin2 = skinNumber;
                }
            }

            canvas.RegenShowcase2();
        }
    }
}
