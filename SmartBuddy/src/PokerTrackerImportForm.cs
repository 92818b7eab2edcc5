/*
 * Imports every player name found in a Poker Tracker database into one chosen group for one chosen
 * poker client. The caller passes the main form, the settings and the config, and must set
 * DatabaseSettings before Import is clicked. Load fills the client and group boxes, while New and
 * Change Icon adjust the target group and the icon. Import reads all names first, adds each one
 * through the settings, then hands the added players to the main form in one call. The Abort
 * button and the import loop share the abort flag, and Application.DoEvents lets the button's
 * click be handled while the loop runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Imports the players of a Poker Tracker database into a chosen group.
    /// </summary>
    public class PokerTrackerImportForm : Form
    {
        private SmartBuddyConfig smartBuddyConfig;
        private SmartBuddySettings smartBuddySettings;
        private SmartBuddyForm smartBuddyForm;
        private DatabaseSettings databaseSettings;
        /// <summary>
        /// Cleared at the start of each import, set by Abort, and read once per name at the end of
        /// each loop pass.
        /// </summary>
        private bool abort;
        private System.ComponentModel.IContainer components;
        private Button importButton;
        private Label iconLabel;
        private Button changeIconButton;
        private PictureBox pictureBox;
        private ProgressBar progressBar;
        private Button newGroupButton;
        private ComboBox groupComboBox;
        private Label groupLabel;
        private Button closeButton;
        private ComboBox pokerSiteComboBox;
        private Label pokerClientLabel;
        private Button abortButton;

        /// <summary>
        /// The main form creates new groups and receives the imported players, the settings own
        /// players and groups, and the config supplies the networks and clients listed in the site
        /// box.
        /// </summary>
        public PokerTrackerImportForm(SmartBuddyForm smartBuddyForm, SmartBuddySettings smartBuddySettings, SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddyForm = smartBuddyForm;
            this.smartBuddyConfig = smartBuddyConfig;
            this.smartBuddySettings = smartBuddySettings;
            InitializeComponent();
        }

        /// <summary>
        /// The database the player names are read from.
        /// </summary>
        public DatabaseSettings DatabaseSettings
        {
            // Must be set before Import is clicked, because GetPlayerNames reads from it; the form
            // never assigns it itself.
            get { return this.databaseSettings; }
            set { this.databaseSettings = value; }
        }

        /// <summary>
        /// Lists every client; the configured default network and client pair is selected if
        /// present, otherwise the first entry.
        /// </summary>
        private void PokerTrackerImportForm_Load(object sender, EventArgs e)
        {
            // Stays -1 until the configured pair is found, and only the first match is kept.
            int selectedPokerClient = -1;
            int pokerNetworkId = Config.Instance.DefaultPokerNetworkId;
            int pokerClientId = Config.Instance.DefaultPokerClientId;
            foreach (PokerNetwork pokerNetwork in this.smartBuddyConfig.PokerNetworks)
            {
                foreach (PokerClient pokerClient in pokerNetwork.PokerClients)
                {
                    int index = this.pokerSiteComboBox.Items.Add(new PokerSiteComboBoxItem(pokerClient));
                    // Both ids must match, so the same client id under another network does not
                    // count.
                    if (selectedPokerClient == -1 && pokerNetworkId == pokerNetwork.PokerNetworkId && pokerClientId == pokerClient.PokerClientId)
                    {
                        selectedPokerClient = index;
                    }
                }
            }
            // Example: if the default pair is missing and three clients are listed, index 0 is
            // chosen; with no clients, -1 leaves the box unselected.
            if (selectedPokerClient == -1 && this.pokerSiteComboBox.Items.Count > 0) selectedPokerClient = 0;
            this.pokerSiteComboBox.SelectedIndex = selectedPokerClient;
            // The preview starts as the configured default icon, and each imported player gets
            // whatever image it shows when Import is clicked.
            this.pictureBox.Image = Config.Instance.DefaultPlayerIcon.Icon;

            foreach (PlayersGroup playersGroup in this.smartBuddySettings.PlayersGroups)
            {
                this.groupComboBox.Items.Add(new PlayersGroupComboBoxItem(playersGroup));
            }
        }

        private void newGroupButton_Click(object sender, EventArgs e)
        {
            // A null result leaves the box unchanged.
            PlayersGroup playersGroup = this.smartBuddyForm.CreateNewGroup();
            if (playersGroup != null)
            {
                PlayersGroupComboBoxItem playersGroupComboBoxItem = new PlayersGroupComboBoxItem(playersGroup);
                this.groupComboBox.Items.Add(playersGroupComboBoxItem);
                // Selecting the new entry makes it the import target straight away.
                this.groupComboBox.SelectedItem = playersGroupComboBoxItem;
            }
        }

        private void changeIconButton_Click(object sender, EventArgs e)
        {
            ChangeIconForm changeIconForm = new ChangeIconForm(this.smartBuddyConfig);
            changeIconForm.Image = this.pictureBox.Image;
            // Only OK replaces the preview; Cancel keeps the current image.
            if (changeIconForm.ShowDialog(this) == DialogResult.OK)
            {
                this.pictureBox.Image = changeIconForm.Image;
            }
            // ShowDialog does not dispose the form on close, so it is disposed here after either
            // result.
            changeIconForm.Dispose();
        }

        private void abortButton_Click(object sender, EventArgs e)
        {
            // Only a flag is set here; the loop stops after the name it is currently handling.
            this.abort = true;
        }

        /// <summary>
        /// Reads every player_name of the player table. Fill opens the connection and closes it
        /// again; a server that can't be reached throws.
        /// </summary>
        private string[] GetPlayerNames()
        {
            List<string> names = new List<string>();
            using (DbConnection connection = this.databaseSettings.CreateConnection())
            {
                // The query has no filter, so every row of the player table yields a name, and
                // duplicates are kept here.
                DbDataAdapter dataAdapter = this.databaseSettings.CreateDataAdapter("SELECT player_name FROM player", connection);
                DataSet dataSet = this.databaseSettings.CreateDataSet();
                dataAdapter.Fill(dataSet);
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // Convert.ToString turns a DBNull value into an empty string instead of
                    // throwing.
                    names.Add(Convert.ToString(row["player_name"]));
                }
            }
            return names.ToArray();
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            // This check comes before any control changes, so a missing group leaves the form as
            // it was.
            if (this.groupComboBox.SelectedIndex == -1)
            {
                MessageBox.Show(Properties.Resources.message_select_group, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Abort takes Import's place and Close is disabled for the run; the lines after the
            // catch restore all three after success, abort or error.
            this.abortButton.Visible = true;
            this.importButton.Visible = false;
            this.closeButton.Enabled = false;
            try
            {
                PokerClient pokerClient = ((PokerSiteComboBoxItem)this.pokerSiteComboBox.SelectedItem).PokerClient;
                PlayersGroup playersGroup = ((PlayersGroupComboBoxItem)this.groupComboBox.SelectedItem).PlayersGroup;
                // A database failure throws here, before the progress bar appears, and goes to the
                // outer catch.
                string[] names = GetPlayerNames();
                this.progressBar.Minimum = 0;
                this.progressBar.Value = 0;
                // Maximum equals the name count, so the bar fills when every name is done; with
                // zero names the loop is skipped and the completion message still shows.
                this.progressBar.Maximum = names.Length;
                this.progressBar.Visible = true;
                List<Player> players = new List<Player>();
                this.abort = false;
                foreach (string name in names)
                {
                    try
                    {
                        Config.Instance.PokerFeedsService.FindPlayer(pokerClient.PokerNetwork.PokerNetworkId, name);
                    }
                    catch (Exception) { }
                    // Invalid or already existing names are skipped without a message.
                    try
                    {
                        // The name is added with the chosen group and client, and the icon is then
                        // set on each player that was added.
                        Player player = this.smartBuddySettings.AddPlayer(name, playersGroup, pokerClient);
                        player.Icon = this.pictureBox.Image;
                        players.Add(player);
                    }
                    catch (InvalidPlayerNameException) { }
                    catch (PlayerAlreadyExistException) { }
                    // Skipped names advance the bar too, so it counts names read, not players
                    // added.
                    this.progressBar.Value += 1;
                    this.progressBar.Refresh();
                    // Lets the Abort click be handled between names.
                    Application.DoEvents();
                    // The check comes after the current name is finished, so the name being
                    // handled when Abort is clicked is still added.
                    if (this.abort) break;
                }
                // Players added before an abort are still handed over in one batch.
                if (players.Count > 0) this.smartBuddyForm.AddPlayers(players.ToArray(), playersGroup);
                // This message also appears after an abort.
                MessageBox.Show(Properties.Resources.message_import_complete_successfully, Properties.Resources.caption_smart_buddy, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // ex.Message fills the {0} placeholder of the resource text.
                MessageBox.Show(new StringBuilder().AppendFormat(Properties.Resources.message_import_error, ex.Message).ToString(), Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after both the try and the catch path and undoes the control changes made
            // before the import.
            this.progressBar.Visible = false;
            this.abortButton.Visible = false;
            this.importButton.Visible = true;
            this.closeButton.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Import and Abort share nearly the same spot and are swapped by visibility during an
        /// import; Close is the form's CancelButton and carries DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.importButton = new Button();
            this.iconLabel = new Label();
            this.changeIconButton = new Button();
            this.pictureBox = new PictureBox();
            this.progressBar = new ProgressBar();
            this.newGroupButton = new Button();
            this.groupComboBox = new ComboBox();
            this.groupLabel = new Label();
            this.closeButton = new Button();
            this.pokerSiteComboBox = new ComboBox();
            this.pokerClientLabel = new Label();
            this.abortButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // importButton
            // 
            this.importButton.Location = new Point(158, 168);
            this.importButton.Name = "importButton";
            this.importButton.Size = new Size(75, 23);
            this.importButton.TabIndex = 73;
            this.importButton.Text = "Import";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new EventHandler(this.importButton_Click);
            // 
            // iconLabel
            // 
            this.iconLabel.AutoSize = true;
            this.iconLabel.Location = new Point(12, 86);
            this.iconLabel.Name = "iconLabel";
            this.iconLabel.Size = new Size(31, 13);
            this.iconLabel.TabIndex = 72;
            this.iconLabel.Text = "Icon:";
            // 
            // changeIconButton
            // 
            this.changeIconButton.Location = new Point(143, 80);
            this.changeIconButton.Name = "changeIconButton";
            this.changeIconButton.Size = new Size(101, 24);
            this.changeIconButton.TabIndex = 71;
            this.changeIconButton.Text = "Change Icon...";
            this.changeIconButton.UseVisualStyleBackColor = true;
            this.changeIconButton.Click += new EventHandler(this.changeIconButton_Click);
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.Location = new Point(91, 70);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(46, 44);
            this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 70;
            this.pictureBox.TabStop = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(13, 131);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(298, 23);
            this.progressBar.TabIndex = 69;
            this.progressBar.Visible = false;
            // 
            // newGroupButton
            // 
            this.newGroupButton.Location = new Point(238, 42);
            this.newGroupButton.Name = "newGroupButton";
            this.newGroupButton.Size = new Size(75, 23);
            this.newGroupButton.TabIndex = 68;
            this.newGroupButton.Text = "New...";
            this.newGroupButton.UseVisualStyleBackColor = true;
            this.newGroupButton.Click += new EventHandler(this.newGroupButton_Click);
            // 
            // groupComboBox
            // 
            this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.groupComboBox.FormattingEnabled = true;
            this.groupComboBox.Location = new Point(91, 42);
            this.groupComboBox.Name = "groupComboBox";
            this.groupComboBox.Size = new Size(141, 21);
            this.groupComboBox.TabIndex = 67;
            // 
            // groupLabel
            // 
            this.groupLabel.AutoSize = true;
            this.groupLabel.Location = new Point(12, 46);
            this.groupLabel.Name = "groupLabel";
            this.groupLabel.Size = new Size(73, 13);
            this.groupLabel.TabIndex = 66;
            this.groupLabel.Text = "Add to Group:";
            this.groupLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(236, 168);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 65;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // pokerSiteComboBox
            // 
            this.pokerSiteComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.pokerSiteComboBox.FormattingEnabled = true;
            this.pokerSiteComboBox.Location = new Point(91, 14);
            this.pokerSiteComboBox.Name = "pokerSiteComboBox";
            this.pokerSiteComboBox.Size = new Size(222, 21);
            this.pokerSiteComboBox.TabIndex = 64;
            // 
            // pokerClientLabel
            // 
            this.pokerClientLabel.AutoSize = true;
            this.pokerClientLabel.Location = new Point(12, 18);
            this.pokerClientLabel.Name = "pokerClientLabel";
            this.pokerClientLabel.Size = new Size(67, 13);
            this.pokerClientLabel.TabIndex = 63;
            this.pokerClientLabel.Text = "Poker Client:";
            this.pokerClientLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // abortButton
            // 
            this.abortButton.Location = new Point(157, 168);
            this.abortButton.Name = "abortButton";
            this.abortButton.Size = new Size(75, 23);
            this.abortButton.TabIndex = 74;
            this.abortButton.Text = "Abort";
            this.abortButton.UseVisualStyleBackColor = true;
            this.abortButton.Visible = false;
            this.abortButton.Click += new EventHandler(this.abortButton_Click);
            // 
            // PokerTrackerImportForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(324, 203);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.iconLabel);
            this.Controls.Add(this.changeIconButton);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.newGroupButton);
            this.Controls.Add(this.groupComboBox);
            this.Controls.Add(this.groupLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.pokerSiteComboBox);
            this.Controls.Add(this.pokerClientLabel);
            this.Controls.Add(this.abortButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PokerTrackerImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Import From Poker Tracker";
            this.Load += new EventHandler(this.PokerTrackerImportForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
