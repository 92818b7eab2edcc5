using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Combo box entry for a poker client; the box shows the client name.
    /// </summary>
    public class PokerSiteComboBoxItem
    {
        private PokerClient pokerClient;

        public PokerSiteComboBoxItem(PokerClient pokerClient)
        {
            this.pokerClient = pokerClient;
        }

        public PokerClient PokerClient
        {
            get { return pokerClient; }
        }

        public override string ToString()
        {
            return pokerClient.Name;
        }
    }
}
