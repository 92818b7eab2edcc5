/*
 * Collects a destination folder, a text encoding, a delimiter and the optional columns, then walks
 * every player group in the shared settings and writes each group to its own file. The export runs
 * on the UI thread. Progress and Abort work through Application.DoEvents and the abort flag: Abort
 * sets the flag and the write loop checks it after each line. Browse must supply a folder before
 * Export is enabled. The write path comes from the folder dialog's SelectedPath, which Browse
 * copies into the read-only text box. The config is consulted only to turn player icons into
 * names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
    {
    /// <summary>
    /// Writes one text file per player group into the chosen folder, one line per player.
    /// </summary>
    public class ExportForm : Form
        {
        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar;
        private CheckBox nameCheckBox;
        private CheckBox notesCheckBox;
        private CheckBox realNameCheckBox;
        private CheckBox iconCheckBox;
        private Button abortButton;
        private Button closeButton;
        private ComboBox fieldDelimiterComboBox;
        private Label fileFormatLabel;
        private ComboBox fileFormatComboBox;
        private Label fileLabel;
        private TextBox folderPathTextBox;
        private Button browseButton;
        private Label fieldDelimiterLabel;
        private CheckBox pokerClientCheckBox;
        private Button exportButton;
        private FolderBrowserDialog folderBrowserDialog;
        private SmartBuddyConfig smartBuddyConfig;
        private SmartBuddySettings smartBuddySettings;
        private SmartBuddyForm smartBuddyForm;
        /// <summary>
        /// Reset at the start of each export and checked after every line. Abort is only clicked
        /// during a DoEvents call on the same UI thread, so no locking is involved.
        /// </summary>
        private bool abort;

        /// <summary>
        /// When disposing is true, the designer container is released as well as the base form's
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            }

        /// <summary>
        /// Designer layout. Export and Abort share the location 206,176, and the export handler
        /// shows one at a time. Poker Client and Name are checked and disabled because those two
        /// columns are always written.
        /// </summary>
        private void InitializeComponent()
            {
            this.pokerClientCheckBox = new System.Windows.Forms.CheckBox();
            this.nameCheckBox = new System.Windows.Forms.CheckBox();
            this.notesCheckBox = new System.Windows.Forms.CheckBox();
            this.realNameCheckBox = new System.Windows.Forms.CheckBox();
            this.iconCheckBox = new System.Windows.Forms.CheckBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.abortButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.fieldDelimiterComboBox = new System.Windows.Forms.ComboBox();
            this.fileFormatLabel = new System.Windows.Forms.Label();
            this.fileFormatComboBox = new System.Windows.Forms.ComboBox();
            this.fileLabel = new System.Windows.Forms.Label();
            this.folderPathTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.fieldDelimiterLabel = new System.Windows.Forms.Label();
            this.exportButton = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.GroupBox fieldsGroupBox = new System.Windows.Forms.GroupBox();
            fieldsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // fieldsGroupBox
            // 
            fieldsGroupBox.Controls.Add(this.pokerClientCheckBox);
            fieldsGroupBox.Controls.Add(this.nameCheckBox);
            fieldsGroupBox.Controls.Add(this.notesCheckBox);
            fieldsGroupBox.Controls.Add(this.realNameCheckBox);
            fieldsGroupBox.Controls.Add(this.iconCheckBox);
            fieldsGroupBox.Location = new System.Drawing.Point(10, 69);
            fieldsGroupBox.Name = "fieldsGroupBox";
            fieldsGroupBox.Size = new System.Drawing.Size(358, 54);
            fieldsGroupBox.TabIndex = 57;
            fieldsGroupBox.TabStop = false;
            fieldsGroupBox.Text = "Fields to Export:";
            // 
            // pokerClientCheckBox
            // 
            this.pokerClientCheckBox.AutoSize = true;
            this.pokerClientCheckBox.Checked = true;
            this.pokerClientCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pokerClientCheckBox.Enabled = false;
            this.pokerClientCheckBox.Location = new System.Drawing.Point(6, 19);
            this.pokerClientCheckBox.Name = "pokerClientCheckBox";
            this.pokerClientCheckBox.Size = new System.Drawing.Size(83, 17);
            this.pokerClientCheckBox.TabIndex = 42;
            this.pokerClientCheckBox.Text = "Poker Client";
            this.pokerClientCheckBox.UseVisualStyleBackColor = true;
            // 
            // nameCheckBox
            // 
            this.nameCheckBox.AutoSize = true;
            this.nameCheckBox.Checked = true;
            this.nameCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.nameCheckBox.Enabled = false;
            this.nameCheckBox.Location = new System.Drawing.Point(95, 19);
            this.nameCheckBox.Name = "nameCheckBox";
            this.nameCheckBox.Size = new System.Drawing.Size(54, 17);
            this.nameCheckBox.TabIndex = 32;
            this.nameCheckBox.Text = "Name";
            this.nameCheckBox.UseVisualStyleBackColor = true;
            // 
            // notesCheckBox
            // 
            this.notesCheckBox.AutoSize = true;
            this.notesCheckBox.Checked = true;
            this.notesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.notesCheckBox.Location = new System.Drawing.Point(293, 19);
            this.notesCheckBox.Name = "notesCheckBox";
            this.notesCheckBox.Size = new System.Drawing.Size(54, 17);
            this.notesCheckBox.TabIndex = 41;
            this.notesCheckBox.Text = "Notes";
            this.notesCheckBox.UseVisualStyleBackColor = true;
            // 
            // realNameCheckBox
            // 
            this.realNameCheckBox.AutoSize = true;
            this.realNameCheckBox.Checked = true;
            this.realNameCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.realNameCheckBox.Location = new System.Drawing.Point(155, 19);
            this.realNameCheckBox.Name = "realNameCheckBox";
            this.realNameCheckBox.Size = new System.Drawing.Size(79, 17);
            this.realNameCheckBox.TabIndex = 35;
            this.realNameCheckBox.Text = "Real Name";
            this.realNameCheckBox.UseVisualStyleBackColor = true;
            // 
            // iconCheckBox
            // 
            this.iconCheckBox.AutoSize = true;
            this.iconCheckBox.Checked = true;
            this.iconCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.iconCheckBox.Location = new System.Drawing.Point(240, 19);
            this.iconCheckBox.Name = "iconCheckBox";
            this.iconCheckBox.Size = new System.Drawing.Size(47, 17);
            this.iconCheckBox.TabIndex = 38;
            this.iconCheckBox.Text = "Icon";
            this.iconCheckBox.UseVisualStyleBackColor = true;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(10, 138);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(358, 23);
            this.progressBar.TabIndex = 60;
            this.progressBar.Visible = false;
            // 
            // abortButton
            // 
            this.abortButton.Location = new System.Drawing.Point(206, 176);
            this.abortButton.Name = "abortButton";
            this.abortButton.Size = new System.Drawing.Size(75, 23);
            this.abortButton.TabIndex = 61;
            this.abortButton.Text = "Abort";
            this.abortButton.UseVisualStyleBackColor = true;
            this.abortButton.Visible = false;
            this.abortButton.Click += new System.EventHandler(this.abortButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(293, 176);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 56;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // fieldDelimiterComboBox
            // 
            this.fieldDelimiterComboBox.FormattingEnabled = true;
            this.fieldDelimiterComboBox.Items.AddRange(new object[] {
            ";",
            ","});
            this.fieldDelimiterComboBox.Location = new System.Drawing.Point(324, 42);
            this.fieldDelimiterComboBox.MaxLength = 1;
            this.fieldDelimiterComboBox.Name = "fieldDelimiterComboBox";
            this.fieldDelimiterComboBox.Size = new System.Drawing.Size(44, 21);
            this.fieldDelimiterComboBox.TabIndex = 54;
            // 
            // fileFormatLabel
            // 
            this.fileFormatLabel.AutoSize = true;
            this.fileFormatLabel.Location = new System.Drawing.Point(7, 46);
            this.fileFormatLabel.Name = "fileFormatLabel";
            this.fileFormatLabel.Size = new System.Drawing.Size(61, 13);
            this.fileFormatLabel.TabIndex = 58;
            this.fileFormatLabel.Text = "File Format:";
            this.fileFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileFormatComboBox
            // 
            this.fileFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileFormatComboBox.FormattingEnabled = true;
            this.fileFormatComboBox.Items.AddRange(new object[] {
            "ASCII",
            "Unicode",
            "UTF8"});
            this.fileFormatComboBox.Location = new System.Drawing.Point(91, 42);
            this.fileFormatComboBox.Name = "fileFormatComboBox";
            this.fileFormatComboBox.Size = new System.Drawing.Size(121, 21);
            this.fileFormatComboBox.TabIndex = 59;
            // 
            // fileLabel
            // 
            this.fileLabel.AutoSize = true;
            this.fileLabel.Location = new System.Drawing.Point(7, 15);
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Size = new System.Drawing.Size(39, 13);
            this.fileLabel.TabIndex = 52;
            this.fileLabel.Text = "Folder:";
            this.fileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // folderPathTextBox
            // 
            this.folderPathTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.folderPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.folderPathTextBox.Location = new System.Drawing.Point(91, 12);
            this.folderPathTextBox.Name = "folderPathTextBox";
            this.folderPathTextBox.ReadOnly = true;
            this.folderPathTextBox.Size = new System.Drawing.Size(190, 20);
            this.folderPathTextBox.TabIndex = 51;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(293, 10);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 53;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // fieldDelimiterLabel
            // 
            this.fieldDelimiterLabel.AutoSize = true;
            this.fieldDelimiterLabel.Location = new System.Drawing.Point(240, 46);
            this.fieldDelimiterLabel.Name = "fieldDelimiterLabel";
            this.fieldDelimiterLabel.Size = new System.Drawing.Size(75, 13);
            this.fieldDelimiterLabel.TabIndex = 55;
            this.fieldDelimiterLabel.Text = "Field Delimiter:";
            this.fieldDelimiterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // exportButton
            // 
            this.exportButton.Location = new System.Drawing.Point(206, 176);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 23);
            this.exportButton.TabIndex = 62;
            this.exportButton.Text = "Export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Destination Folder";
            this.folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // ExportForm
            // 
            this.AcceptButton = this.exportButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(384, 211);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(fieldsGroupBox);
            this.Controls.Add(this.abortButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.fieldDelimiterComboBox);
            this.Controls.Add(this.fileFormatLabel);
            this.Controls.Add(this.fileFormatComboBox);
            this.Controls.Add(this.fileLabel);
            this.Controls.Add(this.folderPathTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fieldDelimiterLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export To Text File";
            this.Load += new System.EventHandler(this.ExportForm_Load);
            fieldsGroupBox.ResumeLayout(false);
            fieldsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        /// <summary>
        /// Only stores the references. The combo defaults are set later, in the Load handler.
        /// </summary>
        public ExportForm(SmartBuddyForm smartBuddyForm, SmartBuddySettings smartBuddySettings, SmartBuddyConfig smartBuddyConfig)
            {
            this.smartBuddyForm = smartBuddyForm;
            this.smartBuddyConfig = smartBuddyConfig;
            this.smartBuddySettings = smartBuddySettings;
            InitializeComponent();
            }

        private void ExportForm_Load(object sender, EventArgs e)
            {
            // Index 0 is ";" and index 2 of the format list is UTF8, so a new dialog defaults to
            // semicolon-separated UTF-8.
            fieldDelimiterComboBox.SelectedIndex = 0;
            fileFormatComboBox.SelectedIndex = 2;
            // The folder box is read-only, so only Browse can enable Export.
            exportButton.Enabled = folderPathTextBox.Text != String.Empty;
            }

        private void browseButton_Click(object sender, EventArgs e)
            {
            // When a folder was already chosen, the dialog opens on it again.
            if (!String.IsNullOrEmpty(folderPathTextBox.Text))
                {
                folderBrowserDialog.SelectedPath = folderPathTextBox.Text;
                }
            // Cancelling leaves both the path and the Export button's state as they were.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                folderPathTextBox.Text = folderBrowserDialog.SelectedPath;
                exportButton.Enabled = true;
                }
            }

        private void exportButton_Click(object sender, EventArgs e)
            {
            // Abort sits at the same spot as Export and replaces it. Close is disabled so the
            // dialog cannot close mid-export.
            abortButton.Visible = true;
            exportButton.Visible = false;
            closeButton.Enabled = false;

            try
                {
                // Index 0 is ASCII, 1 is UTF-16 and anything else is UTF-8. ASCII turns non-ASCII
                // characters into '?'.
                Encoding encoding = (fileFormatComboBox.SelectedIndex == 0) ? Encoding.ASCII : ((fileFormatComboBox.SelectedIndex == 1) ? Encoding.Unicode : Encoding.UTF8);
                // The delimiter box is editable with a one-character limit. An empty entry falls
                // back to ";".
                string delimiter = string.IsNullOrEmpty(fieldDelimiterComboBox.Text) ? ";" : fieldDelimiterComboBox.Text;
                // Without this reset, an Abort from an earlier run would stop the new export after
                // its first line.
                abort = false;

                // Value is zeroed before the new Maximum is set. Each written line increments
                // Value once, and Maximum equals the player total, so Value ends exactly at
                // Maximum. With no players, Maximum is 0 and Value is never incremented.
                progressBar.Value = 0;
                progressBar.Minimum = 0;
                progressBar.Visible = true;
                int playerCount = 0;
                // The maximum is the total number of players across all groups. Groups of 3 and 5
                // give 8, one step per line written.
                foreach (PlayersGroup playersGroup in smartBuddySettings.PlayersGroups)
                    {
                    playerCount += playersGroup.Players.Length;
                    }
                progressBar.Maximum = playerCount;

                foreach (PlayersGroup playersGroup in smartBuddySettings.PlayersGroups)
                    {
                    string name = playersGroup.Name;
                    // Characters Windows forbids in file names become spaces, then the name is
                    // trimmed. "A/B?" becomes "A B.txt". Groups that end up with the same name
                    // overwrite one another.
                    name = name.Replace('\\', ' ').Replace('/', ' ').Replace('?', ' ').Replace('*', ' ').Replace(':', ' ').Replace('"', ' ').Replace('|', ' ').Replace('<', ' ').Replace('>', ' ').Trim();
                    name += ".txt";

                    // The dialog's SelectedPath holds the same folder that Browse placed in the
                    // text box.
                    string path = Path.Combine(folderBrowserDialog.SelectedPath, name);
                    // Passing false truncates any existing file of that name. The using block
                    // closes the file on normal end, on an abort break and on an exception.
                    using (StreamWriter writer = new StreamWriter(path, false, encoding))
                        {
                        foreach (Player player in playersGroup.Players)
                            {
                            // Client id and name are always written. Each checked optional column
                            // writes its delimiter even when its value is empty, which keeps
                            // column positions fixed.
                            writer.Write(player.PokerClientId.ToString());
                            writer.Write(delimiter);
                            writer.Write(player.Name);

                            if (realNameCheckBox.Checked)
                                {
                                writer.Write(delimiter);
                                if (!string.IsNullOrEmpty(player.RealName))
                                    {
                                    writer.Write(player.RealName);
                                    }
                                }

                            if (iconCheckBox.Checked)
                                {
                                writer.Write(delimiter);
                               if (player.Icon != null)
                                    {
                                    // The icon is exported by its configured name. An icon that
                                    // cannot be found leaves the column empty.
                                    PlayerIcon icon = smartBuddyConfig.FindIcon((System.Drawing.Bitmap) player.Icon);
                                    if ((icon != null) && !string.IsNullOrEmpty(icon.Name))
                                        writer.Write(icon.Name);
                                    }
                                }

                            if (notesCheckBox.Checked)
                                {
                                writer.Write(delimiter);
                                // A null note list still leaves its delimiter in place, so the
                                // Notes column is empty.
                                if (player.Notes != null)
                                    {
                                    foreach (string note in player.Notes)
                                        {
                                        // Every note, including the last, is followed by a tab.
                                        writer.Write(note);
                                        writer.Write('\t');
                                        }
                                    }
                                }

                            writer.WriteLine();
                            // Refresh repaints the bar immediately, since the loop otherwise keeps
                            // the UI thread busy between DoEvents calls.
                            progressBar.Value++;
                            progressBar.Refresh();
                            // Lets an Abort click be handled. Abort stops after the current line,
                            // and files already written are kept.
                            Application.DoEvents();
                            if (abort)
                                break;
                            }
                        }
                    // The inner break only leaves the player loop, so the group loop needs this
                    // second check. By this point the using block has already closed the partly
                    // written file.
                    if (abort)
                        break;
                    }
                progressBar.Visible = false;
                MessageBox.Show(Properties.Resources.message_export_complete_successfully, Properties.Resources.caption_smart_buddy, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            catch (Exception ex)
                {
                // Any exception ends the whole export. Files written up to that point remain.
                MessageBox.Show(new StringBuilder().AppendFormat(Properties.Resources.message_export_error, ex.Message).ToString(), Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            // Reached on both the success path and the error path, so the buttons are always
            // restored.
            abortButton.Visible = false;
            // Export takes back the shared spot from Abort, and Close is enabled again so the
            // dialog can be dismissed.
            exportButton.Visible = true;
            closeButton.Enabled = true;
            }

        private void abortButton_Click(object sender, EventArgs e)
            {
            // Only raises the flag. The export loop acts on it after finishing its current line,
            // inside the DoEvents call that delivered this click.
            abort = true;
            }
        }
    }
