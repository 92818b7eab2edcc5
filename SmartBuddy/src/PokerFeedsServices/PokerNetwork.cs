/*
 * One poker network in the service's XML, with its clients; GetPokerNetworks returns these.
 */
using System.Xml.Serialization;

namespace SmartBuddy.PokerFeedsServices
{
    [XmlType(Namespace = PokerFeedsServiceWse.Namespace)]
    public partial class PokerNetwork
    {
        public int PokerNetworkId { get; set; }

        public string Name { get; set; }

        public PokerClient[] PokerClients { get; set; }
    }
}
