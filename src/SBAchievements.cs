/// <summary>
/// The flair a player has earned, one bit for each SBAchievementType; SBGamePage.checkAchievements
/// decides when each is given.
/// </summary>
public class SBAchievements {
	/// <summary>
	/// Bit n is set once the achievement whose enum value is n is earned, so Overtime (value 2) is
	/// bit 1 &lt;&lt; 2 = 4. Zero means none are earned, and SBPlayerInfo saves and loads the field
	/// as one int.
	/// </summary>
	public int earned = 0;

	public bool isSet(SBAchievementType type) {
		// For earned = 5 (binary 101), Lunar_Lander and Overtime are set and Speed_Stacker is not.
		return (earned & (1 << (int)type)) != 0;
	}

	public void give(SBAchievementType type) {
		// OR-ing leaves the other bits alone, so giving an achievement again changes nothing.
		earned |= 1 << (int)type;
	}

	public static string achievementName(SBAchievementType type) {
		return type.ToString().Replace("_", " ");
	}

	public static string achievementDesc(SBAchievementType type) {
		switch(type) {
		case SBAchievementType.Lunar_Lander: return "Stack a burger up into the second sky.";
		case SBAchievementType.Speed_Stacker: return "Serve an order in under 10 seconds.";
		case SBAchievementType.Overtime: return "Work for 3 hours in all.";
		case SBAchievementType.Moneybags: return "Earn more than $25,000 in wages.";
		case SBAchievementType.Employee_of_the_Month: return "Serve a burger worth more than $250,\ntip included.";
		case SBAchievementType.Gold_Burger: return "After order #5, serve a burger whose tip\nequals its number of ingredients.";
		case SBAchievementType.Year_of_the_Burger: return "Serve 365 burgers.";
		case SBAchievementType.Burger_Zen: return "Reach order #15 without a failed order.";
		case SBAchievementType.Customer_Satisfaction: return "Earn a 100% tip on one burger.";
		// Top_Dog falls here, and rank 6 is the last of SBPlayer's six rank names.
		default: return "Rise to the top rank, " + SBPlayer.rankName(6) + ".";
		}
	}
}
