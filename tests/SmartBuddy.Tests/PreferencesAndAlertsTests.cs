/*
 * Drives the logged-in main window through the MainWindowTest helpers: each test seats or adds
 * players, shows the window, then clicks a menu item or calls a method and reads back the player
 * tree, the dialogs and Config.Instance. Dialog tests always call Answer with a callback before
 * the Click that opens the dialog. The callback fills or reads the dialog's private controls
 * through Field and then closes it with OK, Cancel or Close. The tree checks go through Texts,
 * which lists only the visible player nodes of one group, so a hidden player simply drops out of
 * the expected string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using SmartBuddyLibrary;
using Xunit;

namespace SmartBuddy.Tests
{
    /// <summary>
    /// The main window in its logged-in state: Preferences, the companion program's players file,
    /// the About box, the Settings menu switches, the player tooltip and the online alert.
    /// </summary>
    public class PreferencesAndAlertsTests : MainWindowTest
    {
        /// <summary>
        /// Starts from no saved settings. The feed service would supply the poker networks; the
        /// test gives the shipped SmartBuddyConfig.xml one network with one site instead, and
        /// skips the stars download.
        /// </summary>
        public PreferencesAndAlertsTests()
        {
            UseSites(site);
        }

        /// <summary>
        /// Replaces the player's ring game tables with a single table of the given type, which
        /// makes the player Active and lets the poker type filters act on it.
        /// </summary>
        private static void SitAt(Player player, PokerType pokerType)
        {
            Table table = new Table();
            table.PokerType = pokerType;
            player.RingGameTables = new Table[] { table };
        }

        /// <summary>
        /// zed plays hold'em, bob and amy omaha; filters are on, so the Preferences filter decides.
        /// </summary>
        private void AddThreeSeatedPlayers()
        {
            SitAt(AddPlayer("zed"), PokerType.Holdem);
            SitAt(AddPlayer("bob"), PokerType.Omaha);
            SitAt(AddPlayer("amy"), PokerType.Omaha);
            Config.Instance.ApplyFilters = true;
        }

        /// <summary>
        /// Joins the texts of the group's visible children in tree order with ", ". Filtered-out
        /// nodes are skipped, and a group with nothing visible gives "".
        /// </summary>
        private static string Texts(UltraTreeNode groupNode)
        {
            List<string> texts = new List<string>();
            foreach (UltraTreeNode node in groupNode.Nodes)
                if (node.Visible)
                    texts.Add(node.Text);
            return string.Join(", ", texts);
        }

        [Fact]
        public void PreferencesOkAppliesSettingsToTheTree()
        {
            AddThreeSeatedPlayers();
            ShowLoggedIn();
            Answer(dialog =>
            {
                // Alphabetic order puts amy before bob. Turning off Holdem hides zed, so the first
                // group expected below is "amy (Site), bob (Site)".
                Field<CheckBox>(dialog, "alphabeticOrderCheckBox").Checked = true;
                Field<CheckBox>(dialog, "autoStartupCheckBox").Checked = true;
                // The assertion further down reads back the client id that the first entry of this
                // list stands for.
                Field<ComboBox>(dialog, "defaultPokerSiteComboBox").SelectedIndex = 0;
                Field<ComboBox>(dialog, "defaultPlayerIconComboBox").SelectedItem = "Star";
                // Selecting the fifth alert entry makes the sound path typed next belong to that
                // alert, which is read back below under the "Star" player type.
                Field<ListBox>(dialog, "alertsListBox").SelectedIndex = 4;
                Field<TextBox>(dialog, "alertSoundFilePathTextBox").Text = "star.wav";
                Field<FiltersSettings>(dialog, "filtersSettings").Holdem = false;
                Ok(dialog);
            });

            // Opening the dialog runs the callback registered by Answer above; Click returns only
            // after OK has closed it.
            Click("preferencesToolStripMenuItem");

            Assert.Equal("amy (Site), bob (Site)", Texts(tree.Nodes[0]));
            Assert.True(Config.Instance.AutoStartup);
            Assert.Equal(2, Config.Instance.DefaultPokerClientId);
            Assert.Equal("Star", Config.Instance.DefaultPlayerIconName);
            Assert.Equal("star.wav", Config.Instance.GetOnlineAlertSettings("Star").AlertSoundFilePath);
        }

        [Fact]
        public void PreferencesCancelDropsTheChanges()
        {
            AddThreeSeatedPlayers();
            ShowLoggedIn();
            Answer(dialog =>
            {
                Field<CheckBox>(dialog, "alphabeticOrderCheckBox").Checked = true;
                Field<CheckBox>(dialog, "showMessageCheckBox").Checked = false;
                Field<FiltersSettings>(dialog, "filtersSettings").Holdem = false;
                Field<Button>(dialog, "cancelButton").PerformClick();
            });

            Click("preferencesToolStripMenuItem");

            // Cancel leaves both the sort and the filter as they were: insertion order, with zed
            // still shown.
            Assert.Equal("zed (Site), bob (Site), amy (Site)", Texts(tree.Nodes[0]));
            Assert.False(Config.Instance.AlphabeticOrder);
            // The unchecked "show message" box was dropped along with the rest.
            Assert.True(Config.Instance.AlertsSettings[Config.OnlineAlertIndex].ShowMessage);
            Assert.True(Config.Instance.FiltersSettings.Holdem);
        }

        [Fact]
        public void CompanionProgramPlayersJoinTheWatchList()
        {
            ShowLoggedIn();
            // Writes the companion program's players file one folder above the per-user data
            // folder. "stranger" names a network that is not in the configured sites, so only
            // "newbie" should be added.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Application.LocalUserAppDataPath), "SmartBuddyPlayers.xml"),
                "<Players>" +
                "<Player><Name>newbie</Name><PokerNetworkId>1</PokerNetworkId><PokerClientId>2</PokerClientId></Player>" +
                "<Player><Name>stranger</Name><PokerNetworkId>7</PokerNetworkId><PokerClientId>7</PokerClientId></Player>" +
                "</Players>");

            // The file is picked up asynchronously, so the test pumps messages for up to ten
            // seconds until the second group gets a child.
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (tree.Nodes[1].Nodes.Count == 0 && DateTime.Now < deadline)
                Application.DoEvents();

            Assert.Equal("newbie (Site)", Texts(tree.Nodes[1]));
            // A count of 1 confirms that the player on the unknown network was not stored.
            Assert.Equal(1, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void AboutBoxShowsProductNameAndVersion()
        {
            ShowLoggedIn();
            string name = null, version = null;
            Answer(dialog =>
            {
                name = Field<Label>(dialog, "productNameLabel").Text;
                version = Field<Label>(dialog, "versionLabel").Text;
                // Closing the box from inside the callback lets the Click below return.
                dialog.Close();
            });

            Click("aboutSmartBuddyToolStripMenuItem");

            Assert.Equal("Smart Buddy", name);
            Assert.Equal("Version 1.0.0.0", version);
        }

        [Fact]
        public void SettingsMenuSwitchesHidePlayers()
        {
            // "away" has no table and so is not active, "star" is flagged as a star, and "seated"
            // plays hold'em at a ring game. Ring games are filtered out.
            AddPlayer("away");
            AddPlayer("star").Star = true;
            SitAt(AddPlayer("seated"), PokerType.Holdem);
            Config.Instance.FiltersSettings.RingGames = false;
            ShowLoggedIn();

            // Each click hides one more player: first the star, then the inactive player, and then
            // the filters hide "seated" because ring games are off.
            Click("showStarsToolStripMenuItem");
            Assert.Equal("away (Site), seated (Site)", Texts(tree.Nodes[0]));
            Click("showActivePlayersToolStripMenuItem");
            Assert.Equal("seated (Site)", Texts(tree.Nodes[0]));
            Click("applyFiltersToolStripMenuItem");
            Assert.Equal("", Texts(tree.Nodes[0]));
            // The three clicks leave the settings with filters on, active-only on and stars
            // hidden.
            Assert.True(Config.Instance.ApplyFilters && Config.Instance.ShowActivePlayers && !Config.Instance.ShowStars);
        }

        [Fact]
        public void TooltipShowsTheHoveredPlayer()
        {
            Player player = AddPlayer("amy"), seenOffline = AddPlayer("bob");
            player.RealName = "Amy Smith";
            seenOffline.LastOnlineTime = new DateTime(2024, 4, 30, 18, 0, 0);
            ShowLoggedIn();
            // Focuses the tree before the mouse move is simulated on it.
            tree.Focus();
            ToolTipPlayerInfoForm tooltip = Get<ToolTipPlayerInfoForm>("toolTipPlayerInfoForm");

            foreach (Player hovered in new[] { seenOffline, player })
            {
                // Walks down from the top one pixel at a time until the node under (0, y) belongs
                // to the player being hovered.
                int y = 0;
                while (tree.GetNodeFromPoint(0, y).Tag != hovered)
                    y++;
                // OnMouseMove is protected on Control, so it is invoked by reflection to simulate
                // hovering at x = 5 on the found row.
                typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.None, 0, 5, y, 0) });
                Assert.Same(hovered, tooltip.Player);
                // amy never had LastOnlineTime set and shows an empty label. bob shows his time
                // formatted with DateTime.ToString().
                Assert.Equal(hovered == player ? string.Empty : seenOffline.LastOnlineTime.ToString(), Field<Label>(tooltip, "lastOnlineLabel").Text);
            }

            // amy is hovered last, so the tooltip now holds her real name.
            Assert.Equal("Amy Smith", Field<Label>(tooltip, "realNameLabel").Text);
            Assert.True(tooltip.Location.X >= 0);
        }

        [Fact]
        public void PlayerComingOnlineShowsAnAlert()
        {
            // A player type with no alert of its own falls back to the online alert.
            Assert.Equal("online.wav", Config.Instance.GetOnlineAlertSettings("Unknown").AlertSoundFilePath);
            // Sounds are turned off so that only the alert window is shown.
            Config.Instance.EnableAlertSounds = false;
            Player player = AddPlayer("amy");
            // The player gets the default player icon, so the alert settings for that icon's type
            // apply.
            player.Icon = Config.Instance.DefaultPlayerIcon.Icon;
            ShowLoggedIn();
            // The player is seated only after the window has shown him offline, so the next tree
            // update sees him come online.
            SitAt(player, PokerType.Holdem);

            // Runs the window's tree update by name, which raises the online alert.
            Call("UpdatePlayersTree");

            AlertForm alert = null;
            // Takes the last AlertForm found among the open forms.
            foreach (Form open in Application.OpenForms)
                if (open is AlertForm)
                    alert = (AlertForm)open;
            Assert.Equal("amy (Site) is online", Field<Label>(alert, "messageLabel").Text);
            // Closes the alert so it does not stay open after the test.
            alert.Close();
        }
    }
}
