/*
 * Shows a modal dialog that renames a players group through the settings object. The caller sets
 * PlayersGroup before showing it, and Load copies the current name into a read-only box. OK passes
 * the trimmed new name to the settings and closes with DialogResult.OK on success, while name
 * errors appear in message boxes and keep the dialog open.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy {
	/// <summary>
	/// Окно для переименования группы игроков.
	/// </summary>
	public class RenameGroupForm : Form {
		/// <summary>
		/// Must be set through PlayersGroup before the form loads; Load reads its Name, so a null
		/// group throws there.
		/// </summary>
		private PlayersGroup playersGroup;
		private SmartBuddySettings smartBuddySettings;
		private System.ComponentModel.IContainer components;
		private Label oldGroupNameLabel;
		private Label newGroupNameLabel;
		private TextBox oldGroupNameTextBox;
		private TextBox newGroupNameTextBox;
		private Button okButton;
		private Button cancelButton;
		private ErrorProvider errorProvider;

		/// <summary>
		/// Создать новое окно для переименования группы игроков.
		/// </summary>
		public RenameGroupForm(SmartBuddySettings smartBuddySettings) {
			this.smartBuddySettings = smartBuddySettings;

			InitializeComponent();
		}

		/// <summary>
		/// Группа для переименования.
		/// </summary>
		public PlayersGroup PlayersGroup {
			get { return playersGroup; }
			set { playersGroup = value; }
		}

		private void RenameGroupForm_Load(object sender, EventArgs e) {
			oldGroupNameTextBox.Text = playersGroup.Name;
		}

		/// <summary>
		/// Whitespace-only input shows an error icon but leaves e.Cancel unset, so focus can still
		/// leave the box.
		/// </summary>
		private void newGroupNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (newGroupNameTextBox.Text.Trim().Length == 0) {
				errorProvider.SetError(newGroupNameTextBox, Properties.Resources.message_enter_valid_group_name);
			} else {
				errorProvider.SetError(newGroupNameTextBox, string.Empty);
			}
		}

		private void okButton_Click(object sender, EventArgs e) {
			try {
				// The settings may reject the trimmed name by throwing, and then the dialog stays
				// open with no DialogResult set.
				smartBuddySettings.RenamePlayersGroup(playersGroup, newGroupNameTextBox.Text.Trim());
				// Закрыть окно.
				DialogResult= DialogResult.OK;
				Close();
			} catch (InvalidGroupNameException) {
				MessageBox.Show(this, Properties.Resources.message_enter_valid_group_name, Properties.Resources.caption_error, 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			} catch (GroupAlreadyExistException ex) {
				MessageBox.Show(this, 
					(new StringBuilder()).AppendFormat(Properties.Resources.message_enter_different_group_name, ex.Name).ToString(), 
					Properties.Resources.caption_error,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Escape also reaches this handler, since this button is the form's CancelButton.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e) {
			DialogResult= DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.oldGroupNameLabel = new Label();
			this.newGroupNameLabel = new Label();
			this.oldGroupNameTextBox = new TextBox();
			this.newGroupNameTextBox = new TextBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.errorProvider = new ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// oldGroupNameLabel
			// 
			this.oldGroupNameLabel.AutoSize = true;
			this.oldGroupNameLabel.Location = new System.Drawing.Point(13, 13);
			this.oldGroupNameLabel.Name = "oldGroupNameLabel";
			this.oldGroupNameLabel.Size = new System.Drawing.Size(89, 13);
			this.oldGroupNameLabel.TabIndex = 5;
			this.oldGroupNameLabel.Text = "Old Group Name:";
			// 
			// newGroupNameLabel
			// 
			this.newGroupNameLabel.AutoSize = true;
			this.newGroupNameLabel.Location = new System.Drawing.Point(13, 59);
			this.newGroupNameLabel.Name = "newGroupNameLabel";
			this.newGroupNameLabel.Size = new System.Drawing.Size(95, 13);
			this.newGroupNameLabel.TabIndex = 3;
			this.newGroupNameLabel.Text = "New Group Name:";
			// 
			// oldGroupNameTextBox
			// 
			this.oldGroupNameTextBox.Location = new System.Drawing.Point(16, 29);
			this.oldGroupNameTextBox.Name = "oldGroupNameTextBox";
			this.oldGroupNameTextBox.ReadOnly = true;
			this.oldGroupNameTextBox.Size = new System.Drawing.Size(206, 20);
			this.oldGroupNameTextBox.TabIndex = 4;
			// 
			// newGroupNameTextBox
			// 
			this.newGroupNameTextBox.Location = new System.Drawing.Point(16, 76);
			this.newGroupNameTextBox.Name = "newGroupNameTextBox";
			this.newGroupNameTextBox.Size = new System.Drawing.Size(206, 20);
			this.newGroupNameTextBox.TabIndex = 0;
			this.newGroupNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.newGroupNameTextBox_Validating);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(67, 111);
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
			this.cancelButton.Location = new System.Drawing.Point(148, 111);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// RenameGroupForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(246, 148);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.newGroupNameTextBox);
			this.Controls.Add(this.oldGroupNameTextBox);
			this.Controls.Add(this.newGroupNameLabel);
			this.Controls.Add(this.oldGroupNameLabel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenameGroupForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Rename Group";
			this.Load += new EventHandler(this.RenameGroupForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
