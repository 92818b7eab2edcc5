/*
 * Exercises importing players from a delimited text file, from each poker client's notes file and
 * from a PostgreSQL database, and exporting each group to its own text file, all through File menu
 * dialogs driven by queued Answer callbacks. Two tests call the notes parsers directly on files in
 * the shared temp folder. Input files and settings are prepared before ShowLoggedIn, and the
 * answers are queued before Click, because Click does not return while the first dialog runs. Each
 * test starts with an empty folder. Dispose removes the registry key that the poker-client import
 * writes, after the base class has closed the window.
 */
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SmartBuddy.Properties;
using SmartBuddyLibrary;
using Xunit;

namespace SmartBuddy.Tests
{
    /// <summary>
    /// Import and export through the File menu's dialogs of the main window in its logged-in
    /// state, with the networks of the stand-in feed server (1 PartyPoker, 2 PokerStars) and the
    /// PostgreSQL server .ci/run starts (database, user and password "smartbuddy").
    /// </summary>
    public class ImportExportTests : MainWindowTest
    {
        /// <summary>
        /// On 64-bit Windows, a 32-bit process reading HKLM\SOFTWARE\SmartBuddyTests is redirected
        /// to this key; ImportFromPokerClient writes values here while giving the clients
        /// RegisterKey paths without the Wow6432Node segment.
        /// </summary>
        private const string ClientsKey = @"SOFTWARE\Wow6432Node\SmartBuddyTests";
        /// <summary>
        /// One folder under the temp path is shared by all tests in the class: inputs, client
        /// folders and export output all go here.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SmartBuddyImportExportTests");

        /// <summary>
        /// Starts from no saved settings, so the groups are Buddy List, Watch List and Stars List.
        /// </summary>
        public ImportExportTests()
        {
            // This class does not call UseSites, so it turns the stars update off itself.
            Config.Instance.UpdateStars = false;
            // Leftovers from an earlier run are removed, so the export test's file listing sees
            // only files written by the current test.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Passing false means no exception is thrown for tests that never created the key.
            Registry.LocalMachine.DeleteSubKeyTree(ClientsKey, false);
        }

        [Fact]
        public void ImportTextFileIntoChosenGroup()
        {
            // Fields are network id, name, real name, icon and notes. Bob's empty network and icon
            // fall back to the dialog's PokerStars (network 2) and the chosen Star icon, Alice's
            // "Yellow" overrides the chosen icon, and FlopKing names network 1. The file is
            // written as UTF-16 to match format index 1.
            string path = Write("players.txt", "2,Alice,Alice Müller,Yellow,bluffs\n,Bob,Bob Jones,,calls\n1,FlopKing,Frank Lopez\n", Encoding.Unicode);
            ShowLoggedIn();
            string message = null;
            Answer(dialog =>
                {
                    Browsed(dialog, "filePathTextBox", path, "importButton");
                    Field<ComboBox>(dialog, "fieldDelimiterComboBox").Text = ",";
                    Field<ComboBox>(dialog, "fileFormatComboBox").SelectedIndex = 1;
                    // The site chosen here is the fallback for lines with an empty first field,
                    // which is why Bob is looked up on network 2.
                    Choose(dialog, "pokerSiteComboBox", "PokerStars");
                    Choose(dialog, "groupComboBox", "Watch List");
                    // This icon applies to players whose line names no icon.
                    Field<Button>(dialog, "changeIconButton").PerformClick();
                },
                icons => ChooseIcon(icons, "Star"),
                dialog => Field<Button>(dialog, "importButton").PerformClick(),
                box => message = CloseMessageBox(box),
                dialog => dialog.Close());

            Click("fromTextFileToolStripMenuItem");

            Assert.Equal(Resources.message_import_complete_successfully, message);
            SmartBuddySettings settings = Config.Instance.SmartBuddySettings;
            Player alice = settings.GetPlayerByName(2, "Alice"), bob = settings.GetPlayerByName(2, "Bob"), frank = settings.GetPlayerByName(1, "FlopKing");
            // Players are added to the chosen group in the file's line order.
            Assert.Equal(new[] { alice, bob, frank }, settings.GetGroup("Watch List").Players);
            Assert.Equal(new[] { 1, 1, 101 }, new[] { frank.PokerNetworkId, frank.PokerClientId, frank.PlayerId });
            Assert.Equal(new object[] { "Alice Müller", new[] { "bluffs" }, 202 }, new object[] { alice.RealName, alice.Notes, alice.PlayerId });
            Assert.Equal(new object[] { "Bob Jones", new[] { "calls" }, 203 }, new object[] { bob.RealName, bob.Notes, bob.PlayerId });
            Assert.Same(Config.Instance.SmartBuddyConfig.GetPlayerIcon("Yellow").Icon, alice.Icon);
            Assert.Same(Config.Instance.SmartBuddyConfig.GetPlayerIcon("Star").Icon, bob.Icon);
        }

        [Fact]
        public void TextImportRefusesMissingGroupAndRepeatedFieldIndex()
        {
            // The file has a single semicolon-separated line; only the two refusals are under
            // test.
            string path = Write("players.txt", "2;Alice\n", Encoding.UTF8);
            ShowLoggedIn();
            string noGroup = null, badLayout = null;
            Answer(dialog =>
                {
                    Browsed(dialog, "filePathTextBox", path, "importButton");
                    // Pressing import with no group chosen gives the first refusal; the dialog
                    // then returns for the next answer.
                    Field<Button>(dialog, "importButton").PerformClick();
                },
                box => noGroup = CloseMessageBox(box),
                dialog =>
                {
                    Choose(dialog, "groupComboBox", "Watch List");
                    // Giving the notes column index 1 leads the dialog to refuse the layout with
                    // message_invalid_field_index.
                    Field<NumericUpDown>(dialog, "notesFieldIndexNumericUpDown").Value = 1;
                    Field<Button>(dialog, "importButton").PerformClick();
                },
                box => badLayout = CloseMessageBox(box),
                dialog => dialog.Close());

            Click("fromTextFileToolStripMenuItem");

            Assert.Equal(Resources.message_select_group, noGroup);
            Assert.Equal(Resources.message_invalid_field_index, badLayout);
            // Neither refusal imports anything.
            Assert.Equal(0, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void ImportPartyPokerNotes()
        {
            // In the PartyPoker format a bracketed name opens a block, and the lines below it
            // become that player's notes.
            Player[] players = ImportFromPokerClient("PartyPoker", "[Carol]\nlimps\nfolds to 3-bets\n[Dave]\ncalls\n");

            Assert.Equal(new[] { "Carol", "Dave" }, players.Select(p => p.Name));
            Assert.Equal(new[] { "limps", "folds to 3-bets" }, players[0].Notes);
            Assert.Equal(new[] { "calls" }, players[1].Notes);
            // PartyPoker players get client 1 here, and PokerStars players get client 2 below.
            Assert.Equal(1, players[0].PokerClientId);
        }

        [Fact]
        public void ImportPokerStarsNotes()
        {
            // A newline inside a note element splits it into two note lines.
            Player[] players = ImportFromPokerClient("PokerStars", "<notes version=\"1\"><note player=\"Erin\" label=\"-1\">3-bets light\nshoves</note></notes>");

            Assert.Equal("Erin", players.Single().Name);
            Assert.Equal(new[] { "3-bets light", "shoves" }, players[0].Notes);
            Assert.Equal(2, players[0].PokerClientId);
        }

        [Fact]
        public void ImportPokerTrackerDatabaseSetUpInDatabaseSettings()
        {
            // A clone is used so the connection used for seeding does not change the configured
            // entry; the configured entry gets its values only through the dialog, as the last
            // assertion checks.
            DatabaseSettings database = (DatabaseSettings)Config.Instance.DatabasesSettings[0].Clone();
            database.Database = database.UserName = database.Password = "smartbuddy";
            // Create-if-missing plus delete keeps the seeding repeatable against a server that
            // persists between runs.
            Execute(database, "CREATE TABLE IF NOT EXISTS player (player_name text)");
            Execute(database, "DELETE FROM player");
            // The @name placeholder is bound by Execute's optional argument.
            Execute(database, "INSERT INTO player (player_name) VALUES (@name)", "Frank");
            Execute(database, "INSERT INTO player (player_name) VALUES (@name)", "Gina");
            ShowLoggedIn();

            // 5432 is PostgreSQL's standard port.
            string message = ImportFromPokerTracker(5432);

            Assert.Equal(Resources.message_import_complete_successfully, message);
            // Names are sorted because the test does not fix the order in which rows come back.
            Assert.Equal(new[] { "Frank", "Gina" }, Config.Instance.SmartBuddySettings.GetGroup("Watch List").Players.Select(p => p.Name).OrderBy(n => n));
            // Completing the setup dialog saves the entry back into the settings and marks it as
            // the default.
            Assert.True(Config.Instance.DatabasesSettings[0].Default);
            Assert.Equal("smartbuddy", Config.Instance.DatabasesSettings[0].Database);
        }

        [Fact]
        public void PokerTrackerImportShowsErrorWhenDatabaseCannotBeReached()
        {
            ShowLoggedIn();

            // A port the test expects no server to be listening on, so the connection fails.
            string message = ImportFromPokerTracker(1);

            // Only the text before the "{0}" placeholder is compared, because the part filled in
            // at run time varies.
            Assert.StartsWith(Resources.message_import_error.Substring(0, Resources.message_import_error.IndexOf("{0}")), message);
            Assert.Equal(0, Config.Instance.SmartBuddySettings.PlayersCount);
        }

        [Fact]
        public void ExportWritesOneFilePerGroupWithChosenColumnsDelimiterAndEncoding()
        {
            SmartBuddySettings settings = Config.Instance.SmartBuddySettings;
            // Network 2, client 2, is PokerStars.
            PokerClient pokerStars = Config.Instance.SmartBuddyConfig.GetPokerClient(2, 2);
            // Amy is placed in Buddy List and Zed in Watch List, which leaves Stars List empty.
            Player amy = settings.AddPlayer("Amy", settings.PlayersGroups[0], pokerStars);
            amy.RealName = "Amy Ström";
            amy.Notes = new[] { "bluffs", "tilts" };
            settings.AddPlayer("Zed", settings.PlayersGroups[1], pokerStars);
            ShowLoggedIn();
            string message = null;
            Answer(dialog =>
                {
                    Browsed(dialog, "folderPathTextBox", folder, "exportButton");
                    // Both the path box and the browser dialog's SelectedPath are set, as a real
                    // Browse would leave them.
                    Field<FolderBrowserDialog>(dialog, "folderBrowserDialog").SelectedPath = folder;
                    Field<ComboBox>(dialog, "fieldDelimiterComboBox").Text = ",";
                    Field<ComboBox>(dialog, "fileFormatComboBox").SelectedIndex = 1;
                    // With the icon column off, the exported lines contain no icon field.
                    Field<CheckBox>(dialog, "iconCheckBox").Checked = false;
                    Field<Button>(dialog, "exportButton").PerformClick();
                },
                box => message = CloseMessageBox(box),
                dialog => dialog.Close());

            Click("exportToolStripMenuItem");

            Assert.Equal(Resources.message_export_complete_successfully, message);
            // Each group, including the empty Stars List, gets its own file named after the group.
            Assert.Equal(new[] { "Buddy List.txt", "Stars List.txt", "Watch List.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            // Amy's line reads network 2, name, real name, then each note followed by a tab.
            // Format index 1 writes UTF-16, which is how the file is read back.
            Assert.Equal(new[] { "2,Amy,Amy Ström,bluffs\ttilts\t" }, File.ReadAllLines(Path.Combine(folder, "Buddy List.txt"), Encoding.Unicode));
            // Zed has no real name and no notes, so both fields are empty and the line ends in
            // ",,".
            Assert.Equal(new[] { "2,Zed,," }, File.ReadAllLines(Path.Combine(folder, "Watch List.txt"), Encoding.Unicode));
        }

        [Fact]
        public void PartyPokerParserSkipsLinesBeforeTheFirstNameAndEndsEachBlockAtTheNext()
        {
            // "stray line" comes before any name and is dropped. "  [Bob]  " is recognised despite
            // the spaces around it, "tight\r\n" ends up as "tight", and Bob's two lines are joined
            // with "\n".
            string path = Write("notes.txt", "stray line\n[Ann]\ntight\r\n  [Bob]  \nloose\nlate\n", Encoding.UTF8);

            NotesItem[] items = new PartyPokerNotesParser().Parse(path);

            Assert.Equal(new[] { "Ann", "Bob" }, items.Select(i => i.Name));
            Assert.Equal(new[] { "tight", "loose\nlate" }, items.Select(i => i.Text));
        }

        [Fact]
        public void PokerStarsParserGivesNoNameToANoteWithoutPlayer()
        {
            // The labels element is skipped, and a note without a player attribute keeps its text
            // with a null name.
            string path = Write("notes.xml", "<notes><labels /><note player=\"Ann\">tight</note><note>orphan</note></notes>", Encoding.UTF8);

            NotesItem[] items = new PokerStarsNotesParser().Parse(path);

            Assert.Equal(new[] { "Ann", null }, items.Select(i => i.Name));
            Assert.Equal(new[] { "tight", "orphan" }, items.Select(i => i.Text));
        }

        /// <summary>
        /// Installs both clients, each in a folder of its own found through the registry value
        /// its settings name, gives the chosen one the notes file and imports it into Watch List.
        /// </summary>
        private Player[] ImportFromPokerClient(string site, string notes)
        {
            // Every client of every configured network gets its own folder and registry value, so
            // both sites appear in the dialog, but only the chosen site gets a notes file.
            foreach (PokerNetwork network in Config.Instance.SmartBuddyConfig.PokerNetworks)
                foreach (PokerClient client in network.PokerClients)
                {
                    string clientFolder = Directory.CreateDirectory(Path.Combine(folder, client.Name)).FullName;
                    // An empty file named by client.FileName is created in each client's folder.
                    File.WriteAllText(Path.Combine(clientFolder, client.FileName), string.Empty);
                    if (client.Name == site)
                        File.WriteAllText(Path.Combine(clientFolder, client.NotesFileName), notes);
                    // The key given to the program omits Wow6432Node, while the value is written
                    // under ClientsKey, which includes it.
                    client.RegisterKey = @"SOFTWARE\SmartBuddyTests\" + client.Name;
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + ClientsKey + @"\" + client.Name, client.RegisterValue, clientFolder);
                }
            ShowLoggedIn();
            string message = null;
            Answer(dialog =>
                {
                    Choose(dialog, "pokerSiteComboBox", site);
                    Choose(dialog, "groupComboBox", "Watch List");
                    Field<Button>(dialog, "importButton").PerformClick();
                },
                box => message = CloseMessageBox(box),
                dialog => dialog.Close());

            Click("fromPokerClientToolStripMenuItem");

            Assert.Equal(Resources.message_import_complete_successfully, message);
            // Players are read back from the group in the order the import added them.
            return Config.Instance.SmartBuddySettings.GetGroup("Watch List").Players;
        }

        /// <summary>
        /// Sets up the PostgreSQL server's entry in the database settings, then imports its
        /// players into Watch List; returns the message the import ends with.
        /// </summary>
        private string ImportFromPokerTracker(int port)
        {
            string message = null;
            Answer(dialog =>
                {
                    Choose(dialog, "sqlServerComboBox", "PostgreSQL");
                    // The editor for the chosen server is the first control in settingsGroupBox,
                    // and its fields are reached through that control.
                    Control editor = Field<GroupBox>(dialog, "settingsGroupBox").Controls[0];
                    Field<TextBox>(editor, "hostTextBox").Text = "localhost";
                    Field<NumericUpDown>(editor, "portNumericUpDown").Value = port;
                    Field<TextBox>(editor, "databaseTextBox").Text = "smartbuddy";
                    Field<TextBox>(editor, "userNameTextBox").Text = "smartbuddy";
                    Field<TextBox>(editor, "passwordTextBox").Text = "smartbuddy";
                    // Confirming the setup dialog leads to the import dialog, which takes the next
                    // answer.
                    Ok(dialog);
                },
                dialog =>
                {
                    Choose(dialog, "groupComboBox", "Watch List");
                    Field<Button>(dialog, "importButton").PerformClick();
                },
                box => message = CloseMessageBox(box),
                dialog => dialog.Close());

            Click("fromPokerTrackerToolStripMenuItem");

            return message;
        }

        private static void Execute(DatabaseSettings database, string sql, string name = null)
        {
            // Each call opens its own connection, which is disposed when the call ends.
            using (DbConnection connection = database.CreateConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                if (name != null)
                {
                    DbParameter parameter = command.CreateParameter();
                    // The parameter is added without the "@" prefix that the SQL text uses.
                    parameter.ParameterName = "name";
                    parameter.Value = name;
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        private string Write(string name, string text, Encoding encoding)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text, encoding);
            return path;
        }

        /// <summary>
        /// Leaves the path box and the button as choosing the path with Browse does.
        /// </summary>
        private static void Browsed(Form dialog, string pathTextBox, string path, string button)
        {
            Field<TextBox>(dialog, pathTextBox).Text = path;
            Field<Button>(dialog, button).Enabled = true;
        }
    }
}
