/*
 * Serializable tuning values for gravity and for hook pulling, swing angle and velocity.
 */
using System;
using UnityEngine;

[Serializable]
public class PhysicsConfig
{
    public float GravityHook;
    public float GravityFly;
	public float HookPullDuration;
	public float HookMinAngle;
	public float HookMaxVelocity;
	public float HookAngleVelocityRatio;
	public float HookPullLength;
}
