/// <summary>
/// The pieces of flair a player can earn
/// </summary>
public enum SBAchievementType
{
    Lunar_Lander,
    Speed_Stacker,
    Overtime,
    Moneybags,
    Employee_of_the_Month,
    Gold_Burger,
    Year_of_the_Burger,
    Burger_Zen,
    Customer_Satisfaction,
    Top_Dog
}
