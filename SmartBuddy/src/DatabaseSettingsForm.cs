/*
 * Picks one database server from a caller-supplied array of settings entries and edits its
 * settings. The caller assigns DatabasesSettings before showing the form. Load adds each entry to
 * the combo box, which displays its SQLServer member. Each selection builds an editor control by
 * reflection, passing it the same entry object, so edits go into the caller's array and Cancel
 * undoes none of them. OK rewrites every entry's Default flag so that the chosen entry is marked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartBuddy
{
    /// <summary>
    /// Chooses the Poker Tracker database server and edits its settings. The entries are edited
    /// in place; on OK the chosen entry becomes the Default one.
    /// </summary>
    public class DatabaseSettingsForm : Form
    {
        /// <summary>
        /// Must be assigned before Load. A null array makes the foreach in Load throw.
        /// </summary>
        private DatabaseSettings[] databasesSettings;
        private System.ComponentModel.IContainer components;
        private Label sqlServerLabel;
        private ComboBox sqlServerComboBox;
        private GroupBox settingsGroupBox;
        private Button okButton;
        private Button cancelButton;

        public DatabaseSettingsForm()
        {
            InitializeComponent();
        }

        public DatabaseSettings[] DatabasesSettings
        {
            get { return this.databasesSettings; }
            set { this.databasesSettings = value; }
        }

        /// <summary>
        /// Selects the entry marked Default, or the first one when none is.
        /// </summary>
        private void DatabaseSettingsForm_Load(object sender, EventArgs e)
        {
            // The last entry marked Default wins: if entries 0 and 2 are both Default, index ends
            // at 2. With an empty array, setting SelectedIndex to 0 on an empty combo box throws.
            int index = 0;
            foreach (DatabaseSettings databaseSettings in this.databasesSettings)
            {
                int i = this.sqlServerComboBox.Items.Add(databaseSettings);
                if (databaseSettings.Default) index = i;
            }
            // Selecting the entry raises SelectedIndexChanged, which builds the first editor.
            this.sqlServerComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Shows the editor control named by the chosen entry's SettingsEditorClass, a control of
        /// this namespace whose constructor takes the entry.
        /// </summary>
        private void sqlServerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DatabaseSettings databaseSettings = (DatabaseSettings)this.sqlServerComboBox.SelectedItem;
            // Disposing the previous editor also takes it out of the group box.
            while (this.settingsGroupBox.Controls.Count > 0) this.settingsGroupBox.Controls[0].Dispose();
            // A SettingsEditorClass of "X" resolves to "SmartBuddy.X". Passing true makes GetType
            // throw when no such type is found, instead of returning null.
            Type editorType = Type.GetType(typeof(DatabaseSettingsForm).Namespace + "." + databaseSettings.SettingsEditorClass, true);
            // Activator picks the constructor that accepts the entry. The cast throws if the type
            // is not a Control.
            Control editor = (Control)Activator.CreateInstance(editorType, databaseSettings);
            // Offsets the editor inside the group box so it sits below the box's caption.
            editor.Location = new Point(6, 19);
            this.settingsGroupBox.Controls.Add(editor);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DatabaseSettings chosen = (DatabaseSettings)this.sqlServerComboBox.SelectedItem;
            foreach (DatabaseSettings databaseSettings in this.databasesSettings)
            {
                // Every entry is rewritten, so a previous Default is cleared and only entries
                // equal to the chosen one end up true.
                databaseSettings.Default = (databaseSettings == chosen);
            }
            DialogResult = DialogResult.OK;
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
        /// cancelButton has no click handler. Its DialogResult of Cancel alone closes the modal
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            this.sqlServerLabel = new Label();
            this.sqlServerComboBox = new ComboBox();
            this.settingsGroupBox = new GroupBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // sqlServerLabel
            // 
            this.sqlServerLabel.AutoSize = true;
            this.sqlServerLabel.Location = new Point(12, 15);
            this.sqlServerLabel.Name = "sqlServerLabel";
            this.sqlServerLabel.Size = new Size(65, 13);
            this.sqlServerLabel.TabIndex = 0;
            this.sqlServerLabel.Text = "SQL Server:";
            this.sqlServerLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // sqlServerComboBox
            // 
            this.sqlServerComboBox.DisplayMember = "SQLServer";
            this.sqlServerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.sqlServerComboBox.FormattingEnabled = true;
            this.sqlServerComboBox.Location = new Point(89, 12);
            this.sqlServerComboBox.Name = "sqlServerComboBox";
            this.sqlServerComboBox.Size = new Size(215, 21);
            this.sqlServerComboBox.TabIndex = 1;
            this.sqlServerComboBox.SelectedIndexChanged += new EventHandler(this.sqlServerComboBox_SelectedIndexChanged);
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.Location = new Point(12, 42);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Size = new Size(302, 160);
            this.settingsGroupBox.TabIndex = 2;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "Settings";
            // 
            // okButton
            // 
            this.okButton.Location = new Point(158, 212);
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
            this.cancelButton.Location = new Point(239, 212);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // DatabaseSettingsForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(326, 247);
            this.Controls.Add(this.sqlServerLabel);
            this.Controls.Add(this.sqlServerComboBox);
            this.Controls.Add(this.settingsGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Poker Tracker Database";
            this.Load += new EventHandler(this.DatabaseSettingsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
