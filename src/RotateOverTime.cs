using UnityEngine;

/// <summary>
/// Script mostly used to rotate the Ralmevik Figure at a constant pre-set rotation speed.
/// </summary>
public class RotateOverTime : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Frame-rate independent: 20° per second about Y and 50° per second about Z.
        transform.Rotate(0, 20 * Time.deltaTime, 50 * Time.deltaTime);
    }
}
