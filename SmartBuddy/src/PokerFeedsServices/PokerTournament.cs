using System;
using System.Xml.Serialization;
using SmartBuddyLibrary;

namespace SmartBuddy.PokerFeedsServices
{
    /// <summary>
    /// One tournament; in an activity reply, Players holds the one tracked player the entry is
    /// about. The group, type and payment ids are the values of the library's enums.
    /// </summary>
    [XmlType(Namespace = PokerFeedsServiceWse.Namespace)]
    public partial class PokerTournament
    {
        public int Id { get; set; }

        public string TournamentId { get; set; }

        public string Name { get; set; }

        public PokerType PokerType { get; set; }

        public LimitType LimitType { get; set; }

        public int TournamentGroupId { get; set; }

        public int TournamentTypeId { get; set; }

        public int PaymentTypeId { get; set; }

        public double BuyIn { get; set; }

        public double Fee { get; set; }

        public double TotalPrizePool { get; set; }

        public DateTime Starts { get; set; }

        public int PlayersCount { get; set; }

        public int MaxPlayersCount { get; set; }

        public PrizeInfo[] TournamentPrizeInfo { get; set; }

        public PokerPlayer[] Players { get; set; }
    }
}
