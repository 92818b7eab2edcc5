/*
 * Shows a player, the player's present group and a list of the settings' other groups. Load reads
 * Player, so Player must be set first. OK stores the list's selection in PlayersGroup and closes
 * with DialogResult.OK, after which the caller reads it.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Dialog that chooses another group for a player; the move itself is left to the caller.
    /// </summary>
    public class ChangePlayerGroupForm : Form
    {
        private SmartBuddySettings smartBuddySettings;
        private SmartBuddyConfig smartBuddyConfig;
        private Player player;
        private PlayersGroup playersGroup;
        private System.ComponentModel.IContainer components;
        private Label playerLabel;
        private TextBox playerTextBox;
        private Label oldGroupLabel;
        private TextBox oldGroupTextBox;
        private Label newGroupLabel;
        private ComboBox groupComboBox;
        private Button okButton;
        private Button cancelButton;

        public ChangePlayerGroupForm(SmartBuddySettings smartBuddySettings, SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddySettings = smartBuddySettings;
            this.smartBuddyConfig = smartBuddyConfig;

            InitializeComponent();
        }

        /// <summary>
        /// The player to move; must be assigned before the dialog is shown.
        /// </summary>
        public Player Player
        {
            get { return player; }
            set { player = value; }
        }

        /// <summary>
        /// The group chosen on OK.
        /// </summary>
        public PlayersGroup PlayersGroup
        {
            get { return playersGroup; }
        }

        /// <summary>
        /// Offers every group but the player's own; the first is selected.
        /// </summary>
        private void ChangePlayerGroupForm_Load(object sender, EventArgs e)
        {
            // The player's line is built from the display format with the player's name and the
            // name of the poker client, looked up by the player's network and client ids.
            playerTextBox.Text = new StringBuilder().AppendFormat(Properties.Resources.format_playernodetext, player.Name,
                smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name).ToString();
            oldGroupTextBox.Text = player.PlayerGroup.Name;
            foreach (PlayersGroup pg in smartBuddySettings.PlayersGroups)
            {
                // Groups are compared by reference, so the player's own group object is the one
                // left out.
                if (pg != player.PlayerGroup)
                    groupComboBox.Items.Add(new PlayersGroupComboBoxItem(pg));
            }
            // With only one group the list stays empty and nothing is selected, which OK then
            // refuses.
            if (groupComboBox.Items.Count > 0)
                groupComboBox.SelectedIndex = 0;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // An empty list leaves SelectedItem null; the message keeps the dialog open and
            // PlayersGroup unset.
            if (groupComboBox.SelectedItem == null)
            {
                MessageBox.Show(this, Properties.Resources.message_select_group, Properties.Resources.caption_error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // PlayersGroup is set only here, so after Cancel it keeps its earlier value, which is
            // null for a new dialog.
            playersGroup = ((PlayersGroupComboBoxItem)groupComboBox.SelectedItem).PlayersGroup;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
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
        /// Both text boxes are read-only, so the only input is the group list, which allows only
        /// listed entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.playerLabel = new Label();
            this.playerTextBox = new TextBox();
            this.oldGroupLabel = new Label();
            this.oldGroupTextBox = new TextBox();
            this.newGroupLabel = new Label();
            this.groupComboBox = new ComboBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // playerLabel
            // 
            this.playerLabel.AutoSize = true;
            this.playerLabel.Location = new Point(13, 13);
            this.playerLabel.Name = "playerLabel";
            this.playerLabel.Size = new Size(39, 13);
            this.playerLabel.TabIndex = 4;
            this.playerLabel.Text = "Player:";
            // 
            // playerTextBox
            // 
            this.playerTextBox.Location = new Point(16, 29);
            this.playerTextBox.Name = "playerTextBox";
            this.playerTextBox.ReadOnly = true;
            this.playerTextBox.Size = new Size(206, 20);
            this.playerTextBox.TabIndex = 5;
            // 
            // oldGroupLabel
            // 
            this.oldGroupLabel.AutoSize = true;
            this.oldGroupLabel.Location = new Point(13, 59);
            this.oldGroupLabel.Name = "oldGroupLabel";
            this.oldGroupLabel.Size = new Size(73, 13);
            this.oldGroupLabel.TabIndex = 6;
            this.oldGroupLabel.Text = "Current Group:";
            // 
            // oldGroupTextBox
            // 
            this.oldGroupTextBox.Location = new Point(16, 75);
            this.oldGroupTextBox.Name = "oldGroupTextBox";
            this.oldGroupTextBox.ReadOnly = true;
            this.oldGroupTextBox.Size = new Size(206, 20);
            this.oldGroupTextBox.TabIndex = 7;
            // 
            // newGroupLabel
            // 
            this.newGroupLabel.AutoSize = true;
            this.newGroupLabel.Location = new Point(13, 105);
            this.newGroupLabel.Name = "newGroupLabel";
            this.newGroupLabel.Size = new Size(61, 13);
            this.newGroupLabel.TabIndex = 3;
            this.newGroupLabel.Text = "New Group:";
            // 
            // groupComboBox
            // 
            this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.groupComboBox.FormattingEnabled = true;
            this.groupComboBox.Location = new Point(16, 121);
            this.groupComboBox.Name = "groupComboBox";
            this.groupComboBox.Size = new Size(206, 21);
            this.groupComboBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Location = new Point(67, 156);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(148, 156);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // ChangePlayerGroupForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(246, 193);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupComboBox);
            this.Controls.Add(this.newGroupLabel);
            this.Controls.Add(this.oldGroupTextBox);
            this.Controls.Add(this.oldGroupLabel);
            this.Controls.Add(this.playerTextBox);
            this.Controls.Add(this.playerLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePlayerGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change Player Group";
            this.Load += new EventHandler(this.ChangePlayerGroupForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
