/*
 * Shows an About dialog. When the form loads, the product label gets the assembly's product
 * attribute and the version label gets the assembly version, formatted through a resource string.
 * The OK button is both the accept and the cancel button, so Enter and Escape each close the
 * dialog with DialogResult.OK.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace SmartBuddy
{
    /// <summary>
    /// Shows the product name and version of the program.
    /// </summary>
    public class AboutSmartBuddyForm : Form
    {
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox;
        private Label productNameLabel;
        private Label versionLabel;
        private Button okButton;

        public AboutSmartBuddyForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assembly version of the program, e.g. "1.0.0.0", read from the program's own assembly
        /// whichever process hosts it; stored with the settings kept on the server.
        /// </summary>
        public static new string ProductVersion
        {
            // The new modifier hides the inherited Control.ProductVersion instance property, so a
            // static call works without a form instance.
            get { return typeof(AboutSmartBuddyForm).Assembly.GetName().Version.ToString(); }
        }

        private void AboutSmartBuddyForm_Load(object sender, EventArgs e)
        {
            productNameLabel.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
                typeof(AboutSmartBuddyForm).Assembly, typeof(AssemblyProductAttribute))).Product;
            versionLabel.Text = new StringBuilder().AppendFormat(Properties.Resources.format_version, ProductVersion).ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox = new PictureBox();
            this.productNameLabel = new Label();
            this.versionLabel = new Label();
            this.okButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Properties.Resources.SmartBuddy;
            this.pictureBox.Location = new System.Drawing.Point(12, 12);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(236, 60);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 3;
            this.pictureBox.TabStop = false;
            // 
            // productNameLabel
            // 
            this.productNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.productNameLabel.Location = new System.Drawing.Point(12, 80);
            this.productNameLabel.Name = "productNameLabel";
            this.productNameLabel.Size = new System.Drawing.Size(236, 19);
            this.productNameLabel.TabIndex = 1;
            this.productNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(12, 101);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(236, 19);
            this.versionLabel.TabIndex = 2;
            this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(92, 130);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AboutSmartBuddyForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(260, 165);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.productNameLabel);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutSmartBuddyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Smart Buddy";
            this.Load += new EventHandler(this.AboutSmartBuddyForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
