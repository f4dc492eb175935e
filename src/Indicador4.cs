/*
 * Points this object at the assigned ship's enemy each physics step and shows the rounded distance
 * in metres on that player's tagged text, placed 100 pixels left of this object's screen point.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicador4 : MonoBehaviour
{
    public GameObject player;
    public Text dist;
    public Camera cam;

    Vector3 distPos = new Vector3(-100, 0, 0);

    // Start is called before the first frame update
    void Start()
    {
        // Player index picks the tagged text and replaces any text assigned in the Inspector.
        if (player.GetComponent<PlayerShip2>().playerIndex == 1)
        {
            dist = GameObject.FindWithTag("DisTxt1").GetComponent<Text>();
        }
        if (player.GetComponent<PlayerShip2>().playerIndex == 2)
        {
            dist = GameObject.FindWithTag("DisTxt2").GetComponent<Text>();
        }
        
    }

    private void FixedUpdate()
    {
        transform.LookAt(player.GetComponent<PlayerShip2>().enemy.transform);
        dist.text = Mathf.Round(Vector3.Distance(player.transform.position, player.GetComponent<PlayerShip2>().enemy.position)) + "m";
        dist.transform.position = cam.WorldToScreenPoint(transform.position) + distPos;
    }
}
