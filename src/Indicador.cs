/*
 * Turns this marker toward the player's enemy and shows the rounded distance in metres. The label
 * is placed at the marker's screen position, shifted 100 pixels left.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicador : MonoBehaviour {

	public GameObject player;
	public Text dist;
	public Camera cam;
	Vector3 distPos = new Vector3(-100f, 0f, 0f);
	
	void Start () {
		// Only player indexes 1 and 2 swap in a tagged label; any other index keeps the assigned
		// dist.
		if(player.GetComponent<ShipController>().playerIndex == 1){
			dist = GameObject.FindWithTag("DisTxt1").GetComponent<Text>();
		}
		if(player.GetComponent<ShipController>().playerIndex == 2){
			dist = GameObject.FindWithTag("DisTxt2").GetComponent<Text>();
		}
	}

	void FixedUpdate () {

		transform.LookAt(player.GetComponent<ShipController>().enemy.transform);

		dist.text = Mathf.Round((Vector3.Distance(player.transform.position,player.GetComponent<ShipController>().enemy.position))) + "m";

		
		dist.transform.position = cam.WorldToScreenPoint(transform.position) + distPos;
	}
}
