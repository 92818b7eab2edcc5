/*
 * Shows a modal dialog that takes a group name, trims it and hands it straight to
 * smartBuddySettings.AddPlayersGroup when OK is clicked. The settings object decides whether the
 * name is accepted. It reports a refusal by throwing, and the handler shows that as a message box.
 * On success the returned group is kept for the caller and the dialog closes with OK. Cancel
 * closes the dialog without touching the settings, so PlayersGroup stays null.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Dialog that asks a name and adds a new players group with it.
    /// </summary>
    public class CreateNewGroupForm : Form
    {
        /// <summary>
        /// Set only in okButton_Click, from the value AddPlayersGroup returns.
        /// </summary>
        private PlayersGroup playersGroup;
        /// <summary>
        /// The group is added to this object directly, so a successful OK has already changed the
        /// settings before the caller reads PlayersGroup.
        /// </summary>
        private SmartBuddySettings smartBuddySettings;
        private System.ComponentModel.IContainer components;
        private Label groupNameLabel;
        private TextBox groupNameTextBox;
        private Button okButton;
        private Button cancelButton;
        private ErrorProvider errorProvider;

        public CreateNewGroupForm(SmartBuddySettings smartBuddySettings)
        {
            this.smartBuddySettings = smartBuddySettings;

            InitializeComponent();
        }

        /// <summary>
        /// The group added on OK; null until then.
        /// </summary>
        public PlayersGroup PlayersGroup
        {
            get { return playersGroup; }
        }

        /// <summary>
        /// Only marks the box; the name rules are enforced by AddPlayersGroup.
        /// </summary>
        private void groupNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Whitespace counts as empty: "   " trims to length 0 and gets the error icon. An
            // empty error string clears the icon. e.Cancel is never set, so focus can still leave
            // the box.
            if (groupNameTextBox.Text.Trim().Length == 0)
                errorProvider.SetError(groupNameTextBox, Properties.Resources.message_enter_valid_group_name);
            else
                errorProvider.SetError(groupNameTextBox, string.Empty);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // On either exception below the dialog stays open with DialogResult unset.
                playersGroup = smartBuddySettings.AddPlayersGroup(groupNameTextBox.Text.Trim());
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (InvalidGroupNameException)
            {
                MessageBox.Show(this, Properties.Resources.message_enter_valid_group_name, Properties.Resources.caption_error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (GroupAlreadyExistException ex)
            {
                // The exception's Name fills the argument slot of the resource format string.
                MessageBox.Show(this,
                    new StringBuilder().AppendFormat(Properties.Resources.message_enter_different_group_name, ex.Name).ToString(),
                    Properties.Resources.caption_error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // cancelButton is also the form's CancelButton, so pressing Escape lands here too.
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
        /// errorProvider is created inside components, so Dispose frees it through
        /// components.Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupNameLabel = new Label();
            this.groupNameTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupNameLabel
            // 
            this.groupNameLabel.AutoSize = true;
            this.groupNameLabel.Location = new System.Drawing.Point(13, 13);
            this.groupNameLabel.Name = "groupNameLabel";
            this.groupNameLabel.Size = new System.Drawing.Size(70, 13);
            this.groupNameLabel.TabIndex = 3;
            this.groupNameLabel.Text = "Group Name:";
            // 
            // groupNameTextBox
            // 
            this.groupNameTextBox.Location = new System.Drawing.Point(16, 29);
            this.groupNameTextBox.Name = "groupNameTextBox";
            this.groupNameTextBox.Size = new System.Drawing.Size(206, 20);
            this.groupNameTextBox.TabIndex = 0;
            this.groupNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.groupNameTextBox_Validating);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(67, 64);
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
            this.cancelButton.Location = new System.Drawing.Point(148, 64);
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
            // CreateNewGroupForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(246, 101);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupNameTextBox);
            this.Controls.Add(this.groupNameLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateNewGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create New Group";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
