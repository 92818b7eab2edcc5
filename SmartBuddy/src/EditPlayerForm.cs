/*
 * Edits one player assigned through the Player property before the dialog is shown. Load copies
 * the player's fields into the controls and looks up the site name through
 * smartBuddyConfig.GetPokerClient using the network and client ids. Change Icon opens
 * ChangeIconForm seeded with the picture currently shown and keeps its image only when that dialog
 * returns OK. OK writes the trimmed real name, the note lines and the shown icon back into the
 * player. Cancel leaves the player as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Dialog that edits a player's real name, notes and icon; the name and site are shown only.
    /// </summary>
    public class EditPlayerForm : Form
    {
        /// <summary>
        /// Used for the site-name lookup and handed to ChangeIconForm.
        /// </summary>
        private SmartBuddyConfig smartBuddyConfig;
        private Player player;
        private System.ComponentModel.IContainer components;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label pokerSiteLabel;
        private TextBox pokerSiteTextBox;
        private Label realNameLabel;
        private TextBox realNameTextBox;
        private Label notesLabel;
        private TextBox notesTextBox;
        private Label iconLabel;
        private PictureBox pictureBox;
        private Button changeIconButton;
        private Button okButton;
        private Button cancelButton;

        public EditPlayerForm(SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddyConfig = smartBuddyConfig;

            InitializeComponent();
        }

        /// <summary>
        /// The player to edit; must be assigned before the dialog is shown. It is changed only on
        /// OK.
        /// </summary>
        public Player Player
        {
            get { return player; }
            set { player = value; }
        }

        private void EditPlayerForm_Load(object sender, EventArgs e)
        {
            nameTextBox.Text = player.Name;
            // Only the client's Name is shown, in a read-only box; nothing about the site is
            // written back.
            pokerSiteTextBox.Text = smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name;
            realNameTextBox.Text = player.RealName;
            // Each element of Notes becomes one line of the multiline box.
            notesTextBox.Lines = player.Notes;
            pictureBox.Image = player.Icon;
        }

        private void changeIconButton_Click(object sender, EventArgs e)
        {
            ChangeIconForm changeIconForm = new ChangeIconForm(smartBuddyConfig);
            // Seeds the dialog with the picture box image rather than player.Icon, so a second
            // change starts from the previous pick, not from the saved icon.
            changeIconForm.Image = pictureBox.Image;
            if (changeIconForm.ShowDialog(this) == DialogResult.OK)
            {
                pictureBox.Image = changeIconForm.Image;
            }
            // Runs whichever button closed ChangeIconForm; the image has already been copied out
            // when OK was chosen.
            changeIconForm.Dispose();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            player.RealName = realNameTextBox.Text.Trim();
            // The notes are stored back as the box's line array, the same shape Load read them
            // from.
            player.Notes = notesTextBox.Lines;
            // This is either the icon picked in ChangeIconForm or the one Load put there.
            player.Icon = pictureBox.Image;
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
        /// The name and site boxes are read-only, and realNameTextBox has TabIndex 0, so focus
        /// starts on the first editable field.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.pokerSiteLabel = new Label();
            this.pokerSiteTextBox = new TextBox();
            this.realNameLabel = new Label();
            this.realNameTextBox = new TextBox();
            this.notesLabel = new Label();
            this.notesTextBox = new TextBox();
            this.iconLabel = new Label();
            this.pictureBox = new PictureBox();
            this.changeIconButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new Point(13, 16);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(70, 13);
            this.nameLabel.TabIndex = 8;
            this.nameLabel.Text = "Player Name:";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new Point(89, 13);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.ReadOnly = true;
            this.nameTextBox.Size = new Size(200, 20);
            this.nameTextBox.TabIndex = 7;
            // 
            // pokerSiteLabel
            // 
            this.pokerSiteLabel.AutoSize = true;
            this.pokerSiteLabel.Location = new Point(13, 43);
            this.pokerSiteLabel.Name = "pokerSiteLabel";
            this.pokerSiteLabel.Size = new Size(59, 13);
            this.pokerSiteLabel.TabIndex = 9;
            this.pokerSiteLabel.Text = "Poker Site:";
            // 
            // pokerSiteTextBox
            // 
            this.pokerSiteTextBox.Location = new Point(89, 40);
            this.pokerSiteTextBox.Name = "pokerSiteTextBox";
            this.pokerSiteTextBox.ReadOnly = true;
            this.pokerSiteTextBox.Size = new Size(200, 20);
            this.pokerSiteTextBox.TabIndex = 14;
            // 
            // realNameLabel
            // 
            this.realNameLabel.AutoSize = true;
            this.realNameLabel.Location = new Point(13, 71);
            this.realNameLabel.Name = "realNameLabel";
            this.realNameLabel.Size = new Size(63, 13);
            this.realNameLabel.TabIndex = 10;
            this.realNameLabel.Text = "Real Name:";
            // 
            // realNameTextBox
            // 
            this.realNameTextBox.Location = new Point(89, 68);
            this.realNameTextBox.Name = "realNameTextBox";
            this.realNameTextBox.Size = new Size(200, 20);
            this.realNameTextBox.TabIndex = 0;
            // 
            // notesLabel
            // 
            this.notesLabel.AutoSize = true;
            this.notesLabel.Location = new Point(13, 98);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new Size(38, 13);
            this.notesLabel.TabIndex = 11;
            this.notesLabel.Text = "Notes:";
            // 
            // notesTextBox
            // 
            this.notesTextBox.AcceptsReturn = true;
            this.notesTextBox.Location = new Point(89, 95);
            this.notesTextBox.Multiline = true;
            this.notesTextBox.Name = "notesTextBox";
            this.notesTextBox.ScrollBars = ScrollBars.Vertical;
            this.notesTextBox.Size = new Size(200, 80);
            this.notesTextBox.TabIndex = 1;
            // 
            // iconLabel
            // 
            this.iconLabel.AutoSize = true;
            this.iconLabel.Location = new Point(13, 196);
            this.iconLabel.Name = "iconLabel";
            this.iconLabel.Size = new Size(31, 13);
            this.iconLabel.TabIndex = 12;
            this.iconLabel.Text = "Icon:";
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.Location = new Point(89, 183);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(46, 44);
            this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 13;
            this.pictureBox.TabStop = false;
            // 
            // changeIconButton
            // 
            this.changeIconButton.Location = new Point(141, 193);
            this.changeIconButton.Name = "changeIconButton";
            this.changeIconButton.Size = new Size(101, 24);
            this.changeIconButton.TabIndex = 2;
            this.changeIconButton.Text = "Change Icon...";
            this.changeIconButton.UseVisualStyleBackColor = true;
            this.changeIconButton.Click += new EventHandler(this.changeIconButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new Point(133, 240);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(214, 240);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // EditPlayerForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(302, 276);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.changeIconButton);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.iconLabel);
            this.Controls.Add(this.notesTextBox);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.realNameTextBox);
            this.Controls.Add(this.realNameLabel);
            this.Controls.Add(this.pokerSiteTextBox);
            this.Controls.Add(this.pokerSiteLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPlayerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Player";
            this.Load += new EventHandler(this.EditPlayerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
