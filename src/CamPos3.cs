/*
 * Eases a camera holder around its starting local position, following the PlayerShip on its parent
 * object. Holding the fly button pushes the target forward along z, steering input pushes it
 * sideways along x and up or down along y, and Lerp moves the real position part of the way each
 * physics step. Start must run first to record the rest position and find the parent ship, whose
 * playerIndex, speed, maxSpeed, inputH, inputV and invertY are only read here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CamPos3 : MonoBehaviour
{
    Vector3 startPos;
    Vector3 newPos;
    PlayerShip parent;
    /// <summary>
    /// Lerp rate per second: with a 0.02 s fixed step, each step closes about 4% of the gap to
    /// newPos.
    /// </summary>
    float speed = 2;

    void Start()
    {
        startPos = transform.localPosition;
        newPos = startPos;
        parent = transform.parent.gameObject.GetComponent<PlayerShip>();
    }

    void FixedUpdate()
    {
        //Propulsors
        if (Input.GetButton("Fly" + parent.playerIndex))
        {
            // Above three quarters of maxSpeed (56.25 with the default 75) the +3 offset applies
            // at once; below it the +2 offset waits 0.8 s in Thrust.
            if (parent.speed > (parent.maxSpeed/4)*3)
            {
                newPos.z = startPos.z + 3;
            }
            else
            {
                // Starts one Thrust coroutine on every step the button is held below that speed;
                // each sets z to +2 after its delay.
                StartCoroutine(Thrust());
            }
        }
        else
        {
            newPos.z = startPos.z;
        }

        //Camera movement
        if (parent.inputH != 0)
        {
            // Full right input (1) puts the target 10 units right of rest; PlayerShip zeroes
            // readings inside ±0.2, so only larger values reach here.
            newPos.x = startPos.x + 10 * parent.inputH;
        }
        else
        {
            newPos.x = startPos.x;
        }

        if(parent.inputV != 0)
        {
            // Moving down always scales by 10 and moving up by 4; invertY only swaps which stick
            // direction does which. Example: inputV 0.5 without invert gives +2.
            if (parent.invertY)
            {
                if (parent.inputV > 0)
                {
                    newPos.y = startPos.y + 10 * -parent.inputV;
                }
                else if (parent.inputV < 0)
                {
                    newPos.y = startPos.y + 4 * -parent.inputV;
                }
            }
            else
            {
                if (parent.inputV > 0)
                {
                    newPos.y = startPos.y + 4 * parent.inputV;
                }
                else if (parent.inputV < 0)
                {
                    newPos.y = startPos.y + 10 * parent.inputV;
                }
            }
        }
        else
        {
            newPos.y = startPos.y;
        }

        transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
    }

    // Delay
    IEnumerator Thrust()
    {
        yield return new WaitForSeconds(0.8f);
        newPos.z = startPos.z + 2;
    }
}
