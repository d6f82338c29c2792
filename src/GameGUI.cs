/*
 * Draws and runs the in-race HUD of a Unity bike game: score badge, pause and camera buttons, a
 * touch boost button with a six-dot charge ring and multiplier label, a speedometer needle,
 * floating coin popups, and the pause and game-over dialogs. Start loads textures from Resources
 * and computes every layout rect once from the screen size. Update reads touches, bike speed and
 * the crash flag, and OnGUI draws from the boolean flags those steps set. Coins come in through
 * AddDollars, which fills the boost charge that SetHUD drains while boosting. Best scores live in
 * PlayerPrefs, and coroutines post forms to the Scoreoid web API and parse its XML replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class GameGUI : MonoBehaviour
{
	/// <summary>
	/// Limits the game-over ads to the first OnGUI pass of the dialog rather than every repaint; as
	/// an instance field it starts true again in a reloaded scene.
	/// </summary>
	public bool isDeathAds = true;
	/// <summary>
	/// One-shot flag for the pause dialog: its first OnGUI pass forces Time.timeScale to 0, and
	/// each button that leaves the dialog sets the flag back to true.
	/// </summary>
	public bool ischartboostads = true;
	public GUIStyle MainGUI;

	/// <summary>
	/// Screen width and height captured in Start; every rect is scaled from them, so a later
	/// resolution change isn't reflected until the scene starts again.
	/// </summary>
	[NonSerialized]
	private static int w, h;

	GameObject target, Ragdoll;
	string PlayerName = "Player 1";

	/// <summary>
	/// Dialog and overlay flags set by Update, the buttons and the web coroutines, and read by
	/// OnGUI to decide what to draw.
	/// </summary>
	bool ShowDialog, MainDialog, NameDialog, PauseDialog, ShowHUD = true, isLoading, SoundOff;
	string lblString = "Enter Your Name";
	/// <summary>
	/// Rigidbody speed truncated to a whole number each frame, used to rotate the speedometer
	/// needle.
	/// </summary>
	int currentSpeed;

	Texture LoadingTex, PauseDlgTex, GameOverDlgTex, NameDlgTex;
	public GUIStyle ResumeBtnStyle, MenuBtnStyle, RestartBtnStyle, RetryBtnStyle, SubmitBtnStyle, SkipBtnStyle;
	public GUIStyle NameTfStyle, PauseBtnStyle, CameraBtnStyle;

	public Texture BoostBtnTex, BoostBtnSelectedTex, BoostDotTex;
	public Texture BoostDot1Tex, BoostDot2Tex, BoostDot3Tex, BoostDot4Tex, BoostDot5Tex, BoostDot6Tex;
	Texture SpeedMeterNeedle, SpeedMeterBackground, SpeedMeter;
	Texture NearMissBgTex;

	/// <summary>
	/// DollarsCount counts coins toward the next boost bar; BoostBars is how many of the six ring
	/// dots are lit, 0 to 6; BoostBarsCount is the total bars earned, capped at 594 by AddDollars.
	/// </summary>
	[NonSerialized]
	private int DollarsCount = 0, BoostBars = 0, BoostBarsCount = 0;
	/// <summary>
	/// Multiplier label in the boost HUD, rebuilt from BoostBarsCount in AddDollars and while boost
	/// drains.
	/// </summary>
	[NonSerialized]
	private string BoostCountText = "0x";
	/// <summary>
	/// BoostHudRect is in screen space; the other rects are relative to it because they are drawn
	/// inside GUI.BeginGroup(BoostHudRect).
	/// </summary>
	Rect BoostLabelRect, BoostHudRect, BoostBtnRect, BoostDot1Rect, BoostDot2Rect, BoostDot3Rect;
	Rect BoostDot4Rect, BoostDot5Rect, BoostDot6Rect;

	public GameObject mainCamera;
	public CameraSmoothFollow cameraScript;

	/// <summary>
	/// Time of the first BikeCrashed pass, used for the 10 second fallback; CrashTimeNoted keeps
	/// later passes from overwriting it.
	/// </summary>
	float StartTime;
	bool CrashTimeNoted = false;

	/// <summary>
	/// DrawDollarsLabel keeps the popup label on screen, ShowDollarsPopup asks OnGUI to start its
	/// tweens once, and BonusShowed stops a bonus from being paid again when its own popup
	/// finishes.
	/// </summary>
	bool ShowDollarsPopup = false, DrawDollarsLabel = false, BonusShowed = false;
	string DollarsToDisplay = "";
	/// <summary>
	/// DollarRect is the fixed start point, DollarRect2 the rect that is tweened and drawn, and
	/// DollarRect3 only supplies the end position of the move.
	/// </summary>
	LTRect DollarRect, DollarRect2, DollarRect3;

	//SCOREOID INFO
	string Scoreoid_GameID = "YOUR_SCOREOID_GAME_ID";
	string Scoreoid_API_Key = "YOUR_SCOREOID_API_KEY";  //Include this in all scoreoid requests

	public AudioClip PickCoinAudio, ClickAudio;

	public GameObject callUnityAdScript;
	/// <summary>
	/// Counts SetHUD passes while boost is held, spending one bar every 50 passes; OnGUI can run
	/// more than once per frame, so this counts GUI passes, not frames.
	/// </summary>
	public int timeCount;

	public virtual void Start()
	{
		// Restores normal time, since a dialog that set the scale to 0 may have led into this
		// scene.
		Time.timeScale = 1;

		w = Screen.width; h = Screen.height;
		// The bike is found by the object name in GameControl.PlayerBike; Update reads its
		// rigidbody every frame, so this lookup must succeed.
		target = GameObject.Find(GameControl.PlayerBike);
		// Fetches the top online score in the background; the game-over dialog shows whatever has
		// been stored in PlayerPrefs by then.
		StartCoroutine(GetBestScore());

		SpeedMeterNeedle = (Texture)Resources.Load("Needle");
		SpeedMeter = (Texture)Resources.Load("SpeedMeter");
		SpeedMeterBackground = SpeedMeter;

		NearMissBgTex = (Texture)Resources.Load("NearMiss");

		PauseBtnStyle.normal.background = (Texture2D)Resources.Load("Pause");
		PauseBtnStyle.hover.background = (Texture2D)Resources.Load("PauseSelected");
		PauseBtnStyle.active.background = (Texture2D)Resources.Load("PauseSelected");

		CameraBtnStyle.normal.background = (Texture2D)Resources.Load("Camera");
		CameraBtnStyle.hover.background = (Texture2D)Resources.Load("CameraSelected");
		CameraBtnStyle.active.background = (Texture2D)Resources.Load("CameraSelected");

		LoadingTex = (Texture)Resources.Load("LoadingBg");
		PauseDlgTex = (Texture)Resources.Load("PauseDlgBg");
		GameOverDlgTex = (Texture)Resources.Load("GameOverBg");
		NameDlgTex = (Texture)Resources.Load("PopupNameBg");

		ResumeBtnStyle.normal.background = (Texture2D)Resources.Load("ResumeOff");
		ResumeBtnStyle.hover.background = (Texture2D)Resources.Load("ResumeOn");
		ResumeBtnStyle.active.background = (Texture2D)Resources.Load("ResumeOn");

		MenuBtnStyle.normal.background = (Texture2D)Resources.Load("MenuOff");
		MenuBtnStyle.hover.background = (Texture2D)Resources.Load("MenuOn");
		MenuBtnStyle.active.background = (Texture2D)Resources.Load("MenuOn");

		RestartBtnStyle.normal.background = (Texture2D)Resources.Load("RestartOff");
		RestartBtnStyle.hover.background = (Texture2D)Resources.Load("RestartOn");
		RestartBtnStyle.active.background = (Texture2D)Resources.Load("RestartOn");

		RetryBtnStyle.normal.background = (Texture2D)Resources.Load("btnRetry");
		RetryBtnStyle.hover.background = (Texture2D)Resources.Load("btnRetryPressed");
		RetryBtnStyle.active.background = (Texture2D)Resources.Load("btnRetryPressed");

		SubmitBtnStyle.normal.background = (Texture2D)Resources.Load("SubmitOff");
		SubmitBtnStyle.hover.background = (Texture2D)Resources.Load("SubmitOn");
		SubmitBtnStyle.active.background = (Texture2D)Resources.Load("SubmitOn");

		SkipBtnStyle.normal.background = (Texture2D)Resources.Load("SkipOff");
		SkipBtnStyle.hover.background = (Texture2D)Resources.Load("SkipOn");
		SkipBtnStyle.active.background = (Texture2D)Resources.Load("SkipOn");

		NameTfStyle.normal.background = (Texture2D)Resources.Load("TextBg");

		// Initializing Rects
		BoostHudRect = new Rect(w - 0.26f * w, h - 0.26f * w, 0.25f * w, 0.25f * w);
		// Child rects are fractions of this side, so with a side of 250 the label sits at (100,
		// 175) inside the group.
		int width = (int)BoostHudRect.width;

		BoostLabelRect = new Rect(0.4f * width, 0.7f * width, 0.5f * width, 0.2f * width);
		BoostBtnRect = new Rect(0.4f * width, 0.3f * width, 0.5f * width, 0.69f * width);
		BoostDot1Rect = new Rect(0.26f * width, 0.8f * width, 0.11f * width, 0.11f * width);
		BoostDot2Rect = new Rect(0.195f * width, 0.615f * width, 0.11f * width, 0.11f * width);
		BoostDot3Rect = new Rect(0.22f * width, 0.44f * width, 0.11f * width, 0.11f * width);
		BoostDot4Rect = new Rect(0.31f * width, 0.3f * width, 0.11f * width, 0.11f * width);
		BoostDot5Rect = new Rect(0.48f * width, 0.22f * width, 0.11f * width, 0.11f * width);
		BoostDot6Rect = new Rect(0.68f * width, 0.24f * width, 0.11f * width, 0.11f * width);

		// initializing boost textures
		BoostBtnTex = (Texture)Resources.Load("Boost");
		BoostBtnSelectedTex = (Texture)Resources.Load("BoostSelected");
		BoostDotTex = (Texture)Resources.Load("BoostDot");
		BoostDot1Tex = (Texture)Resources.Load("BoostDot1");
		BoostDot2Tex = (Texture)Resources.Load("BoostDot2");
		BoostDot3Tex = (Texture)Resources.Load("BoostDot3");
		BoostDot4Tex = (Texture)Resources.Load("BoostDot4");
		BoostDot5Tex = (Texture)Resources.Load("BoostDot5");
		BoostDot6Tex = (Texture)Resources.Load("BoostDot6");

		mainCamera = GameObject.Find("Camera");
		cameraScript = (CameraSmoothFollow)mainCamera.transform.GetComponent("CameraSmoothFollow");

		// LTRect wrappers let LeanTween animate position and alpha; popups start at the screen
		// centre and rise toward DollarRect3 at 30 percent of the height.
		DollarRect = new LTRect(0.5f * w, 0.5f * h, 0.2f * w, 0.1f * w);
		DollarRect2 = new LTRect(0.5f * w, 0.5f * h, 0.2f * w, 0.1f * w);
		DollarRect3 = new LTRect(0.5f * w, 0.3f * h, 0.2f * w, 0.1f * w);

		// A stored SOUND value of 0 mutes audio; Update keeps the listener paused every frame
		// while SoundOff is true.
		if (PlayerPrefs.GetInt("SOUND", 1) == 0) AudioListener.pause = SoundOff = true;
	}

	public virtual void Update()
	{
		// While the crash flag stays set, a new BikeCrashed coroutine starts every frame, so its
		// speed and time checks are in effect polled once per frame.
		if (GameControl.GetInstance().isCrashed) StartCoroutine(BikeCrashed());

		currentSpeed = (int)target.rigidbody.velocity.magnitude;

		// Audio pause is recomputed every frame from these flags, so any other setting of
		// AudioListener.pause is replaced on the next frame.
		if (PauseDialog || ShowDialog || SoundOff) AudioListener.pause = true; else AudioListener.pause = false;

		// Boost is held while any touch that is still down lies inside the boost HUD; any touch
		// that ends or is cancelled, anywhere, releases it, and later touches in the list override
		// earlier ones.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				// Touch positions start at the bottom-left while GUI rects start at the top-left,
				// so y is flipped before the hit test; on a 600 pixel tall screen a touch at y 100
				// becomes 500.
				Vector2 TouchPos = new Vector2(touch.position.x, Screen.height - touch.position.y);
				if (BoostHudRect.Contains(TouchPos)) GameControl.isBoosted = true;
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) GameControl.isBoosted = false;
		}

		// Escape toggles the pause dialog, but not while the game-over or name dialog holds the
		// screen; OnGUI sets MainDialog whenever the game-over dialog is shown.
		if (Input.GetKeyDown(KeyCode.Escape) && !MainDialog && !NameDialog)
		{
			if (PauseDialog == false)
			{
				mainCamera.audio.PlayOneShot(ClickAudio);
				// A timeScale of 0 freezes physics and timed motion while paused; Update still
				// runs, which is why Escape can resume.
				PauseDialog = true; ShowHUD = false; Heyzap.HZInterstitialAd.Show(); AdsManager.SharedObject().ShowBanner(); Time.timeScale = 0;
			}
			else
			{
				mainCamera.audio.PlayOneShot(ClickAudio);
				Time.timeScale = 1; PauseDialog = false; ShowHUD = true; AdsManager.SharedObject().HideBanner();
			}
		}
	}

	public virtual void AddDollars(int dollars)  //Add Dollars to account
	{
		GameControl.GetInstance().AddScore();  //Also add to our score
		GameControl.GetInstance().AddCoins(dollars);
		// Each call also adds one score point. Whenever the running count reaches 4 or more, one
		// bar is added and the count resets to zero, so coins beyond 4 in the same call are not
		// carried over.
		DollarsCount += dollars;
		if (DollarsCount >= 4)
		{
			DollarsCount = 0;
			// 99 * 6 caps the total at 594 bars, which the formula below shows as 100x.
			if (BoostBarsCount < (99 * 6)) BoostBarsCount++;
			// The lit-dot count climbs from 0 to 6 and wraps back to 0 on the next bar.
			if (BoostBars < 6) BoostBars++; else BoostBars = 0;

			if (BoostBarsCount > 0 && BoostBarsCount <= 6) BoostCountText = "1x";
			if (BoostBarsCount > 6)
			{
				// Integer division turns the total into a multiplier: 7 gives 7 / 6 + 1 = 2, shown
				// as "2x", and 12 gives "3x".
				int num = (BoostBarsCount / 6) + 1;
				BoostCountText = RuntimeServices.op_Addition(num, "x");
			}
		}
		DollarsToDisplay = RuntimeServices.op_Addition(RuntimeServices.op_Addition("+", dollars), "$");
		DrawDollarsLabel = true;
		ShowDollarsPopup = true;
		// Clearing this lets a bonus be paid again when this popup finishes.
		BonusShowed = false;
		mainCamera.audio.PlayOneShot(PickCoinAudio);
	}

	public virtual IEnumerator BikeCrashed()
	{
		if (CrashTimeNoted == false)
		{
			StartTime = Time.time;
			CrashTimeNoted = true;
		}

		// The first pass only looks up the ragdoll by a path chosen from the bike name; the speed
		// checks run on later frames once Ragdoll is set. A bike name outside the four cases
		// leaves Ragdoll null.
		if (Ragdoll == null)
		{
			if (GameControl.PlayerBike == "HayabusaBike") Ragdoll = GameObject.Find("HayabusaRagdoll(Clone)/bike_riding_char_Reference");
			else if (GameControl.PlayerBike == "HayabusaBikeBlue") Ragdoll = GameObject.Find("HayabusaFemaleRagdoll(Clone)/ridergirl_character_Reference");
			else if (GameControl.PlayerBike == "HarleyVRodDef") Ragdoll = GameObject.Find("OutlawBikerRagdoll(Clone)/outlawbiker_character_Reference");
			else if (GameControl.PlayerBike == "HarleyVRodRed") Ragdoll = GameObject.Find("OutlawHelmetRagdoll(Clone)/outlawbiker_character_Reference");
		}
		else
		{
			if (Ragdoll.transform.rigidbody.velocity.magnitude < 1)
			{
				// WaitForSeconds uses scaled time, so the dialog appears two game seconds after
				// the ragdoll slows below 1.
				yield return new WaitForSeconds(2);
				Time.timeScale = 0;
				ShowDialog = true;
				AudioListener.pause = true;
			}
			// if bikes ragdoll is still moving after 10 seconds, show dialog
			else if (Ragdoll.transform.rigidbody.velocity.magnitude >= 1)
			{
				// StartTime comes from the first crash pass, so this is 10 seconds of game time
				// since the crash was first seen.
				if (Time.time - StartTime > 10)
				{
					Time.timeScale = 0;
					ShowDialog = true;
					AudioListener.pause = true;
				}
			}
		}
	}

	public virtual void DollarsAnimFinished()
	{
		// Puts the drawn rect back at the start position so the next popup starts at the centre,
		// not where the last tween left it.
		DollarRect2 = new LTRect(DollarRect.rect.x, DollarRect.rect.y, DollarRect.rect.width, DollarRect.rect.height);
		DrawDollarsLabel = false;

		// A bonus is paid only when a popup finishes with the score at exactly 20, 30, 50, 70 or
		// 100; BonusShowed stops the bonus popup's own finish from paying again at the same score.
		if (GameControl.score == 20 && !BonusShowed) BonusDollars(10);
		else if (GameControl.score == 30 && !BonusShowed) BonusDollars(10);
		else if (GameControl.score == 50 && !BonusShowed) BonusDollars(20);
		else if (GameControl.score == 70 && !BonusShowed) BonusDollars(25);
		else if (GameControl.score == 100 && !BonusShowed) BonusDollars(50);
	}

	/// <summary>
	/// Adds coins without touching the score or boost charge, and reuses the popup path, so
	/// DollarsAnimFinished runs again after it.
	/// </summary>
	public virtual void BonusDollars(int dollars)
	{
		BonusShowed = true;
		GameControl.GetInstance().AddCoins(dollars);
		DollarsToDisplay = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Bonus ", dollars), "$");
		DrawDollarsLabel = true;
		ShowDollarsPopup = true;
	}

	/// <summary>
	/// Runs once per GUI event, possibly several times per frame; the draw order is coin popup,
	/// game-over dialog, pause dialog, HUD, then the loading screen on top.
	/// </summary>
	public virtual void OnGUI()
	{
		if (DrawDollarsLabel)
		{
			MainGUI.fontSize = 60;
			MainGUI.normal.textColor = Color.white;
			GUI.Label(DollarRect2.rect, DollarsToDisplay, MainGUI);

			if (ShowDollarsPopup)
			{
				// The tweens start once per popup: over one second the rect moves to DollarRect3's
				// position with ease-out while fading to 0, and the fade's completion calls
				// DollarsAnimFinished.
				LeanTween.move(DollarRect2, new Vector2(DollarRect3.rect.x, DollarRect3.rect.y), 1).setEase(LeanTweenType.easeOutQuad);
				LeanTween.alpha(DollarRect2, 0, 1).setOnComplete(DollarsAnimFinished);
				ShowDollarsPopup = false;
			}
		}

		//Set alpha to 1
		Color c = GUI.color;
		// Resets GUI alpha to full so the fading popup doesn't affect what is drawn after it.
		c.a = 1.0f;
		GUI.color = c;

		if (ShowDialog)
		{
			ShowHUD = false;

			int localHs = 0;
			int lastScore = GameControl.score;

			// On the very first game over, the current score becomes the stored best while localHs
			// stays 0; the maximum taken below still shows the right value.
			if (PlayerPrefs.HasKey(GameControl.BEST_SCORE_KEY)) localHs = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY); //Set Player Highest Score from Player Prefs
			else { PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, GameControl.score); PlayerPrefs.Save(); }

			MainDialog = true;
			if (MainDialog)
			{
				if (localHs < lastScore) PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, lastScore); //Set Player Highest Score to Player Prefs

				string coinsStr = RuntimeServices.op_Addition(string.Empty, GameControl.coins);
				string lastScoreStr = RuntimeServices.op_Addition(string.Empty, lastScore);
				// With a saved best of 40, a run of 55 shows 55 and a run of 30 shows 40.
				string localHsStr = RuntimeServices.op_Addition(string.Empty, localHs <= lastScore ? lastScore : localHs);
				// Top online score cached by GetBestScore; GetInt returns 0 if nothing has been
				// stored yet.
				string worldHsStr = RuntimeServices.op_Addition(string.Empty, PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY));

				// Horizontally centred: x = 0.5 w - 0.25 w for a width of 0.5 w. The height is
				// also 0.5 w, so the panel is square, and y centres a block 0.4 w tall.
				Rect rect = new Rect((0.5f * w) - (((0.5f * w) * 0.5f)), (0.5f * h) - (((0.4f * w) * 0.5f)), 0.5f * w, 0.5f * w);
				// Rects inside the group are relative to its origin: their y comes from the height
				// and their size from the width.
				int GUIwidth = (int)rect.width;
				int GUIheight = (int)rect.height;

				GUI.BeginGroup(rect);
				GUI.DrawTexture(new Rect(0, 0, GUIwidth, GUIwidth), GameOverDlgTex);

				MainGUI.normal.textColor = Color.cyan;
				MainGUI.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect(0.50f * GUIwidth, 0.29f * GUIheight, 0.2f * GUIwidth, 0.1f * GUIwidth), coinsStr, MainGUI);
				GUI.Label(new Rect(0.59f * GUIwidth, 0.38f * GUIheight, 0.2f * GUIwidth, 0.1f * GUIwidth), lastScoreStr, MainGUI);
				GUI.Label(new Rect(0.52f * GUIwidth, 0.48f * GUIheight, 0.2f * GUIwidth, 0.1f * GUIwidth), localHsStr, MainGUI);
				GUI.Label(new Rect(0.48f * GUIwidth, 0.64f * GUIheight, 0.2f * GUIwidth, 0.1f * GUIwidth), worldHsStr, MainGUI);

				if (isDeathAds == true)
				{
					AdsManager.SharedObject().ShowBanner();
					AdsManager.SharedObject().ShowAdmobInterstitial();
					isDeathAds = false;
				}

				if (GUI.Button(new Rect(0.10f * GUIwidth, 0.75f * GUIheight, 0.35f * GUIwidth, 0.14f * GUIwidth), string.Empty, MenuBtnStyle))
				{
					mainCamera.audio.PlayOneShot(ClickAudio);
					Time.timeScale = 1; ShowDialog = false; MainDialog = false; isLoading = true;
					// Coins are saved before ResetGameData runs, so SaveCoins reads this run's
					// GameControl.coins.
					SaveCoins(); GameControl.ResetGameData();
					// Level 1 and level 2 are build indices: the menu buttons load 1, and retry
					// and restart load 2.
					Application.LoadLevel(1);
				}

				if (GUI.Button(new Rect(0.57f * GUIwidth, 0.75f * GUIheight, 0.35f * GUIwidth, 0.14f * GUIwidth), string.Empty, RetryBtnStyle))
				{
					mainCamera.audio.PlayOneShot(ClickAudio);
					Time.timeScale = 1; ShowDialog = false; MainDialog = false; NameDialog = false; isLoading = true;
					SaveCoins(); GameControl.ResetGameData();
					AdsManager.SharedObject().HideBanner();
					Application.LoadLevel(2);
				}

				GUI.EndGroup();
			}
		}
		// While paused, the panel and its buttons are drawn. On any pass without the pause dialog,
		// game over included, the AdMob and Heyzap interstitials are asked to hide.
		if (PauseDialog)
		{
			// The pause panel is 0.55 w by 0.47 w with x offset by 0.225 w, so a 1000 pixel wide
			// screen gives x = 500 - 225 = 275.
			Rect rect = new Rect((0.5f * w) - (((0.45f * w) * 0.5f)), (0.5f * h) - (((0.4f * w) * 0.5f)), 0.55f * w, 0.47f * w);
			GUI.BeginGroup(rect);
			int GUIwidth = (int)rect.width;
			int GUIheight = (int)rect.height;
			GUI.DrawTexture(new Rect(0, 0, GUIwidth, GUIheight), PauseDlgTex);

			AdsManager.SharedObject().ShowBanner();

			if (ischartboostads == true)
			{
				Time.timeScale = 0;
				ischartboostads = false;
			}
			if (GUI.Button(new Rect(0.33f * GUIwidth, 0.3f * GUIheight, 0.35f * GUIwidth, 0.15f * GUIwidth), string.Empty, ResumeBtnStyle))
			{
				AdsManager.SharedObject().HideBanner();
				mainCamera.audio.PlayOneShot(ClickAudio);
				Time.timeScale = 1; PauseDialog = false; ShowHUD = true;
				ischartboostads = true;
			}
			if (GUI.Button(new Rect(0.33f * GUIwidth, 0.5f * GUIheight, 0.35f * GUIwidth, 0.15f * GUIwidth), string.Empty, MenuBtnStyle))
			{
				AdsManager.SharedObject().ShowBanner();
				mainCamera.audio.PlayOneShot(ClickAudio);
				Time.timeScale = 1; PauseDialog = false; isLoading = true; GameControl.ResetGameData();
				ischartboostads = true;
				Application.LoadLevel(1);
			}
			if (GUI.Button(new Rect(0.33f * GUIwidth, 0.7f * GUIheight, 0.35f * GUIwidth, 0.15f * GUIwidth), string.Empty, RestartBtnStyle))
			{
				AdsManager.SharedObject().HideBanner();
				mainCamera.audio.PlayOneShot(ClickAudio);
				PauseDialog = false; isLoading = true; Time.timeScale = 1; GameControl.ResetGameData();
				Application.LoadLevel(2);
				ischartboostads = true;
			}

			GUI.EndGroup();
		}
		else { AdsManager.SharedObject().HideAdmobInterstitial(); AdsManager.SharedObject().HideHeyzapInterstitial(); }
		if (ShowHUD) SetHUD();

		// Drawn last, so the loading cover sits above everything until the new level replaces the
		// scene.
		if (isLoading) ShowLoading();
	}

	public virtual void SaveCoins()
	{
		// Adds this run's coins to the stored total; a missing key reads as 0, so the first save
		// stores the run's coins alone.
		int TotalCoins = GameControl.coins + PlayerPrefs.GetInt(GameControl.COINS_KEY);
		PlayerPrefs.SetInt(GameControl.COINS_KEY, TotalCoins);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Draws the HUD and handles its buttons; it also spends boost charge, so the drain only
	/// happens while the HUD is visible.
	/// </summary>
	public virtual void SetHUD()
	{
		MainGUI.fontSize = 25;
		Rect rect = new Rect(0.01f * w, .01f * h, 0.15f * w, .15f * w);
		GUI.BeginGroup(rect);
		float GUIwidth = rect.width;
		GUI.DrawTexture(new Rect(0, 0, GUIwidth, GUIwidth), NearMissBgTex);
		MainGUI.normal.textColor = Color.cyan;
		MainGUI.fontSize = 40;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0.39f * GUIwidth, 0.45f * GUIwidth, 0.2f * GUIwidth, 0.12f * GUIwidth), RuntimeServices.op_Addition(string.Empty, GameControl.score), MainGUI);
		GUI.EndGroup();

		// Pause button in the top-right corner, doing the same steps as Escape plus an immediate
		// audio pause.
		if (GUI.Button(new Rect(w - 0.12f * w, 0.01f * h, 0.1f * w, 0.1f * w), string.Empty, PauseBtnStyle))
		{
			mainCamera.audio.PlayOneShot(ClickAudio);
			AudioListener.pause = true;
			PauseDialog = true;
            ShowHUD = false;
            AdsManager.SharedObject().ShowBanner();
            Heyzap.HZInterstitialAd.Show();
			Time.timeScale = 0;
		}
		
		if (GUI.Button(new Rect(0.16f * w, 0.01f * h, 0.1f * w, 0.1f * w), string.Empty, CameraBtnStyle))
		{
			mainCamera.audio.PlayOneShot(ClickAudio);

			// A camera height of exactly 5 marks the default chase view; pressing then switches to
			// a close view with per-bike height and distance, while any other state, or a crash,
			// restores the default.
			if (cameraScript.height == 5 && GameControl.GetInstance().isCrashed == false)
			{
				if (GameControl.PlayerBike == "HayabusaBike" || GameControl.PlayerBike == "HayabusaBikeBlue") { cameraScript.height = 3.5f; cameraScript.distance = -.5f; }
				else if (GameControl.PlayerBike == "HarleyVRodDef" || GameControl.PlayerBike == "HarleyVRodRed") { cameraScript.height = 3.2f; cameraScript.distance = -.1f; }
				cameraScript.TransformPosZ = 50;
			}
			else
			{
				cameraScript.height = 5; cameraScript.distance = 10; cameraScript.TransformPosZ = 0;
			}
		}

		GUI.BeginGroup(BoostHudRect);
		MainGUI.normal.textColor = Color.black;
		MainGUI.fontSize = 40;
		GUI.Label(BoostLabelRect, BoostCountText, MainGUI);

		if (GameControl.isBoosted)
		{
			GUI.DrawTexture(BoostBtnRect, BoostBtnSelectedTex);  //Draw Selected Boost Button
			// Boost calls SetSpeedLimits only while at least one bar remains.
			if (BoostBarsCount > 0) GameControl.SetSpeedLimits(0.5f);
			timeCount++;
			// Drain example: with 2 lit dots and a total of 8, one step leaves 1 and 7, shown as
			// "2x". With no lit dots and a total of 7, one bar is taken and the ring refills to 6,
			// shown as "1x".
			if (timeCount >= 50)
			{
				timeCount = 0;

				if (BoostBars > 0) { BoostBarsCount--; BoostBars--; }
				else if (BoostBars == 0 && BoostBarsCount > 6) { BoostBarsCount--; BoostBars = 6; }

				if (BoostBarsCount > 6)
				{
					int num = (BoostBarsCount / 6) + 1;
					BoostCountText = RuntimeServices.op_Addition(num, "x");
				}
				else if (BoostBarsCount > 0 && BoostBarsCount <= 6) BoostCountText = "1x";
				else BoostCountText = "0x";
			}
		}
		else GUI.DrawTexture(BoostBtnRect, BoostBtnTex); //Draw Normal Boost Button

		// Lights the first BoostBars dots in order with their own textures and draws the rest
		// plain; a value outside 0 to 6 draws no dots.
		switch (BoostBars)
		{
			case 0: GUI.DrawTexture(BoostDot1Rect, BoostDotTex); GUI.DrawTexture(BoostDot2Rect, BoostDotTex); GUI.DrawTexture(BoostDot3Rect, BoostDotTex);  //Draw Normal Boost Dot
					GUI.DrawTexture(BoostDot4Rect, BoostDotTex); GUI.DrawTexture(BoostDot5Rect, BoostDotTex); GUI.DrawTexture(BoostDot6Rect, BoostDotTex);
					break;
			case 1: GUI.DrawTexture(BoostDot1Rect, BoostDot1Tex); GUI.DrawTexture(BoostDot2Rect, BoostDotTex); GUI.DrawTexture(BoostDot3Rect, BoostDotTex);
					GUI.DrawTexture(BoostDot4Rect, BoostDotTex); GUI.DrawTexture(BoostDot5Rect, BoostDotTex); GUI.DrawTexture(BoostDot6Rect, BoostDotTex);
					break;
			case 2: GUI.DrawTexture(BoostDot1Rect, BoostDot1Tex); GUI.DrawTexture(BoostDot2Rect, BoostDot2Tex); GUI.DrawTexture(BoostDot3Rect, BoostDotTex);
					GUI.DrawTexture(BoostDot4Rect, BoostDotTex); GUI.DrawTexture(BoostDot5Rect, BoostDotTex); GUI.DrawTexture(BoostDot6Rect, BoostDotTex);
					break;
			case 3: GUI.DrawTexture(BoostDot1Rect, BoostDot1Tex); GUI.DrawTexture(BoostDot2Rect, BoostDot2Tex); GUI.DrawTexture(BoostDot3Rect, BoostDot3Tex);
					GUI.DrawTexture(BoostDot4Rect, BoostDotTex); GUI.DrawTexture(BoostDot5Rect, BoostDotTex); GUI.DrawTexture(BoostDot6Rect, BoostDotTex);
					break;
			case 4: GUI.DrawTexture(BoostDot1Rect, BoostDot1Tex); GUI.DrawTexture(BoostDot2Rect, BoostDot2Tex); GUI.DrawTexture(BoostDot3Rect, BoostDot3Tex);
					GUI.DrawTexture(BoostDot4Rect, BoostDot4Tex); GUI.DrawTexture(BoostDot5Rect, BoostDotTex); GUI.DrawTexture(BoostDot6Rect, BoostDotTex);
					break;
			case 5: GUI.DrawTexture(BoostDot1Rect, BoostDot1Tex); GUI.DrawTexture(BoostDot2Rect, BoostDot2Tex); GUI.DrawTexture(BoostDot3Rect, BoostDot3Tex);
					GUI.DrawTexture(BoostDot4Rect, BoostDot4Tex); GUI.DrawTexture(BoostDot5Rect, BoostDot5Tex); GUI.DrawTexture(BoostDot6Rect, BoostDotTex);
					break;
			case 6: GUI.DrawTexture(BoostDot1Rect, BoostDot1Tex); GUI.DrawTexture(BoostDot2Rect, BoostDot2Tex); GUI.DrawTexture(BoostDot3Rect, BoostDot3Tex);
					GUI.DrawTexture(BoostDot4Rect, BoostDot4Tex); GUI.DrawTexture(BoostDot5Rect, BoostDot5Tex); GUI.DrawTexture(BoostDot6Rect, BoostDot6Tex);
					break;
		}

		GUI.EndGroup();

		// The speedometer is a fixed 200 pixel square near the lower left and is not scaled with
		// the screen.
		GUI.BeginGroup(new Rect(0.03f * w, 0.65f * h, 200, 200));
		Rect meterRect = new Rect(0, 0, 200, 200);
		GUI.DrawTexture(meterRect, SpeedMeterBackground);
		Rect needleRect = new Rect(94, 25, 12, 80);
		Vector2 pivot = new Vector2(99.5f, 99.5f);
		Matrix4x4 backup = GUI.matrix;
		// The needle angle is speed times 0.78 minus 140 degrees about the dial centre: 0 gives
		// -140, 100 gives -62, and about 180 points straight up.
		GUIUtility.RotateAroundPivot(((currentSpeed * 0.78f) - 140), pivot);
		GUI.DrawTexture(needleRect, SpeedMeterNeedle);
		// GUI.matrix is restored so the rotation doesn't apply to anything drawn afterwards.
		GUI.matrix = backup;
		GUI.EndGroup();
	}

	public virtual void ShowLoading()
	{
		GUI.DrawTexture(new Rect(0, 0, w, h), LoadingTex);
		MainGUI.fontSize = 76;
		MainGUI.normal.textColor = Color.white;
		GUI.Label(new Rect((0.5f * w) - (((0.3f * w) * 0.5f)), (0.5f * h) - (((0.1f * w) * 0.5f)), 0.3f * w, 0.1f * w), "Loading...", MainGUI);
	}

	/// <summary>
	/// Posts a create-player form and waits for the reply. A network error is only logged, and an
	/// error element saying the name is taken reopens the dialog with a new prompt. Any other error
	/// element is ignored. With no error element, the name and an exists flag are saved to
	/// PlayerPrefs and MainDialog is set.
	/// </summary>
	public virtual IEnumerator CreatePlayer(string PName)  //Create a player on scoreoid (this will create player account)
	{
		string url = "https://api.scoreoid.com/v1/createPlayer";

		WWWForm form = new WWWForm();
		form.AddField("api_key", Scoreoid_API_Key);
		form.AddField("game_id", Scoreoid_GameID);
		form.AddField("response", "xml");
		form.AddField("username", PName);
		form.AddField("score", GameControl.score);
		form.AddField("unique_id", "2");

		WWW www = new WWW(url , form);

		yield return www;
		if (www.error == null)  //If there is no error
		{
			// create Xml Document with response
			XmlDocument xml = new XmlDocument();
			// Without a resolver, the parser does not fetch external resources that the response
			// refers to.
			xml.XmlResolver = null;
			// LoadXml throws on a reply that isn't well-formed XML, which ends the coroutine.
			xml.LoadXml(www.text);

			//Get Respons values
			XmlNodeList NodesLst = xml.GetElementsByTagName("error");

			if (NodesLst.Count > 0)
			{
				string Error = NodesLst[0].InnerText;  //Get Error

				if (Error.Equals("A player with that username already exists"))
				{
					ShowDialog = true;
					lblString = RuntimeServices.op_Addition(PName, " already exists enter another name.");
				}
			}
			else//No Error is returned
			{
				UnityEngine.Debug.Log(RuntimeServices.op_Addition("Request Completed!: ", www.text));
				PlayerPrefs.SetString(GameControl.PLAYER_NAME_KEY, PName);
				PlayerPrefs.SetInt(GameControl.PLAYER_EXISTS_KEY, 1);
				PlayerPrefs.Save();

				MainDialog = true;
			}
		}
		else UnityEngine.Debug.Log(RuntimeServices.op_Addition("WWW Error: ", www.error));  //If there was an error
	}

	/// <summary>
	/// Posts the given name with the current GameControl.score; the result is only logged, and
	/// nothing is retried or stored.
	/// </summary>
	public virtual IEnumerator SendScore(string PName)  //Send user Score to scoreoid
	{
		Debug.Log("Sending Score");

		string url = "https://api.scoreoid.com/v1/createScore";

		WWWForm form = new WWWForm();
		form.AddField("api_key", Scoreoid_API_Key);
		form.AddField("game_id", Scoreoid_GameID);
		form.AddField("response", "xml");
		form.AddField("username", PName);
		form.AddField("score", GameControl.score);

		WWW www = new WWW(url , form);

		yield return www;

		if (www.error == null)  //If there is no error
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("request completed!: ", www.text));  //Data Sent Successfully
		else  //Get Error
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("WWW Error: ", www.error));
	}

	/// <summary>
	/// Requests the fixed username DefaultPlayer and only logs the reply.
	/// </summary>
	public virtual IEnumerator GetPlayer()  //Retrieve Default Player from scoreoid
	{
		string url = "https://api.scoreoid.com/v1/getPlayer";

		WWWForm form = new WWWForm();
		form.AddField("api_key", Scoreoid_API_Key);
		form.AddField("game_id", Scoreoid_GameID);
		form.AddField("response", "xml");
		form.AddField("username", "DefaultPlayer");

		WWW www = new WWW(url, form);

		yield return www;

		if (www.error == null)  //If there is no error
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("request completed!: ", www.text));  //Data Sent Successfully
		else  //Get Error
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("WWW Error: ", www.error));
	}

	/// <summary>
	/// Asks for one score sorted by score descending, so the reply holds only the top entry. The
	/// first player element's username and the first score element's score attribute are cached in
	/// PlayerPrefs for the game-over dialog. A reply with no player element leaves the cache as it
	/// was, and a non-numeric score makes int.Parse throw.
	/// </summary>
	public virtual IEnumerator GetBestScore() //Check the high score
	{ 
		string url = "https://api.scoreoid.com/v1/getTopScores";

		WWWForm form = new WWWForm();
		form.AddField("api_key", Scoreoid_API_Key);
		form.AddField("game_id", Scoreoid_GameID);
		form.AddField("response", "xml");
		form.AddField("order_by", "score");
		form.AddField("order_type", "desc");
		form.AddField("limit", "1");

		WWW www = new WWW(url, form);

		yield return www;

		if (www.error == null)  //If there is no error
		{
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("request completed!: ", www.text));

			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			xml.LoadXml(www.text);

			if (xml.GetElementsByTagName("player").Count == 0) yield break;
			string playerName = xml.GetElementsByTagName("player")[0].Attributes.GetNamedItem("username").Value;
			int playerScore = int.Parse(xml.GetElementsByTagName("score")[0].Attributes.GetNamedItem("score").Value);
				
			PlayerPrefs.SetString(GameControl.GAME_BESTSCORED_PLAYER_KEY, playerName);
			PlayerPrefs.SetInt(GameControl.GAME_BESTSCORE_KEY, playerScore);
			PlayerPrefs.Save();
		}
		else  //Get Error
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("WWW Error: ", www.error));
	}

	public virtual bool CheckInternet() //Check for a network address
	{
		return Network.player.ipAddress != "0.0.0.0";
	}

	public virtual void Main()
	{ }
}
