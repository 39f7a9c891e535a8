/*
 * Lets other code tag a game object with an integer type, an index and a drop type.
 */
using UnityEngine;

public class ListObject : MonoBehaviour 
{

	public int Type{get; set;}
	public int Index{get; set;}
	public DropTypes DroppableItemType{get; set;}
}
