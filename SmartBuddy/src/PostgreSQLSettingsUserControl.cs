/*
 * Shows one PostgreSQL entry's connection fields and edits that same DatabaseSettings object in
 * place. The constructor copies the entry into five inputs, and every input's change event runs
 * field_Changed, which copies all five back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartBuddy
{
    /// <summary>
    /// Edits the host, port, database, user and password of a PostgreSQL entry. Every change is
    /// written straight into the entry.
    /// </summary>
    public class PostgreSQLSettingsUserControl : UserControl
    {
        private DatabaseSettings databaseSettings;
        private Label hostLabel;
        private TextBox hostTextBox;
        private Label portLabel;
        private NumericUpDown portNumericUpDown;
        private Label databaseLabel;
        private TextBox databaseTextBox;
        private Label userNameLabel;
        private TextBox userNameTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;

        /// <summary>
        /// DatabaseSettingsForm creates the control by the name in SettingsEditorClass.
        /// </summary>
        public PostgreSQLSettingsUserControl(DatabaseSettings databaseSettings)
        {
            InitializeComponent();

            this.hostTextBox.Text = databaseSettings.Host;
            // A stored port outside 0 to 65535 makes this throw, since a NumericUpDown rejects
            // values beyond its Minimum and Maximum.
            this.portNumericUpDown.Value = databaseSettings.Port;
            this.databaseTextBox.Text = databaseSettings.Database;
            this.userNameTextBox.Text = databaseSettings.UserName;
            this.passwordTextBox.Text = databaseSettings.Password;
            // Assigned last, so filling the fields above writes nothing back.
            this.databaseSettings = databaseSettings;
        }

        private void field_Changed(object sender, EventArgs e)
        {
            if (this.databaseSettings == null) return;
            this.databaseSettings.Host = this.hostTextBox.Text;
            // Rewrites all five fields on any single change, so one handler serves every input;
            // the port range keeps this Int32 conversion in bounds.
            this.databaseSettings.Port = Convert.ToInt32(this.portNumericUpDown.Value);
            this.databaseSettings.Database = this.databaseTextBox.Text;
            this.databaseSettings.UserName = this.userNameTextBox.Text;
            this.databaseSettings.Password = this.passwordTextBox.Text;
        }

        /// <summary>
        /// Also sets the port limit of 65535 that the constructor relies on when it assigns the
        /// stored port.
        /// </summary>
        private void InitializeComponent()
        {
            this.hostLabel = new Label();
            this.hostTextBox = new TextBox();
            this.portLabel = new Label();
            this.portNumericUpDown = new NumericUpDown();
            this.databaseLabel = new Label();
            this.databaseTextBox = new TextBox();
            this.userNameLabel = new Label();
            this.userNameTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // hostLabel
            // 
            this.hostLabel.AutoSize = true;
            this.hostLabel.Location = new Point(3, 6);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Size = new Size(32, 13);
            this.hostLabel.TabIndex = 0;
            this.hostLabel.Text = "Host:";
            // 
            // hostTextBox
            // 
            this.hostTextBox.Location = new Point(80, 3);
            this.hostTextBox.Name = "hostTextBox";
            this.hostTextBox.Size = new Size(200, 20);
            this.hostTextBox.TabIndex = 1;
            this.hostTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new Point(3, 32);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new Size(29, 13);
            this.portLabel.TabIndex = 2;
            this.portLabel.Text = "Port:";
            // 
            // portNumericUpDown
            // 
            this.portNumericUpDown.Location = new Point(80, 29);
            this.portNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.portNumericUpDown.Name = "portNumericUpDown";
            this.portNumericUpDown.Size = new Size(70, 20);
            this.portNumericUpDown.TabIndex = 3;
            this.portNumericUpDown.ValueChanged += new EventHandler(this.field_Changed);
            // 
            // databaseLabel
            // 
            this.databaseLabel.AutoSize = true;
            this.databaseLabel.Location = new Point(3, 58);
            this.databaseLabel.Name = "databaseLabel";
            this.databaseLabel.Size = new Size(56, 13);
            this.databaseLabel.TabIndex = 4;
            this.databaseLabel.Text = "Database:";
            // 
            // databaseTextBox
            // 
            this.databaseTextBox.Location = new Point(80, 55);
            this.databaseTextBox.Name = "databaseTextBox";
            this.databaseTextBox.Size = new Size(200, 20);
            this.databaseTextBox.TabIndex = 5;
            this.databaseTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // userNameLabel
            // 
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new Point(3, 84);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new Size(32, 13);
            this.userNameLabel.TabIndex = 6;
            this.userNameLabel.Text = "User:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new Point(80, 81);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new Size(200, 20);
            this.userNameTextBox.TabIndex = 7;
            this.userNameTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new Point(3, 110);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(56, 13);
            this.passwordLabel.TabIndex = 8;
            this.passwordLabel.Text = "Password:";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new Point(80, 107);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new Size(200, 20);
            this.passwordTextBox.TabIndex = 9;
            this.passwordTextBox.TextChanged += new EventHandler(this.field_Changed);
            // 
            // PostgreSQLSettingsUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.hostLabel);
            this.Controls.Add(this.hostTextBox);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.portNumericUpDown);
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.databaseTextBox);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Name = "PostgreSQLSettingsUserControl";
            this.Size = new Size(290, 133);
            ((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
