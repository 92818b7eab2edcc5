using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Combo box entry for a players group; the box shows the group name.
    /// </summary>
    public class PlayersGroupComboBoxItem
    {
        private PlayersGroup playersGroup;

        public PlayersGroupComboBoxItem(PlayersGroup playersGroup)
        {
            this.playersGroup = playersGroup;
        }

        public PlayersGroup PlayersGroup
        {
            get { return playersGroup; }
        }

        public override string ToString()
        {
            return playersGroup.Name;
        }
    }
}
