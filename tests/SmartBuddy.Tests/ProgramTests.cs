/*
 * Tests the program as a whole: settings written by Config and read back after Config.Reload, the
 * window hiding to the tray, Open Table writing its script settings and waiting on the host, and
 * real process starts through the updater. Open Table needs a PokerStars install path, which the
 * test writes into the registry. Dispose deletes that key after every test. Start launches
 * SmartBuddy.exe under mono and finds the process it spawns by scanning /proc.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinTree;
using Microsoft.Win32;
using NetPPLScriptHost;
using SmartBuddy.Properties;
using SmartBuddyLibrary;
using Xunit;

namespace SmartBuddy.Tests
{
    /// <summary>
    /// The program's start, its settings across a restart, the tray and Open Table, with the
    /// stand-in feed server that .ci/run starts.
    /// </summary>
    public class ProgramTests : MainWindowTest
    {
        /// <summary>
        /// The registry key under which the client's InstallPath is read; Open Table combines that
        /// path with PokerStars.exe.
        /// </summary>
        private const string ClientKey = @"SOFTWARE\Wow6432Node\PokerStars";
        /// <summary>
        /// The folder holding the running test executable, where Start expects to find
        /// SmartBuddy.exe.
        /// </summary>
        private static readonly string ProgramFolder = Path.GetDirectoryName(Application.ExecutablePath);

        public override void Dispose()
        {
            base.Dispose();
            // Passing false makes the delete a no-op for the tests that never created the key.
            Registry.LocalMachine.DeleteSubKeyTree(ClientKey, false);
        }

        [Fact]
        public void SettingsAreKeptAcrossARestart()
        {
            // Skips the stars download so that only the data added here ends up in the tree.
            Config.Instance.UpdateStars = false;
            Config.Instance.AlphabeticOrder = true;
            SmartBuddySettings settings = Config.Instance.SmartBuddySettings;
            // The assertions show the client looked up by (2, 2) as PokerStars.
            Player player = settings.AddPlayer("Ace", settings.AddPlayersGroup("Regulars"), Config.Instance.SmartBuddyConfig.GetPokerClient(2, 2));
            player.RealName = "Al";
            PlayerIcon icon = new PlayerIcon();
            icon.Name = "Mine";
            // Reuses the Star icon's picture so the new icon has valid image bytes to save.
            icon.ImageBytes = Config.Instance.SmartBuddyConfig.GetPlayerIcon("Star").ImageBytes;
            Config.Instance.SmartBuddyConfig.AddIcon(icon);
            Config.Instance.Save(false);

            // Rereads the saved settings, so the window built next shows what came from disk and
            // not the objects set up above.
            Config.Reload();
            ShowWindow();

            // The group is found by its tag's name rather than by index, because the default lists
            // are also in the tree.
            UltraTreeNode group = tree.Nodes.Cast<UltraTreeNode>().Single(n => ((PlayersGroup)n.Tag).Name == "Regulars");
            // The node text combines name, real name and client as "Ace - Al (PokerStars)".
            Assert.Equal("Ace - Al (PokerStars)", group.Nodes[0].Text);
            // Alphabetic order shows up as an ascending sort on the tree's top level.
            Assert.Equal(SortType.Ascending, tree.NodeLevelOverrides[0].Sort);
            Assert.NotNull(Config.Instance.SmartBuddyConfig.GetPlayerIcon("Mine"));
        }

        [Fact]
        public void ClosingKeepsTheWindowInTheTrayAndExitEndsIt()
        {
            Config.Instance.UpdateStars = false;
            ShowWindow();

            // Closing only hides the window: it stays undisposed and leaves the taskbar.
            form.Close();
            Assert.False(form.IsDisposed);
            Assert.False(form.ShowInTaskbar);

            Click("exitToolStripMenuItem");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void OpenTableWritesTheSettingsAndClosesTheWaitWindowWithTheHostsMessage()
        {
            string clientFolder = Path.Combine(Path.GetTempPath(), "SmartBuddyClient");
            Directory.CreateDirectory(clientFolder);
            // With the install path pointing at the temporary folder, the client path expected
            // below becomes clientFolder\PokerStars.exe.
            Registry.LocalMachine.CreateSubKey(ClientKey).SetValue("InstallPath", clientFolder);
            Config.Instance.UpdateStars = false;
            // Filters off, so the table shows up whatever the Preferences filter says.
            Config.Instance.ApplyFilters = false;
            SmartBuddySettings settings = Config.Instance.SmartBuddySettings;
            Player player = settings.AddPlayer("Ace", settings.PlayersGroups[0], Config.Instance.SmartBuddyConfig.GetPokerClient(2, 2));
            Table table = new Table();
            table.Name = "Bondi";
            table.PokerType = PokerType.Omaha;
            table.LimitType = LimitType.PotLimit;
            table.MinStake = 0.5;
            player.RingGameTables = new Table[] { table };
            ShowLoggedIn();
            string message = null;
            // Records the text of the message box that comes up while Open Table runs.
            Answer(box => message = CloseMessageBox(box));

            // Selects the third level of the tree: first group, its first player, that player's
            // first table.
            tree.ActiveNode = tree.Nodes[0].Nodes[0].Nodes[0];
            Click("openTableToolStripMenuItem");

            WaitTableForm wait = Application.OpenForms.OfType<WaitTableForm>().Single();
            // OpenTable.settings sits two folders above the per-user data folder. Its first
            // section holds the parameters of the table to open.
            Section section = ScriptSettings.Load(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Application.LocalUserAppDataPath)), "OpenTable.settings")).GetSection(0);
            Assert.Equal("Bondi", section.GetParam("TableName"));
            Assert.Equal(Path.Combine(clientFolder, "PokerStars.exe"), section.GetParam("PokerClientPath"));
            Assert.Equal(0.5, Convert.ToDouble(section.GetParam("MinStake")));
            // Pumps messages for up to 30 seconds until the host's message closes the wait window.
            for (DateTime end = DateTime.Now.AddSeconds(30); !wait.IsDisposed && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.True(wait.IsDisposed);
            Assert.Equal(Resources.message_runpokerclient, message);
        }

        [Fact]
        public void PlainStartGoesThroughTheUpdaterAndStartupNeedsAutoStartup()
        {
            // The saved config file. Deleting it means the "Startup" run below finds AutoStartup
            // off.
            string configFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "IxroTix", "Smart Buddy", Config.ConfigFileName);
            File.Delete(configFile);

            // With no saved AutoStartup, a "Startup" launch produces no window, while a plain
            // launch does.
            Assert.Null(Start("Startup"));
            Process window = Start();
            Assert.NotNull(window);
            window.Kill();

            Config.Instance.AutoStartup = true;
            // Writes a config with AutoStartup on in Config's own XML form, so the next "Startup"
            // launch must open the window.
            using (FileStream fs = File.Create(configFile))
                new XmlSerializer(typeof(Config)).Serialize(fs, Config.Instance);
            window = Start("Startup");
            Assert.NotNull(window);
            window.Kill();
            File.Delete(configFile);
        }

        /// <summary>
        /// Starts SmartBuddy.exe as a user does and returns the copy the updater started again,
        /// still running its window after a few seconds, or null when none came.
        /// </summary>
        private static Process Start(params string[] args)
        {
            // Runs the program under mono with the given arguments. The launched copy itself must
            // exit within 30 seconds.
            Process start = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(ProgramFolder, "SmartBuddy.exe") + "\" " + string.Join(" ", args)) { UseShellExecute = false });
            Assert.True(start.WaitForExit(30000));
            // For up to ten seconds, checks every 200 ms each /proc entry's command line.
            for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(200))
                foreach (string cmdline in Directory.GetDirectories("/proc").Select(d => Path.Combine(d, "cmdline")))
                {
                    string text;
                    try
                    {
                        text = File.ReadAllText(cmdline);
                    }
                    catch (Exception)
                    {
                        // Entries that have no cmdline file or that vanish while being read are
                        // skipped.
                        continue;
                    }
                    // Command-line arguments in cmdline are separated by NUL, so this matches a
                    // process started as SmartBuddy.exe followed by an argument beginning with
                    // "Update".
                    if (text.Contains("SmartBuddy.exe\0Update"))
                    {
                        // The process id is the name of the /proc directory that holds the cmdline
                        // file.
                        Process window = Process.GetProcessById(int.Parse(Path.GetFileName(Path.GetDirectoryName(cmdline))));
                        // Waits three seconds so that a copy which exits right away fails the
                        // assertion.
                        Thread.Sleep(3000);
                        Assert.False(window.HasExited);
                        return window;
                    }
                }
            return null;
        }
    }
}
