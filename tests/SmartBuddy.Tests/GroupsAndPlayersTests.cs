/*
 * Checks group and player editing in the logged-in main window. Each test seeds the settings,
 * queues Answer callbacks for the dialogs and message boxes the action will open, then triggers
 * the action through a menu item or a simulated drop. It then asserts on both the tree nodes and
 * Config.Instance.SmartBuddySettings. The answers must be queued before Click or Drop, because
 * those calls do not return while a modal window opened by the action is still showing. Every call
 * to GroupNames also asserts that the tree's group order matches the settings' order.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SmartBuddy.Properties;
using SmartBuddyLibrary;
using Xunit;

namespace SmartBuddy.Tests
{
    /// <summary>
    /// Groups and players edited through the main window's menus, dialogs and drag and drop, in
    /// its logged-in state.
    /// </summary>
    public class GroupsAndPlayersTests : MainWindowTest
    {
        /// <summary>
        /// Network 3, client 4, named "Other", beside the base class's site on network 1; the
        /// constructor makes it the default, so a player added without choosing a site lands here,
        /// as the "(Other)" text and GetPlayerByName(3, "amy") show.
        /// </summary>
        private PokerClient otherSite = Site(3, 4, "Other");

        /// <summary>
        /// Starts from no saved settings, so the groups are Buddy, Watch and Stars List. The
        /// shipped SmartBuddyConfig.xml gets two sites on two networks in place of the feed
        /// service's; the second is the configured default.
        /// </summary>
        public GroupsAndPlayersTests()
        {
            // UseSites replaces the configured networks with just these two, so the ids set next
            // must match otherSite for the default to resolve.
            UseSites(site, otherSite);
            Config.Instance.DefaultPokerNetworkId = 3;
            Config.Instance.DefaultPokerClientId = 4;
        }

        /// <summary>
        /// Makes node the active one, as a click on it does, then clicks the menu item.
        /// </summary>
        private void Click(UltraTreeNode node, string menuItem)
        {
            // Both the selection and the active node are set so the tree looks as it would after a
            // real click before the menu item runs.
            node.Selected = true;
            tree.ActiveNode = node;
            Click(menuItem);
        }

        /// <summary>
        /// Drops node onto target as the end of a drag does.
        /// </summary>
        private void Drop(UltraTreeNode node, UltraTreeNode target)
        {
            // Scans down the column at x = 5 for the first row that hits target; if target is
            // never hit, y ends at tree.Height.
            int y = 0;
            while (y < tree.Height && tree.GetNodeFromPoint(5, y) != target)
                y++;
            // DragEventArgs carries screen coordinates, so the client point is converted first.
            System.Drawing.Point p = tree.PointToScreen(new System.Drawing.Point(5, y));
            // OnDragDrop is protected on Control and raises the tree's DragDrop event; the dragged
            // data is the node itself, with Move as both the allowed and the chosen effect and no
            // keys held.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree,
                new object[] { new DragEventArgs(new DataObject(node), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move) });
        }

        private static Action<Form> Ok(string textBox, string text)
        {
            // The returned answer fills the text box and presses okButton; used several times in a
            // row, it retries the same dialog, which becomes the top modal window again after each
            // refusal box.
            return dialog =>
            {
                Field<TextBox>(dialog, textBox).Text = text;
                Ok(dialog);
            };
        }

        /// <summary>
        /// The group names in the tree, checked against the settings' order.
        /// </summary>
        private string[] GroupNames()
        {
            string[] names = tree.Nodes.Cast<UltraTreeNode>().Select(n => ((PlayersGroup)n.Tag).Name).ToArray();
            // Tree order and settings order are compared on every call, so a drop that reorders
            // only one of them fails here.
            Assert.Equal(Config.Instance.SmartBuddySettings.PlayersGroups.Select(g => g.Name), names);
            return names;
        }

        [Fact]
        public void CreateGroupRefusesEmptyAndTakenNames()
        {
            ShowLoggedIn();
            string empty = null, taken = null;
            // " " is whitespace only and is refused as invalid, and "Watch List" is refused as
            // taken; after each box closes, the group dialog is on top again and takes the next
            // answer.
            Answer(Ok("groupNameTextBox", " "), box => empty = CloseMessageBox(box),
                Ok("groupNameTextBox", "Watch List"), box => taken = CloseMessageBox(box),
                Ok("groupNameTextBox", "Friends"));

            // The new group is appended after the existing three, at index 3, whichever group is
            // active.
            Click(tree.Nodes[0], "createNewGroupToolStripMenuItem");

            Assert.Equal(Resources.message_enter_valid_group_name, empty);
            Assert.Equal(string.Format(Resources.message_enter_different_group_name, "Watch List"), taken);
            Assert.Equal(new[] { "Buddy List", "Watch List", "Stars List", "Friends" }, GroupNames());
            // A new group starts with both counts in the parentheses at 0.
            Assert.Equal("Friends (0/0)", tree.Nodes[3].Text);
        }

        [Fact]
        public void RenameGroupRefusesATakenName()
        {
            ShowLoggedIn();
            string taken = null;
            // After the refusal box, the same rename dialog comes back and gets "Pals".
            Answer(Ok("newGroupNameTextBox", "Watch List"), box => taken = CloseMessageBox(box),
                Ok("newGroupNameTextBox", "Pals"));

            Click(tree.Nodes[0], "renameGroupToolStripMenuItem");

            Assert.Equal(string.Format(Resources.message_enter_different_group_name, "Watch List"), taken);
            Assert.Equal("Pals (0/0)", tree.Nodes[0].Text);
            Assert.Equal("Pals", GroupNames()[0]);
        }

        [Fact]
        public void DeleteGroupAfterConfirmation()
        {
            ShowLoggedIn();
            string question = null;
            // Answering Yes confirms the deletion.
            Answer(box => question = CloseMessageBox(box, DialogResult.Yes));

            // Watch List holds no players, so the question asked is the one for an empty group.
            Click(tree.Nodes[1], "deleteGroupToolStripMenuItem");

            Assert.Equal(string.Format(Resources.message_delete_empty_group, "Watch List"), question);
            Assert.Equal(new[] { "Buddy List", "Stars List" }, GroupNames());
        }

        [Fact]
        public void DragGroupOntoAnotherReordersGroups()
        {
            ShowLoggedIn();

            // Start [Buddy, Watch, Stars]; dropping Stars onto Buddy gives [Stars, Buddy, Watch],
            // and then dropping Buddy onto itself leaves that order unchanged.
            Drop(tree.Nodes[2], tree.Nodes[0]);
            Drop(tree.Nodes[1], tree.Nodes[1]);

            Assert.Equal(new[] { "Stars List", "Buddy List", "Watch List" }, GroupNames());
        }

        [Fact]
        public void AddPlayerWithDefaultSiteRealNameNotesAndIcon()
        {
            ShowLoggedIn();
            // changeIconButton opens the icon chooser as a nested modal dialog, which takes the
            // second answer; once it closes, the player dialog is on top again and the third
            // answer presses OK.
            Answer(dialog =>
                {
                    Field<TextBox>(dialog, "nameTextBox").Text = "amy";
                    Field<TextBox>(dialog, "realNameTextBox").Text = "Amy Smith";
                    // The CRLF splits the notes into two stored lines.
                    Field<TextBox>(dialog, "notesTextBox").Text = "bluffs\r\nrarely folds";
                    Field<Button>(dialog, "changeIconButton").PerformClick();
                },
                icons => ChooseIcon(icons, "Star"),
                Ok);

            // No site is chosen, so the player goes to the configured default, network 3's
            // "Other".
            Click(tree.Nodes[0], "addAPlayerToolStripMenuItem");

            UltraTreeNode node = tree.Nodes[0].Nodes[0];
            Player player = (Player)node.Tag;
            // Node text takes the form "name - real name (site name)", and the group's second
            // count rises from 0 to 1.
            Assert.Equal("amy - Amy Smith (Other)", node.Text);
            Assert.Equal("Buddy List (0/1)", tree.Nodes[0].Text);
            Assert.Equal(new[] { "bluffs", "rarely folds" }, player.Notes);
            Assert.Same(Config.Instance.SmartBuddyConfig.GetPlayerIcon("Star").Icon, player.Icon);
            Assert.Same(player, Config.Instance.SmartBuddySettings.GetPlayerByName(3, "amy"));
        }

        [Fact]
        public void AddPlayerRefusesANameTakenOnTheSameNetwork()
        {
            // amy already exists on network 3, in Watch List; the add dialog defaults to the same
            // network, so the name is refused.
            Config.Instance.SmartBuddySettings.AddPlayer("amy", Config.Instance.SmartBuddySettings.PlayersGroups[1], otherSite);
            ShowLoggedIn();
            string taken = null;
            // After the refusal box, the third answer cancels the dialog that comes back.
            Answer(Ok("nameTextBox", "amy"), box => taken = CloseMessageBox(box),
                dialog => Field<Button>(dialog, "cancelButton").PerformClick());

            Click(tree.Nodes[0], "addAPlayerToolStripMenuItem");

            Assert.Equal(new PlayerAlreadyExistException("amy", "Watch List").Message, taken);
            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            // The count still holds only the player seeded before the window opened.
            Assert.Equal(1, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void EditPlayerChangesRealNameNotesAndIcon()
        {
            // AddPlayer places amy on "Site" in Buddy List, which the node text below reflects.
            Player player = AddPlayer("amy");
            ShowLoggedIn();
            Answer(dialog =>
                {
                    Field<TextBox>(dialog, "realNameTextBox").Text = "Amy Smith";
                    Field<TextBox>(dialog, "notesTextBox").Text = "calls";
                    Field<Button>(dialog, "changeIconButton").PerformClick();
                },
                icons => ChooseIcon(icons, "Star"),
                Ok);

            Click(tree.Nodes[0].Nodes[0], "editPlayerToolStripMenuItem");

            UltraTreeNode node = tree.Nodes[0].Nodes[0];
            Assert.Equal("amy - Amy Smith (Site)", node.Text);
            Assert.Equal(new[] { "calls" }, player.Notes);
            Assert.Same(Config.Instance.SmartBuddyConfig.GetPlayerIcon("Star").Icon, player.Icon);
            // After the edit, the node's first left image is the same object as the player's
            // GreyedIcon.
            Assert.Same(player.GreyedIcon, node.LeftImages[0]);
        }

        [Fact]
        public void ChangePlayerGroupByMenu()
        {
            Player player = AddPlayer("amy");
            ShowLoggedIn();
            string question = null;
            // The group dialog is answered first; the move then asks for confirmation, naming the
            // player, the old group and the new group.
            Answer(dialog =>
                {
                    Choose(dialog, "groupComboBox", "Watch List");
                    Ok(dialog);
                },
                box => question = CloseMessageBox(box, DialogResult.Yes));

            Click(tree.Nodes[0].Nodes[0], "changePlayerGroupToolStripMenuItem");

            Assert.Equal(string.Format(Resources.message_move_player, "amy", "Buddy List", "Watch List"), question);
            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.Same(player, tree.Nodes[1].Nodes[0].Tag);
            Assert.Equal("Watch List (0/1)", tree.Nodes[1].Text);
            Assert.Equal("Watch List", player.PlayerGroup.Name);
        }

        [Fact]
        public void DragPlayerOntoAnotherGroupMovesIt()
        {
            Player player = AddPlayer("amy");
            ShowLoggedIn();
            // Dropping a player onto another group asks for confirmation; the text is not checked
            // here.
            Answer(box => CloseMessageBox(box, DialogResult.Yes));

            Drop(tree.Nodes[0].Nodes[0], tree.Nodes[2]);

            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.Same(player, tree.Nodes[2].Nodes[0].Tag);
            Assert.Equal("Stars List", player.PlayerGroup.Name);
        }

        [Fact]
        public void DeletePlayerAfterConfirmation()
        {
            Player player = AddPlayer("amy");
            ShowLoggedIn();
            string question = null;
            Answer(box => question = CloseMessageBox(box, DialogResult.Yes));

            Click(tree.Nodes[0].Nodes[0], "deletePlayerToolStripMenuItem");

            Assert.Equal(string.Format(Resources.message_delete_player, "amy"), question);
            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.Equal(0, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void DragPlayerOntoAnotherReordersPlayers()
        {
            // zed is added first, so the group starts as [zed, amy].
            AddPlayer("zed");
            AddPlayer("amy");
            ShowLoggedIn();

            // Dropping amy onto zed gives [amy, zed]; dropping zed onto itself then changes
            // nothing, and both the tree and the settings must agree.
            Drop(tree.Nodes[0].Nodes[1], tree.Nodes[0].Nodes[0]);
            Drop(tree.Nodes[0].Nodes[1], tree.Nodes[0].Nodes[1]);

            Assert.Equal(new[] { "amy", "zed" }, tree.Nodes[0].Nodes.Cast<UltraTreeNode>().Select(n => ((Player)n.Tag).Name));
            Assert.Equal(new[] { "amy", "zed" }, Config.Instance.SmartBuddySettings.PlayersGroups[0].Players.Select(p => p.Name));
        }
    }
}
