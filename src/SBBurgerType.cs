/*
 * Lists each burger kind as an enum member, counting up from 0 in declaration order. Each member
 * carries a System.ComponentModel Description string, and code can read it through reflection or
 * TypeDescriptor. Apart from one empty string, each description holds six hyphen-joined fields in
 * the fixed order T, C, P, B, L, O, each a letter followed by one digit.
 */
using System.ComponentModel;

/// <summary>
/// The type of burger
/// </summary>
public enum SBBurgerType
{
    /// <summary>
    /// Sky_Burger is declared first, so it has value 0 and is what default(SBBurgerType) gives. Its
    /// description is empty rather than six fields, so splitting it on hyphens yields one empty
    /// piece.
    /// </summary>
    [Description("")]
    Sky_Burger,
    [Description("T1-C1-P1-B1-L1-O1")]
    The_Works,
    [Description("T0-C3-P0-B2-L1-O0")]
    Big_Cheese,
    [Description("T2-C0-P1-B0-L2-O1")]
    Veg_n_Out,
    [Description("T2-C0-P0-B0-L3-O1")]
    SaladBurger,
    [Description("T1-C0-P0-B4-L1-O0")]
    Meat_Ship,
    [Description("T1-C1-P3-B1-L0-O0")]
    Brineburger,
    [Description("T0-C0-P4-B1-L0-O1")]
    Lets_Make_a_Dill,
    [Description("T0-C0-P0-B2-L1-O3")]
    Crybaby,
    [Description("T0-C0-P0-B2-L0-O4")]
    Purple_Rain,
    [Description("T0-C0-P0-B2-L3-O0")]
    Titanic,
    [Description("T4-C0-P0-B2-L0-O0")]
    Heirloom,
    [Description("T0-C0-P3-B0-L3-O0")]
    Green_Machine,
    [Description("T3-C3-P0-B1-L0-O0")]
    Red_Baron,
    [Description("T2-C2-P0-B1-L2-O0")]
    Wailer,
    [Description("T0-C0-P0-B1-L3-O3")]
    Cruncher,
    [Description("T2-C0-P0-B2-L0-O2")]
    Salsaburger,
    [Description("T0-C3-P0-B2-L0-O1")]
    Le_Fromage,
    [Description("T0-C1-P0-B1-L4-O0")]
    Buttercrunch,
    /// <summary>
    /// Conestopper repeats Salsaburger's string "T2-C0-P0-B2-L0-O2", so looking up a member by its
    /// description finds two matches.
    /// </summary>
    [Description("T2-C0-P0-B2-L0-O2")]
    Conestopper,
    [Description("T1-C1-P1-B2-L1-O0")]
    Stiff_Upper_Lip,
    [Description("T0-C1-P1-B2-L1-O1")]
    Tomaintno,
    [Description("T1-C0-P1-B2-L1-O1")]
    Jacked_Monterey,
    [Description("T1-C1-P0-B2-L1-O1")]
    Pickless,
    [Description("T1-C1-P1-B2-L0-O1")]
    Leafless,
    [Description("T1-C3-P0-B1-L0-O1")]
    Prizeburger,
    [Description("T3-C3-P0-B0-L0-O0")]
    Toe_Cheese,
    [Description("T2-C0-P2-B0-L0-O2")]
    Big_TOP,
    [Description("T1-C1-P0-B3-L0-O1")]
    Mad_Cow,
    [Description("T2-C0-P2-B0-L2-O0")]
    PLT,
    [Description("T1-C0-P1-B3-L1-O1")]
    PLOT,
    [Description("T1-C1-P1-B1-L0-O2")]
    Halitosis,
    [Description("T0-C2-P1-B4-L0-O0")]
    Pickles_Please,
    [Description("T1-C2-P0-B2-L1-O0")]
    Danwich,
    [Description("T0-C3-P0-B3-L0-O0")]
    Bumblebee,
    [Description("T0-C0-P0-B3-L3-O0")]
    St0_Patties,
    [Description("T0-C2-P2-B2-L0-O0")]
    Kyperger,
    [Description("T3-C1-P0-B2-L0-O0")]
    Chumburger,
    [Description("T0-C2-P0-B2-L2-O0")]
    Arcade,
    [Description("T1-C2-P1-B1-L1-O0")]
    Nimbleburger,
    /// <summary>
    /// Extra_Cheese repeats Nimbleburger's string "T1-C2-P1-B1-L1-O0", another description shared
    /// by two members.
    /// </summary>
    [Description("T1-C2-P1-B1-L1-O0")]
    Extra_Cheese,
    [Description("T2-C1-P0-B1-L1-O1")]
    Extra_Tomato,
    [Description("T0-C1-P2-B1-L1-O1")]
    Extra_Pickles,
    /// <summary>
    /// Extra_Burger repeats Pickless's string "T1-C1-P0-B2-L1-O1".
    /// </summary>
    [Description("T1-C1-P0-B2-L1-O1")]
    Extra_Burger,
    [Description("T1-C0-P1-B1-L2-O1")]
    Extra_Lettuce,
    [Description("T0-C1-P1-B1-L1-O2")]
    Extra_Onion,
    [Description("T1-C1-P1-B2-L1-O1")]
    Behemoth,
    [Description("T0-C1-P2-B1-L2-O0")]
    Greensleeves,
    [Description("T0-C0-P1-B2-L1-O2")]
    BLOOP,
    [Description("T1-C0-P2-B0-L1-O1")]
    TOPPL,
    [Description("T2-C1-P0-B0-L1-O1")]
    CLOTT,
    [Description("T0-C2-P0-B2-L1-O1")]
    Canadian,
    [Description("T0-C2-P2-B1-L0-O1")]
    Awfulburger,
    /// <summary>
    /// Maxburger is the last member, with value 53. Its string sets all six fields to 3, so its
    /// digits sum to 18.
    /// </summary>
    [Description("T3-C3-P3-B3-L3-O3")]
    Maxburger
}
