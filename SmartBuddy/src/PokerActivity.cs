using System.Xml.Serialization;
using SmartBuddy.PokerFeedsServices;

namespace SmartBuddy
{
    /// <summary>
    /// Body of an activity reply: one table or tournament entry per tracked player seated there,
    /// and the requested players the service knows.
    /// </summary>
    [XmlRoot(Namespace = PokerFeedsServiceWse.Namespace)]
    public class PokerActivity
    {
        public PokerTable[] Tables { get; set; }

        public PokerTournament[] Tournaments { get; set; }

        public PokerPlayer[] Players { get; set; }
    }
}
