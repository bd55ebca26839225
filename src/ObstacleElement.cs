/*
 * On collision, cuts the avatar's velocity to a tenth and then reports the hit.
 */
using UnityEngine;

public class ObstacleElement : DrawableElement
{
	void OnCollisionEnter2D (Collision2D collision)
	{
		Avatar avatar = collision.collider.GetComponent<Avatar>();
		avatar.Body.velocity *= 0.1f;
		avatar.AvatarHitObstacle();
	}
}
