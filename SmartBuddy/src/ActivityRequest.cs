using System.Xml.Serialization;
using SmartBuddy.PokerFeedsServices;

namespace SmartBuddy
{
    /// <summary>
    /// Body of an activity request, sent on the activity socket or to GetPlayersActivityZip.
    /// </summary>
    [XmlRoot(Namespace = PokerFeedsServiceWse.Namespace)]
    public class ActivityRequest
    {
        /// <summary>
        /// The user of the current username token.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The tracked players whose activity is wanted.
        /// </summary>
        public PokerPlayer[] Players { get; set; }

        /// <summary>
        /// True when the request opens the connection the replies come back on.
        /// </summary>
        public bool Connect { get; set; }
    }
}
