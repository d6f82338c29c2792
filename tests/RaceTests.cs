using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RaceTests
{
	/// <summary>
	/// One temp file serves every test, and PlayerPrefs also caches its contents statically, so
	/// values saved by one test are seen by later ones.
	/// </summary>
	static string prefsFile = Path.GetTempFileName();

	public RaceTests()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Scoreoid.Start(port);
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
		Engine.levelLoader = Race.LoadLevel;
		GameControl.PlayerBike = "HayabusaBike";
		Application.loadedLevel = 0;
		Restart();
	}

	static void Restart()
	{
		Engine.Clear();
		GameControl.ResetGameData();
		Time.timeScale = 1;
		Input.touches = new Touch[0];
		Race.Build();
		Play("frames 1");
	}

	static void Play(params string[] events)
	{
		foreach (string line in events) Race.Play(line);
	}

	static bool Drawn(string start)
	{
		return Engine.draws.Any(d => d.StartsWith(start));
	}

	/// <summary>
	/// The speed event after crash moves the ragdoll. Game over is not up 99 frames (1.98 s) after
	/// the crash; it is up 10 frames later with a still ragdoll, or 410 later (10.18 s in all) with
	/// a moving one. The 640-wide panel at x 320 is centred on 1280.
	/// </summary>
	static void CrashToGameOver(string speed)
	{
		Play("crash", "speed " + speed, "frames 99");
		Assert.False(Drawn("texture GameOverBg"));
		Play(speed == "0" ? "frames 10" : "frames 410");
		Assert.True(Drawn("texture GameOverBg 320,104 640x640"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void HudShowsScoreBoostAndSpeed()
	{
		// Speed 40 turns the needle from -140 to -108.8; 12.8,7.2 is 1% of the 1280x720 stub
		// screen.
		Assert.Contains("texture Needle 132.4,493 12x80 angle -140", Engine.draws);
		Play("speed 40", "frames 1");
		Assert.Contains("texture NearMiss 12.8,7.2 192x192", Engine.draws);
		Assert.Contains("label \"0\" 87.7,93.6 38.4x23", Engine.draws);
		Assert.Contains("button Pause 1126.4,7.2 128x128", Engine.draws);
		Assert.Contains("button Camera 204.8,7.2 128x128", Engine.draws);
		Assert.Contains("label \"0x\" 1075.2,611.2 160x64", Engine.draws);
		Assert.Contains("texture Boost 1075.2,483.2 160x220.8", Engine.draws);
		Assert.Equal(6, Engine.draws.Count(d => d.StartsWith("texture BoostDot ")));
		Assert.Contains("texture SpeedMeter 38.4,468 200x200", Engine.draws);
		Assert.Contains("texture Needle 132.4,493 12x80 angle -108.8", Engine.draws);
	}

	[Fact]
	public void PickupScoresAndLightsBoostDots()
	{
		Play("pickup BodyCollider", "frames 1");
		Assert.Equal(1, GameControl.score);
		Assert.Equal(5, GameControl.coins);
		Assert.Equal(GameControl.START_SPEED_LIMIT + 5, GameControl.speedLimit);
		Assert.False(Race.pickup.active);
		Assert.True(Drawn("texture BoostDot1 ") && Drawn("label \"1x\""));
		Assert.Contains("label \"+5$\" 640,360 256x128", Engine.draws);
		Play("frames 25");
		// Splitting on spaces and commas makes field 3 the label's y, which must have risen from
		// the centre 360 after 25 frames; 53 frames after the pickup, the label is gone.
		float y = float.Parse(Engine.draws.First(d => d.StartsWith("label \"+5$\"")).Split(' ', ',')[3]);
		Assert.InRange(y, 216, 359);
		Play("frames 27");
		Assert.False(Drawn("label \"+5$\""));
		// Six more pickups, each 101 frames (2.02 s) after the last once the boost is back, make
		// seven, which must turn the six lit dots into 2x.
		for (int i = 2; i <= 7; i++)
		{
			Play("frames 101");
			Assert.True(Race.pickup.active);
			Play("pickup BodyCollider", "frames 1");
		}
		Assert.True(Drawn("label \"2x\"") && Drawn("texture BoostDot ") && !Drawn("texture BoostDot1"));
	}

	[Fact]
	public void PickupIgnoresOtherColliders()
	{
		Play("pickup Rock", "frames 1");
		Assert.Equal(0, GameControl.score + GameControl.coins);
		Assert.True(Race.pickup.active);
	}

	[Fact]
	public void BoostDrainsBarsWhileTouched()
	{
		// 1100,550 lies in the Boost panel's rect, 1075.2 to 1235.2 by 483.2 to 704; 940 in the
		// next test is left of it. After 60 boosted frames, the limit must be 105 + 25 = 130.
		Play("pickup BodyCollider", "touch 1100 550", "frames 1");
		Assert.True(GameControl.isBoosted);
		Assert.True(Drawn("texture BoostSelected"));
		Play("frames 59");
		Assert.Equal(GameControl.START_SPEED_LIMIT + 5 + 50 * 0.5f, GameControl.speedLimit);
		Assert.True(Drawn("label \"0x\"") && !Drawn("texture BoostDot1"));
		Play("release", "frames 1");
		Assert.False(GameControl.isBoosted);
		Assert.True(Drawn("texture Boost "));
	}

	[Fact]
	public void BoostStartsOnlyInsideThePanel()
	{
		Play("touch 940 550", "frames 1");
		Assert.False(GameControl.isBoosted);
	}

	[Fact]
	public void BonusDollarsOnceAtScoreTwenty()
	{
		// One pickup lifts the score from 19 to 20: 5 coins plus a 10 bonus make 15, and 60 frames
		// later it must still be 15.
		GameControl.score = 19;
		Play("pickup BodyCollider", "frames 55");
		Assert.Equal(15, GameControl.coins);
		Assert.True(Drawn("label \"Bonus 10$\""));
		Play("frames 60");
		Assert.Equal(15, GameControl.coins);
	}

	[Fact]
	public void PauseAndResume()
	{
		Play("key Escape", "frames 2");
		Assert.True(Drawn("texture PauseDlgBg 352,104"));
		Assert.True(AudioListener.pause && AdsManager.SharedObject().banner && Heyzap.HZInterstitialAd.shown);
		Assert.Equal(0, Time.timeScale);
		// 700,330 resumes from the pause dialog; 1190,70 then hits the Pause button drawn at
		// 1126.4 to 1254.4 by 7.2 to 135.2, and the next Escape resumes.
		Play("click 700 330", "frames 2");
		Assert.Equal(1, Time.timeScale);
		Assert.False(AdsManager.SharedObject().banner || Drawn("texture PauseDlgBg"));
		Play("click 1190 70", "frames 1", "key Escape", "frames 1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Drawn("texture NearMiss"));
	}

	[Fact]
	public void PauseMenuRestartsOrLeaves()
	{
		GameGUI old = Race.gui;
		GameControl.score = 3;
		// 700,570 restarts into level 2 with a new GameGUI; later, 700,450 leaves for level 1,
		// where Race.inMenu ends the race.
		Play("click 1190 70", "frames 1", "click 700 570", "frames 1");
		Assert.True(Drawn("label \"Loading...\""));
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotSame(old, Race.gui);
		Assert.Equal(0, GameControl.score);
		Play("frames 1", "key Escape", "frames 1", "click 700 450", "frames 1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Race.inMenu);
	}

	[Fact]
	public void CameraSwitchesViewAndFollowsBike()
	{
		Play("speed 40", "click 260 70", "frames 2");
		Transform camera = Race.gui.mainCamera.transform, bike = Race.bike.transform;
		Assert.Equal(new[] { 3.5f, -0.5f, 50 }, new[] { Race.gui.cameraScript.height, Race.gui.cameraScript.distance, Race.gui.cameraScript.TransformPosZ });
		// By CameraSmoothFollow, height 3.5 and distance -0.5 put the camera at bike + (0, 3.5,
		// 0.5), and looking at bike + (0, 0, 50) gives the direction (0, -3.5, 49.5).
		Assert.Equal((bike.position + new Vector3(0, 3.5f, 0.5f)).ToString(), camera.position.ToString());
		Assert.Equal(new Vector3(0, -3.5f, 49.5f).normalized.ToString(), camera.forward.ToString());
		Play("click 260 70", "frames 1", "crash", "click 260 70", "frames 1");
		Assert.Equal(new[] { 5f, 10, 0 }, new[] { Race.gui.cameraScript.height, Race.gui.cameraScript.distance, Race.gui.cameraScript.TransformPosZ });
	}

	[Fact]
	public void CrashEndsInGameOverAndRetry()
	{
		int total = PlayerPrefs.GetInt(GameControl.COINS_KEY);
		// Prefs carry over from earlier tests, so the test reads the stored coin total and beats
		// the stored best by one.
		GameControl.score = PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY) + 1;
		GameControl.coins = 8;
		string score = "\"" + GameControl.score + "\"";
		CrashToGameOver("0");
		Assert.Contains("label \"8\" 640,289.6 128x64", Engine.draws);
		Assert.Contains("label " + score + " 697.6,347.2 128x64", Engine.draws);
		Assert.Contains("label " + score + " 652.8,411.2 128x64", Engine.draws);
		Assert.True(AdsManager.SharedObject().banner);
		Play("key Escape", "frames 1");
		Assert.False(Drawn("texture PauseDlgBg"));
		Play("click 800 620", "frames 1");
		Assert.Equal(total + 8, PlayerPrefs.GetInt(GameControl.COINS_KEY));
		Assert.Contains(GameControl.BEST_SCORE_KEY + "=" + score.Trim('"'), File.ReadAllLines(prefsFile));
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameControl.GetInstance().isCrashed);
	}

	[Fact]
	public void MovingRagdollEndsTheGameAfterTenSeconds()
	{
		GameControl.PlayerBike = "HarleyVRodRed";
		Restart();
		CrashToGameOver("20");
	}

	[Fact]
	public void WorldBestReachesGameOver()
	{
		GameControl.score = 77;
		// Each test's server starts empty, so 77 by Ace is its only score and thus the best.
		Play("sendscore Ace", "frames 1");
		Restart();
		Assert.Equal(77, PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY));
		Assert.Contains(GameControl.GAME_BESTSCORED_PLAYER_KEY + "=Ace", File.ReadAllLines(prefsFile));
		CrashToGameOver("0");
		Assert.Contains("label \"77\" 627.2,513.6 128x64", Engine.draws);
	}

	[Fact]
	public void CreatePlayerSavesNewNameAndRefusesTakenOne()
	{
		Play("createplayer Neo", "frames 1");
		Assert.Contains(GameControl.PLAYER_NAME_KEY + "=Neo", File.ReadAllLines(prefsFile));
		Assert.Contains(GameControl.PLAYER_EXISTS_KEY + "=1", File.ReadAllLines(prefsFile));
		Play("createplayer Neo", "frames 1");
		// The server refuses the second create, and the private lblString field is read by
		// reflection to check the message.
		Assert.Equal("Neo already exists enter another name.", typeof(GameGUI).GetField("lblString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Race.gui));
	}

	[Fact]
	public void SentScoreComesBackAsBest()
	{
		GameControl.score = 4;
		Play("sendscore Low");
		GameControl.score = 40;
		Play("sendscore Ace", "frames 1");
		Race.gui.StartCoroutine(Race.gui.GetBestScore());
		Play("frames 1");
		Assert.Equal(40, PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY));
	}

	[Fact]
	public void GetPlayerLogsTheAnswer()
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured to read what getplayer logs; the first reply is an error
		// because this test's fresh server has no players yet.
		Console.SetOut(log);
		Play("getplayer", "frames 1", "createplayer DefaultPlayer", "frames 1", "getplayer", "frames 1");
		Console.SetOut(console);
		Assert.Contains("request completed!: <?xml version=\"1.0\" encoding=\"UTF-8\"?><error>", log.ToString());
		Assert.Contains("request completed!: <?xml version=\"1.0\" encoding=\"UTF-8\"?><players><player username=\"DefaultPlayer\">", log.ToString());
	}

	[Fact]
	public void CheckInternetSeesThisMachine()
	{
		Assert.True(Race.gui.CheckInternet());
	}
}
