/*
 * Shows the game-over screen: Start reads the last and best scores saved by the game, shows an
 * interstitial ad, then loops forever as a coroutine flipping displayLabel every half second, so
 * OnGUI draws the last score blinking beside a steady high score. Buttons replay, show another ad
 * or return to the title scene.
 */
using UnityEngine;
using System.Collections;
public class GameOverControl : MonoBehaviour {
	public Texture backgroundTexture;
	public Texture loadingTexture;
	public GUIStyle customPlayButton;
	public GUIStyle customFreeGamesButton;
	public GUIStyle customShareButton;
	public GUIStyle customGameCenterButton;
	public GUIStyle customHomeButton;
	public GUIStyle customScoreLabel;
	int score;
	int highScore;
	
	bool loading;
	bool displayLabel;
	IEnumerator Start () {
		score = PlayerPrefs.GetInt("Score");
		highScore = PlayerPrefs.GetInt("HighScore");

		
		loading = false;
		
		HZInterstitialAd.show();
		
		//Display label Update
		while(true)
		{
			displayLabel = true;
			
			// Half a second on, half off gives a one-second blink cycle.
			yield return new WaitForSeconds(.5f);
			
			displayLabel = false;
			
			yield return new WaitForSeconds(0.5f);
		}

	}
	
	void Update () {
	
	}
	
	void OnGUI () 
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture, ScaleMode.StretchToFill, false, 0);
		
		// Sizes use integer math against a 2048 by 1536 reference, e.g. 400 * 1024 / 2048 gives
		// 200.
		if(displayLabel)
			GUI.Label( new Rect(Screen.width * 0.7f ,Screen.height/8,400 * Screen.width/2048,400 * Screen.height/1536),string.Empty+score, customScoreLabel);
		
		GUI.Label( new Rect(Screen.width * 0.7f ,Screen.height/3,400 * Screen.width/2048,400 * Screen.height/1536),string.Empty+highScore, customScoreLabel);
			
		if(GUI.Button(new Rect((Screen.width * 0.55f), (Screen.height / 2.2f), 936 * Screen.width/2048, 416 * Screen.height/1536),string.Empty,customPlayButton)) {
			// Makes the loading texture drawn below appear while the scene loads.
			loading = true;
			Application.LoadLevel("Main Game Scene");
		}
			
		int loadBoxSize = 256;
		if (loading)
			GUI.DrawTexture(new Rect(Screen.width/2-loadBoxSize/2, Screen.height/2-loadBoxSize/2, loadBoxSize, loadBoxSize), loadingTexture, ScaleMode.StretchToFill, false, 0);
		
		if(GUI.Button(new Rect((Screen.width * 0.6f),Screen.height/1.4f,700 * Screen.width/2048, 230 * Screen.height/1536),string.Empty, customFreeGamesButton))
		{
			HZInterstitialAd.show();
		}
			
		if(GUI.Button(new Rect((Screen.width * 0.05f), (Screen.height * 0.75f),204 * Screen.width/2048, 215 * Screen.height/1536),string.Empty, customHomeButton))
			Application.LoadLevel("Title Scene");

	
	}

}
