/*
 * Turns this object toward the enemy of the given player's ship on each physics step and writes
 * the rounded distance to that enemy into a UI Text, placed 100 pixels left of this object's
 * screen point in cam.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicador3 : MonoBehaviour
{
    // Unity objects
    public GameObject player;
    public Text dist;
    public Camera cam;

    Vector3 distPos = new Vector3(-100, 0, 0);

    void Start()
    {
        // Replaces the Inspector's Text with the one tagged for player 1 or 2; any other index
        // keeps the assigned one.
        if (player.GetComponent<PlayerShip>().playerIndex == 1)
        {
            dist = GameObject.FindWithTag("DisTxt1").GetComponent<Text>();
        }
        if (player.GetComponent<PlayerShip>().playerIndex == 2)
        {
            dist = GameObject.FindWithTag("DisTxt2").GetComponent<Text>();
        }
    }

    void FixedUpdate()
    {
        transform.LookAt(player.GetComponent<PlayerShip>().enemy.transform);

        // Enemy distance text
        // The rounded distance, such as "243m".
        dist.text = Mathf.Round(Vector3.Distance(player.transform.position, player.GetComponent<PlayerShip>().enemy.position)) + "m";
        dist.transform.position = cam.WorldToScreenPoint(transform.position) + distPos;
    }
}
