using UnityEngine;

public class RotateStar : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Scaled by deltaTime: one full turn about Y per second.
	transform.Rotate(new Vector3(0, 360 * Time.deltaTime, 0));
	}
}
