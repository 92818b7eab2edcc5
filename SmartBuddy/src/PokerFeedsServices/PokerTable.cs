using System.Xml.Serialization;
using SmartBuddyLibrary;

namespace SmartBuddy.PokerFeedsServices
{
    /// <summary>
    /// One ring game table; in an activity reply, Players holds the one tracked player the entry
    /// is about.
    /// </summary>
    [XmlType(Namespace = PokerFeedsServiceWse.Namespace)]
    public partial class PokerTable
    {
        public int TableId { get; set; }

        public string Name { get; set; }

        public PokerType PokerType { get; set; }

        public LimitType LimitType { get; set; }

        public double MinStake { get; set; }

        public double MaxStake { get; set; }

        public int PlayersCount { get; set; }

        public double AvgPot { get; set; }

        public int PlrPerFlop { get; set; }

        public int HPerHr { get; set; }

        public PokerPlayer[] Players { get; set; }
    }
}
