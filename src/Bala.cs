/*
 * Moves a projectile along its up axis every physics step and destroys it in three cases: after it
 * travels 1000 units from where it started, on any collision, or when it enters a layer 14
 * trigger.
 */
using UnityEngine;

public class Bala : MonoBehaviour
{
    private Vector3 startPos;
    public float speed = 100.0f;
    private float dist = 1000.0f;
    // Use this for initialization
    void Start()
    {
        startPos = transform.position;
    }

    void FixedUpdate()
    {
        transform.position += transform.up * speed * Time.deltaTime;
        if (Vector3.Distance (startPos, transform.position) >= dist)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision other)
    {
            Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 14)
        {
            Destroy(gameObject);
        }
    }
}
