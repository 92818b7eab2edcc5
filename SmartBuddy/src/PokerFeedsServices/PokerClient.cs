/*
 * Plain data for one poker client as the feeds service's XML describes it; each property maps to
 * an element of that name in the service namespace, and PokerNetwork carries an array of these.
 */
using System.Xml.Serialization;

namespace SmartBuddy.PokerFeedsServices
{
    [XmlType(Namespace = PokerFeedsServiceWse.Namespace)]
    public partial class PokerClient
    {
        public int PokerClientId { get; set; }

        public string Name { get; set; }

        public string OpenTableScript { get; set; }

        public string RegisterKey { get; set; }

        public string RegisterValue { get; set; }

        public string DefaultPath { get; set; }

        public string FileName { get; set; }

        public string StartParameters { get; set; }

        public string NotesFileName { get; set; }

        public string PokerClientUrl { get; set; }
    }
}
