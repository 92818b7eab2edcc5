/*
 * Lets the user change alert, filter, start-up and default-site settings of Config.Instance from a
 * three-tab dialog. On load it clones both alert arrays and the filter settings, puts the alert
 * clones into one list box and hands the filter clone to a property grid. The alert controls then
 * read from and write to whichever clone is selected, while the general-tab controls are read only
 * when OK is pressed. OK assigns the clones and control states to Config.Instance and saves;
 * Cancel closes without touching it.
 */
using System;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Edits the alert, filter, start-up and default settings of Config.Instance. The dialog works
    /// on copies, which replace the stored settings only on OK.
    /// </summary>
    public class PreferencesForm : Form
    {
        /// <summary>
        /// Clones of the general alerts, indexed by Config's alert index constants; they become
        /// Config.AlertsSettings on OK.
        /// </summary>
        private AlertSettings[] alertsSettings;
        /// <summary>
        /// Clones of the per-icon alerts, listed after the general ones.
        /// </summary>
        private AlertSettings[] extendedAlertsSettings;
        /// <summary>
        /// Edited directly by the property grid on the Filters tab.
        /// </summary>
        private FiltersSettings filtersSettings;
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage generalTabPage;
        private TabPage alertsTabPage;
        private TabPage filtersTabPage;
        private CheckBox alphabeticOrderCheckBox;
        private CheckBox autoStartupCheckBox;
        private CheckBox skipUpdateCheckBox;
        private Label defaultPokerSiteLabel;
        private ComboBox defaultPokerSiteComboBox;
        private Label defaultPlayerIconLabel;
        private ComboBox defaultPlayerIconComboBox;
        private CheckBox enableAlertSoundsCheckBox;
        private ListBox alertsListBox;
        private CheckBox playAlertSoundCheckBox;
        private TextBox alertSoundFilePathTextBox;
        private Button browseButton;
        private CheckBox showMessageCheckBox;
        private PropertyGrid filtersPropertyGrid;
        private OpenFileDialog openFileDialog;
        private Button okButton;
        private Button cancelButton;

        public PreferencesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the settings into the dialog. The three general alerts get their display names
        /// here, since names are not stored; the per-icon alerts name themselves after the icon.
        /// </summary>
        private void PreferencesForm_Load(object sender, EventArgs e)
        {
            Config config = Config.Instance;
            SmartBuddyConfig smartBuddyConfig = config.SmartBuddyConfig;
            // Each element is cloned so that edits made here leave Config's own objects untouched
            // until OK replaces them.
            alertsSettings = new AlertSettings[config.AlertsSettings.Length];
            for (int i = 0; i < alertsSettings.Length; i++)
                alertsSettings[i] = (AlertSettings)config.AlertsSettings[i].Clone();
            alertsSettings[Config.OnlineAlertIndex].Name = Properties.Resources.text_alert_online;
            alertsSettings[Config.OfflineAlertIndex].Name = Properties.Resources.text_alert_offline;
            alertsSettings[Config.JoinedAlertIndex].Name = Properties.Resources.text_alert_joined_table;
            extendedAlertsSettings = new AlertSettings[config.ExtendedAlertsSettings.Length];
            for (int i = 0; i < extendedAlertsSettings.Length; i++)
                extendedAlertsSettings[i] = (AlertSettings)config.ExtendedAlertsSettings[i].Clone();
            // The list box holds the same objects as the two arrays, general alerts first, so
            // editing its selected item edits the array element.
            alertsListBox.Items.AddRange(alertsSettings);
            alertsListBox.Items.AddRange(extendedAlertsSettings);
            // Raises SelectedIndexChanged, which fills the alert controls for the first alert.
            alertsListBox.SelectedIndex = 0;
            enableAlertSoundsCheckBox.Checked = config.EnableAlertSounds;
            filtersSettings = (FiltersSettings)config.FiltersSettings.Clone();
            filtersPropertyGrid.SelectedObject = filtersSettings;
            alphabeticOrderCheckBox.Checked = config.AlphabeticOrder;
            autoStartupCheckBox.Checked = config.AutoStartup;
            skipUpdateCheckBox.Checked = config.SkipUpdate;
            if (smartBuddyConfig.PokerNetworks != null)
                foreach (PokerNetwork pokerNetwork in smartBuddyConfig.PokerNetworks)
                    foreach (PokerClient pokerClient in pokerNetwork.PokerClients)
                    {
                        // Add returns the new item's position, which is stored in case this client
                        // is the configured default.
                        int index = defaultPokerSiteComboBox.Items.Add(new PokerSiteComboBoxItem(pokerClient));
                        // Both ids must match; when no client matches, nothing is selected and OK
                        // keeps the previous default.
                        if (pokerNetwork.PokerNetworkId == config.DefaultPokerNetworkId &&
                            pokerClient.PokerClientId == config.DefaultPokerClientId)
                            defaultPokerSiteComboBox.SelectedIndex = index;
                    }
            foreach (PlayerIcon playerIcon in smartBuddyConfig.Icons)
                defaultPlayerIconComboBox.Items.Add(playerIcon.Name);
            // Matches by string against the icon names added above.
            defaultPlayerIconComboBox.SelectedItem = config.DefaultPlayerIconName;
        }

        /// <summary>
        /// Each alert control below writes only its own field, so filling the controls for a newly
        /// selected alert never carries values over from the previous one.
        /// </summary>
        private void alertsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            AlertSettings alertSettings = (AlertSettings)alertsListBox.SelectedItem;
            playAlertSoundCheckBox.Checked = alertSettings.PlayAlertSound;
            alertSoundFilePathTextBox.Text = alertSettings.AlertSoundFilePath;
            showMessageCheckBox.Checked = alertSettings.ShowMessage;
        }

        private void playAlertSoundCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ((AlertSettings)alertsListBox.SelectedItem).PlayAlertSound = playAlertSoundCheckBox.Checked;
        }

        private void alertSoundFilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            ((AlertSettings)alertsListBox.SelectedItem).AlertSoundFilePath = alertSoundFilePathTextBox.Text;
        }

        private void showMessageCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ((AlertSettings)alertsListBox.SelectedItem).ShowMessage = showMessageCheckBox.Checked;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            openFileDialog.FileName = alertSoundFilePathTextBox.Text;
            // Setting the text raises TextChanged, which stores the chosen path in the selected
            // alert; a cancelled dialog leaves the path unchanged.
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                alertSoundFilePathTextBox.Text = openFileDialog.FileName;
        }

        /// <summary>
        /// Hands the copies to Config.Instance and writes config.xml. The default site and icon
        /// stay as they were when nothing is selected.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Config config = Config.Instance;
            config.AlertsSettings = alertsSettings;
            config.ExtendedAlertsSettings = extendedAlertsSettings;
            config.EnableAlertSounds = enableAlertSoundsCheckBox.Checked;
            config.FiltersSettings = filtersSettings;
            config.AlphabeticOrder = alphabeticOrderCheckBox.Checked;
            config.AutoStartup = autoStartupCheckBox.Checked;
            config.SkipUpdate = skipUpdateCheckBox.Checked;
            if (defaultPokerSiteComboBox.SelectedItem != null)
            {
                PokerClient pokerClient = ((PokerSiteComboBoxItem)defaultPokerSiteComboBox.SelectedItem).PokerClient;
                // The network id comes from the client's own PokerNetwork reference, not from the
                // combo box item.
                config.DefaultPokerNetworkId = pokerClient.PokerNetwork.PokerNetworkId;
                config.DefaultPokerClientId = pokerClient.PokerClientId;
            }
            if (defaultPlayerIconComboBox.SelectedItem != null)
                config.DefaultPlayerIconName = (string)defaultPlayerIconComboBox.SelectedItem;
            config.Save(false);
            // Lets the caller of ShowDialog tell an accepted dialog from a cancelled one.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The clones are never assigned, so Config.Instance keeps its settings.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the component container when disposing explicitly; the base call then
            // disposes the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the alert controls, the browse button, the list box and OK and Cancel get handlers
        /// here; the general-tab check boxes and combo boxes have none, which is why okButton_Click
        /// reads them directly.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.generalTabPage = new TabPage();
            this.alertsTabPage = new TabPage();
            this.filtersTabPage = new TabPage();
            this.alphabeticOrderCheckBox = new CheckBox();
            this.autoStartupCheckBox = new CheckBox();
            this.skipUpdateCheckBox = new CheckBox();
            this.defaultPokerSiteLabel = new Label();
            this.defaultPokerSiteComboBox = new ComboBox();
            this.defaultPlayerIconLabel = new Label();
            this.defaultPlayerIconComboBox = new ComboBox();
            this.enableAlertSoundsCheckBox = new CheckBox();
            this.alertsListBox = new ListBox();
            this.playAlertSoundCheckBox = new CheckBox();
            this.alertSoundFilePathTextBox = new TextBox();
            this.browseButton = new Button();
            this.showMessageCheckBox = new CheckBox();
            this.filtersPropertyGrid = new PropertyGrid();
            this.openFileDialog = new OpenFileDialog();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.tabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.alertsTabPage.SuspendLayout();
            this.filtersTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.generalTabPage);
            this.tabControl.Controls.Add(this.alertsTabPage);
            this.tabControl.Controls.Add(this.filtersTabPage);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(360, 300);
            this.tabControl.TabIndex = 0;
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.alphabeticOrderCheckBox);
            this.generalTabPage.Controls.Add(this.autoStartupCheckBox);
            this.generalTabPage.Controls.Add(this.skipUpdateCheckBox);
            this.generalTabPage.Controls.Add(this.defaultPokerSiteLabel);
            this.generalTabPage.Controls.Add(this.defaultPokerSiteComboBox);
            this.generalTabPage.Controls.Add(this.defaultPlayerIconLabel);
            this.generalTabPage.Controls.Add(this.defaultPlayerIconComboBox);
            this.generalTabPage.Location = new System.Drawing.Point(4, 22);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Size = new System.Drawing.Size(352, 274);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // alphabeticOrderCheckBox
            // 
            this.alphabeticOrderCheckBox.AutoSize = true;
            this.alphabeticOrderCheckBox.Location = new System.Drawing.Point(12, 12);
            this.alphabeticOrderCheckBox.Name = "alphabeticOrderCheckBox";
            this.alphabeticOrderCheckBox.Size = new System.Drawing.Size(199, 17);
            this.alphabeticOrderCheckBox.TabIndex = 0;
            this.alphabeticOrderCheckBox.Text = "Sort groups and players alphabetically";
            this.alphabeticOrderCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoStartupCheckBox
            // 
            this.autoStartupCheckBox.AutoSize = true;
            this.autoStartupCheckBox.Location = new System.Drawing.Point(12, 35);
            this.autoStartupCheckBox.Name = "autoStartupCheckBox";
            this.autoStartupCheckBox.Size = new System.Drawing.Size(167, 17);
            this.autoStartupCheckBox.TabIndex = 1;
            this.autoStartupCheckBox.Text = "Start Smart Buddy with Windows";
            this.autoStartupCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipUpdateCheckBox
            // 
            this.skipUpdateCheckBox.AutoSize = true;
            this.skipUpdateCheckBox.Location = new System.Drawing.Point(12, 58);
            this.skipUpdateCheckBox.Name = "skipUpdateCheckBox";
            this.skipUpdateCheckBox.Size = new System.Drawing.Size(156, 17);
            this.skipUpdateCheckBox.TabIndex = 2;
            this.skipUpdateCheckBox.Text = "Don't check for updates at start";
            this.skipUpdateCheckBox.UseVisualStyleBackColor = true;
            // 
            // defaultPokerSiteLabel
            // 
            this.defaultPokerSiteLabel.AutoSize = true;
            this.defaultPokerSiteLabel.Location = new System.Drawing.Point(9, 88);
            this.defaultPokerSiteLabel.Name = "defaultPokerSiteLabel";
            this.defaultPokerSiteLabel.Size = new System.Drawing.Size(96, 13);
            this.defaultPokerSiteLabel.TabIndex = 7;
            this.defaultPokerSiteLabel.Text = "Default Poker Site:";
            // 
            // defaultPokerSiteComboBox
            // 
            this.defaultPokerSiteComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.defaultPokerSiteComboBox.Location = new System.Drawing.Point(12, 104);
            this.defaultPokerSiteComboBox.Name = "defaultPokerSiteComboBox";
            this.defaultPokerSiteComboBox.Size = new System.Drawing.Size(206, 21);
            this.defaultPokerSiteComboBox.TabIndex = 3;
            // 
            // defaultPlayerIconLabel
            // 
            this.defaultPlayerIconLabel.AutoSize = true;
            this.defaultPlayerIconLabel.Location = new System.Drawing.Point(9, 134);
            this.defaultPlayerIconLabel.Name = "defaultPlayerIconLabel";
            this.defaultPlayerIconLabel.Size = new System.Drawing.Size(99, 13);
            this.defaultPlayerIconLabel.TabIndex = 8;
            this.defaultPlayerIconLabel.Text = "Default Player Icon:";
            // 
            // defaultPlayerIconComboBox
            // 
            this.defaultPlayerIconComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.defaultPlayerIconComboBox.Location = new System.Drawing.Point(12, 150);
            this.defaultPlayerIconComboBox.Name = "defaultPlayerIconComboBox";
            this.defaultPlayerIconComboBox.Size = new System.Drawing.Size(206, 21);
            this.defaultPlayerIconComboBox.TabIndex = 4;
            // 
            // alertsTabPage
            // 
            this.alertsTabPage.Controls.Add(this.enableAlertSoundsCheckBox);
            this.alertsTabPage.Controls.Add(this.alertsListBox);
            this.alertsTabPage.Controls.Add(this.playAlertSoundCheckBox);
            this.alertsTabPage.Controls.Add(this.alertSoundFilePathTextBox);
            this.alertsTabPage.Controls.Add(this.browseButton);
            this.alertsTabPage.Controls.Add(this.showMessageCheckBox);
            this.alertsTabPage.Location = new System.Drawing.Point(4, 22);
            this.alertsTabPage.Name = "alertsTabPage";
            this.alertsTabPage.Size = new System.Drawing.Size(352, 274);
            this.alertsTabPage.TabIndex = 1;
            this.alertsTabPage.Text = "Alerts";
            this.alertsTabPage.UseVisualStyleBackColor = true;
            // 
            // enableAlertSoundsCheckBox
            // 
            this.enableAlertSoundsCheckBox.AutoSize = true;
            this.enableAlertSoundsCheckBox.Location = new System.Drawing.Point(12, 12);
            this.enableAlertSoundsCheckBox.Name = "enableAlertSoundsCheckBox";
            this.enableAlertSoundsCheckBox.Size = new System.Drawing.Size(121, 17);
            this.enableAlertSoundsCheckBox.TabIndex = 0;
            this.enableAlertSoundsCheckBox.Text = "Enable alert sounds";
            this.enableAlertSoundsCheckBox.UseVisualStyleBackColor = true;
            // 
            // alertsListBox
            // 
            this.alertsListBox.Location = new System.Drawing.Point(12, 38);
            this.alertsListBox.Name = "alertsListBox";
            this.alertsListBox.Size = new System.Drawing.Size(326, 134);
            this.alertsListBox.TabIndex = 1;
            this.alertsListBox.SelectedIndexChanged += new EventHandler(this.alertsListBox_SelectedIndexChanged);
            // 
            // playAlertSoundCheckBox
            // 
            this.playAlertSoundCheckBox.AutoSize = true;
            this.playAlertSoundCheckBox.Location = new System.Drawing.Point(12, 182);
            this.playAlertSoundCheckBox.Name = "playAlertSoundCheckBox";
            this.playAlertSoundCheckBox.Size = new System.Drawing.Size(78, 17);
            this.playAlertSoundCheckBox.TabIndex = 2;
            this.playAlertSoundCheckBox.Text = "Play sound:";
            this.playAlertSoundCheckBox.UseVisualStyleBackColor = true;
            this.playAlertSoundCheckBox.CheckedChanged += new EventHandler(this.playAlertSoundCheckBox_CheckedChanged);
            // 
            // alertSoundFilePathTextBox
            // 
            this.alertSoundFilePathTextBox.Location = new System.Drawing.Point(12, 205);
            this.alertSoundFilePathTextBox.Name = "alertSoundFilePathTextBox";
            this.alertSoundFilePathTextBox.Size = new System.Drawing.Size(245, 20);
            this.alertSoundFilePathTextBox.TabIndex = 3;
            this.alertSoundFilePathTextBox.TextChanged += new EventHandler(this.alertSoundFilePathTextBox_TextChanged);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(263, 203);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 4;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // showMessageCheckBox
            // 
            this.showMessageCheckBox.AutoSize = true;
            this.showMessageCheckBox.Location = new System.Drawing.Point(12, 235);
            this.showMessageCheckBox.Name = "showMessageCheckBox";
            this.showMessageCheckBox.Size = new System.Drawing.Size(96, 17);
            this.showMessageCheckBox.TabIndex = 5;
            this.showMessageCheckBox.Text = "Show message";
            this.showMessageCheckBox.UseVisualStyleBackColor = true;
            this.showMessageCheckBox.CheckedChanged += new EventHandler(this.showMessageCheckBox_CheckedChanged);
            // 
            // filtersTabPage
            // 
            this.filtersTabPage.Controls.Add(this.filtersPropertyGrid);
            this.filtersTabPage.Location = new System.Drawing.Point(4, 22);
            this.filtersTabPage.Name = "filtersTabPage";
            this.filtersTabPage.Size = new System.Drawing.Size(352, 274);
            this.filtersTabPage.TabIndex = 2;
            this.filtersTabPage.Text = "Filters";
            this.filtersTabPage.UseVisualStyleBackColor = true;
            // 
            // filtersPropertyGrid
            // 
            this.filtersPropertyGrid.Dock = DockStyle.Fill;
            this.filtersPropertyGrid.HelpVisible = false;
            this.filtersPropertyGrid.Name = "filtersPropertyGrid";
            this.filtersPropertyGrid.PropertySort = PropertySort.Alphabetical;
            this.filtersPropertyGrid.TabIndex = 0;
            this.filtersPropertyGrid.ToolbarVisible = false;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Sound files (*.wav)|*.wav|All files (*.*)|*.*";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(216, 322);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 322);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // PreferencesForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 357);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new EventHandler(this.PreferencesForm_Load);
            this.tabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.generalTabPage.PerformLayout();
            this.alertsTabPage.ResumeLayout(false);
            this.alertsTabPage.PerformLayout();
            this.filtersTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
