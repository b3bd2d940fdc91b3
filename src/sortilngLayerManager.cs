/*
 * Applies the inspector-set sorting order to this object's renderer when it wakes.
 */
using UnityEngine;

public class sortilngLayerManager : MonoBehaviour
{
	public int _sortingOrder ;
	
	void Awake ()
	{
		renderer.sortingOrder = _sortingOrder ;
	}
}
