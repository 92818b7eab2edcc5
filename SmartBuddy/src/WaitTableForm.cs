/*
 * Shows a small topmost wait dialog while an external script host tries to open a poker table.
 * OpenTable writes the table and client details to an XML settings file, then starts
 * PPLScriptHost.exe hidden on the client's open-table script and keeps the process. The timer,
 * enabled in InitializeComponent, polls that process every 200 ms. Once the process exits, its
 * exit code picks a message box, the process handle is released and the dialog closes. OpenTable
 * must have started the process before the first tick, because timer_Tick reads waitProcess
 * without a null check.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using NetPPLScriptHost;
using SmartBuddyLibrary;

namespace SmartBuddy
    {
    public class WaitTableForm : Form
        {
        private IContainer components = null;
        private ProgressBar progressBar;
        private Label label;
        private Timer timer;
        /// <summary>
        /// Host process started by OpenTable, then polled and finally closed by timer_Tick.
        /// </summary>
        private Process waitProcess;
        private PokerClient pokerClient;
        private Table table;

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            this.components = new Container();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 35);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(279, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(12, 9);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(181, 13);
            this.label.TabIndex = 1;
            this.label.Text = "Search for table \"{0}\". Please Wait...";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 200;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // WaitTableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 78);
            this.Controls.Add(this.label);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitTableForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Smart Buddy";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.WaitTableForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        public WaitTableForm(PokerClient pokerClient, Table table)
            {
            this.pokerClient = pokerClient;
            this.table = table;
            InitializeComponent();
            }

        private void WaitTableForm_Load(object sender, EventArgs e)
            {
            // The designer text holds a {0} placeholder, so the table name is filled in here on
            // Load; for a table named Alpha the label reads Search for table "Alpha". Please
            // Wait...
            label.Text = new StringBuilder().AppendFormat(label.Text, table.Name).ToString();
            }

        public bool OpenTable()
            {
            // The script lives in an OpenTableScripts folder beside the executable, while the host
            // exe is looked up one directory above the executable's folder.
            string openTableScriptFile = Path.Combine(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "OpenTableScripts"), pokerClient.OpenTableScript);
            string openTableScriptExe = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath)), "PPLScriptHost.exe");

            ScriptSettings scriptSettings = new ScriptSettings();

            Section sec = new Section();

            sec.Params = new Param[]
                {
                new Param("PokerType", table.PokerType),
                new Param("LimitType", table.LimitType),
                new Param("TableName", table.Name),
                new Param("MinStake", table.MinStake),
                new Param("PokerClientPath", pokerClient.FilePath),
                new Param("PokerClientWorkingDirectory", Path.GetDirectoryName(pokerClient.FilePath)),
                new Param("CommandLineArgument", pokerClient.StartParameters)
                };

            scriptSettings.Sections = new Section[]
                {
                sec
                };

            // The settings file sits two directory levels above the per-user app data path and
            // takes the script's base name, so OpenClient.ppl gives OpenClient.settings.
            // FileMode.Create overwrites any earlier file, and the host is started only after the
            // using block has flushed and closed it.
            string settingsFile = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Application.LocalUserAppDataPath)), Path.GetFileNameWithoutExtension(openTableScriptFile) + ".settings");
            using (FileStream fs = new FileStream(settingsFile, FileMode.Create))
                {
                XmlSerializer xs = new XmlSerializer(typeof(ScriptSettings));
                xs.Serialize(fs, scriptSettings);
                }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = openTableScriptExe;
            // The script path is wrapped in quotes so that a path containing spaces stays a single
            // argument after /h.
            startInfo.Arguments = "/h \"" + openTableScriptFile + '"';
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.UseShellExecute = true;
            try
                {
                waitProcess = Process.Start(startInfo);
                // Process.Start can return null without throwing; that case and any exception both
                // yield false.
                if (waitProcess != null)
                    return true;
                }
            catch (Exception)
                {
                }
            return false;
            }

        private void timer_Tick(object sender, EventArgs e)
            {
            if (waitProcess.HasExited)
                {
                timer.Enabled = false;
                // Only exit codes 2, 3 and 4 show a message; any other code closes the dialog
                // silently.
                if (waitProcess.ExitCode == 2)
                    {
                    MessageBox.Show(this, global::SmartBuddy.Properties.Resources.message_runpokerclient, global::SmartBuddy.Properties.Resources.caption_opentable, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                else if (waitProcess.ExitCode == 3)
                    {
                    MessageBox.Show(this, new StringBuilder().AppendFormat(global::SmartBuddy.Properties.Resources.messge_tablenotfound, table.Name).ToString(), global::SmartBuddy.Properties.Resources.caption_opentable, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                else if (waitProcess.ExitCode == 4)
                    {
                    MessageBox.Show(this, global::SmartBuddy.Properties.Resources.message_pokerclientloginrequired, global::SmartBuddy.Properties.Resources.caption_opentable, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                waitProcess.Close();
                Close();
                }
            }
        }
    }
