using UnityEngine;

/// <summary>
/// A stain in a room and where it sits.
/// </summary>
public class DirtElement
{
	public DIRT_ELEMENT dirtElement;
	public Vector2 position;
}
