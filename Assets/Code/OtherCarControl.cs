/*
 * Holds one traffic car's forward speed, set and applied by GameController.
 */
using UnityEngine;

public class OtherCarControl : MonoBehaviour {
	public float speed = 5;
}
