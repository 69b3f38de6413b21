using UnityEngine;

public class Pickup : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		// Only objects tagged Player collect; removal goes through GameController rather than
		// destroying here.
		if(other.transform.CompareTag("Player")){
			GameController gameController =(GameController) GameObject.Find("GameController").GetComponent(typeof(GameController));
			gameController.DestroyObj(transform);
		}
	}
}
