/*
 * A dialog that imports players from an installed poker client's notes file into a chosen players
 * group. Load lists the installed clients that have a notes file, plus the existing groups. New...
 * adds a group through the main form, and Change Icon... picks the image given to each imported
 * player. Import parses the notes file with a parser chosen by client id, adds each named entry to
 * the settings with its notes and icon, and then passes the added players to the main form in one
 * call. The abort field is shared between the Abort click and the import loop, which pumps
 * messages between items so that the click can run.
 */
using System;
using System.Windows.Forms;
using SmartBuddyLibrary;
using System.Text;
using System.Collections.Generic;

namespace SmartBuddy {
	/// <summary>
	/// Импортирование игроков из клиента.
	/// </summary>
	public class PokerClientImportForm : Form {
		private SmartBuddyConfig smartBuddyConfig;
		private SmartBuddySettings smartBuddySettings;
		private SmartBuddyForm smartBuddyForm;
		/// <summary>
		/// Set by abortButton_Click and reset to false just before each import loop, so an earlier
		/// abort does not end a later import.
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
		/// Создать новое окно.
		/// </summary>
		public PokerClientImportForm(SmartBuddyForm smartBuddyForm, SmartBuddySettings smartBuddySettings, SmartBuddyConfig smartBuddyConfig) {
			this.smartBuddyForm= smartBuddyForm;
			this.smartBuddyConfig= smartBuddyConfig;
			this.smartBuddySettings= smartBuddySettings;
			// The fields are assigned before the controls exist, and the Load handler that reads
			// them runs only when the form is first shown.
			InitializeComponent();
		}

		private void newGroupButton_Click(object sender, EventArgs e) {
			PlayersGroup pg = smartBuddyForm.CreateNewGroup();
			// A null group adds nothing and leaves the current selection as it was.
			if (pg != null) {
				PlayersGroupComboBoxItem pgi = new PlayersGroupComboBoxItem(pg);
				groupComboBox.Items.Add(pgi);
				// Selecting the new group lets Import proceed without another choice.
				groupComboBox.SelectedItem = pgi;
			}
		}

		private void changeIconButton_Click(object sender, EventArgs e) {
			ChangeIconForm changeIconForm = new ChangeIconForm(smartBuddyConfig);
			changeIconForm.Image = pictureBox.Image;
			if (changeIconForm.ShowDialog(this) == DialogResult.OK) {
				pictureBox.Image = changeIconForm.Image;
			}
			// ShowDialog does not dispose the form, so it is disposed here whether or not OK was
			// chosen.
			changeIconForm.Dispose();
		}

		/// <summary>
		/// Lists only installed clients that have a notes file name. The configured default network
		/// and client pair is selected if present, otherwise the first entry, or nothing if the
		/// list is empty.
		/// </summary>
		private void PokerClientImportForm_Load(object sender, EventArgs e) {
			int selectedPokerClient = -1;
			int pokerNetworkId= Config.Instance.DefaultPokerNetworkId;
			int pokerClientId= Config.Instance.DefaultPokerClientId;
			int index;
			foreach(PokerNetwork pn in smartBuddyConfig.PokerNetworks) {
				foreach(PokerClient pc in pn.PokerClients) {
					if (pc.IsInstalled && !string.IsNullOrEmpty(pc.NotesFileName)) {
						index= pokerSiteComboBox.Items.Add(new PokerSiteComboBoxItem(pc));
						// The -1 test keeps the first matching entry if the same network and
						// client ids appear again.
						if ((selectedPokerClient == -1) 
							&& (pokerNetworkId == pn.PokerNetworkId) && (pokerClientId == pc.PokerClientId)) {
								selectedPokerClient = index;
						}
					}
				}
			}
			if (selectedPokerClient == -1 && pokerSiteComboBox.Items.Count > 0) {
				selectedPokerClient= 0;
			}
			pokerSiteComboBox.SelectedIndex = selectedPokerClient;
			pictureBox.Image = Config.Instance.DefaultPlayerIcon.Icon;

			// Groups appear in settings order with none selected, so Import asks for a group until
			// one is picked or created.
			foreach (PlayersGroup pg in smartBuddySettings.PlayersGroups) {
				groupComboBox.Items.Add(new PlayersGroupComboBoxItem(pg));
			}
		}

		private void abortButton_Click(object sender, EventArgs e) {
			abort= true;
		}

		/// <summary>
		/// Any client id other than 1 or 2 gives null.
		/// </summary>
		private NotesParser GetNotesParser(int pokerClientId) {
			switch (pokerClientId) {
					// PartyPoker
				case 1: return new PartyPokerNotesParser();
					// PokerStars
				case 2: return new PokerStarsNotesParser();
			}
			return null;
		}

		/// <summary>
		/// Splits on '\n' only, so a '\r' before it stays in the line. One trailing empty entry is
		/// dropped: "a\nb\n" gives ["a", "b"], "" gives an empty array, and "a\n\n" gives ["a",
		/// ""].
		/// </summary>
		private string[] GetTextLines(string text) {
			List<string> lines= new List<string>();
			int index= 0;
			// The loop always adds at least one entry, so empty text first yields one empty
			// string, which the trailing check below removes.
			do {
				int end= text.IndexOf('\n', index);
				if (end != -1) {
					lines.Add(text.Substring(index, end-index));
					index= end + 1;
				} else {
					lines.Add(text.Substring(index));
					index= -1;
				}
			} while (index != -1);
			if (lines.Count > 0 && lines[lines.Count -1].Length == 0) {
				lines.RemoveAt(lines.Count -1);
			}
			return lines.ToArray();
		}

		private void importButton_Click(object sender, EventArgs e) {
			if (groupComboBox.SelectedIndex == -1) {
				// Предложить выбрать группу, в которую добавить игроков.
				MessageBox.Show(Properties.Resources.message_select_group, Properties.Resources.caption_error, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// Close is disabled while importing, and Abort takes the place of Import.
			abortButton.Visible = true;
			importButton.Visible = false;
			closeButton.Enabled = false;
			try {
				// The choices are read once: the dialog stays open to Abort while the items are added.
				PokerClient pokerClient = ((PokerSiteComboBoxItem)(pokerSiteComboBox.SelectedItem)).PokerClient;
				PlayersGroup playersGroup = ((PlayersGroupComboBoxItem)(groupComboBox.SelectedItem)).PlayersGroup;
				// Разбор файла.
				NotesParser notesParser = GetNotesParser(pokerClient.PokerClientId);
				// Parsing finishes before the progress bar is set up, so an exception here reaches
				// the outer catch before any player is added.
				NotesItem[] notesItems = notesParser.Parse(pokerClient.NotesFilePath);
				progressBar.Minimum = 0;
				progressBar.Value = 0;
				// The value is raised once per item, including items with no name, so it reaches
				// Maximum when the loop ends.
				progressBar.Maximum = notesItems.Length;
				progressBar.Visible = true;
				List<Player> players= new List<Player>();
				// Добавление информацию об игроках.
				abort = false;
				foreach (NotesItem notesItem in notesItems) {
					string name= notesItem.Name;
					// Items with a null name are not added, but the progress bar still counts
					// them.
					if (name != null) {
						// Добавление игрока в базу данных PokerFeeds.
						try {
							// A lookup failure is ignored so that it does not stop the import.
							Config.Instance.PokerFeedsService.FindPlayer(pokerClient.PokerNetwork.PokerNetworkId, name);
						} catch (Exception) { }

						// Отображение игрока в дереве групп.
						// Добавить игрока в группу, которую выбрал пользователь.
						try {
							// Invalid or already existing names throw and are skipped without a
							// message.
							Player player= smartBuddySettings.AddPlayer(name, 
								playersGroup,
								pokerClient);
							// The notes become the item text split into lines. For example, "x\ny"
							// gives two notes.
							player.Notes = GetTextLines(notesItem.Text);
							// Every player added in this run gets the image shown in the picture
							// box when the import starts.
							player.Icon= pictureBox.Image;
							players.Add(player);
						} catch (InvalidPlayerNameException) {
						} catch (PlayerAlreadyExistException) {
						}
					} // if
					progressBar.Value+= 1;
					progressBar.Refresh();
					// Lets the Abort click be handled on this thread between items. The flag is
					// checked only after the current item has been counted.
					Application.DoEvents();
					if (abort) break;
				}
				// Players added before an abort are still handed over in one batch, and the
				// completion message is shown after an abort too.
				if (players.Count > 0) {
					// The main form is updated once, with all players in the order they were
					// added.
					smartBuddyForm.AddPlayers(players.ToArray(), playersGroup);
				}
				MessageBox.Show(Properties.Resources.message_import_complete_successfully, Properties.Resources.caption_smart_buddy, 
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			} catch (Exception ex) {
				// The exception message fills the placeholder in the localized error text.
				MessageBox.Show((new StringBuilder()).AppendFormat(Properties.Resources.message_import_error, ex.Message).ToString(), 
					Properties.Resources.caption_error,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Restores the buttons after success, abort or error alike.
			progressBar.Visible = false;
			abortButton.Visible = false;
			importButton.Visible = true;
			closeButton.Enabled = true;
		}

		/// <summary>
		/// Disposes the designer components container when one exists, then the form itself.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Abort sits almost where Import sits, so swapping their visibility appears to change one
		/// button. Close carries DialogResult.Cancel, so clicking it ends the dialog without its
		/// own handler.
		/// </summary>
		private void InitializeComponent() {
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
			this.importButton.Location = new System.Drawing.Point(158, 168);
			this.importButton.Name = "importButton";
			this.importButton.Size = new System.Drawing.Size(75, 23);
			this.importButton.TabIndex = 73;
			this.importButton.Text = "Import";
			this.importButton.UseVisualStyleBackColor = true;
			this.importButton.Click += new EventHandler(this.importButton_Click);
			// 
			// iconLabel
			// 
			this.iconLabel.AutoSize = true;
			this.iconLabel.Location = new System.Drawing.Point(12, 86);
			this.iconLabel.Name = "iconLabel";
			this.iconLabel.Size = new System.Drawing.Size(31, 13);
			this.iconLabel.TabIndex = 72;
			this.iconLabel.Text = "Icon:";
			// 
			// changeIconButton
			// 
			this.changeIconButton.Location = new System.Drawing.Point(143, 80);
			this.changeIconButton.Name = "changeIconButton";
			this.changeIconButton.Size = new System.Drawing.Size(101, 24);
			this.changeIconButton.TabIndex = 71;
			this.changeIconButton.Text = "Change Icon...";
			this.changeIconButton.UseVisualStyleBackColor = true;
			this.changeIconButton.Click += new EventHandler(this.changeIconButton_Click);
			// 
			// pictureBox
			// 
			this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
			this.pictureBox.Location = new System.Drawing.Point(91, 70);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(46, 44);
			this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 70;
			this.pictureBox.TabStop = false;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(13, 131);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(298, 23);
			this.progressBar.TabIndex = 69;
			this.progressBar.Visible = false;
			// 
			// newGroupButton
			// 
			this.newGroupButton.Location = new System.Drawing.Point(238, 42);
			this.newGroupButton.Name = "newGroupButton";
			this.newGroupButton.Size = new System.Drawing.Size(75, 23);
			this.newGroupButton.TabIndex = 68;
			this.newGroupButton.Text = "New...";
			this.newGroupButton.UseVisualStyleBackColor = true;
			this.newGroupButton.Click += new EventHandler(this.newGroupButton_Click);
			// 
			// groupComboBox
			// 
			this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.groupComboBox.FormattingEnabled = true;
			this.groupComboBox.Location = new System.Drawing.Point(91, 42);
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new System.Drawing.Size(141, 21);
			this.groupComboBox.TabIndex = 67;
			// 
			// groupLabel
			// 
			this.groupLabel.AutoSize = true;
			this.groupLabel.Location = new System.Drawing.Point(12, 46);
			this.groupLabel.Name = "groupLabel";
			this.groupLabel.Size = new System.Drawing.Size(73, 13);
			this.groupLabel.TabIndex = 66;
			this.groupLabel.Text = "Add to Group:";
			this.groupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(236, 168);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 65;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// pokerSiteComboBox
			// 
			this.pokerSiteComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.pokerSiteComboBox.FormattingEnabled = true;
			this.pokerSiteComboBox.Location = new System.Drawing.Point(91, 14);
			this.pokerSiteComboBox.Name = "pokerSiteComboBox";
			this.pokerSiteComboBox.Size = new System.Drawing.Size(222, 21);
			this.pokerSiteComboBox.TabIndex = 64;
			// 
			// pokerClientLabel
			// 
			this.pokerClientLabel.AutoSize = true;
			this.pokerClientLabel.Location = new System.Drawing.Point(12, 18);
			this.pokerClientLabel.Name = "pokerClientLabel";
			this.pokerClientLabel.Size = new System.Drawing.Size(67, 13);
			this.pokerClientLabel.TabIndex = 63;
			this.pokerClientLabel.Text = "Poker Client:";
			this.pokerClientLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// abortButton
			// 
			this.abortButton.Location = new System.Drawing.Point(157, 168);
			this.abortButton.Name = "abortButton";
			this.abortButton.Size = new System.Drawing.Size(75, 23);
			this.abortButton.TabIndex = 74;
			this.abortButton.Text = "Abort";
			this.abortButton.UseVisualStyleBackColor = true;
			this.abortButton.Visible = false;
			this.abortButton.Click += new EventHandler(this.abortButton_Click);
			// 
			// PokerClientImportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(324, 203);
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
			this.Name = "PokerClientImportForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Import Form Poker Client";
			this.Load += new EventHandler(this.PokerClientImportForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
