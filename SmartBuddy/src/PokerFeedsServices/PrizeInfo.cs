/*
 * One entry of a tournament's prize list, pairing a place with a prize amount.
 */
using System.Xml.Serialization;

namespace SmartBuddy.PokerFeedsServices
{
    [XmlType(Namespace = PokerFeedsServiceWse.Namespace)]
    public partial class PrizeInfo
    {
        public int Place { get; set; }

        public double Prize { get; set; }
    }
}
