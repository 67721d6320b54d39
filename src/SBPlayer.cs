/// <summary>
/// One player's career and settings. The rank follows the wages (score).
/// </summary>
public class SBPlayer {
	// The wages at which each rank starts, from rank 1 up to the top rank, 6
	private static float[] _rankWages = { 0, 50, 250, 1000, 5000, 20000 };
	private static string[] _rankNames = { "Dishwasher", "Fry Cook", "Line Cook", "Grill Cook", "Shift Manager", "Top Dog" };

	public string name;
	public float score = 0;
	public long playTime = 0;
	public int burgersServed = 0;
	// The sum of the tips; the stats page divides it by burgersServed
	public float avgTip = 0;
	public float bestBurger = 0;
	public int bestOrder = 0;
	public int orderNumber = 1;
	public int soundEnabled = 1;
	public int musicEnabled = 1;
	public int touchEnabled = 0;
	public float sensitivity = 0;
	public SBAchievements achievements = new SBAchievements();

	public SBPlayer(string playerName) {
		name = playerName;
	}

	public int rank {
		get {
			int r = 1;
			while(r < _rankWages.Length && score >= _rankWages[r]) {
				r++;
			}
			return r;
		}
	}

	// How far the wages have come from this rank's start to the next rank's, 0 to 1; 1 at the top
	public float rankProgress {
		get {
			int r = rank;
			if(r == _rankWages.Length) {
				return 1;
			}
			return (score - _rankWages[r - 1]) / (_rankWages[r] - _rankWages[r - 1]);
		}
	}

	public static string rankName(int rank) {
		return _rankNames[rank - 1];
	}
}
