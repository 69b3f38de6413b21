using UnityEngine;
public class CameraControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Axis values (-1..1) move the camera each frame without deltaTime, so speed follows frame
	    // rate.
	    float translation = Input.GetAxis("Horizontal");
	    transform.Translate(new Vector3(translation, 0,0));
		float translation2 = Input.GetAxis("Vertical");
	    transform.Translate(new Vector3(0, 0,translation2));
	}
	
	
}
