using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Small non-modal notice that a player came online, went offline or joined a table. It
    /// plays its sound when shown and closes itself after a few seconds.
    /// </summary>
    public class AlertForm : Form
    {
        private SmartBuddyConfig smartBuddyConfig;
        private bool online;
        private Player player;
        private Table table;
        private string soundFilePath = string.Empty;
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox;
        private Label messageLabel;
        private Timer closeTimer;

        public AlertForm(SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddyConfig = smartBuddyConfig;

            InitializeComponent();
        }

        /// <summary>
        /// True for the online notice, false for the offline one; not read when Table is set.
        /// </summary>
        public bool Online
        {
            get { return online; }
            set { online = value; }
        }

        public Player Player
        {
            get { return player; }
            set { player = value; }
        }

        /// <summary>
        /// The table the player joined; set only for the joined-table notice.
        /// </summary>
        public Table Table
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// Sound played when the notice is shown; empty plays nothing.
        /// </summary>
        public string SoundFilePath
        {
            get { return soundFilePath; }
            set { soundFilePath = value; }
        }

        /// <summary>
        /// The notice does not take the focus from the window the user works in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Player must be assigned before the form is shown. The notice sits in the lower right
        /// corner of the working area.
        /// </summary>
        private void AlertForm_Load(object sender, EventArgs e)
        {
            string format = table != null ? Properties.Resources.format_alert_joined_table :
                (online ? Properties.Resources.format_alert_online : Properties.Resources.format_alert_offline);
            messageLabel.Text = new StringBuilder().AppendFormat(format,
                player.Name,
                smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name,
                table != null ? table.Name : string.Empty).ToString();
            pictureBox.Image = player.Icon;
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(workingArea.Right - Width, workingArea.Bottom - Height);
            if (Config.Instance.EnableAlertSounds && !string.IsNullOrEmpty(soundFilePath))
                Winmm.PlaySound(soundFilePath);
            closeTimer.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            closeTimer.Stop();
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox = new PictureBox();
            this.messageLabel = new Label();
            this.closeTimer = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(12, 12);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(50, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(190, 48);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // closeTimer
            // 
            this.closeTimer.Interval = 5000;
            this.closeTimer.Tick += new EventHandler(this.closeTimer_Tick);
            // 
            // AlertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(252, 72);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Smart Buddy";
            this.TopMost = true;
            this.Load += new EventHandler(this.AlertForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
