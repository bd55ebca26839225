/*
 * Component that holds an id and a list of drawable elements, which grows through AddBlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawableElementContainer : MonoBehaviour
{
	public List<DrawableElement> Elements = new List<DrawableElement>();

	public int Id { get; set; }

	public void AddBlock(DrawableElement element)
	{
		Elements.Add(element);
	}
}
