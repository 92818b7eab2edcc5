/*
 * Keeps the user's player groups and the player icons in forms that XmlSerializer can read and
 * write. SmartBuddySettings owns an ordered list of PlayersGroup objects and each group owns its
 * players; AddPlayer and the Players setter point each added player back at its group through
 * PlayerGroup. Array properties return copies and their setters replace the whole list, so edits
 * go through the add, remove, rename and reposition methods. Lookups scan groups from last to
 * first. SmartBuddyRemoteSettings carries groups and icons with a version and save time as XML
 * attributes, and PlayerIcon moves its image through PNG bytes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using SmartBuddyLibrary.Properties;

namespace SmartBuddyLibrary
{
    public class SmartBuddyRemoteSettings
    {
        private PlayersGroup[] playersGroups;
        private PlayerIcon[] playerIcons;
        private string productVersion = String.Empty;
        /// <summary>
        /// Stamped with the local time at construction; reading a stored instance with the
        /// attribute present replaces it.
        /// </summary>
        private DateTime saveTime = DateTime.Now;

        public SmartBuddyRemoteSettings()
        {
        }

        [System.Xml.Serialization.XmlAttribute]
        public string ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public DateTime SaveTime
        {
            get { return saveTime; }
            set { saveTime = value; }
        }

        public PlayersGroup[] PlayersGroups
        {
            get { return playersGroups; }
            set { playersGroups = value; }
        }

        public PlayerIcon[] PlayerIcons
        {
            get { return playerIcons; }
            set { playerIcons = value; }
        }
    }

    public class SmartBuddySettings
    {
        /// <summary>
        /// List order is what Reposition rearranges and what PlayersGroups returns.
        /// </summary>
        private List<PlayersGroup> playersGroups = new List<PlayersGroup>();

        public SmartBuddySettings()
        {
        }

        public PlayersGroup[] PlayersGroups
        {
            // A copy; changing the returned array leaves the stored list alone, and the setter
            // turns null into an empty list.
            get { return playersGroups.ToArray(); }
            set
            {
                playersGroups.Clear();
                if(value != null)
                    playersGroups.AddRange(value);
            }
        }

        /// <summary>
        /// Discards every existing group and builds three empty ones in a fixed order, buddy, watch
        /// and stars, named from resources.
        /// </summary>
        public void InitializeDefault()
        {
            playersGroups.Clear();
            PlayersGroup playersGroup;

            playersGroup = new PlayersGroup();
            playersGroup.Name = Resources.group_name_buddy_list;
            playersGroups.Add(playersGroup);

            playersGroup = new PlayersGroup();
            playersGroup.Name = Resources.group_name_watch_list;
            playersGroups.Add(playersGroup);

            playersGroup = new PlayersGroup();
            playersGroup.Name = Resources.group_name_stars_list;
            playersGroups.Add(playersGroup);
        }

        public PlayersGroup AddPlayersGroup(string name)
        {
            // A blank or whitespace-only name is rejected, but a valid name is stored untrimmed.
            if (name == null || name.Trim().Length == 0)
                throw new InvalidGroupNameException();

            // Duplicates are found by exact, case-sensitive match, so "Friends" and "Friends " can
            // both exist.
            for (int i = playersGroups.Count - 1; i >= 0; i--)
                if (playersGroups[i].Name == name)
                    throw new GroupAlreadyExistException(name);

            PlayersGroup playersGroup = new PlayersGroup();
            playersGroup.Name = name;
            playersGroups.Add(playersGroup);

            return playersGroup;
        }

        public void RenamePlayersGroup(PlayersGroup playersGroup, string name)
        {
            if (name == null || name.Trim().Length == 0)
                throw new InvalidGroupNameException();

            // The group being renamed is part of the search, so giving a group its current name
            // throws GroupAlreadyExistException. The group need not be in this list for the rename
            // to take effect.
            for (int i = playersGroups.Count - 1; i >= 0; i--)
                if (playersGroups[i].Name == name)
                    throw new GroupAlreadyExistException(name);

            playersGroup.Name = name;
        }

        public bool RemovePlayersGroup(PlayersGroup playersGroup)
        {
            // False when the group was not in the list; its players are left as they are.
            return playersGroups.Remove(playersGroup);
        }

        /// <summary>
        /// The source is removed first so the index of the destination is taken after the shift;
        /// the source lands just before the destination. Both must be in the list, or Insert gets
        /// -1 and throws; a group put onto itself stays where it is.
        /// </summary>
        public void Reposition(PlayersGroup srcPlayersGroup, PlayersGroup dstPlayersGroup)
        {
            if (srcPlayersGroup == dstPlayersGroup)
                return;
            playersGroups.Remove(srcPlayersGroup);
            playersGroups.Insert(playersGroups.IndexOf(dstPlayersGroup), srcPlayersGroup);
        }

        // Deprecated - backward compatibility
        public void ResetServerData()
        {
            // Each group's Players is a copy of the array, but the player objects are shared, so
            // the change lands on the stored players.
            for(int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup --)
                foreach(Player player in playersGroups[iGroup].Players)
                    player.PlayerId = -1;
        }

        public Player AddPlayer(string name, PlayersGroup playersGroup, PokerClient pokerClient)
        {
            // Trimmed before both the check and storage, so " Bob " is kept as "Bob".
            if (name != null)
                name = name.Trim();
            if (name == null || name.Length == 0)
                throw new InvalidPlayerNameException();

            // A name is taken when any group already holds a player with it on the same poker
            // network; the same name on another network is allowed. The exception reports the
            // group holding the earlier player.
            for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup--)
                foreach (Player player in playersGroups[iGroup].Players)
                    if (player.Name == name && pokerClient.PokerNetwork.PokerNetworkId ==  player.PokerNetworkId)
                        throw new PlayerAlreadyExistException(name, playersGroups[iGroup].Name);

            Player newPlayer = new Player();
            newPlayer.Name = name;
            // pokerClient and its PokerNetwork are dereferenced, so both must be set; the player
            // records the network and client ids, not the objects.
            newPlayer.PokerNetworkId = pokerClient.PokerNetwork.PokerNetworkId;
            newPlayer.PokerClientId = pokerClient.PokerClientId;
            // Appends to the given group and sets the player's back-reference; the group does not
            // have to be in this settings list.
            playersGroup.AddPlayer(newPlayer);

            return newPlayer;
        }

        public Player GetPlayerById(int pokerNetworkId, int playerId)
        {
            // First match from the last group backwards, then in player order within each group;
            // null if none.
            for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup--)
                foreach (Player player in playersGroups[iGroup].Players)
                    if ((player.PokerNetworkId == pokerNetworkId) &&
                        (player.PlayerId == playerId))
                        return player;

            return null;
        }

        public void ClearState()
        {
            for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup--)
                foreach (Player player in playersGroups[iGroup].Players)
                {
                    // Only per-player table and tournament data is dropped; groups, players and
                    // their ids stay.
                    player.RingGameTables = null;
                    player.Tournaments = null;
                }
        }

        public Player GetPlayerByName(int pokerNetworkId, string name)
        {
            // Names compare exactly and case-sensitively, so a name with surrounding spaces misses
            // players whose names AddPlayer trimmed.
            for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup--)
                foreach (Player player in playersGroups[iGroup].Players)
                    if ((player.PokerNetworkId == pokerNetworkId) &&
                        (player.Name == name))
                        return player;

            return null;
        }

        public PlayersGroup GetGroup(string name)
        {
            // Returns the last group in list order with that exact name, or null.
            for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup --)
                if(playersGroups[iGroup].Name == name)
                    return playersGroups[iGroup];

            return null;
        }

        public int StarsCount
        {
            get
            {
                int count = 0;
                // Sums the per-group star counts; zero when there are no groups.
                for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup--)
                {
                    count += playersGroups[iGroup].StarsCount;
                }
                return count;
            }
        }

        public int PlayersCount
        {
            get
            {
                int count = 0;
                for (int iGroup = playersGroups.Count - 1; iGroup >= 0; iGroup--)
                {
                    count += playersGroups[iGroup].PlayersCount;
                }
                return count;
            }
        }
    }

    public class PlayersGroup
    {
        private List<Player> players = new List<Player>();
        private string name = String.Empty;
        /// <summary>
        /// Starts expanded and is stored as an XML attribute.
        /// </summary>
        private bool expanded = true;

        public PlayersGroup()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int ActivePlayersCount
        {
            get
            {
                int count = 0;
                // Counts players whose Active flag is set.
                for (int i = players.Count - 1; i >= 0; i --)
                    if (players[i].Active)
                        count++;
                return count;
            }
        }

        public int StarsCount
        {
            get
            {
                int count = 0;
                for (int i = players.Count - 1; i >= 0; i--)
                    if (players[i].Star)
                        count++;
                return count;
            }
        }

        public int PlayersCount
        {
            get
            {
                return players.Count;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        public Player[] Players
        {
            // A copy of the list; the setter adopts each incoming player by setting its
            // PlayerGroup to this group, so players assigned in bulk point back here.
            get { return players.ToArray(); }
            set
            {
                players.Clear();
                if (value != null)
                {
                    players.AddRange(value);
                    for (int i = 0; i < players.Count; i++)
                        players[i].PlayerGroup = this;
                }
            }
        }

        public void AddPlayer(Player player)
        {
            players.Add(player);
            // The back-reference is set after the add; the player is not taken out of any group it
            // belonged to before.
            player.PlayerGroup = this;
        }

        public bool RemovePlayer(Player player)
        {
            // The back-reference is cleared only when the player was actually in this group.
            bool removed = players.Remove(player);
            if(removed)
                player.PlayerGroup = null;

            return removed;
        }

        /// <summary>
        /// Same ordering rule as group repositioning: the source ends up just before the
        /// destination, and both must be in this group; a player put onto itself stays.
        /// </summary>
        public void Reposition(Player srcPlayer, Player dstPlayer)
        {
            if (srcPlayer == dstPlayer)
                return;
            players.Remove(srcPlayer);
            players.Insert(players.IndexOf(dstPlayer), srcPlayer);
        }
    }

    public class PlayerIcon
    {
        /// <summary>
        /// Icon and IconCopy are marked XmlIgnore, so the images are stored only through
        /// ImageBytes.
        /// </summary>
        private Image icon;
        private Image iconCopy;
        private string filePath = String.Empty;
        private string name = String.Empty;

        public PlayerIcon()
        {
        }

        [System.Xml.Serialization.XmlIgnore]
        public Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Image IconCopy
        {
            // Read-only; filled only by the ImageBytes setter, and FindIcon compares against it.
            get { return iconCopy; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string FilePath
        {
            get { return filePath; }
            set
            {
                // A missing file or an image that fails to load leaves the current icon as it was;
                // IconCopy is not set here.
                if (value != null && File.Exists(value))
                {
                    try
                    {
                        // The image is read from a stream opened with shared read access, and
                        // copied, since an image needs the stream it was read from while it lives.
                        using (FileStream fs = new FileStream(value, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            using (Image image = Image.FromStream(fs))
                                icon = new Bitmap(image);
                        }
                    }
                    catch (Exception) { }
                }
            }
        }

        public byte[] ImageBytes
        {
            get
            {
                byte[] imageBytes = null;
                if (icon != null)
                {
                    using(MemoryStream stream = new MemoryStream())
                    {
                        // The icon is encoded as PNG whatever its source format; the result is
                        // null when there is no icon.
                        icon.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        imageBytes = stream.ToArray();
                    }
                }
                return imageBytes;
            }
            set
            {
                if(value != null && value.Length > 0)
                {
                    // The bytes are decoded twice into separate images, so Icon and IconCopy share
                    // no object and changing Icon leaves the copy used by FindIcon intact.
                    icon = Image.FromStream(new MemoryStream(value));
                    iconCopy = Image.FromStream(new MemoryStream(value));
                }
                else
                    icon = null;
            }
        }
    }
}
