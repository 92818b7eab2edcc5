/*
 * Shows a borderless, topmost popup describing one player: the Player setter copies the icon,
 * notes, names, poker site and last-online time into fixed labels and a read-only notes box. The
 * window is never hidden by closing; it starts off-screen and Deactivate pushes it back there.
 * Active reports whether the pointer is over the popup. That depends on each child control
 * carrying the same enter and leave handlers, which AddEvents attaches recursively through the
 * ControlAdded hook set in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SmartBuddyLibrary;

namespace SmartBuddy
{
    public class ToolTipPlayerInfoForm:Form
    {
        #region API prototypes
        private const int CS_HREDRAW = 0x0001;
        private const int CS_VREDRAW = 0x0002;
        private const int CS_SAVEBITS = 0x0800;
        private const int WS_CLIPSIBLINGS = 0x04000000;
        /// <summary>
        /// unchecked is needed because the literal exceeds int.MaxValue, so its bit pattern is
        /// reinterpreted as a negative int.
        /// </summary>
        private const int WS_POPUP = unchecked((int)0x80000000);
        private const int WS_EX_TOOLWINDOW = 0x0080;
        private const int WS_EX_TOPMOST = 0x00000008;
        #endregion

        /// <summary>
        /// Starts false, so a popup the pointer has never entered reports inactive.
        /// </summary>
        private bool active = false;
        /// <summary>
        /// The three handler delegates are built once and shared by every hooked control, so
        /// AddEvents can unsubscribe the same instance it subscribes.
        /// </summary>
        private EventHandler mouseEnterEventHandler;
        private EventHandler mouseLeaveEventHandler;
        private ControlEventHandler controlAddedEventHandler;
        private SmartBuddyConfig smartBuddyConfig;


        #region Constructor

        public ToolTipPlayerInfoForm(SmartBuddyConfig smartBuddyConfig)
            : base()
        {
            this.smartBuddyConfig = smartBuddyConfig;
            mouseEnterEventHandler = new EventHandler(ToolTipPlayerInfoForm_MouseEnter);
            mouseLeaveEventHandler = new EventHandler(ToolTipPlayerInfoForm_MouseLeave);
            controlAddedEventHandler = new System.Windows.Forms.ControlEventHandler(this.ToolTipPlayerInfoForm_ControlAdded);

            // This is hooked before InitializeComponent so that the controls it adds get the mouse
            // handlers through AddEvents.
            this.ControlAdded += controlAddedEventHandler;
            
            InitializeComponent();
        }

        #endregion

        #region Override properties/methods

        // This defines the way the window will appear
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Assigned outright, so any class styles from base.CreateParams are dropped.
                cp.ClassStyle =
                   CS_SAVEBITS | CS_VREDRAW | CS_HREDRAW;

                // The window is created at -1000,-1000, off-screen, and Deactivate moves it back
                // there, so it is hidden without being closed.
                cp.X = -1000;
                cp.Y = -1000;

                // Empty rather than null: Mono's X11 backend cannot create a window with a null
                // caption.
                cp.Caption = string.Empty;

                // These styles replace the base styles instead of adding to them. WS_EX_TOOLWINDOW
                // keeps the popup out of the taskbar.
                cp.Style = WS_POPUP | WS_CLIPSIBLINGS;
                cp.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                return cp;
            }

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(SystemColors.InfoText))
            {
                using (Brush brush = new SolidBrush(SystemColors.InfoText))
                {
                    // Width - 1 and Height - 1 keep the 1-pixel border inside the client area.
                    // With a 291 px width, the right edge is drawn at x = 290.
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }

        #endregion

         public bool Active
        {
            get
            {
                return active;
            }
        }

        /// <summary>
        /// Moving from the form onto a child raises the form's MouseLeave before the child's
        /// MouseEnter, so the flag briefly goes false and then back to true.
        /// </summary>
        private void ToolTipPlayerInfoForm_MouseEnter(object sender, EventArgs e)
         {
             active = true;
         }

        private void ToolTipPlayerInfoForm_MouseLeave(object sender, EventArgs e)
         {
             active = false;
         }

         private void ToolTipPlayerInfoForm_Deactivate(object sender, EventArgs e)
        {
            // Only the position changes; the form stays created and keeps its last Player contents
            // until the setter runs again.
            Location = new Point(-1000, -1000);
        }

        /// <summary>
        /// Recursively hooks mouse enter and leave on a control and all its children, so Active
        /// stays true while the pointer is over any child. ControlAdded is hooked too, so controls
        /// added later are covered.
        /// </summary>
        private void AddEvents(Control conrol)
         {
             foreach (Control control in conrol.Controls)
            {
                AddEvents(control);
            }

             // Removing before adding means a control processed twice still has only one
             // subscription.
             conrol.MouseEnter -= mouseEnterEventHandler;
             conrol.MouseEnter += mouseEnterEventHandler;

             conrol.MouseLeave -= mouseLeaveEventHandler;
             conrol.MouseLeave += mouseLeaveEventHandler;

             conrol.ControlAdded -= controlAddedEventHandler;
             conrol.ControlAdded += controlAddedEventHandler;
         }

        /// <summary>
        /// Fires for controls added to the form or to any already hooked control, so nested
        /// children added at any depth get the handlers.
        /// </summary>
        private void ToolTipPlayerInfoForm_ControlAdded(object sender, ControlEventArgs e)
        {
            AddEvents(e.Control);
        }


        #region Properties

        public Player Player
        {
            get
            {
                return player;
            }
            // Value must not be null, because its members are read straight away.
            set
            {
                player = value;
                pictureBox.Image = player.Icon;
                notesTextBox.Lines = player.Notes;
                playerNameLabel.Text = player.Name;
                // The site name is looked up from the config by network and client id each time a
                // player is set.
                pokerSiteLabel.Text = smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name;
                realNameLabel.Text = player.RealName;
                
                // DateTime.MinValue is the default for an unset DateTime, so both an online player
                // and one with no recorded time show a blank label; otherwise the time is
                // formatted with the current culture's default pattern.
                if (player.Active || player.LastOnlineTime == DateTime.MinValue)
                {
                    lastOnlineLabel.Text = String.Empty;
                }
                else
                {
                    lastOnlineLabel.Text = player.LastOnlineTime.ToString();
                }
            }
        }

        #endregion

        #region Member variables

        private Player player;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox notesTextBox;
        private System.Windows.Forms.Label pokerSiteLabel;
        private System.Windows.Forms.Label playerNameLabel;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label realNameLabel;
        private System.Windows.Forms.Label lastOnlineLabel;

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Labels sit at x 79 with width 201 and the notes box at x 12 with width 268, so both end
        /// at x 280. That is 11 px inside the 291 px client width and clear of the border drawn in
        /// OnPaint.
        /// </summary>
        private void InitializeComponent()
        {
            this.notesTextBox = new System.Windows.Forms.TextBox();
            this.pokerSiteLabel = new System.Windows.Forms.Label();
            this.playerNameLabel = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.realNameLabel = new System.Windows.Forms.Label();
            this.lastOnlineLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // notesTextBox
            // 
            this.notesTextBox.AcceptsReturn = true;
            this.notesTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.notesTextBox.Location = new System.Drawing.Point(12, 106);
            this.notesTextBox.Multiline = true;
            this.notesTextBox.Name = "notesTextBox";
            this.notesTextBox.ReadOnly = true;
            this.notesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.notesTextBox.Size = new System.Drawing.Size(268, 103);
            this.notesTextBox.TabIndex = 10;
            // 
            // pokerSiteLabel
            // 
            this.pokerSiteLabel.Location = new System.Drawing.Point(79, 53);
            this.pokerSiteLabel.Name = "pokerSiteLabel";
            this.pokerSiteLabel.Size = new System.Drawing.Size(201, 19);
            this.pokerSiteLabel.TabIndex = 9;
            this.pokerSiteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // playerNameLabel
            // 
            this.playerNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.playerNameLabel.Location = new System.Drawing.Point(79, 9);
            this.playerNameLabel.Name = "playerNameLabel";
            this.playerNameLabel.Size = new System.Drawing.Size(201, 19);
            this.playerNameLabel.TabIndex = 8;
            this.playerNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(12, 31);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(46, 44);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 7;
            this.pictureBox.TabStop = false;
            // 
            // realNameLabel
            // 
            this.realNameLabel.Location = new System.Drawing.Point(79, 31);
            this.realNameLabel.Name = "realNameLabel";
            this.realNameLabel.Size = new System.Drawing.Size(201, 19);
            this.realNameLabel.TabIndex = 11;
            this.realNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lastOnlineLabel
            // 
            this.lastOnlineLabel.Location = new System.Drawing.Point(79, 74);
            this.lastOnlineLabel.Name = "lastOnlineLabel";
            this.lastOnlineLabel.Size = new System.Drawing.Size(201, 19);
            this.lastOnlineLabel.TabIndex = 12;
            this.lastOnlineLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ToolTipPlayerInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(291, 222);
            this.ControlBox = false;
            this.Controls.Add(this.lastOnlineLabel);
            this.Controls.Add(this.realNameLabel);
            this.Controls.Add(this.notesTextBox);
            this.Controls.Add(this.pokerSiteLabel);
            this.Controls.Add(this.playerNameLabel);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolTipPlayerInfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ToolTipPlayerInfoForm";
            this.Deactivate += new System.EventHandler(this.ToolTipPlayerInfoForm_Deactivate);
            this.MouseEnter += new System.EventHandler(this.ToolTipPlayerInfoForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.ToolTipPlayerInfoForm_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    };
}
