/*
 * Gives the colliding rigidbody an upward impulse of magnitude 1.
 */
using UnityEngine;

public class JumperElement : DrawableElement
{
	void OnCollisionEnter2D (Collision2D collision)
	{
		collision.collider.attachedRigidbody.AddForce (1f * Vector2.up,ForceMode2D.Impulse);
	}
}
