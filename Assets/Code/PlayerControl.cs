/*
 * Drives the player car: steers from keys or tilt, eases moveSpeed toward baseSpeed, boosts up to
 * triple baseSpeed while space or a touch is held, and moves only while endGameTimer is -1.
 * Hitting an obstacle calls EndGame.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public float baseSpeed = 50;
	public float baseTurningSpeed = 20;
	public float moveThreshold = 0.05f;
	public float initialSpeed;
	public float moveSpeed;
	public GameController gameController;
	
	// Use this for initialization
	void Start () {
		moveSpeed = baseSpeed;
		// initialSpeed keeps the starting baseSpeed, the reference for engine pitch and
		// GameController's spawn rate, e.g. pitch is 1 at that speed and 2 at triple.
		initialSpeed = baseSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		
		float nextTurnCar = 0;
	
		if(Input.GetKey("a"))
			nextTurnCar = -baseTurningSpeed;
		if(Input.GetKey("d"))
			nextTurnCar = baseTurningSpeed;
		
		float effectiveAcceleration = iPhoneInput.acceleration.x;
		if(Mathf.Abs(effectiveAcceleration) > moveThreshold) {
			// Tilt past the threshold overrides keys, truncated to int, e.g. 0.3 * 20 * 2 gives
			// 12.
			nextTurnCar = (int)(effectiveAcceleration * baseTurningSpeed * 2);
		}
		
		//Acelerate.
		if(moveSpeed < baseSpeed)
			moveSpeed +=  moveSpeed * Time.deltaTime;
		//Decelerate
		if(moveSpeed > baseSpeed)
			moveSpeed -=  moveSpeed * 0.5f * Time.deltaTime;
		
		//Boost
		if((Input.GetKey("space") || Input.touches.Length > 0) && gameController.endGameTimer == -1){
			// Boost grows speed by 200% of itself per second, capped at 3 times baseSpeed.
			moveSpeed +=  moveSpeed * Time.deltaTime * 2;
			if(moveSpeed > baseSpeed * 3)
				moveSpeed = baseSpeed * 3;
			
				transform.Find("Flames").active = true;
			
				// Boosting pulls the camera one unit further back.
				var cam = transform.Find("Main Camera").localPosition;
				cam.z = -4.56f;
				transform.Find("Main Camera").localPosition = cam;
			
		}
		else{
				transform.Find("Flames").active = false;
				var cam =  transform.Find("Main Camera").localPosition;
				cam.z = -3.56f;
				transform.Find("Main Camera").localPosition = cam;
		}
		
		if(gameController.endGameTimer == -1)
			transform.Translate(new Vector3(nextTurnCar, 0, moveSpeed)*Time.deltaTime);
		
		(GetComponent(typeof(AudioSource)) as AudioSource).pitch = 0.5f + (moveSpeed/initialSpeed) * 0.5f;
	}
	
	void OnCollisionEnter (Collision collision)  {
        if (collision.gameObject.CompareTag("obstacle")){
			gameController.EndGame();
		}
	}
	
	
	public void StopSound()
	{
		(GetComponent(typeof(AudioSource)) as AudioSource).mute = true;
		print("stopping sound");
	}
	
}
