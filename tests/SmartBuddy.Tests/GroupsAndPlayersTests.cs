using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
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
    [Collection("SmartBuddyForm")]
    public class GroupsAndPlayersTests : IDisposable
    {
        private SmartBuddyForm form;
        private UltraTree tree;
        private PokerClient site;
        private PokerClient otherSite;
        private List<Form> dialogs = new List<Form>();

        /// <summary>
        /// Starts from no saved settings, so the groups are Buddy, Watch and Stars List. The
        /// shipped SmartBuddyConfig.xml gets two sites on two networks in place of the feed
        /// service's; the second is the configured default.
        /// </summary>
        public GroupsAndPlayersTests()
        {
            string dataFolder = Path.GetDirectoryName(Application.LocalUserAppDataPath);
            File.Delete(Path.Combine(dataFolder, Config.ConfigFileName));
            File.Delete(Path.Combine(dataFolder, Config.SmartBuddyConfigFileName));
            Config.Reload();
            Config.Instance.UpdateStars = false;
            SmartBuddyConfig smartBuddyConfig;
            using (FileStream fs = File.OpenRead(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                Config.SmartBuddyConfigFileName)))
                smartBuddyConfig = (SmartBuddyConfig)new XmlSerializer(typeof(SmartBuddyConfig)).Deserialize(fs);
            site = Site(1, 2, "Site");
            otherSite = Site(3, 4, "Other");
            smartBuddyConfig.PokerNetworks = new PokerNetwork[] { site.PokerNetwork, otherSite.PokerNetwork };
            Config.Instance.SmartBuddyConfig = smartBuddyConfig;
            Config.Instance.DefaultPokerNetworkId = 3;
            Config.Instance.DefaultPokerClientId = 4;
        }

        /// <summary>
        /// The dialogs are disposed here too: under Mono a dialog left to its finalizer still
        /// detaches from its owner, which fails once the owner is gone.
        /// </summary>
        public void Dispose()
        {
            foreach (Form dialog in dialogs)
                dialog.Dispose();
            if (form != null)
            {
                Field<Timer>(Field<TableSharkPlayersUpdater>(form, "tableSharkPlayersUpdater"), "timer").Stop();
                form.Dispose();
            }
        }

        private static PokerClient Site(int networkId, int clientId, string name)
        {
            PokerNetwork network = new PokerNetwork();
            network.PokerNetworkId = networkId;
            PokerClient client = new PokerClient();
            client.PokerClientId = clientId;
            client.Name = name;
            network.PokerClients = new PokerClient[] { client };
            return client;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private Player AddPlayer(string name, int group)
        {
            SmartBuddySettings settings = Config.Instance.SmartBuddySettings;
            return settings.AddPlayer(name, settings.PlayersGroups[group], site);
        }

        /// <summary>
        /// Shows the main window in the state a successful login leaves it in, since the login
        /// itself always refuses.
        /// </summary>
        private void ShowLoggedIn()
        {
            form = new SmartBuddyForm();
            form.Show();
            typeof(SmartBuddyForm).GetField("login", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
            Field<Panel>(form, "loginPanel").Visible = false;
            Field<ToolStripMenuItem>(form, "settingsToolStripMenuItem").Visible = true;
            Field<ToolStripMenuItem>(form, "playersToolStripMenuItem").Visible = true;
            tree = Field<UltraTree>(form, "playersTree");
            tree.Visible = true;
        }

        /// <summary>
        /// Makes node the active one, as a click on it does, then clicks the menu item.
        /// </summary>
        private void Click(UltraTreeNode node, string menuItem)
        {
            node.Selected = true;
            tree.ActiveNode = node;
            Field<ToolStripMenuItem>(form, menuItem).PerformClick();
        }

        /// <summary>
        /// Drops node onto target as the end of a drag does.
        /// </summary>
        private void Drop(UltraTreeNode node, UltraTreeNode target)
        {
            int y = 0;
            while (y < tree.Height && tree.GetNodeFromPoint(5, y) != target)
                y++;
            System.Drawing.Point p = tree.PointToScreen(new System.Drawing.Point(5, y));
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree,
                new object[] { new DragEventArgs(new DataObject(node), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move) });
        }

        /// <summary>
        /// Answers the modal dialogs in the order they come to the top, each after its own modal
        /// loop has started.
        /// </summary>
        private void Answer(params Action<Form>[] answers)
        {
            int next = 0;
            Form last = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog != null && dialog != last)
                {
                    last = dialog;
                    dialogs.Add(dialog);
                    Action<Form> answer = answers[next++];
                    if (next == answers.Length)
                        timer.Dispose();
                    dialog.BeginInvoke((MethodInvoker)delegate { answer(dialog); });
                }
            };
            timer.Start();
        }

        private static Action<Form> Reply(DialogResult result, Action<string> seen)
        {
            return box =>
            {
                seen((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = result;
            };
        }

        private static void Ok(Form dialog)
        {
            Field<Button>(dialog, "okButton").PerformClick();
        }

        private static Action<Form> Ok(string textBox, string text)
        {
            return dialog =>
            {
                Field<TextBox>(dialog, textBox).Text = text;
                Ok(dialog);
            };
        }

        private static void ChooseIcon(Form dialog, string name)
        {
            Field<ListView>(dialog, "iconsListView").Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
            Ok(dialog);
        }

        /// <summary>
        /// The group names in the tree, checked against the settings' order.
        /// </summary>
        private string[] GroupNames()
        {
            string[] names = tree.Nodes.Cast<UltraTreeNode>().Select(n => ((PlayersGroup)n.Tag).Name).ToArray();
            Assert.Equal(Config.Instance.SmartBuddySettings.PlayersGroups.Select(g => g.Name), names);
            return names;
        }

        [Fact]
        public void CreateGroupRefusesEmptyAndTakenNames()
        {
            ShowLoggedIn();
            string empty = null, taken = null;
            Answer(Ok("groupNameTextBox", " "), Reply(DialogResult.OK, m => empty = m),
                Ok("groupNameTextBox", "Watch List"), Reply(DialogResult.OK, m => taken = m),
                Ok("groupNameTextBox", "Friends"));

            Click(tree.Nodes[0], "createNewGroupToolStripMenuItem");

            Assert.Equal(Resources.message_enter_valid_group_name, empty);
            Assert.Equal(string.Format(Resources.message_enter_different_group_name, "Watch List"), taken);
            Assert.Equal(new[] { "Buddy List", "Watch List", "Stars List", "Friends" }, GroupNames());
            Assert.Equal("Friends (0/0)", tree.Nodes[3].Text);
        }

        [Fact]
        public void RenameGroupRefusesATakenName()
        {
            ShowLoggedIn();
            string taken = null;
            Answer(Ok("newGroupNameTextBox", "Watch List"), Reply(DialogResult.OK, m => taken = m),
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
            Answer(Reply(DialogResult.Yes, m => question = m));

            Click(tree.Nodes[1], "deleteGroupToolStripMenuItem");

            Assert.Equal(string.Format(Resources.message_delete_empty_group, "Watch List"), question);
            Assert.Equal(new[] { "Buddy List", "Stars List" }, GroupNames());
        }

        [Fact]
        public void DragGroupOntoAnotherReordersGroups()
        {
            ShowLoggedIn();

            Drop(tree.Nodes[2], tree.Nodes[0]);

            Assert.Equal(new[] { "Stars List", "Buddy List", "Watch List" }, GroupNames());
        }

        [Fact]
        public void AddPlayerWithDefaultSiteRealNameNotesAndIcon()
        {
            ShowLoggedIn();
            Answer(dialog =>
                {
                    Field<TextBox>(dialog, "nameTextBox").Text = "amy";
                    Field<TextBox>(dialog, "realNameTextBox").Text = "Amy Smith";
                    Field<TextBox>(dialog, "notesTextBox").Text = "bluffs\r\nrarely folds";
                    Field<Button>(dialog, "changeIconButton").PerformClick();
                },
                icons => ChooseIcon(icons, "Star"),
                Ok);

            Click(tree.Nodes[0], "addAPlayerToolStripMenuItem");

            UltraTreeNode node = tree.Nodes[0].Nodes[0];
            Player player = (Player)node.Tag;
            Assert.Equal("amy - Amy Smith (Other)", node.Text);
            Assert.Equal("Buddy List (0/1)", tree.Nodes[0].Text);
            Assert.Equal(new[] { "bluffs", "rarely folds" }, player.Notes);
            Assert.Same(Config.Instance.SmartBuddyConfig.GetPlayerIcon("Star").Icon, player.Icon);
            Assert.Same(player, Config.Instance.SmartBuddySettings.GetPlayerByName(3, "amy"));
        }

        [Fact]
        public void AddPlayerRefusesANameTakenOnTheSameNetwork()
        {
            Config.Instance.SmartBuddySettings.AddPlayer("amy", Config.Instance.SmartBuddySettings.PlayersGroups[1], otherSite);
            ShowLoggedIn();
            string taken = null;
            Answer(Ok("nameTextBox", "amy"), Reply(DialogResult.OK, m => taken = m),
                dialog => Field<Button>(dialog, "cancelButton").PerformClick());

            Click(tree.Nodes[0], "addAPlayerToolStripMenuItem");

            Assert.Equal(new PlayerAlreadyExistException("amy", "Watch List").Message, taken);
            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.Equal(1, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void EditPlayerChangesRealNameNotesAndIcon()
        {
            Player player = AddPlayer("amy", 0);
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
            Assert.Same(player.GreyedIcon, node.LeftImages[0]);
        }

        [Fact]
        public void ChangePlayerGroupByMenu()
        {
            Player player = AddPlayer("amy", 0);
            ShowLoggedIn();
            string question = null;
            Answer(dialog =>
                {
                    ComboBox groups = Field<ComboBox>(dialog, "groupComboBox");
                    groups.SelectedItem = groups.Items.Cast<PlayersGroupComboBoxItem>().First(i => i.ToString() == "Watch List");
                    Ok(dialog);
                },
                Reply(DialogResult.Yes, m => question = m));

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
            Player player = AddPlayer("amy", 0);
            ShowLoggedIn();
            Answer(Reply(DialogResult.Yes, m => { }));

            Drop(tree.Nodes[0].Nodes[0], tree.Nodes[2]);

            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.Same(player, tree.Nodes[2].Nodes[0].Tag);
            Assert.Equal("Stars List", player.PlayerGroup.Name);
        }

        [Fact]
        public void DeletePlayerAfterConfirmation()
        {
            Player player = AddPlayer("amy", 0);
            ShowLoggedIn();
            string question = null;
            Answer(Reply(DialogResult.Yes, m => question = m));

            Click(tree.Nodes[0].Nodes[0], "deletePlayerToolStripMenuItem");

            Assert.Equal(string.Format(Resources.message_delete_player, "amy"), question);
            Assert.Equal(0, tree.Nodes[0].Nodes.Count);
            Assert.Equal(0, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void DragPlayerOntoAnotherReordersPlayers()
        {
            AddPlayer("zed", 0);
            AddPlayer("amy", 0);
            ShowLoggedIn();

            Drop(tree.Nodes[0].Nodes[1], tree.Nodes[0].Nodes[0]);

            Assert.Equal(new[] { "amy", "zed" }, tree.Nodes[0].Nodes.Cast<UltraTreeNode>().Select(n => ((Player)n.Tag).Name));
            Assert.Equal(new[] { "amy", "zed" }, Config.Instance.SmartBuddySettings.PlayersGroups[0].Players.Select(p => p.Name));
        }
    }
}
