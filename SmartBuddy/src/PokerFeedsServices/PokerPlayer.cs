/*
 * One player as the feeds service's XML gives it; GetStars returns these, and PokerActivity,
 * PokerTable and PokerTournament carry them.
 */
using System;
using System.Xml.Serialization;

namespace SmartBuddy.PokerFeedsServices
{
    [XmlType(Namespace = PokerFeedsServiceWse.Namespace)]
    public partial class PokerPlayer
    {
        public int PlayerId { get; set; }

        public string Name { get; set; }

        public int PokerNetworkId { get; set; }

        public int PokerClientId { get; set; }

        public string RealName { get; set; }

        public string Notes { get; set; }

        public DateTime OnlineTime { get; set; }
    }
}
