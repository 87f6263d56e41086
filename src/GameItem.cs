/*
 * Holds an item type and amount set on a scene object.
 */
using UnityEngine;

public class GameItem : MonoBehaviour {
	public Valuables.Item Type;
	public int Amount;
}
