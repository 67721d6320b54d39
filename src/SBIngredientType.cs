/// <summary>
/// The types of ingredients used in the game
/// </summary>
public enum SBIngredientType
{
    /// <summary>
    /// BottomBun comes first and TopBun last, matching the stacking order; the six fillings between
    /// them follow the recipe letter order.
    /// </summary>
    BottomBun,
    Tomato,
    Cheese,
    Pickle,
    Patty,
    Lettuce,
    Onion,
    TopBun
}
