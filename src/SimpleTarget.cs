using UnityEngine;

/// <summary>
/// Script used in both the Scene and Menu Scene, as a simple target to lock on with the main ship
/// </summary>
public class SimpleTarget : MonoBehaviour
{
    /// <summary>
    /// Any trigger contact removes the target, whatever its layer.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Destroy(gameObject);
    }

}
