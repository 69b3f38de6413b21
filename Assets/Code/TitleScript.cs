/*
 * Draws the title screen with play, ad and mute buttons. The mute choice is kept in PlayerPrefs
 * under "mute" as 1 or 0 and applied to the AudioSource on the object named Music, both in Start
 * and when the button is pressed.
 */
using UnityEngine;

public class TitleScript : MonoBehaviour {
	public Texture backgroundTexture;
	public Texture loadingTexture;
	public GUIStyle customPlayButton;
	public GUIStyle customMoreGamesButton;
	public GUIStyle customMusicButton;
	bool loading;
	
	
	// Use this for initialization
	
	void Start () {
		loading = false;
		
		// Only a stored 1 mutes; a missing key leaves the music playing.
		if(PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 1)
			(GameObject.Find("Music").GetComponent(typeof(AudioSource)) as AudioSource).Pause();
	}
	
	// Update is called once per frame
	
	void Update () {
	
	}
	
	void OnGUI ()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.StretchToFill, false, 0);

		//Load the game.
		if(GUI.Button(new Rect((Screen.width * 0.55f), (Screen.height * 0.15f), 936 * Screen.width/2048, 416 * Screen.height/1536),string.Empty,customPlayButton))
		{
			// Lets the loading texture drawn at the end of OnGUI show while the scene loads.
			loading = true;
			Application.LoadLevel("Main Game Scene");
		}
		
		
		//Show an interstitial ad.
		if(GUI.Button(new Rect((Screen.width * 0.55f),(Screen.height * 0.33f),936 * Screen.width/2048, 416 * Screen.height/1536),string.Empty, customMoreGamesButton))
		{
			HZInterstitialAd.show();
		
		}
		//Mute music.
		if(GUI.Button(new Rect((Screen.width * 0.8f),(Screen.height * 0.8f),186 * Screen.width/2048, 181 * Screen.height/1536),string.Empty,customMusicButton))
		{
			// Toggles between 1 and 0, saving at once; a missing key counts as 0, so the first
			// press mutes.
			if(PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 1)
			{
				PlayerPrefs.SetInt("mute",0);
				PlayerPrefs.Save();
				(GameObject.Find("Music").GetComponent(typeof(AudioSource)) as AudioSource).Play();
			}
			else if((PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 0) || !PlayerPrefs.HasKey("mute"))
			{
				PlayerPrefs.SetInt("mute",1);
				PlayerPrefs.Save();
				(GameObject.Find("Music").GetComponent(typeof(AudioSource)) as AudioSource).Pause();
			
			}
		}

		int loadBoxSize = 256;
		if (loading)
			GUI.DrawTexture(new Rect(Screen.width/2-loadBoxSize/2, Screen.height/2-loadBoxSize/2, loadBoxSize, loadBoxSize), loadingTexture, ScaleMode.StretchToFill, false, 0);
	}
}
