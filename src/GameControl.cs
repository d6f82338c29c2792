/// <summary>
/// Holds the race's shared state in statics (bike name, score, coins, boost flag, speed limit) plus
/// an isCrashed flag on the one instance GetInstance returns. SetSpeedLimits adds to the limit, and
/// ResetGameData returns everything but PlayerBike to its start, with the limit back at
/// START_SPEED_LIMIT.
/// </summary>
public class GameControl
{
	public const string PLAYER_NAME_KEY = "PlayerName", PLAYER_EXISTS_KEY = "PlayerExists", BEST_SCORE_KEY = "BestScore";
	public const string COINS_KEY = "Coins", GAME_BESTSCORE_KEY = "GameBestScore", GAME_BESTSCORED_PLAYER_KEY = "GameBestScoredPlayer";
	public const float START_SPEED_LIMIT = 100;

	public static string PlayerBike = "HayabusaBike";
	public static bool isBoosted;
	public static int score, coins;
	public static float speedLimit = START_SPEED_LIMIT;

	static GameControl instance = new GameControl();
	public bool isCrashed;

	public static GameControl GetInstance()
	{
		return instance;
	}

	public static void SetSpeedLimits(float raise)
	{
		speedLimit += raise;
	}

	public static void ResetGameData()
	{
		score = 0; coins = 0; isBoosted = false; speedLimit = START_SPEED_LIMIT;
		instance.isCrashed = false;
	}

	public virtual void AddScore()
	{
		score++;
	}

	public virtual void AddCoins(int amount)
	{
		coins += amount;
	}
}
