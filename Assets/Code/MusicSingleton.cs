using UnityEngine;

public class MusicSingleton : MonoBehaviour {
	static MusicSingleton instance;
	
	static public MusicSingleton GetInstance()
	{
		return instance;
	}
	
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		//If I am the first instance, make me the Singleton
		if(instance != null && instance != this)
		{
			// A copy arriving with a reloaded scene destroys itself, so only the first music
			// object persists.
			Destroy(this.gameObject);
			return;
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	void Start () {
	 	HeyzapAds.start(HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.show();
	}
}
