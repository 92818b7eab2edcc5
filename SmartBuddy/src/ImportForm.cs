/*
 * Imports players from a delimited text file into a chosen group, one player per line. Load fills
 * the client and group lists, and Browse sets the path and enables Import. importButton_Click
 * checks the group and the column numbers, then runs Import on the UI thread. Import splits each
 * row and finds the player through PokerFeedsService. It then adds the player to
 * smartBuddySettings and finally hands every added player to smartBuddyForm in one AddPlayers
 * call. The abort flag is shared: abortButton_Click sets it, and Import polls it after each row
 * while pumping messages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using SmartBuddyLibrary;
using Infragistics.Win.UltraWinTree;

namespace SmartBuddy
{
    /// <summary>
    /// Dialog that reads delimited text one player per line, looks each name up online and adds the
    /// results to a chosen group.
    /// </summary>
    public class ImportForm : Form
    {
        /// <summary>
        /// Supplies the poker networks and clients for the client list, the icon lookup by name and
        /// the client lookup by id used for rows.
        /// </summary>
        private SmartBuddyConfig smartBuddyConfig;
        /// <summary>
        /// Holds the groups listed in groupComboBox and receives each imported player through
        /// AddPlayer.
        /// </summary>
        private SmartBuddySettings smartBuddySettings;
        /// <summary>
        /// The owning form: creates new groups for this dialog and receives the finished batch of
        /// players.
        /// </summary>
        private SmartBuddyForm smartBuddyForm;
        /// <summary>
        /// Set only by abortButton_Click and read by Import after each row.
        /// </summary>
        private bool abort;
        private IContainer components;
        private TextBox filePathTextBox;
        private Label fileLabel;
        private Button browseButton;
        private ComboBox fieldDelimiterComboBox;
        private Label pokerClientLabel;
        private ComboBox pokerSiteComboBox;
        private Label fieldDelimiterLabel;
        private Button importButton;
        private Button closeButton;
        private Label groupLabel;
        private ComboBox groupComboBox;
        private Button newGroupButton;
        private NumericUpDown nameFieldIndexNumericUpDown;
        private CheckBox nameCheckBox;
        private Label nameFieldIndexLabel;
        private Label realNameFieldIndexLabel;
        private CheckBox realNameCheckBox;
        private NumericUpDown realNameFieldIndexNumericUpDown;
        private Label iconFieldIndexLabel;
        private CheckBox iconCheckBox;
        private NumericUpDown iconFieldIndexNumericUpDown;
        private Label notesFieldIndexLabel;
        private CheckBox notesCheckBox;
        private NumericUpDown notesFieldIndexNumericUpDown;
        private OpenFileDialog openFileDialog;
        private Label fileFormatLabel;
        private ComboBox fileFormatComboBox;
        private ProgressBar progressBar;
        private Button changeIconButton;
        private PictureBox pictureBox;
        private Label defaultIconLabel;
        private Button abortButton;
        private CheckBox pokerClientCheckBox;
        private NumericUpDown pokerClientFieldIndexNumericUpDown;
        private Label pokerClientFieldIndexLabel;

        /// <summary>
        /// Only stores the three references; the combo boxes are filled later, in ImportForm_Load.
        /// </summary>
        public ImportForm(SmartBuddyForm smartBuddyForm, SmartBuddySettings smartBuddySettings, SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddyForm = smartBuddyForm;
            this.smartBuddyConfig = smartBuddyConfig;
            this.smartBuddySettings = smartBuddySettings;

            InitializeComponent();
        }

        private void ImportForm_Load(object sender, EventArgs e)
        {
            // Defaults are ";" for the delimiter and UTF8 for the file format.
            this.fieldDelimiterComboBox.SelectedIndex = 0;
            this.fileFormatComboBox.SelectedIndex = 2;

            // Stays -1 until a client matching both configured default ids is added.
            int index = -1;
            int defaultPokerNetworkId = Config.Instance.DefaultPokerNetworkId;
            int defaultPokerClientId = Config.Instance.DefaultPokerClientId;
            int i;
            // Selects the first entry matching the configured default network and client ids. If
            // none matches, the first entry is selected.
            foreach (PokerNetwork pokerNetwork in this.smartBuddyConfig.PokerNetworks)
            {
                foreach (PokerClient pokerClient in pokerNetwork.PokerClients)
                {
                    i = this.pokerSiteComboBox.Items.Add(new PokerSiteComboBoxItem(pokerClient));
                    // Once a match is found, later clients are still added but cannot replace it.
                    if (index == -1)
                    {
                        if (defaultPokerNetworkId == pokerNetwork.PokerNetworkId &&
                            defaultPokerClientId == pokerClient.PokerClientId)
                        {
                            index = i;
                        }
                    }
                }
            }
            if (index == -1) index = 0;
            this.pokerSiteComboBox.SelectedIndex = index;

            // This image is the default icon that Import gives to rows with no usable icon field.
            this.pictureBox.Image = Config.Instance.DefaultPlayerIcon.Icon;

            // Each group is wrapped so the item carries its PlayersGroup back to Import.
            foreach (PlayersGroup playersGroup in this.smartBuddySettings.PlayersGroups)
            {
                this.groupComboBox.Items.Add(new PlayersGroupComboBoxItem(playersGroup));
            }

            // The path box is read-only, so only Browse can fill it and enable Import.
            this.importButton.Enabled = (this.filePathTextBox.Text != string.Empty);
        }

        /// <summary>
        /// nameCheckBox starts checked and disabled, so the user cannot toggle it; if it changes,
        /// the three columns after it shift with it.
        /// </summary>
        private void nameCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.nameFieldIndexNumericUpDown.Enabled = this.nameCheckBox.Checked;
            // The client column is left out because it comes before the name column.
            this.ChangeFiledIndex(this.nameFieldIndexNumericUpDown.Enabled ? 1 : -1, this.realNameFieldIndexNumericUpDown, this.iconFieldIndexNumericUpDown, this.notesFieldIndexNumericUpDown);
        }

        private void realNameCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.realNameFieldIndexNumericUpDown.Enabled = this.realNameCheckBox.Checked;
            // Only icon and notes are shifted, being the columns that follow real name.
            this.ChangeFiledIndex(this.realNameFieldIndexNumericUpDown.Enabled ? 1 : -1, this.iconFieldIndexNumericUpDown, this.notesFieldIndexNumericUpDown);
        }

        private void iconCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.iconFieldIndexNumericUpDown.Enabled = this.iconCheckBox.Checked;
            this.ChangeFiledIndex(this.iconFieldIndexNumericUpDown.Enabled ? 1 : -1, this.notesFieldIndexNumericUpDown);
        }

        /// <summary>
        /// Notes is the last column, so switching it changes no other index.
        /// </summary>
        private void notesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.notesFieldIndexNumericUpDown.Enabled = this.notesCheckBox.Checked;
        }

        private void pokerClientCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.pokerClientFieldIndexNumericUpDown.Enabled = this.pokerClientCheckBox.Checked;
            // With the defaults the client column is 0, so switching it off renumbers name 1→0,
            // real name 2→1, icon 3→2 and notes 4→3.
            this.ChangeFiledIndex(this.pokerClientFieldIndexNumericUpDown.Enabled ? 1 : -1, this.nameFieldIndexNumericUpDown, this.realNameFieldIndexNumericUpDown, this.iconFieldIndexNumericUpDown, this.notesFieldIndexNumericUpDown);
        }

        /// <summary>
        /// Shifts the listed column indexes by val (+1 or -1) so that the columns stay consecutive
        /// when an earlier field is switched on or off. Disabled controls keep their value. With
        /// the defaults (client 0, name 1, real name 2, icon 3, notes 4), unchecking Real Name
        /// moves icon to 2 and notes to 3. NumericUpDown throws if the new value falls outside its
        /// 0..10 range.
        /// </summary>
        private void ChangeFiledIndex(int val, params NumericUpDown[] controls)
        {
            foreach (NumericUpDown control in controls)
            {
                // Setting Value raises ValueChanged; a disabled control keeps its number and moves
                // again only while enabled.
                if (control.Enabled) control.Value = Convert.ToInt32(control.Value) + val;
            }
        }

        /// <summary>
        /// The new group is selected at once, so importButton_Click's group check passes without a
        /// further choice.
        /// </summary>
        private void newGroupButton_Click(object sender, EventArgs e)
        {
            // A null result leaves the group list unchanged.
            PlayersGroup playersGroup = this.smartBuddyForm.CreateNewGroup();
            if (playersGroup != null)
            {
                PlayersGroupComboBoxItem playersGroupComboBoxItem = new PlayersGroupComboBoxItem(playersGroup);
                this.groupComboBox.Items.Add(playersGroupComboBoxItem);
                this.groupComboBox.SelectedItem = playersGroupComboBoxItem;
            }
        }

        /// <summary>
        /// Cancelling the dialog keeps the previous path and the Import button's state.
        /// </summary>
        private void browseButton_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.filePathTextBox.Text))
            {
                // Reopens the dialog in the folder of the file chosen previously.
                this.openFileDialog.InitialDirectory = Path.GetDirectoryName(this.filePathTextBox.Text);
            }
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.filePathTextBox.Text = this.openFileDialog.FileName;
                // The path box is read-only and Load disables Import while it is empty, so this
                // line is what makes an import possible.
                this.importButton.Enabled = true;
            }
        }

        /// <summary>
        /// Runs only from importButton_Click after its checks. Any exception from opening the file,
        /// the progress bar or a player lookup propagates to that handler, which reports it.
        /// </summary>
        private void Import()
        {
            // Index 0 is ASCII, 1 is Unicode (UTF-16) and anything else is UTF8, following the
            // item order of fileFormatComboBox.
            Encoding encoding = (this.fileFormatComboBox.SelectedIndex == 0) ? Encoding.ASCII : (this.fileFormatComboBox.SelectedIndex == 1 ? Encoding.Unicode : Encoding.UTF8);
            // The name column is always read, whatever its check box shows.
            int nameFieldIndex = Convert.ToInt32(this.nameFieldIndexNumericUpDown.Value);
            // -1 means "column not read"; each later use tests for index >= 0 before indexing the
            // row.
            int realNameFieldIndex = -1;
            int iconFieldIndex = -1;
            int notesFieldIndex = -1;
            int pokerClientFieldIndex = -1;
            // The client column is read only when its check box is ticked; otherwise every row
            // uses the combo box client.
            if (this.pokerClientCheckBox.Checked) pokerClientFieldIndex = Convert.ToInt32(this.pokerClientFieldIndexNumericUpDown.Value);
            if (this.realNameCheckBox.Checked) realNameFieldIndex = Convert.ToInt32(this.realNameFieldIndexNumericUpDown.Value);
            if (this.iconCheckBox.Checked) iconFieldIndex = Convert.ToInt32(this.iconFieldIndexNumericUpDown.Value);
            if (this.notesCheckBox.Checked) notesFieldIndex = Convert.ToInt32(this.notesFieldIndexNumericUpDown.Value);

            List<Player> players = new List<Player>();
            // The choices are read once: the dialog stays open to Abort while the rows are read.
            PlayersGroupComboBoxItem groupItem = (PlayersGroupComboBoxItem)this.groupComboBox.SelectedItem;
            PokerSiteComboBoxItem pokerSiteItem = (PokerSiteComboBoxItem)this.pokerSiteComboBox.SelectedItem;

            // Reset on every run so that an abort from an earlier run does not stop this one at
            // once.
            this.abort = false;
            // FileShare.Read lets other programs keep reading the file while it is open here, but
            // they cannot write to it.
            using (FileStream fileStream = new FileStream(this.filePathTextBox.Text, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (StreamReader reader = new StreamReader(fileStream, encoding))
            {
                this.progressBar.Value = 0;
                this.progressBar.Minimum = 0;
                // A file longer than Int32.MaxValue bytes makes Convert.ToInt32 throw, and the
                // import ends before any row is read.
                this.progressBar.Maximum = Convert.ToInt32(fileStream.Length);
                this.progressBar.Visible = true;

                String line;
                // ReadLine strips the line terminator, so a final field carries no trailing
                // carriage return.
                while ((line = reader.ReadLine()) != null)
                {
                    int startIndex = 0;
                    List<string> fields = new List<string>();
                    int delimiterIndex;
                    // Splits on the single delimiter character and trims each field. Quotes are
                    // not recognised. "a;;b" gives ["a","","b"], "a;b;" gives ["a","b"], and an
                    // empty line gives no fields.
                    while (startIndex != line.Length)
                    {
                        // Only the first character of the delimiter box is used; Text is read
                        // again for each field.
                        delimiterIndex = line.IndexOf(this.fieldDelimiterComboBox.Text[0], startIndex);
                        if (delimiterIndex == -1)
                        {
                            fields.Add(line.Substring(startIndex).Trim());
                            break;
                        }
                        else
                        {
                            fields.Add(line.Substring(startIndex, delimiterIndex - startIndex).Trim());
                            startIndex = delimiterIndex + 1;
                        }
                    }

                    // -1 is kept when the row has no usable client number, and then the combo box
                    // client is chosen below.
                    int pokerClientId = -1;
                    string playerName = null;
                    string playerRealName = null;
                    string playerIcon = null;
                    string playerNotes = null;
                    // Rows with too few fields to reach the name column are skipped silently.
                    if (nameFieldIndex < fields.Count)
                    {
                        // A client column beyond the end of a short row is treated like a missing
                        // value.
                        if (pokerClientFieldIndex >= 0 && pokerClientFieldIndex < fields.Count)
                        {
                            // A non-numeric client field leaves pokerClientId at -1, which falls
                            // back to the client chosen in the combo box below.
                            try { pokerClientId = Convert.ToInt32(fields[pokerClientFieldIndex]); }
                            catch (Exception) { }
                        }
                        // With the defaults the name is field 1, so the row
                        // "3;Bob;Robert;star;note" gives client 3, name "Bob", real name "Robert",
                        // icon "star" and notes "note".
                        playerName = fields[nameFieldIndex];
                        if (realNameFieldIndex >= 0 && realNameFieldIndex < fields.Count) playerRealName = fields[realNameFieldIndex];
                        if (iconFieldIndex >= 0 && iconFieldIndex < fields.Count) playerIcon = fields[iconFieldIndex];
                        if (notesFieldIndex >= 0 && notesFieldIndex < fields.Count) playerNotes = fields[notesFieldIndex];
                        // An empty name field, as in "3;;Robert", skips the row without an error.
                        if (playerName != string.Empty)
                        {
                            int playerId = -1;
                            PokerClient pokerClient = null;
                            try
                            {
                                // When the row's client column holds a number, it chooses the
                                // client the player is looked up and added under. Otherwise the
                                // client chosen in the combo box is used. Any failure here ends
                                // the whole import with the invalid-format message, so the players
                                // collected so far never reach smartBuddyForm.AddPlayers.
                                pokerClient = pokerClientId == -1 ? pokerSiteItem.PokerClient : this.smartBuddyConfig.GetPokerClient(-1, pokerClientId);
                                playerId = Config.Instance.PokerFeedsService.FindPlayer(pokerClient.PokerNetwork.PokerNetworkId, playerName);
                            }
                            catch (Exception) { throw new ApplicationException(Properties.Resources.message_invalid_file_format); }
                            // Names rejected as invalid or already present are skipped without
                            // stopping the import.
                            try
                            {
                                // AddPlayer places the player in the chosen group under the
                                // resolved client; the fields below are set on the object it
                                // returns.
                                Player player = this.smartBuddySettings.AddPlayer(
                                    playerName,
                                    groupItem.PlayersGroup,
                                    pokerClient);
                                if (playerRealName != null) player.RealName = playerRealName;
                                // The notes field becomes a one-element notes array.
                                if (playerNotes != null) player.Notes = new string[] { playerNotes };
                                // The id found by FindPlayer is copied only when it differs from
                                // -1.
                                if (playerId != -1) player.PlayerId = playerId;
                                // An icon name that GetPlayerIcon does not find, or a row with no
                                // icon column, gets the default icon shown in pictureBox.
                                if (playerIcon != null)
                                {
                                    PlayerIcon icon = this.smartBuddyConfig.GetPlayerIcon(playerIcon);
                                    if (icon == null) player.Icon = this.pictureBox.Image;
                                    else player.Icon = icon.Icon;
                                }
                                else player.Icon = this.pictureBox.Image;
                                // Only players that AddPlayer accepted reach the list handed to
                                // smartBuddyForm.
                                players.Add(player);
                            }
                            catch (InvalidPlayerNameException) { }
                            catch (PlayerAlreadyExistException) { }
                        }
                    }

                    // Progress is measured in bytes of the stream. StreamReader reads ahead in
                    // blocks, so the bar can run ahead of the lines actually processed.
                    this.progressBar.Value = Convert.ToInt32(fileStream.Position);
                    // Refresh repaints the bar at once rather than waiting for the next paint
                    // message.
                    this.progressBar.Refresh();
                    // Pumps messages so the Abort click can set this.abort while this loop runs on
                    // the UI thread. The check comes after the row is finished, and rows imported
                    // before the abort are still handed over at the end.
                    Application.DoEvents();

                    // The break still leaves through the using blocks, so the file is closed and
                    // the collected players are handed over.
                    if (this.abort) break;
                }

                // Reached on normal end of file and on abort alike.
                this.progressBar.Visible = false;
            }
            
            // The main form receives the imported players in one call, under the group they were
            // added to. When no row produced a player, the call is skipped.
            if (players.Count > 0) this.smartBuddyForm.AddPlayers(players.ToArray(), groupItem.PlayersGroup);
        }

        /// <summary>
        /// Runs the checks in order (group, distinct columns, delimiter) and stops at the first
        /// that fails, with an information message.
        /// </summary>
        private void importButton_Click(object sender, EventArgs e)
        {
            // Import casts groupComboBox.SelectedItem, so a group has to be chosen first. Load
            // adds the groups but selects none.
            if (this.groupComboBox.SelectedIndex == -1)
            {
                MessageBox.Show(Properties.Resources.message_select_group, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The dictionary serves as a set. The name, real name, icon and notes columns must all
            // be different.
            Dictionary<int, bool> indexList = new Dictionary<int, bool>();
            // The name column is always entered first because Import always reads it.
            indexList.Add(Convert.ToInt32(this.nameFieldIndexNumericUpDown.Value), true);
            bool invalid = false;
            if (this.realNameCheckBox.Checked)
            {
                // Example: name 1 and real name 1 mark the set as invalid. The icon and notes
                // checks still run, but only one message is shown.
                if (indexList.ContainsKey(Convert.ToInt32(this.realNameFieldIndexNumericUpDown.Value)))
                {
                    invalid = true;
                }
                else
                {
                    indexList.Add(Convert.ToInt32(realNameFieldIndexNumericUpDown.Value), true);
                }
            }
            // The poker client column is left out of this check, so it may share a number with
            // another column.
            if (this.iconCheckBox.Checked)
            {
                if (indexList.ContainsKey(Convert.ToInt32(this.iconFieldIndexNumericUpDown.Value)))
                {
                    invalid = true;
                }
                else
                {
                    indexList.Add(Convert.ToInt32(this.iconFieldIndexNumericUpDown.Value), true);
                }
            }
            if (this.notesCheckBox.Checked)
            {
                if (indexList.ContainsKey(Convert.ToInt32(this.notesFieldIndexNumericUpDown.Value)))
                {
                    invalid = true;
                }
                else
                {
                    indexList.Add(Convert.ToInt32(this.notesFieldIndexNumericUpDown.Value), true);
                }
            }
            // All duplicates are found before this single message is shown.
            if (invalid)
            {
                MessageBox.Show(Properties.Resources.message_invalid_field_index, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The combo box is editable with MaxLength 1, so Import relies on Text[0] being
            // present.
            if (this.fieldDelimiterComboBox.Text == string.Empty)
            {
                MessageBox.Show(Properties.Resources.message_enter_field_delimiter, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Abort sits in the same place as Import. Close stays disabled while Import runs, and
            // the buttons are restored after success or error alike.
            this.abortButton.Visible = true;
            this.importButton.Visible = false;
            this.closeButton.Enabled = false;
            try
            {
                // Import blocks here until the file is done or aborted, so the completion message
                // also appears after an abort.
                this.Import();
                MessageBox.Show(Properties.Resources.message_import_complete_successfully, Properties.Resources.caption_smart_buddy, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // The exception text is passed as the format argument of the resource's error
                // message.
                MessageBox.Show(new StringBuilder().AppendFormat(Properties.Resources.message_import_error, ex.Message).ToString(), Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.abortButton.Visible = false;
            this.importButton.Visible = true;
            this.closeButton.Enabled = true;
        }

        private void changeIconButton_Click(object sender, EventArgs e)
        {
            // ChangeIconForm gets the config, from which it can offer the known icons.
            ChangeIconForm changeIconForm = new ChangeIconForm(this.smartBuddyConfig);
            // The chooser opens on the current default icon.
            changeIconForm.Image = this.pictureBox.Image;
            if (changeIconForm.ShowDialog(this) == DialogResult.OK)
            {
                // Import reads pictureBox.Image for each row, so the new image becomes the
                // fallback icon for later imports.
                this.pictureBox.Image = changeIconForm.Image;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            changeIconForm.Dispose();
        }

        /// <summary>
        /// Takes effect only when Import next checks the flag, after the row in progress has been
        /// looked up and added.
        /// </summary>
        private void abortButton_Click(object sender, EventArgs e)
        {
            this.abort = true;
        }

        /// <summary>
        /// Disposes the designer component container when one exists, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog layout. The five column boxes take values 0 to 10 and start at 0 to 4
        /// in client, name, real name, icon, notes order, matching the consecutive numbering that
        /// ChangeFiledIndex keeps. Abort sits exactly over Import, Enter triggers Import, and
        /// Escape or Close ends the dialog with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameCheckBox = new CheckBox();
            this.notesFieldIndexLabel = new Label();
            this.nameFieldIndexNumericUpDown = new NumericUpDown();
            this.notesCheckBox = new CheckBox();
            this.nameFieldIndexLabel = new Label();
            this.notesFieldIndexNumericUpDown = new NumericUpDown();
            this.realNameFieldIndexNumericUpDown = new NumericUpDown();
            this.iconFieldIndexLabel = new Label();
            this.realNameCheckBox = new CheckBox();
            this.iconCheckBox = new CheckBox();
            this.realNameFieldIndexLabel = new Label();
            this.iconFieldIndexNumericUpDown = new NumericUpDown();
            this.filePathTextBox = new TextBox();
            this.fileLabel = new Label();
            this.browseButton = new Button();
            this.fieldDelimiterComboBox = new ComboBox();
            this.pokerClientLabel = new Label();
            this.pokerSiteComboBox = new ComboBox();
            this.fieldDelimiterLabel = new Label();
            this.importButton = new Button();
            this.closeButton = new Button();
            this.groupLabel = new Label();
            this.groupComboBox = new ComboBox();
            this.newGroupButton = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.fileFormatLabel = new Label();
            this.fileFormatComboBox = new ComboBox();
            this.progressBar = new ProgressBar();
            this.changeIconButton = new Button();
            this.pictureBox = new PictureBox();
            this.defaultIconLabel = new Label();
            this.abortButton = new Button();
            this.pokerClientCheckBox = new CheckBox();
            this.pokerClientFieldIndexNumericUpDown = new NumericUpDown();
            this.pokerClientFieldIndexLabel = new Label();
            GroupBox fieldsGroupBox = new GroupBox();
            fieldsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameFieldIndexNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.notesFieldIndexNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.realNameFieldIndexNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconFieldIndexNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pokerClientFieldIndexNumericUpDown)).BeginInit();
            SuspendLayout();
            // 
            // fieldsGroupBox
            // 
            fieldsGroupBox.Controls.Add(this.pokerClientCheckBox);
            fieldsGroupBox.Controls.Add(this.pokerClientFieldIndexNumericUpDown);
            fieldsGroupBox.Controls.Add(this.pokerClientFieldIndexLabel);
            fieldsGroupBox.Controls.Add(this.nameCheckBox);
            fieldsGroupBox.Controls.Add(this.notesFieldIndexLabel);
            fieldsGroupBox.Controls.Add(this.nameFieldIndexNumericUpDown);
            fieldsGroupBox.Controls.Add(this.notesCheckBox);
            fieldsGroupBox.Controls.Add(this.nameFieldIndexLabel);
            fieldsGroupBox.Controls.Add(this.notesFieldIndexNumericUpDown);
            fieldsGroupBox.Controls.Add(this.realNameFieldIndexNumericUpDown);
            fieldsGroupBox.Controls.Add(this.iconFieldIndexLabel);
            fieldsGroupBox.Controls.Add(this.realNameCheckBox);
            fieldsGroupBox.Controls.Add(this.iconCheckBox);
            fieldsGroupBox.Controls.Add(this.realNameFieldIndexLabel);
            fieldsGroupBox.Controls.Add(this.iconFieldIndexNumericUpDown);
            fieldsGroupBox.Location = new Point(15, 102);
            fieldsGroupBox.Name = "fieldsGroupBox";
            fieldsGroupBox.Size = new Size(378, 139);
            fieldsGroupBox.TabIndex = 43;
            fieldsGroupBox.TabStop = false;
            fieldsGroupBox.Text = "Fields to Import:";
            // 
            // nameCheckBox
            // 
            this.nameCheckBox.AutoSize = true;
            this.nameCheckBox.Checked = true;
            this.nameCheckBox.CheckState = CheckState.Checked;
            this.nameCheckBox.Enabled = false;
            this.nameCheckBox.Location = new Point(24, 42);
            this.nameCheckBox.Name = "nameCheckBox";
            this.nameCheckBox.Size = new Size(54, 17);
            this.nameCheckBox.TabIndex = 32;
            this.nameCheckBox.Text = "Name";
            this.nameCheckBox.UseVisualStyleBackColor = true;
            this.nameCheckBox.CheckedChanged += new EventHandler(this.nameCheckBox_CheckedChanged);
            // 
            // notesFieldIndexLabel
            // 
            this.notesFieldIndexLabel.AutoSize = true;
            this.notesFieldIndexLabel.Location = new Point(111, 116);
            this.notesFieldIndexLabel.Name = "notesFieldIndexLabel";
            this.notesFieldIndexLabel.Size = new Size(61, 13);
            this.notesFieldIndexLabel.TabIndex = 42;
            this.notesFieldIndexLabel.Text = "Field Index:";
            this.notesFieldIndexLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nameFieldIndexNumericUpDown
            // 
            this.nameFieldIndexNumericUpDown.Location = new Point(187, 40);
            this.nameFieldIndexNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nameFieldIndexNumericUpDown.Name = "nameFieldIndexNumericUpDown";
            this.nameFieldIndexNumericUpDown.Size = new Size(54, 20);
            this.nameFieldIndexNumericUpDown.TabIndex = 31;
            this.nameFieldIndexNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // notesCheckBox
            // 
            this.notesCheckBox.AutoSize = true;
            this.notesCheckBox.Checked = true;
            this.notesCheckBox.CheckState = CheckState.Checked;
            this.notesCheckBox.Location = new Point(24, 114);
            this.notesCheckBox.Name = "notesCheckBox";
            this.notesCheckBox.Size = new Size(54, 17);
            this.notesCheckBox.TabIndex = 41;
            this.notesCheckBox.Text = "Notes";
            this.notesCheckBox.UseVisualStyleBackColor = true;
            this.notesCheckBox.CheckedChanged += new EventHandler(this.notesCheckBox_CheckedChanged);
            // 
            // nameFieldIndexLabel
            // 
            this.nameFieldIndexLabel.AutoSize = true;
            this.nameFieldIndexLabel.Location = new Point(111, 44);
            this.nameFieldIndexLabel.Name = "nameFieldIndexLabel";
            this.nameFieldIndexLabel.Size = new Size(61, 13);
            this.nameFieldIndexLabel.TabIndex = 33;
            this.nameFieldIndexLabel.Text = "Field Index:";
            this.nameFieldIndexLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // notesFieldIndexNumericUpDown
            // 
            this.notesFieldIndexNumericUpDown.Location = new Point(187, 112);
            this.notesFieldIndexNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.notesFieldIndexNumericUpDown.Name = "notesFieldIndexNumericUpDown";
            this.notesFieldIndexNumericUpDown.Size = new Size(54, 20);
            this.notesFieldIndexNumericUpDown.TabIndex = 40;
            this.notesFieldIndexNumericUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // realNameFieldIndexNumericUpDown
            // 
            this.realNameFieldIndexNumericUpDown.Location = new Point(187, 64);
            this.realNameFieldIndexNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.realNameFieldIndexNumericUpDown.Name = "realNameFieldIndexNumericUpDown";
            this.realNameFieldIndexNumericUpDown.Size = new Size(54, 20);
            this.realNameFieldIndexNumericUpDown.TabIndex = 34;
            this.realNameFieldIndexNumericUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // iconFieldIndexLabel
            // 
            this.iconFieldIndexLabel.AutoSize = true;
            this.iconFieldIndexLabel.Location = new Point(111, 92);
            this.iconFieldIndexLabel.Name = "iconFieldIndexLabel";
            this.iconFieldIndexLabel.Size = new Size(61, 13);
            this.iconFieldIndexLabel.TabIndex = 39;
            this.iconFieldIndexLabel.Text = "Field Index:";
            this.iconFieldIndexLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // realNameCheckBox
            // 
            this.realNameCheckBox.AutoSize = true;
            this.realNameCheckBox.Checked = true;
            this.realNameCheckBox.CheckState = CheckState.Checked;
            this.realNameCheckBox.Location = new Point(24, 66);
            this.realNameCheckBox.Name = "realNameCheckBox";
            this.realNameCheckBox.Size = new Size(79, 17);
            this.realNameCheckBox.TabIndex = 35;
            this.realNameCheckBox.Text = "Real Name";
            this.realNameCheckBox.UseVisualStyleBackColor = true;
            this.realNameCheckBox.CheckedChanged += new EventHandler(this.realNameCheckBox_CheckedChanged);
            // 
            // iconCheckBox
            // 
            this.iconCheckBox.AutoSize = true;
            this.iconCheckBox.Checked = true;
            this.iconCheckBox.CheckState = CheckState.Checked;
            this.iconCheckBox.Location = new Point(24, 90);
            this.iconCheckBox.Name = "iconCheckBox";
            this.iconCheckBox.Size = new Size(47, 17);
            this.iconCheckBox.TabIndex = 38;
            this.iconCheckBox.Text = "Icon";
            this.iconCheckBox.UseVisualStyleBackColor = true;
            this.iconCheckBox.CheckedChanged += new EventHandler(this.iconCheckBox_CheckedChanged);
            // 
            // realNameFieldIndexLabel
            // 
            this.realNameFieldIndexLabel.AutoSize = true;
            this.realNameFieldIndexLabel.Location = new Point(111, 68);
            this.realNameFieldIndexLabel.Name = "realNameFieldIndexLabel";
            this.realNameFieldIndexLabel.Size = new Size(61, 13);
            this.realNameFieldIndexLabel.TabIndex = 36;
            this.realNameFieldIndexLabel.Text = "Field Index:";
            this.realNameFieldIndexLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // iconFieldIndexNumericUpDown
            // 
            this.iconFieldIndexNumericUpDown.Location = new Point(187, 88);
            this.iconFieldIndexNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.iconFieldIndexNumericUpDown.Name = "iconFieldIndexNumericUpDown";
            this.iconFieldIndexNumericUpDown.Size = new Size(54, 20);
            this.iconFieldIndexNumericUpDown.TabIndex = 37;
            this.iconFieldIndexNumericUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // filePathTextBox
            // 
            this.filePathTextBox.BackColor = SystemColors.Window;
            this.filePathTextBox.BorderStyle = BorderStyle.FixedSingle;
            this.filePathTextBox.Location = new Point(89, 12);
            this.filePathTextBox.Name = "filePathTextBox";
            this.filePathTextBox.ReadOnly = true;
            this.filePathTextBox.Size = new Size(223, 20);
            this.filePathTextBox.TabIndex = 0;
            // 
            // fileLabel
            // 
            this.fileLabel.AutoSize = true;
            this.fileLabel.Location = new Point(12, 15);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new Size(26, 13);
            this.fileLabel.TabIndex = 1;
            this.fileLabel.Text = "File:";
            this.fileLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // browseButton
            // 
            this.browseButton.Location = new Point(321, 10);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // fieldDelimiterComboBox
            // 
            this.fieldDelimiterComboBox.FormattingEnabled = true;
            this.fieldDelimiterComboBox.Items.AddRange(new object[] {
            ";",
            ","});
            this.fieldDelimiterComboBox.Location = new Point(333, 75);
            this.fieldDelimiterComboBox.MaxLength = 1;
            this.fieldDelimiterComboBox.Name = "fieldDelimiterComboBox";
            this.fieldDelimiterComboBox.Size = new Size(44, 21);
            this.fieldDelimiterComboBox.TabIndex = 4;
            // 
            // pokerClientLabel
            // 
            this.pokerClientLabel.AutoSize = true;
            this.pokerClientLabel.Location = new Point(12, 258);
            this.pokerClientLabel.Name = "pokerClientLabel";
            this.pokerClientLabel.Size = new Size(104, 13);
            this.pokerClientLabel.TabIndex = 5;
            this.pokerClientLabel.Text = "Default Poker Client:";
            this.pokerClientLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pokerSiteComboBox
            // 
            this.pokerSiteComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.pokerSiteComboBox.FormattingEnabled = true;
            this.pokerSiteComboBox.Location = new Point(121, 255);
            this.pokerSiteComboBox.Name = "pokerSiteComboBox";
            this.pokerSiteComboBox.Size = new Size(206, 21);
            this.pokerSiteComboBox.TabIndex = 6;
            // 
            // fieldDelimiterLabel
            // 
            this.fieldDelimiterLabel.AutoSize = true;
            this.fieldDelimiterLabel.Location = new Point(252, 78);
            this.fieldDelimiterLabel.Name = "fieldDelimiterLabel";
            this.fieldDelimiterLabel.Size = new Size(75, 13);
            this.fieldDelimiterLabel.TabIndex = 20;
            this.fieldDelimiterLabel.Text = "Field Delimiter:";
            this.fieldDelimiterLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // importButton
            // 
            this.importButton.Location = new Point(237, 383);
            this.importButton.Name = "importButton";
            this.importButton.Size = new Size(75, 23);
            this.importButton.TabIndex = 24;
            this.importButton.Text = "Import";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new EventHandler(this.importButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(318, 383);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 25;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // groupLabel
            // 
            this.groupLabel.AutoSize = true;
            this.groupLabel.Location = new Point(12, 44);
            this.groupLabel.Name = "groupLabel";
            this.groupLabel.Size = new Size(73, 13);
            this.groupLabel.TabIndex = 26;
            this.groupLabel.Text = "Add to Group:";
            this.groupLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // groupComboBox
            // 
            this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.groupComboBox.FormattingEnabled = true;
            this.groupComboBox.Location = new Point(89, 41);
            this.groupComboBox.Name = "groupComboBox";
            this.groupComboBox.Size = new Size(153, 21);
            this.groupComboBox.TabIndex = 27;
            // 
            // newGroupButton
            // 
            this.newGroupButton.Location = new Point(252, 40);
            this.newGroupButton.Name = "newGroupButton";
            this.newGroupButton.Size = new Size(75, 23);
            this.newGroupButton.TabIndex = 28;
            this.newGroupButton.Text = "New...";
            this.newGroupButton.UseVisualStyleBackColor = true;
            this.newGroupButton.Click += new EventHandler(this.newGroupButton_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "txt";
            this.openFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.Title = "Select File";
            // 
            // fileFormatLabel
            // 
            this.fileFormatLabel.AutoSize = true;
            this.fileFormatLabel.Location = new Point(12, 78);
            this.fileFormatLabel.Name = "fileFormatLabel";
            this.fileFormatLabel.Size = new Size(61, 13);
            this.fileFormatLabel.TabIndex = 44;
            this.fileFormatLabel.Text = "File Format:";
            this.fileFormatLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // fileFormatComboBox
            // 
            this.fileFormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.fileFormatComboBox.FormattingEnabled = true;
            this.fileFormatComboBox.Items.AddRange(new object[] {
            "ASCII",
            "Unicode",
            "UTF8"});
            this.fileFormatComboBox.Location = new Point(89, 75);
            this.fileFormatComboBox.Name = "fileFormatComboBox";
            this.fileFormatComboBox.Size = new Size(153, 21);
            this.fileFormatComboBox.TabIndex = 45;
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(15, 345);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(378, 23);
            this.progressBar.TabIndex = 46;
            this.progressBar.Visible = false;
            // 
            // changeIconButton
            // 
            this.changeIconButton.Location = new Point(141, 295);
            this.changeIconButton.Name = "changeIconButton";
            this.changeIconButton.Size = new Size(101, 24);
            this.changeIconButton.TabIndex = 48;
            this.changeIconButton.Text = "Change Icon...";
            this.changeIconButton.UseVisualStyleBackColor = true;
            this.changeIconButton.Click += new EventHandler(this.changeIconButton_Click);
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.Location = new Point(89, 285);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(46, 44);
            this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 47;
            this.pictureBox.TabStop = false;
            // 
            // defaultIconLabel
            // 
            this.defaultIconLabel.AutoSize = true;
            this.defaultIconLabel.Location = new Point(15, 301);
            this.defaultIconLabel.Name = "defaultIconLabel";
            this.defaultIconLabel.Size = new Size(68, 13);
            this.defaultIconLabel.TabIndex = 49;
            this.defaultIconLabel.Text = "Default Icon:";
            // 
            // abortButton
            // 
            this.abortButton.Location = new Point(237, 383);
            this.abortButton.Name = "abortButton";
            this.abortButton.Size = new Size(75, 23);
            this.abortButton.TabIndex = 50;
            this.abortButton.Text = "Abort";
            this.abortButton.UseVisualStyleBackColor = true;
            this.abortButton.Visible = false;
            this.abortButton.Click += new EventHandler(this.abortButton_Click);
            // 
            // pokerClientCheckBox
            // 
            this.pokerClientCheckBox.AutoSize = true;
            this.pokerClientCheckBox.Checked = true;
            this.pokerClientCheckBox.CheckState = CheckState.Checked;
            this.pokerClientCheckBox.Location = new Point(24, 18);
            this.pokerClientCheckBox.Name = "pokerClientCheckBox";
            this.pokerClientCheckBox.Size = new Size(83, 17);
            this.pokerClientCheckBox.TabIndex = 44;
            this.pokerClientCheckBox.Text = "Poker Client";
            this.pokerClientCheckBox.UseVisualStyleBackColor = true;
            this.pokerClientCheckBox.CheckedChanged += new EventHandler(this.pokerClientCheckBox_CheckedChanged);
            // 
            // pokerClientFieldIndexNumericUpDown
            // 
            this.pokerClientFieldIndexNumericUpDown.Location = new Point(187, 16);
            this.pokerClientFieldIndexNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.pokerClientFieldIndexNumericUpDown.Name = "pokerClientFieldIndexNumericUpDown";
            this.pokerClientFieldIndexNumericUpDown.Size = new Size(54, 20);
            this.pokerClientFieldIndexNumericUpDown.TabIndex = 43;
            // 
            // pokerClientFieldIndexLabel
            // 
            this.pokerClientFieldIndexLabel.AutoSize = true;
            this.pokerClientFieldIndexLabel.Location = new Point(111, 20);
            this.pokerClientFieldIndexLabel.Name = "pokerClientFieldIndexLabel";
            this.pokerClientFieldIndexLabel.Size = new Size(61, 13);
            this.pokerClientFieldIndexLabel.TabIndex = 45;
            this.pokerClientFieldIndexLabel.Text = "Field Index:";
            this.pokerClientFieldIndexLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ImportForm
            // 
            this.AcceptButton = this.importButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(405, 422);
            this.Controls.Add(this.abortButton);
            this.Controls.Add(this.defaultIconLabel);
            this.Controls.Add(this.changeIconButton);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.fileFormatComboBox);
            this.Controls.Add(this.fileFormatLabel);
            this.Controls.Add(fieldsGroupBox);
            this.Controls.Add(this.newGroupButton);
            this.Controls.Add(this.groupComboBox);
            this.Controls.Add(this.groupLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.fieldDelimiterLabel);
            this.Controls.Add(this.pokerSiteComboBox);
            this.Controls.Add(this.pokerClientLabel);
            this.Controls.Add(this.fieldDelimiterComboBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fileLabel);
            this.Controls.Add(this.filePathTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Import From Text File";
            this.Load += new EventHandler(this.ImportForm_Load);
            fieldsGroupBox.ResumeLayout(false);
            fieldsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nameFieldIndexNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.notesFieldIndexNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.realNameFieldIndexNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconFieldIndexNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pokerClientFieldIndexNumericUpDown)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
