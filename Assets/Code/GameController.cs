/*
 * Runs one driving session: each frame it counts down to the next traffic car (faster when the
 * player's moveSpeed exceeds initialSpeed), moves cars and culls cars, pickups and roadside
 * objects left behind the player, leapfrogs two terrain pieces, and follows the player's x with
 * the camera. Each car passed adds a level and 10 points. EndGame starts a crash and a four-second
 * countdown in endGameTimer, after which ActualEndGame saves scores and loads the game-over scene.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	
	public Transform pickup1;
	public Transform player;
	public Transform[] otherCars;
	public float otherCarSpeed = 25;
	public Transform hat;
	
	public UnityScript.Lang.Array pickups = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array traffic = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array scenery = new UnityScript.Lang.Array();

    // Game Terrain.
    public Transform terrain1;
    public Transform terrain2;
	
	//GUI.
	public Transform scoreGUI;
	public Transform instructions;
	public GUIStyle customPauseButton;
	
	//End of game.
	public Transform endCamera;
	
	//When a new enemy appears.
	public float initialTimeToNextCar = 2;
	/// <summary>
	/// Counted down in Update at a rate scaled by the player's speed ratio.
	/// </summary>
	float timeToNextCar = 2;
	
	//When the game ends.
	public float endGameTimer=-1;
	
	int level;
	
	int score;
	
	float instructionsFadeTime;

	void Awake()
	{
		Application.targetFrameRate = 300;
	}
	
	
	// Use this for initialization
	void Start () {
		endGameTimer = -1;
		timeToNextCar = initialTimeToNextCar;
		level = 1;
		score = 0;
		instructionsFadeTime = 3;
		instructions.active = true;
		
		// Scales font size by screen width against a 960-pixel reference, e.g. 20 at 1920 wide
		// becomes 40.
		scoreGUI.guiText.fontSize = (int)(scoreGUI.guiText.fontSize * Screen.width/960F);
		
		(scoreGUI.GetComponent(typeof(AudioSource)) as AudioSource).Play();
	}
	
	// Update is called once per frame
	void Update () {
		//instructions fade on time.
		if(instructionsFadeTime > 0){
			instructionsFadeTime -= Time.deltaTime;
			if(instructionsFadeTime <= 0)
				instructions.active = false;
		}
		
		//Time to spawn new enemies.
		if(timeToNextCar > 0)
			timeToNextCar -= Time.deltaTime * (player.GetComponent(typeof(PlayerControl)) as PlayerControl).moveSpeed/(player.GetComponent(typeof(PlayerControl)) as PlayerControl).initialSpeed;
		else
		{
			AddOtherTrafficCar();
			// Gap shrinks 4% of the initial value per level, floored at one second, e.g. initial 2
			// at level 10 gives 1.2, at level 13 gives 1.
			timeToNextCar = initialTimeToNextCar * (1 - 0.04f * level);
			if(timeToNextCar < 1)
				timeToNextCar = 1;
		}
	
		//Pickups
		foreach (Transform pickup in pickups.slice(0))
		{
			// Iterating a slice(0) copy lets the loop Remove entries from the live array.
			if(pickup.position.z < player.position.z - 10){
				pickups.Remove(pickup);
				Destroy(pickup.gameObject);
			}
		}
		
		//Other traffic
		foreach (Transform car in traffic.slice(0))
		{
			car.Translate(new Vector3(0, 0, (car.GetComponent(typeof(OtherCarControl)) as OtherCarControl).speed)*Time.deltaTime);
			
			if(car.position.z < player.position.z -20)
			{
				traffic.Remove(car);
				Destroy(car.gameObject);
				level += 1;
				
				AddScore(10);
				
				// Every fifth car passed raises the player's baseSpeed by 5% and lays a new pickup
				// trail.
				if(level % 5 == 0){
					PlayerControl player_control= player.GetComponent(typeof(PlayerControl)) as PlayerControl;
					player_control.baseSpeed = player_control.baseSpeed * 1.05f;
					SpawnPickups();
				}
			}
		}
		
		//Scenery objects
		foreach (Transform sceneryObj in scenery.slice(0))
		{
			
			if(sceneryObj.position.z < player.position.z - 20){
				scenery.Remove(sceneryObj);
				Destroy(sceneryObj.gameObject);
			}
		}
		
		//Terrain position
		if(player.position.z > terrain1.position.z + 210)
		{
			// Once the player is 210 units past a terrain piece, it jumps 400 ahead of its old
			// spot.
			var position = terrain1.position;
			position.z += 400;
			terrain1.position = position;
		}

		if(player.position.z > terrain2.position.z + 210)
		{
			var position2 = terrain2.position;
			position2.z += 400;
			terrain2.position = position2;
		}
		
		//Camera position
		var xChange = transform.position.x + (player.transform.position.x - transform.position.x)/1.25f;
		// Camera x moves 80% of the way from this object's x toward the player's, e.g. 0 and 5
		// give 4.
		var camPosition  = player.transform.Find("Main Camera").transform.position;
		camPosition.x = xChange;
		player.transform.Find("Main Camera").transform.position = camPosition;
		
		// More than 8 units sideways from this object's x ends the game.
		if(transform.position.x - player.transform.position.x > 8 || transform.position.x - player.transform.position.x < -8)
			EndGame();
		
		//Ending the game.
		if(endGameTimer > 0)
			endGameTimer -= Time.deltaTime;
		
		// -1 marks a running game; EndGame sets 4, and the countdown reaching zero triggers
		// ActualEndGame.
		if(endGameTimer <= 0 && endGameTimer != -1)
			ActualEndGame();
	}
	
	void OnGUI(){
		if(GUI.Button(new Rect(10, 10, 100  * Screen.width/960F, 100 * Screen.height/640F),string.Empty,customPauseButton))
			TogglePause();
	}
	
	public void DestroyObj(Transform pickup) {
		pickups.Remove(pickup);
		Destroy(pickup.gameObject);
		
		(GetComponent(typeof(AudioSource)) as AudioSource).Play();
		AddScore(10);
		
	}

	
	//Generate a random traffic car.
	public void AddOtherTrafficCar()
	{
		Transform toSpawn = otherCars[Random.Range(0, otherCars.Length)];
		// Integer Random.Range(0,100) gives 0 to 99, so x spans this object's x minus 5 to plus
		// 4.9, 200 ahead of the player.
		Transform newCar = (Transform) Instantiate(toSpawn, new Vector3(transform.position.x - 5+ (.1f * Random.Range(0,100)) , transform.position.y, player.position.z + 200), transform.rotation);
		traffic.Add(newCar);
		
		(newCar.GetComponent(typeof(OtherCarControl)) as OtherCarControl).speed = otherCarSpeed * Random.Range(0.7f,1);
		
		Transform newHat = (Transform) Instantiate(hat, new Vector3(transform.position.x - 6 , transform.position.y, player.position.z + 200), transform.rotation);
		scenery.Add(newHat);
		
		newHat = (Transform) Instantiate(hat, new Vector3(transform.position.x + 6 , transform.position.y, player.position.z + 200), transform.rotation);
		scenery.Add(newHat);
	}
	
	//Generates pickups, power-ups and chickens.
	public void SpawnPickups()
	{
		float lastPosition = player.position.x;
		// One pickup per level up to ten, spaced 20 apart from 200 ahead, e.g. level 5 gives z+200
		// to z+280.
		int bucles = Mathf.Min(level, 10);
		int i = 0;
		float toX;
		Transform itemToAdd = null;	
		
		for (i=0;i<bucles;i++)
		{
			 // Each x drifts up to 0.7 from the previous one, starting at the player's x.
			 toX = lastPosition + Random.Range(-0.7f,0.7f);
			if(toX > transform.position.x+5)
				toX = 5;
			if(toX < transform.position.x-5)
				toX = -5;
			
			itemToAdd = (Transform) Instantiate(pickup1, new Vector3(toX, transform.position.y, player.position.z + 200 + i* 20f), transform.rotation);
			
			pickups.Add(itemToAdd);
			
			lastPosition = toX;
		}
	}
	
	public void AddScore(int addAmount){
		score += addAmount;
		scoreGUI.guiText.text = ("SCORE: "+score);
	}
	
	public void TogglePause()
	{
		if(Time.timeScale == 0){
			Time.timeScale = 1;
			AudioListener.pause = false;
			instructions.active = false;
		}
		else
		{
			instructions.active = true;
			Time.timeScale = 0;
			AudioListener.pause = true;
		}
	}
	
	public void EndGame()
	{
		// Only the first call acts while the crash countdown runs.
		if(endGameTimer != -1)
			return;
		
		//Stop sounds
		(player.GetComponent(typeof(PlayerControl)) as PlayerControl).StopSound();
		// Swaps to the end camera at the driving camera's spot, then frees the rigidbody and
		// throws it with random force and torque.
		endCamera.position = player.Find("Main Camera").transform.position;
		endCamera.active = true;
		player.Find("Main Camera").active = false;
		
		(endCamera.GetComponent(typeof(AudioSource)) as AudioSource).Play();
					
		endGameTimer = 4;
		player.rigidbody.freezeRotation = false;
		player.rigidbody.constraints = RigidbodyConstraints.None;
		player.rigidbody.AddForce(new Vector3(Random.Range(-5000,5000),Random.Range(2000,5000),Random.Range(2000,5000)));
		player.rigidbody.AddTorque(new Vector3(Random.Range(-5000,5000),Random.Range(2000,5000),Random.Range(2000,5000)));
		player.Find("Fire1").active = true;
	}
	
	public void ActualEndGame()
	{
		PlayerPrefs.SetInt("Score",score);
		
		
		// Written when no high score is stored yet or the new score beats it.
		if(PlayerPrefs.HasKey("HighScore") && PlayerPrefs.GetInt("HighScore") < score || !PlayerPrefs.HasKey("HighScore"))
			PlayerPrefs.SetInt("HighScore",score);
			
		PlayerPrefs.Save();
		//Screen
		Application.LoadLevel("Game Over Scene");
	}
}
