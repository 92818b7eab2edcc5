/*
 * Checks how SmartBuddySettings manages player groups: adding, renaming, removing and reordering
 * them, with the exceptions and messages it gives for bad names. Most tests start from groups A, B
 * and C in that order and compare the result as one concatenated string of names, such as "BAC".
 */
using Xunit;

namespace SmartBuddyLibrary.Tests
{
    public class GroupsTests
    {
        /// <summary>
        /// Three groups in the order A, B, C.
        /// </summary>
        private static SmartBuddySettings ThreeGroups()
        {
            SmartBuddySettings settings = new SmartBuddySettings();
            settings.AddPlayersGroup("A");
            settings.AddPlayersGroup("B");
            settings.AddPlayersGroup("C");
            return settings;
        }

        /// <summary>
        /// Concatenates the group names in list order, for example "ASharksC".
        /// </summary>
        private static string Names(SmartBuddySettings settings)
        {
            string names = "";
            foreach (PlayersGroup group in settings.PlayersGroups)
                names += group.Name;
            return names;
        }

        [Fact]
        public void InitializeDefaultMakesTheThreeLists()
        {
            SmartBuddySettings settings = ThreeGroups();

            settings.InitializeDefault();

            PlayersGroup[] groups = settings.PlayersGroups;
            // The three groups already present are replaced, not added to: only the three default
            // lists remain.
            Assert.Equal(3, groups.Length);
            Assert.Equal("Buddy List", groups[0].Name);
            Assert.Equal("Watch List", groups[1].Name);
            Assert.Equal("Stars List", groups[2].Name);
        }

        [Fact]
        public void AddPlayersGroupAddsANamedGroup()
        {
            SmartBuddySettings settings = new SmartBuddySettings();

            PlayersGroup group = settings.AddPlayersGroup("Fish");

            Assert.Same(group, settings.GetGroup("Fish"));
            Assert.Single(settings.PlayersGroups);
        }

        [Fact]
        public void AddPlayersGroupRefusesBlankAndTakenNames()
        {
            SmartBuddySettings settings = ThreeGroups();

            // A name of only spaces counts as blank.
            Assert.Equal("Invalid group name",
                Assert.Throws<InvalidGroupNameException>(() => settings.AddPlayersGroup("  ")).Message);
            Assert.Equal("Group \"B\" already exists",
                Assert.Throws<GroupAlreadyExistException>(() => settings.AddPlayersGroup("B")).Message);
        }

        [Fact]
        public void RenamePlayersGroupRenames()
        {
            SmartBuddySettings settings = ThreeGroups();

            settings.RenamePlayersGroup(settings.GetGroup("B"), "Sharks");

            Assert.Equal("ASharksC", Names(settings));
        }

        [Fact]
        public void RenamePlayersGroupRefusesBlankTakenAndOwnNames()
        {
            SmartBuddySettings settings = ThreeGroups();
            PlayersGroup b = settings.GetGroup("B");

            Assert.Throws<InvalidGroupNameException>(() => settings.RenamePlayersGroup(b, null));
            Assert.Throws<GroupAlreadyExistException>(() => settings.RenamePlayersGroup(b, "C"));
            // Renaming a group to its own current name also throws.
            Assert.Throws<GroupAlreadyExistException>(() => settings.RenamePlayersGroup(b, "B"));
        }

        [Fact]
        public void RemovePlayersGroupRemovesOnlyAListedGroup()
        {
            SmartBuddySettings settings = ThreeGroups();

            Assert.True(settings.RemovePlayersGroup(settings.GetGroup("B")));
            // A group that is not in the list gives false and leaves the list unchanged, as the
            // "AC" check shows.
            Assert.False(settings.RemovePlayersGroup(new PlayersGroup()));
            Assert.Equal("AC", Names(settings));
        }

        [Fact]
        public void RepositionPutsTheSourceBeforeTheDestination()
        {
            SmartBuddySettings settings = ThreeGroups();

            // A is taken out and put back just before C: A, B, C becomes B, A, C.
            settings.Reposition(settings.GetGroup("A"), settings.GetGroup("C"));

            Assert.Equal("BAC", Names(settings));
        }
    }
}
