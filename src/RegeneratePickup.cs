/*
 * Respawns a pickup as a child of this object: when no children remain, it waits respawnTime and
 * instantiates healPrefab here. respawnStarted stops Update from starting more than one wait at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script to control respawning the Power Up pickup after timer.
/// </summary>
public class RegeneratePickup : MonoBehaviour
{
    public GameObject healPrefab;
    public float respawnTime;
    [SerializeField] bool respawnStarted;

    void Update()
    {
        if (transform.childCount == 0 && !respawnStarted)
        {
            respawnStarted = true;
            StartCoroutine(RespawnPickup());
        }
    }

    IEnumerator RespawnPickup()
    {
       yield return new WaitForSeconds(respawnTime);

        Instantiate(healPrefab, transform.position, transform.rotation, transform);
        respawnStarted = false;
    }
}
