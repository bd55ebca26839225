/*
 * Raises OnFinishLinePassed each time any 2D collider enters this trigger.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
	public event System.Action OnFinishLinePassed = delegate {};

	void OnTriggerEnter2D (Collider2D col)
	{
		OnFinishLinePassed.Invoke();
	}
}
