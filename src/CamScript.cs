/*
 * Snaps this object's position and rotation to the target each physics step; debug stores the
 * distance between them, measured right after the position is copied.
 */
using UnityEngine;

public class CamScript : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset = new Vector3(0f, 9f, -15f);

    [SerializeField] private float currentSpeed;
    public float normalSpeed = 10.0f;
    public float speedIncrease = 0.1f;

    private Vector3 _refDamp;
    public float debug;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        transform.rotation = target.transform.rotation;
        transform.position = target.transform.position;
        debug = Vector3.Distance(transform.position, target.transform.position);
    }
}
