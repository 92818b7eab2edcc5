using System.Xml.Serialization;

namespace SmartBuddy.TableSharkIntegration
{
    /// <summary>
    /// An object representing a player recently played with in Table Shark program.
    /// </summary>
    public class TableSharkPlayer
    {
        private string name = null;
        /// <summary>
        /// Both ids default to zero when the element is absent from the XML.
        /// </summary>
        private int pokerNetworkId = 0;
        private int pokerClientId = 0;

        //The player's name as it appreas on the table he currently sit on.
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        //The player Id in it's original poker network.
        public int PokerNetworkId
        {
            get { return pokerNetworkId; }
            set { pokerNetworkId = value; }
        }

        //The player's Id in the poker client he's playing in currently.
        public int PokerClientId
        {
            get { return pokerClientId; }
            set { pokerClientId = value; }
        }
    }
}
