/*
 * Checks SmartBuddySettings' player rules: names are trimmed and must not be blank, and a name may
 * appear only once per network across all groups. It also covers lookups by network plus id or
 * name, the stored network id and when a player counts as Active. Each player is added through a
 * client that belongs to a one-client network built by Client.
 */
using Xunit;

namespace SmartBuddyLibrary.Tests
{
    public class PlayersTests
    {
        /// <summary>
        /// Builds a network that owns a single client. The first test shows that a player added
        /// through this client takes the network's id.
        /// </summary>
        private static PokerClient Client(int pokerNetworkId, int pokerClientId)
        {
            PokerClient client = new PokerClient();
            client.PokerClientId = pokerClientId;
            PokerNetwork network = new PokerNetwork();
            network.PokerNetworkId = pokerNetworkId;
            network.PokerClients = new PokerClient[] { client };
            return client;
        }

        [Fact]
        public void AddPlayerAddsATrimmedPlayerOfTheClientsNetwork()
        {
            SmartBuddySettings settings = new SmartBuddySettings();
            PlayersGroup group = settings.AddPlayersGroup("Buddies");

            // The name is stored trimmed, so " Bob " becomes "Bob".
            Player player = settings.AddPlayer(" Bob ", group, Client(1, 10));

            Assert.Equal("Bob", player.Name);
            Assert.Equal(1, player.PokerNetworkId);
            Assert.Equal(10, player.PokerClientId);
            Assert.Same(group, player.PlayerGroup);
            Assert.Equal(new Player[] { player }, group.Players);
        }

        [Fact]
        public void AddPlayerRefusesABlankName()
        {
            SmartBuddySettings settings = new SmartBuddySettings();
            PlayersGroup group = settings.AddPlayersGroup("Buddies");

            Assert.Equal("Invalid player name",
                Assert.Throws<InvalidPlayerNameException>(() => settings.AddPlayer(" ", group, Client(1, 10))).Message);
        }

        [Fact]
        public void PlayerNamesAreUniquePerNetworkAcrossGroups()
        {
            SmartBuddySettings settings = new SmartBuddySettings();
            PlayersGroup buddies = settings.AddPlayersGroup("Buddies");
            PlayersGroup watch = settings.AddPlayersGroup("Watch");
            settings.AddPlayer("Bob", buddies, Client(1, 10));

            // Same network under another client and another group is still refused. The message
            // names the group that already holds the player.
            Assert.Equal("Player already exists in group \"Buddies\"",
                Assert.Throws<PlayerAlreadyExistException>(() => settings.AddPlayer("Bob", watch, Client(1, 11))).Message);
            // The same name on network 2 is allowed, giving two players.
            settings.AddPlayer("Bob", watch, Client(2, 20));
            Assert.Equal(2, settings.PlayersCount);
        }

        [Fact]
        public void LookupsMatchNetworkAndIdOrName()
        {
            SmartBuddySettings settings = new SmartBuddySettings();
            Player bob = settings.AddPlayer("Bob", settings.AddPlayersGroup("Buddies"), Client(1, 10));
            // The id is set directly on the player for the lookup by id.
            bob.PlayerId = 7;

            Assert.Same(bob, settings.GetPlayerById(1, 7));
            Assert.Null(settings.GetPlayerById(2, 7));
            Assert.Same(bob, settings.GetPlayerByName(1, "Bob"));
            Assert.Null(settings.GetPlayerByName(2, "Bob"));
        }

        [Fact]
        public void NetworkIdsSixAndFourAreStoredAsFourteen()
        {
            Player player = new Player();

            player.PokerNetworkId = 6;
            // Both 6 and 4 read back as 14.
            Assert.Equal(14, player.PokerNetworkId);
            player.PokerNetworkId = 4;
            Assert.Equal(14, player.PokerNetworkId);
        }

        [Fact]
        public void PlayerIsActiveAtATableOrInATournament()
        {
            Player player = new Player();
            // A new player, with no tables or tournaments, is not active.
            Assert.False(player.Active);

            player.RingGameTables = new Table[] { new Table() };
            Assert.True(player.Active);

            player.RingGameTables = new Table[0];
            // A tournament alone, with no ring tables, is enough to be active.
            player.Tournaments = new Tournament[] { new Tournament() };
            Assert.True(player.Active);
        }
    }
}
