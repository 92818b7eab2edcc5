using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinTree;
using SmartBuddyLibrary;
using Xunit;

// Every test class drives the one Config.Instance and the same per-user folder, so they run one
// after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartBuddy.Tests
{
    /// <summary>
    /// Base of the tests that drive the main window: each starts from no saved settings and answers
    /// the program's modal dialogs from inside their own message loops.
    /// </summary>
    public abstract class MainWindowTest : IDisposable
    {
        protected SmartBuddyForm form;
        protected UltraTree tree;
        /// <summary>
        /// The site that AddPlayer puts players on, alone on network 1.
        /// </summary>
        protected readonly PokerClient site = Site(1, 2, "Site");
        private Timer answerTimer = new Timer();
        private List<Form> dialogs = new List<Form>();

        protected MainWindowTest()
        {
            string dataFolder = Path.GetDirectoryName(Application.LocalUserAppDataPath);
            File.Delete(Path.Combine(dataFolder, Config.ConfigFileName));
            File.Delete(Path.Combine(dataFolder, Config.SmartBuddyConfigFileName));
            Config.Reload();
        }

        /// <summary>
        /// The dialogs are disposed here too: under Mono a dialog left to its finalizer still
        /// detaches from its owner, which fails once the owner is gone.
        /// </summary>
        public virtual void Dispose()
        {
            answerTimer.Dispose();
            foreach (Form dialog in dialogs)
                dialog.Dispose();
            if (form != null && !form.IsDisposed)
            {
                Field<Timer>(Get<TableSharkPlayersUpdater>("tableSharkPlayersUpdater"), "timer").Stop();
                form.Dispose();
            }
        }

        /// <summary>
        /// A site alone on its network.
        /// </summary>
        protected static PokerClient Site(int networkId, int clientId, string name)
        {
            PokerNetwork network = new PokerNetwork();
            network.PokerNetworkId = networkId;
            PokerClient client = new PokerClient();
            client.PokerClientId = clientId;
            client.Name = name;
            network.PokerClients = new PokerClient[] { client };
            return client;
        }

        /// <summary>
        /// Gives the shipped SmartBuddyConfig.xml the sites' networks in place of the feed
        /// service's, and skips the stars download.
        /// </summary>
        protected static void UseSites(params PokerClient[] sites)
        {
            Config.Instance.UpdateStars = false;
            SmartBuddyConfig smartBuddyConfig;
            using (FileStream fs = File.OpenRead(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                Config.SmartBuddyConfigFileName)))
                smartBuddyConfig = (SmartBuddyConfig)new XmlSerializer(typeof(SmartBuddyConfig)).Deserialize(fs);
            smartBuddyConfig.PokerNetworks = sites.Select(s => s.PokerNetwork).ToArray();
            Config.Instance.SmartBuddyConfig = smartBuddyConfig;
        }

        /// <summary>
        /// Adds the player on site to the first group.
        /// </summary>
        protected Player AddPlayer(string name)
        {
            SmartBuddySettings settings = Config.Instance.SmartBuddySettings;
            return settings.AddPlayer(name, settings.PlayersGroups[0], site);
        }

        protected void ShowWindow()
        {
            form = new SmartBuddyForm();
            form.Show();
            tree = Get<UltraTree>("playersTree");
        }

        /// <summary>
        /// Shows the main window in the state a successful login leaves it in, since the login
        /// itself always refuses.
        /// </summary>
        protected void ShowLoggedIn()
        {
            ShowWindow();
            Set("login", true);
            Get<Panel>("loginPanel").Visible = false;
            Get<ToolStripMenuItem>("settingsToolStripMenuItem").Visible = true;
            Get<ToolStripMenuItem>("playersToolStripMenuItem").Visible = true;
            tree.Visible = true;
        }

        protected void Click(string menuItem)
        {
            Get<ToolStripMenuItem>(menuItem).PerformClick();
        }

        protected void Call(string method)
        {
            typeof(SmartBuddyForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(form, null);
        }

        protected T Get<T>(string field)
        {
            return Field<T>(form, field);
        }

        protected void Set(string field, object value)
        {
            typeof(SmartBuddyForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
        }

        protected static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Hands the modal windows that come to the top next, in order, to the answers; each runs
        /// in that window's own message loop.
        /// </summary>
        protected void Answer(params Action<Form>[] answers)
        {
            int next = 0;
            Form last = null;
            answerTimer.Interval = 50;
            answerTimer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog != null && dialog != last && next < answers.Length)
                {
                    last = dialog;
                    dialogs.Add(dialog);
                    Action<Form> answer = answers[next++];
                    dialog.BeginInvoke((MethodInvoker)delegate { answer(dialog); });
                }
            };
            answerTimer.Start();
        }

        /// <summary>
        /// Closes a message box with the result and returns its text.
        /// </summary>
        protected static string CloseMessageBox(Form box, DialogResult result = DialogResult.OK)
        {
            string text = Field<string>(box, "msgbox_text");
            box.DialogResult = result;
            return text;
        }

        protected static void Ok(Form dialog)
        {
            Field<Button>(dialog, "okButton").PerformClick();
        }

        protected static void Choose(Form dialog, string comboBox, string item)
        {
            ComboBox items = Field<ComboBox>(dialog, comboBox);
            items.SelectedItem = items.Items.Cast<object>().First(i => items.GetItemText(i) == item);
        }

        protected static void ChooseIcon(Form dialog, string name)
        {
            Field<ListView>(dialog, "iconsListView").Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
            Ok(dialog);
        }
    }
}
