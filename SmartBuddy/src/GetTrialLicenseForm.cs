/*
 * Collects the e-mail address for a trial licence request. The caller may preset Email, and Load
 * copies it into the text box. Validating only flags a blank box. OK refuses a whitespace-only
 * address with a message and otherwise stores the trimmed text and closes with OK. No check is
 * made beyond non-emptiness, and Cancel leaves Email at its preset value.
 */
using System;
using System.Windows.Forms;

namespace SmartBuddy
{
    /// <summary>
    /// Asks the e-mail address a trial licence is requested for.
    /// </summary>
    public class GetTrialLicenseForm : Form
    {
        /// <summary>
        /// Starts empty, so Load shows an empty box when the caller presets nothing.
        /// </summary>
        private string email = string.Empty;
        private System.ComponentModel.IContainer components;
        private Label emailLabel;
        private TextBox emailTextBox;
        private Button okButton;
        private Button cancelButton;
        private ErrorProvider errorProvider;

        public GetTrialLicenseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The address shown when the dialog opens, and the trimmed address entered on OK.
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        private void GetTrialLicenseForm_Load(object sender, EventArgs e)
        {
            emailTextBox.Text = email;
        }

        /// <summary>
        /// Only marks the box; an empty address is refused on OK.
        /// </summary>
        private void emailTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // For example, "  " trims to empty and gets the icon. e.Cancel is left alone, so focus
            // can still move on.
            if (emailTextBox.Text.Trim().Length == 0)
                errorProvider.SetError(emailTextBox, Properties.Resources.message_enter_valid_email);
            else
                errorProvider.SetError(emailTextBox, string.Empty);
        }

        /// <summary>
        /// With an empty address the dialog stays open with DialogResult unset.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (emailTextBox.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, Properties.Resources.message_enter_valid_email, Properties.Resources.caption_error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Stored trimmed, so " x " is returned to the caller as "x".
            email = emailTextBox.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // email is not touched here, so the caller still reads the preset address after
            // Cancel.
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
        /// errorProvider is created inside components, so Dispose frees it with the container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.emailLabel = new Label();
            this.emailTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // emailLabel
            // 
            this.emailLabel.AutoSize = true;
            this.emailLabel.Location = new System.Drawing.Point(13, 13);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(76, 13);
            this.emailLabel.TabIndex = 3;
            this.emailLabel.Text = "E-mail Address:";
            // 
            // emailTextBox
            // 
            this.emailTextBox.Location = new System.Drawing.Point(16, 29);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new System.Drawing.Size(206, 20);
            this.emailTextBox.TabIndex = 0;
            this.emailTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.emailTextBox_Validating);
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
            // GetTrialLicenseForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(246, 101);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.emailTextBox);
            this.Controls.Add(this.emailLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetTrialLicenseForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Get Trial License";
            this.Load += new EventHandler(this.GetTrialLicenseForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
