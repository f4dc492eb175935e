/*
 * Moves the camera relative to its parent ship based on the ship's throttle and steering input.
 * Each physics step it builds a target offset from the camera's starting local position, then
 * eases the camera toward it.
 */
using UnityEngine;
using System.Collections;

public class CamPos : MonoBehaviour
{

	private Vector3 startPos;
	private Vector3 newPos;
	private ShipController parent;
	private float speed = 2f;

	private void Start()
	{
		startPos = transform.localPosition;
		newPos = startPos;
		parent = transform.parent.gameObject.GetComponent<ShipController>();
	}
	
	private void FixedUpdate ()
	{
		if (Input.GetButton("Fly" + parent.playerIndex))
		{
			// Above three quarters of maxSpeed (for example, over 30 when maxSpeed is 40) the
			// camera sits 3 units forward. Below that, Thrust sets 2 units after 0.8 seconds.
			if (parent.speed > (parent.maxSpeed / 4f) * 3f)
				newPos.z = startPos.z + 3f;
			else
				StartCoroutine(Thrust());
		}
		else
			newPos.z = startPos.z;

		if (parent.inputH != 0f)
			newPos.x = startPos.x + 10f * parent.inputH;
		else
			newPos.x = startPos.x;

		if (parent.inputV != 0f)
		{
			// Up and down offsets are asymmetric: one direction scales by 10 and the other by 4,
			// and invertY swaps which direction gets 10.
			if (parent.invertY)
			{
				if (parent.inputV > 0f)
					newPos.y = startPos.y + 10f * -parent.inputV;
				else if (parent.inputV < 0f)
					newPos.y = startPos.y + 4f * -parent.inputV;
			}
			else
			{
				if (parent.inputV > 0f)
					newPos.y = startPos.y + 4f * parent.inputV;
				else if (parent.inputV < 0f)
					newPos.y = startPos.y + 10f * parent.inputV;
			}
		}
		else
			newPos.y = startPos.y;


		// Lerping by speed times deltaTime covers a fraction of the remaining gap each step, so
		// the camera eases in rather than snapping.
		transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, speed * Time.deltaTime);
	}

	IEnumerator Thrust()
	{
		yield return new WaitForSeconds(0.8f);
		newPos.z = startPos.z + 2f;
	}

}
