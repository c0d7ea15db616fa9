/*
 * Builds the medal wall screen. On start it finds scene objects by name, picks English or
 * localized medal sprites, and shows a flower for each collected seed and a medal for each
 * completed seed range. It also syncs the music indicator and membership badge with the player
 * model, then wires three buttons. The music button flips and saves the music setting; the other
 * buttons change scene or open a leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class WallScene : MonoBehaviour
{

	GameManager gm;
	PlayerModel player;
	LLAudioManager llAudiomanager;

	private GameObject spriteMedal1;
	private GameObject spriteMedal2;
	private GameObject spriteMedal3;
	private GameObject spriteMedal4;
	private GameObject spriteMedal5;
	private GameObject spriteMembership;
	private GameObject spriteMusicoff;

	public AudioSource soundClick;

	/// <summary>
	/// Singletons are cached here because Start reads player and audio state from them, and Unity
	/// runs every Awake before any Start.
	/// </summary>
	void Awake() {
		gm = GameManager.Instance;
		player = gm.player;
		llAudiomanager = LLAudioManager.Instance;
	}

	// Use this for initialization
	void Start ()
	{
		spriteMedal1 = GameObject.Find ("spriteMedal1");
		spriteMedal2 = GameObject.Find ("spriteMedal2");
		spriteMedal3 = GameObject.Find ("spriteMedal3");
		spriteMedal4 = GameObject.Find ("spriteMedal4");
		spriteMedal5 = GameObject.Find ("spriteMedal5");
		spriteMembership = GameObject.Find ("spriteMembership");
		spriteMusicoff = GameObject.Find ("spriteMusicoff");

		if (Localization.language == "English") {
			spriteMedal1.GetComponent<UISprite> ().spriteName = "1";
			spriteMedal2.GetComponent<UISprite> ().spriteName = "11";
			spriteMedal3.GetComponent<UISprite> ().spriteName = "25";
			spriteMedal4.GetComponent<UISprite> ().spriteName = "35";
			spriteMedal5.GetComponent<UISprite> ().spriteName = "46";
		} else {
			spriteMedal1.GetComponent<UISprite> ().spriteName = "1-zn";
			spriteMedal2.GetComponent<UISprite> ().spriteName = "11-zn";
			spriteMedal3.GetComponent<UISprite> ().spriteName = "25-zn";
			spriteMedal4.GetComponent<UISprite> ().spriteName = "35-zn";
			spriteMedal5.GetComponent<UISprite> ().spriteName = "46-zn";
		}

		// Medal 1 needs at least one seed; flowers are matched to seeds by index, so spriteFlower0
		// reflects seed 0.
		bool haveFlower = false;

		for (int i = 0; i < player.arraySeedGot.Length; i++) {
			GameObject flower = GameObject.Find ("spriteFlower" + i);
			if (player.arraySeedGot [i]) {
				flower.SetActive (true);
				haveFlower = true;
			} else {
				flower.SetActive (false);
			}
		}

		if (haveFlower) {
			spriteMedal1.SetActive (true);
		} else {
			spriteMedal1.SetActive (false);
		}

		// index carries across the following loops without resetting, so each medal also needs
		// every seed before its range. For example, if seed 3 is missing, the first loop stops at
		// 3 and each later loop fails at once on seed 3, leaving medals 2 to 5 hidden.
		int index = 0;
		bool getMedal = true;

		for (; index < 8; index++) {
			if (!player.arraySeedGot [index]) {
				getMedal = false;
				break;
			}
		}

		if (getMedal) {
			spriteMedal2.SetActive (true);
		} else {
			spriteMedal2.SetActive (false);
		}

		getMedal = true;

		for (; index < 21; index++) {
			if (!player.arraySeedGot [index]) {
				getMedal = false;
				break;
			}
		}

		if (getMedal) {
			spriteMedal3.SetActive (true);
		} else {
			spriteMedal3.SetActive (false);
		}

		getMedal = true;

		for (; index < 30; index++) {
			if (!player.arraySeedGot [index]) {
				getMedal = false;
				break;
			}
		}

		if (getMedal) {
			spriteMedal4.SetActive (true);
		} else {
			spriteMedal4.SetActive (false);
		}

		getMedal = true;

		// The last medal covers seed 30 onward; if index already equals the array length, the loop
		// is skipped and the medal shows.
		for (; index < player.arraySeedGot.Length; index++) {
			if (!player.arraySeedGot [index]) {
				getMedal = false;
				break;
			}
		}

		if (getMedal) {
			spriteMedal5.SetActive (true);
		} else {
			spriteMedal5.SetActive (false);
		}


		// Applied on entry so the indicator and playback match the stored setting.
		if (player.isMusicOff) {
			spriteMusicoff.SetActive (true);
			llAudiomanager.Stop ();
		} else {
			spriteMusicoff.SetActive (false);
			llAudiomanager.Play ("ground-background");
		}

		// Level 0 hides the membership badge; any other level shows it.
		if (player.level == 0) {
			spriteMembership.SetActive (false);
		} else {
			spriteMembership.SetActive (true);
		}
		GameObject buttonNursery = GameObject.Find ("buttonNursery");
		buttonNursery.GetComponentInChildren<UILabel> ().text = Localization.Get ("ButtonNursery");
		UIEventListener.Get (buttonNursery).onClick = ActionNursery;
		GameObject buttonMusic = GameObject.Find ("buttonMusic");
		UIEventListener.Get (buttonMusic).onClick = ActionMusic;
		GameObject buttonTop = GameObject.Find ("buttonTop");
		UIEventListener.Get (buttonTop).onClick = ActionTop;
	}

	/// <summary>
	/// Flips the stored music flag, keeping the indicator sprite and playback in step, then
	/// persists the change through SaveStorage.
	/// </summary>
	private void ActionMusic(GameObject button) {
		soundClick.Play ();
		if (player.isMusicOff) {
			spriteMusicoff.SetActive (false);
			player.isMusicOff = false;

			llAudiomanager.Play ("ground-background");
		} else {
			spriteMusicoff.SetActive (true);
			player.isMusicOff = true;

			llAudiomanager.Stop ();
		}
		gm.SaveStorage ();
	}

	private void ActionNursery(GameObject button) {
		soundClick.Play ();
		SceneManager.LoadScene("GroundScene");
	}

	private void ActionTop(GameObject button) {
		// The leaderboard opens only when the jo object reports a connection; otherwise the click
		// does nothing, not even play the click sound.
		bool isConnected = gm.jo.Call<bool>("IsConnected");
		if(isConnected) {
			gm.jo.Call("ShowLeaderboard");
		}
	}
}
