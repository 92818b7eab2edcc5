/*
 * Each test edits its own in-memory copy of the feed data and reaches the server only by saving it
 * over DataPath. The constructor does this once, before the window opens. Replies come back
 * through the Windows Forms synchronization context installed on the test thread, so tests that
 * wait for them pump messages in WaitForPlayerNode. Dispose logs out a test that left the login
 * flag set, closes every open alert, and copies the server's own data back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.UltraWinTree;
using SmartBuddy.Properties;
using SmartBuddyLibrary;
using Xunit;

namespace SmartBuddy.Tests
{
    /// <summary>
    /// The feed service jobs, through the main window, against the stand-in feed server that .ci/run
    /// starts on out/tests/FeedData.xml. Each test writes that file from the server's own data file
    /// and starts the program afresh as a guest.
    /// </summary>
    public class FeedServiceTests : MainWindowTest
    {
        /// <summary>
        /// Every element in the data file is in this namespace, so every Element lookup must be
        /// qualified with it.
        /// </summary>
        private static readonly XNamespace Ns = "http://www.pplserver.com/PokerFeedsServices/";
        private static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../tests/FeedData.xml");
        /// <summary>
        /// The server's own data file is only read here; Dispose copies it back over DataPath so
        /// the next test starts from it.
        /// </summary>
        private static readonly string ServerDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../FeedServer/FeedData.xml");
        /// <summary>
        /// Loaded again for each test instance, so edits made by one test never carry over to
        /// another.
        /// </summary>
        private XElement data = XElement.Load(ServerDataPath);

        public FeedServiceTests()
        {
            // Writes the baseline before the window starts fetching, so the server serves known
            // data from the first request.
            Save();
            // As on the thread Application.Run would use, so replies come back to it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            ShowWindow();
        }

        public override void Dispose()
        {
            if (Get<bool>("login"))
                Call("Logout");
            // Closing an alert removes it from OpenForms, so the list is copied first to avoid
            // changing the collection while enumerating it.
            foreach (Form alert in Application.OpenForms.OfType<AlertForm>().ToArray())
                alert.Close();
            base.Dispose();
            // The file is restored after the window is disposed, so the server's data is back in
            // place before the next test's window opens.
            File.Copy(ServerDataPath, DataPath, true);
        }

        [Fact]
        public void StartFetchesNetworksAndStarsAsGuestAndShowsStarsGroup()
        {
            // Ordered before comparing, so the test does not depend on the order of the tree's
            // nodes.
            Assert.Equal(new[] { "PartyPoker", "PokerStars" }, Config.Instance.SmartBuddyConfig.PokerNetworks.Select(n => n.Name));
            UltraTreeNode stars = GroupNode(Resources.group_name_stars_list);
            Assert.Equal(new[] { "FlopKing", "RiverQueen" }, stars.Nodes.Cast<UltraTreeNode>().Select(n => ((Player)n.Tag).Name).OrderBy(n => n));
        }

        [Fact]
        public void LoginFlagsEmptyFieldsThenLicenceCheckRefuses()
        {
            ErrorProvider errorProvider = Get<ErrorProvider>("errorProvider");
            Get<Button>("loginButton").PerformClick();
            Assert.Equal(Resources.message_enter_valid_userid, errorProvider.GetError(Get<TextBox>("userIdTextBox")));
            Assert.Equal(Resources.message_enter_valid_password, errorProvider.GetError(Get<TextBox>("passwordTextBox")));
            Get<TextBox>("userIdTextBox").Text = "someone";
            Get<TextBox>("passwordTextBox").Text = "secret";
            string message = null;
            // Records the message box text that the login click brings up, so it can be checked
            // after the click returns.
            Answer(box => message = CloseMessageBox(box));
            // The renewal page opened after the message can fail: Mono on Linux opens no web pages.
            Record.Exception(() => Get<Button>("loginButton").PerformClick());
            Assert.Equal(Resources.message_license_expired, message);
            Assert.False(Get<bool>("login"));
        }

        [Fact]
        public void ActivityShowsTableNodeCountsPlayerAndAlertsOnline()
        {
            LogIn();
            // RiverQueen sits only at Aludra in the baseline data, hence exactly one table node.
            UltraTreeNode player = WaitForPlayerNode("RiverQueen", node => node.Nodes.Count == 1);
            Assert.Equal("Aludra  0.5/1 Holdem No Limit  Players: 6  Avg Pot: $12.5  Plrs/Flop: %35  H/hr: 80", player.Nodes[0].Text);
            // The group count drops from 2/2 here to 1/2 once RiverQueen leaves every table, in
            // the next test.
            Assert.Equal("Stars List (2/2)", player.Parent.Text);
            Assert.NotNull(Get<object>("receiveClient"));
            Assert.Contains(Application.OpenForms.OfType<AlertForm>(), a => a.Online && a.Player.Name == "RiverQueen");
        }

        [Fact]
        public void ActivityFollowsDataFileChangesWithJoinedAndOfflineAlerts()
        {
            // Turns on the joined alert so that the new Bondi seat raises one.
            Config.Instance.AlertsSettings[Config.JoinedAlertIndex].ShowMessage = true;
            LogIn();
            WaitForPlayerNode("RiverQueen", node => node.Nodes.Count == 1);
            // Seat 201 is the one that gives RiverQueen her node. It is copied with new XElement,
            // so her seat at Aludra stays.
            XElement seat = Table("Aludra").Element(Ns + "Players").Elements().First(p => (int)p.Element(Ns + "PlayerId") == 201);
            Table("Bondi").Element(Ns + "Players").Add(new XElement(seat));
            Save();
            WaitForPlayerNode("RiverQueen", node => node.Nodes.Count == 2);
            Assert.Contains(Application.OpenForms.OfType<AlertForm>(), a => a.Table != null && a.Table.Name == "Bondi");
            foreach (XElement table in data.Element(Ns + "Tables").Elements())
                table.Element(Ns + "Players").Elements().Where(p => (int)p.Element(Ns + "PlayerId") == 201).Remove();
            Save();
            UltraTreeNode player = WaitForPlayerNode("RiverQueen", node => node.Nodes.Count == 0);
            Assert.Equal("Stars List (1/2)", player.Parent.Text);
            Assert.Contains(Application.OpenForms.OfType<AlertForm>(), a => a.Table == null && !a.Online && a.Player.Name == "RiverQueen");
        }

        [Fact]
        public void ActivityComesThroughSoapWhenSocketIsDown()
        {
            // Points the socket server at an address where it does not run, so activity can only
            // arrive by the SOAP service.
            Settings.Default["SmartBuddy_SmartBuddyServer"] = "127.0.0.2";
            try
            {
                LogIn();
                WaitForPlayerNode("RiverQueen", node => node.Nodes.Count == 1);
            }
            finally
            {
                // Restores the saved settings even when the wait fails.
                Settings.Default.Reload();
            }
            // Set by the service call's completion only.
            Assert.True(Get<bool>("attemptConnect"));
        }

        [Fact]
        public void UpdateStarsListAddsDataFileStars()
        {
            // Adds a star, NewStar with id 204, that the window has not seen yet.
            data.Element(Ns + "Stars").Add(new XElement(Ns + "PokerPlayer", new XElement(Ns + "PlayerId", 204),
                new XElement(Ns + "Name", "NewStar"), new XElement(Ns + "PokerNetworkId", 2), new XElement(Ns + "PokerClientId", 2),
                new XElement(Ns + "RealName", "Ann New"), new XElement(Ns + "Notes", "")));
            Save();
            // Sets only the flag rather than using LogIn, so no connection is opened before the
            // menu command.
            Set("login", true);
            Click("updateStarsListToolStripMenuItem");
            Player star = GroupNode(Resources.group_name_stars_list).Nodes.Cast<UltraTreeNode>().Select(n => (Player)n.Tag).Single(p => p.Name == "NewStar");
            Assert.True(star.Star);
        }

        [Fact]
        public void LogoutSavesSettingsOnServiceForNextLoad()
        {
            LogIn();
            Config.Instance.SmartBuddySettings.AddPlayersGroup("Kept on the service");
            Click("logoutToolStripMenuItem");
            Assert.False(Get<bool>("login"));
            // Drops the local settings, so the new group can only come back from the service.
            Config.Reload();
            SmartBuddyRemoteSettings settings = Config.Instance.LoadSettingsFromServer();
            Assert.Contains(settings.PlayersGroups, g => g.Name == "Kept on the service");

            // With the service gone, the failed upload is reported and the logout still ends.
            LogIn();
            Config.Instance.UpdateStars = false;
            // Nothing listens on port 1, so the settings upload at logout fails.
            Config.Instance.PokerFeedsService.Url = "http://localhost:1/PokerFeedsService.asmx";
            string message = null;
            Answer(box => message = CloseMessageBox(box));
            Click("logoutToolStripMenuItem");
            Assert.StartsWith(Resources.message_server_error, message);
            Assert.False(Get<bool>("login"));
            // Even after the failed upload, the user is back to the guest name.
            Assert.Equal(Config.GuestUserName, Config.Instance.UserTokenName);
        }

        [Fact]
        public void ObtainTrialLicenseSendsRequestAndShowsRefusal()
        {
            string message = null;
            // The first handler fills in the trial dialog and accepts it; the second catches the
            // refusal message that follows.
            Answer(dialog =>
                {
                    Field<TextBox>(dialog, "emailTextBox").Text = "someone@example.com";
                    Ok(dialog);
                },
                box => message = CloseMessageBox(box));
            Get<Button>("getTrialLicenseButton").PerformClick();
            Assert.Equal(Resources.message_trial_license_request_failed, message);
        }

        /// <summary>
        /// The state a successful login leaves (the stand-in server refuses every login), then the
        /// connection it opens.
        /// </summary>
        private void LogIn()
        {
            Set("login", true);
            Get<ToolStripMenuItem>("logoutToolStripMenuItem").Enabled = true;
            Call("ConnectToSmartBuddyServer");
        }

        private XElement Table(string name)
        {
            // Single throws if the table name is absent or appears twice.
            return data.Element(Ns + "Tables").Elements().Single(t => (string)t.Element(Ns + "Name") == name);
        }

        private void Save()
        {
            data.Save(DataPath);
        }

        private UltraTreeNode GroupNode(string name)
        {
            // Finds a group by its PlayersGroup tag, not by the node text, which also carries
            // counts.
            return tree.Nodes.Cast<UltraTreeNode>().Single(n => ((PlayersGroup)n.Tag).Name == name);
        }

        /// <summary>
        /// Lets the window handle replies until the player's node passes the check.
        /// </summary>
        private UltraTreeNode WaitForPlayerNode(string name, Func<UltraTreeNode, bool> check)
        {
            // Searches every group's player nodes. Single fails if the player is missing or
            // appears in two groups.
            Func<UltraTreeNode> find = () => tree.Nodes.Cast<UltraTreeNode>()
                .SelectMany(g => g.Nodes.Cast<UltraTreeNode>()).Single(n => ((Player)n.Tag).Name == name);
            // Polls every 20 ms for up to 15 seconds, at most about 750 rounds. DoEvents runs the
            // replies posted to the window's context. The Assert after the loop reports a timeout
            // as a test failure.
            for (DateTime end = DateTime.Now.AddSeconds(15); !check(find()) && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.True(check(find()));
            return find();
        }
    }
}
