using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace SmartBuddy
{
    /// <summary>
    /// Hidden top-level window that passes every message it gets to the main form, so session
    /// messages reach the main form even while it sits in the tray.
    /// </summary>
    public class CallbackWindowForm : Form
    {
        private SmartBuddyForm smartBuddyForm;

        /// <summary>
        /// The handle is made here, since the window is never shown and CreateControl alone does
        /// not create the handle of a hidden form.
        /// </summary>
        public CallbackWindowForm(SmartBuddyForm smartBuddyForm)
        {
            this.smartBuddyForm = smartBuddyForm;

            InitializeComponent();
            CreateHandle();
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            smartBuddyForm.CallbackWndProc(ref m);
            base.WndProc(ref m);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CallbackWindowForm
            // 
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CallbackWindowForm";
            this.ShowInTaskbar = false;
            this.Text = "SmartBuddyCallbackWindow";
            this.ResumeLayout(false);
        }
    }
}
