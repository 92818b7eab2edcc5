/*
 * Enumerations that classify tournaments and games: state, group, type, payment, poker variant and
 * limit. Each enum starts with Null, which takes the value 0, so an unset field or a default value
 * reads as Null.
 */
using System.Xml.Serialization;
using SmartBuddyLibrary.Properties;

namespace SmartBuddyLibrary
{
    #region Tournament data enums

    public enum TournamentState
    {
        Null,
        Announced,
        Registering,
        Full,
        Running,
        Completed,
        Cancelled
    }

    /// <summary>
    /// The explicit int base matches the default underlying type; values count up from 0 in
    /// declaration order, so Scheduled is 1 and SitAndGo is 2.
    /// </summary>
    public enum TournamentGroup : int
    {
        Null,
        Scheduled,
        SitAndGo
    }

    public enum TournamentType : int
    {
        Null,
        VIP,
        Regular,
        Satellite,
        Specials,
        Freeroll,
        Private,
        HeadsUp,
        Beginners,
        SingleTable,
        MultiTable,
        ShortHanded,
        Qualifiers
    }

    public enum PaymentType : int
    {
        Null,
        RealMoney,
        PlayMoney,
        FPP,
        /// <summary>
        /// PaymentType.Freeroll is 4 while TournamentType.Freeroll is 5; the two enums are separate
        /// types and their members do not line up as numbers.
        /// </summary>
        Freeroll
    }

    public enum PokerType : int
    {
        Null,
        Holdem,
        Omaha,
        OmahaHiLo,
        SevenCardStud,
        SevenCardStudHiLo,
        Razz,
        FiveCardDraw,
        TwoSevenTripleDraw,
        HORSE,
        HOSE,
        HO,
        HA,
        RoyalHoldem,
        PineappleCrazy,
        PineappleCrazyHiLo,
        TwoSevenSingleDraw,
        HoldemMixed,
        OmahaHiLoMixed,
        EightGame,
        Badugi,
        Mixed
    }

    public enum LimitType : int
    {
        Null,
        FixedLimit,
        PotLimit,
        NoLimit
    }
    #endregion
}
