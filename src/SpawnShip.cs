/*
 * Spawns the ship that GameMaster records for player 1 or 2 as a child of this spawner, then
 * passes the player number to that ship's controller. Each ship number uses a different controller
 * type, so the type is chosen from the same number that picked the prefab. Only the player 2
 * spawner sets hasShipSpawned, which GameMaster polls on the object named SpawnP2 to begin the
 * match audio.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used to spawn the ships at the start of the game.
/// It bilaterally searches if it is spawning ship 1 or 2 and then provides it with the information needed for it to spawn correctly,
/// namely, what ship model and its attached ship controller.
/// </summary>
public class SpawnShip : MonoBehaviour
{
    public int playerSpawnNumber;

    public bool hasShipSpawned;

    void Start()
    {
        GameMaster gameMaster = GameObject.Find("GameMaster").GetComponent<GameMaster>();

        if (playerSpawnNumber == 1)
        {
            // GetChild(0) is the new ship only if the spawner had no children before. Ship 1 uses
            // ShipController, 2 PlayerShipController, 3 PlayerShip and 4 PlayerShip2.
            Instantiate(gameMaster.ships[gameMaster.playerShip1 - 1][gameMaster.playerSkin1 - 1], transform.position, transform.rotation, this.transform);
            if (gameMaster.playerShip1 == 1)
            {
                gameObject.transform.GetChild(0).GetComponent<ShipController>().playerIndex = playerSpawnNumber;
            }

            if (gameMaster.playerShip1 == 2)
            {
                gameObject.transform.GetChild(0).GetComponent<PlayerShipController>().playerIndex = playerSpawnNumber;
            }

            if (gameMaster.playerShip1 == 3)
            {
                gameObject.transform.GetChild(0).GetComponent<PlayerShip>().playerIndex = playerSpawnNumber;
            }

            if (gameMaster.playerShip1 == 4)
            {
                gameObject.transform.GetChild(0).GetComponent<PlayerShip2>().playerIndex = playerSpawnNumber;
            }
        }

        if (playerSpawnNumber == 2)
        {
            Instantiate(gameMaster.ships[gameMaster.playerShip2 - 1][gameMaster.playerSkin2 - 1], transform.position, transform.rotation, this.transform);
            // Set during Start, so GameMaster sees it in its next Update and lets the transition
            // clip run out.
            hasShipSpawned = true;

            if (gameMaster.playerShip2 == 1)
            {
                gameObject.transform.GetChild(0).GetComponent<ShipController>().playerIndex = playerSpawnNumber;
            }

            if (gameMaster.playerShip2 == 2)
            {
                gameObject.transform.GetChild(0).GetComponent<PlayerShipController>().playerIndex = playerSpawnNumber;
            }

            if (gameMaster.playerShip2 == 3)
            {
                gameObject.transform.GetChild(0).GetComponent<PlayerShip>().playerIndex = playerSpawnNumber;
            }

            if (gameMaster.playerShip2 == 4)
            {
                gameObject.transform.GetChild(0).GetComponent<PlayerShip2>().playerIndex = playerSpawnNumber;
            }
        }
    }
}
