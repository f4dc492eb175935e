/*
 * Moves a camera around its rest position under a ship each physics step, reading the parent's fly
 * button, speed, stick input and invertY. Its target shifts along local z while flying, moves up
 * to 10 sideways with the stick, and moves 4 or 10 vertically depending on stick direction and
 * inversion.
 */
using UnityEngine;
using System.Collections;

public class CamPos2 : MonoBehaviour
{
	private Vector3 startPos;
	private Vector3 newPos;

	private PlayerShipController parent;
	private float speed = 2f;

	// Use this for initialization
	void Start()
	{
		startPos = transform.localPosition;
		newPos = startPos;

		parent = transform.parent.gameObject.GetComponent<PlayerShipController>();
	}

	void FixedUpdate()
	{
		if (Input.GetButton("Fly" + parent.playerIndex))
		{
			if (parent.speed > parent.maxSpeed/4*3)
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
			newPos.x = startPos.x + 10 * parent.inputH;
		}
		else
		{
			newPos.x = startPos.x;
		}

		if (parent.inputV != 0)
		{
			if (parent.invertY)
			{
				if (parent.inputV > 0)
				{
					newPos.y = startPos.y + 10 * -parent.inputV;
				}
				else if(parent.inputV < 0)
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
				else if(parent.inputV < 0)
				{
					newPos.y = startPos.y + 10 * parent.inputV;					
				}				
			}
		}
		else
		{
			newPos.y = startPos.y;
		}

		// Lerp by 2 * deltaTime closes only part of the gap per step, so the camera trails its
		// target.
		transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
	}
	IEnumerator Thrust()
	{
		yield return new WaitForSeconds(0.8f);
		newPos.z = startPos.z + 2f;
	}
}
