using UnityEngine;
using UnityEngine.UI;

public class Indicador2 : MonoBehaviour {

	public GameObject player;
    public Text dist;
    public Camera cam;
    /// <summary>
    /// Screen-space offset applied to the label, placing it 100 pixels left of the indicator's
    /// projected point.
    /// </summary>
    private Vector3 distPos = new Vector3(-100, 0, 0);

	// Use this for initialization
	void Start () {
        // The player's index picks which tagged text the label uses; any other index keeps the
        // text set in the Inspector.
        if (player.GetComponent<PlayerShipController>().playerIndex == 1)
        {
            dist = GameObject.FindWithTag("DisTxt1").GetComponent<Text>();
        }
        if (player.GetComponent<PlayerShipController>().playerIndex == 2)
        {
            dist = GameObject.FindWithTag("DisTxt2").GetComponent<Text>();
        }
	}
	
	void FixedUpdate () {
        transform.LookAt(player.GetComponent<PlayerShipController>().enemy.transform);
        // Rounds the player-to-enemy distance, so 12.6 shows as "13m".
        dist.text = Mathf.Round(Vector3.Distance(player.transform.position, player.GetComponent<PlayerShipController>().enemy.position)) + "m";
        // Projects the indicator's world position through cam to screen coordinates before
        // applying the offset.
        dist.transform.position = cam.WorldToScreenPoint(transform.position) + distPos;
    }
}
