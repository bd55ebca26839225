/*
 * Serializable data for one element of a drawable block: its id, length and rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class DrawableBlockElementConfig
{
	public int Id;
	public float Length;
	public float Rotation;
	
	public override string ToString ()
	{
		return string.Format ("Id {0}, Length {1}, Rotation {2}", Id, Length, Rotation);
	}
}
