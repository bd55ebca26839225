/*
 * Base component that gives a scene element an integer id; subclasses add collision behaviour.
 */
using UnityEngine;

public class DrawableElement : MonoBehaviour
{
	public int Id { get; set; }
}
