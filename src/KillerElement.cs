/*
 * Trigger that calls KillByKillerElement on the Avatar component of whatever enters it.
 */
using UnityEngine;

public class KillerElement : DrawableElement
{
	void OnTriggerEnter2D (Collider2D collider)
	{
		collider.GetComponent<Avatar>().KillByKillerElement();
	}
}
