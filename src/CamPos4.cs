/*
 * Eases the camera's local offset from its parent ship toward a target built each physics step
 * from that ship's throttle, speed and stick input, moving a fraction of speed × deltaTime of the
 * gap each step. Start reads PlayerShip2 from the direct parent and keeps the starting offset as
 * the rest point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamPos4 : MonoBehaviour
{
    Vector3 startPos;
    Vector3 newPos;
    PlayerShip2 parent;
    float speed = 2f;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
        newPos = startPos;
        parent = transform.parent.gameObject.GetComponent<PlayerShip2>();
    }

    private void FixedUpdate()
    {
        if (Input.GetButton("Fly" + parent.playerIndex))
        {
            // Past three quarters of maxSpeed (60 of 80) the camera drops back 3 units at once;
            // slower, Thrust sets a 2 unit pull-back after 0.8 s.
            if (parent.speed > (parent.maxSpeed / 4) * 3)
            {
                newPos.z = startPos.z + 3;
            }
            else
            {
                StartCoroutine(Thrust());
            }
        }
        else
        {
            newPos.z = startPos.z;
        }

        if (parent.inputH != 0)
        {
            newPos.x = startPos.x + (10 * parent.inputH);
        }
        else
        {
            newPos.x = startPos.x;
        }

        if (parent.inputV != 0)
        {
            if (parent.invertY)
            {
                // One stick direction moves the camera 10 units per full input and the other only
                // 4; invertY swaps which direction gets which.
                if(parent.inputV > 0)
                {
                    newPos.y = startPos.y + (10 * -parent.inputV);
                }
                else if(parent.inputV < 0)
                {
                    newPos.y = startPos.y + (4 * -parent.inputV);
                }
                
            }
            else
            {
                if (parent.inputV > 0)
                {
                    newPos.y = startPos.y + (4 * parent.inputV);
                }
                else if (parent.inputV < 0)
                {
                    newPos.y = startPos.y + (10 * parent.inputV);
                }
            }
        }
        else
        {
            newPos.y = startPos.y;
        }
        transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
    }

    IEnumerator Thrust()
    {
        yield return new WaitForSeconds(0.8f);
        newPos.z = startPos.z + 2;
    }

}
