/*
 * Edits an Access entry's database path, user and password. The constructor fills three text boxes
 * from a DatabaseSettings object. Each TextChanged event copies all three boxes back into that
 * same object, so the entry follows edits at once, with no save step. Browse opens a file dialog
 * in the current path's folder and puts the chosen file into the path box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SmartBuddy
{
    /// <summary>
    /// Edits the database file, user and password of an Access entry. Every change is written
    /// straight into the entry.
    /// </summary>
    public class AccessSettingsUserControl : UserControl
    {
        private DatabaseSettings databaseSettings;
        private Label databaseLabel;
        private TextBox databaseTextBox;
        private Button browseButton;
        private Label userNameLabel;
        private TextBox userNameTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private OpenFileDialog openFileDialog;

        /// <summary>
        /// DatabaseSettingsForm creates the control by the name in SettingsEditorClass.
        /// </summary>
        public AccessSettingsUserControl(DatabaseSettings databaseSettings)
        {
            InitializeComponent();

            this.databaseTextBox.Text = databaseSettings.Database;
            this.userNameTextBox.Text = databaseSettings.UserName;
            this.passwordTextBox.Text = databaseSettings.Password;
            // Assigned last, so filling the fields above writes nothing back.
            this.databaseSettings = databaseSettings;
        }

        private void field_Changed(object sender, EventArgs e)
        {
            if (this.databaseSettings == null) return;
            // All three fields are copied, whichever box changed, so the entry always matches
            // every box.
            this.databaseSettings.Database = this.databaseTextBox.Text;
            this.databaseSettings.UserName = this.userNameTextBox.Text;
            this.databaseSettings.Password = this.passwordTextBox.Text;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.databaseTextBox.Text))
            {
                // Path.GetDirectoryName of "C:\data\a.mdb" gives "C:\data"; for a bare file name
                // it gives an empty string.
                this.openFileDialog.InitialDirectory = Path.GetDirectoryName(this.databaseTextBox.Text);
            }
            if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Setting Text raises TextChanged, and field_Changed then stores the new path in
                // the entry.
                this.databaseTextBox.Text = this.openFileDialog.FileName;
            }
        }

        private void InitializeComponent()
        {
            this.databaseLabel = new Label();
            this.databaseTextBox = new TextBox();
            this.browseButton = new Button();
            this.userNameLabel = new Label();
            this.userNameTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.openFileDialog = new OpenFileDialog();
            this.SuspendLayout();
            // 
            // databaseLabel
            // 
            this.databaseLabel.AutoSize = true;
            this.databaseLabel.Location = new Point(3, 6);
            this.databaseLabel.Name = "databaseLabel";
            this.databaseLabel.Size = new Size(72, 13);
            this.databaseLabel.TabIndex = 0;
            this.databaseLabel.Text = "Database File:";
            // 
            // databaseTextBox
            // 
            this.databaseTextBox.Location = new Point(80, 3);
            this.databaseTextBox.Name = "databaseTextBox";
            this.databaseTextBox.Size = new Size(125, 20);
            this.databaseTextBox.TabIndex = 1;
            this.databaseTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // browseButton
            // 
            this.browseButton.Location = new Point(211, 1);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // userNameLabel
            // 
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new Point(3, 32);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new Size(32, 13);
            this.userNameLabel.TabIndex = 3;
            this.userNameLabel.Text = "User:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new Point(80, 29);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new Size(200, 20);
            this.userNameTextBox.TabIndex = 4;
            this.userNameTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new Point(3, 58);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(56, 13);
            this.passwordLabel.TabIndex = 5;
            this.passwordLabel.Text = "Password:";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new Point(80, 55);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new Size(200, 20);
            this.passwordTextBox.TabIndex = 6;
            this.passwordTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "mdb";
            this.openFileDialog.Filter = "Access databases (*.mdb)|*.mdb|All files (*.*)|*.*";
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.Title = "Select Database File";
            // 
            // AccessSettingsUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.databaseTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Name = "AccessSettingsUserControl";
            this.Size = new Size(290, 133);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
