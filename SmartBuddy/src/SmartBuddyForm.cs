/*
 * Main window for a watch list of poker players arranged in groups, with login, alerts and a live
 * activity feed. After login, ConnectToSmartBuddyServer opens a TCP connection, and
 * updateTimer_Tick turns every player node into an ActivityRequest. The request goes out as
 * gzipped XML with a length trailer inside a length-prefixed frame, or through the web service
 * when no socket is open. Replies from either path reach GetPlayersActivityZipCompleted, which
 * refreshes tables, tournaments and players and then redraws the tree, raising online, offline and
 * joined alerts. The socket pair, the response read buffers and the login, loading, exit and
 * attemptConnect flags are shared between UI-thread handlers and socket callbacks, which marshal
 * back through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Diagnostics;
using System.Threading;
using System.Security.Permissions;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using Microsoft.Win32;
using SmartBuddy.PokerFeedsServices;
using SmartBuddy.Properties;
using SmartBuddy.TableSharkIntegration;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using SmartBuddyLibrary;
using System.Runtime.InteropServices;

namespace SmartBuddy
{
    /// <summary>
    /// The tree's node Tag carries the model object: PlayersGroup at the root level, Player below
    /// it, and Table or Tournament below a player. Nearly every handler chooses its behaviour by
    /// testing that Tag type.
    /// </summary>
    public class SmartBuddyForm : Form
    {
        /// <summary>
        /// Looked up by OpenTable in the parent folder of the executable's folder, not beside the
        /// executable.
        /// </summary>
        public const string ScriptHostFileName = "PPLScriptHost.exe";
        /// <summary>
        /// Folder beside the executable that must hold the poker client's open-table script before
        /// OpenTable does anything.
        /// </summary>
        public const string OpenTableScriptsFolder = "OpenTableScripts";
        /// <summary>
        /// Opened in the shell browser, maximized, when login reports an expired license.
        /// </summary>
        private const string RenewSubscriptionPage = "http://www.vendor.example/buynow/";
        /// <summary>
        /// Opened by the Help Topics menu item through the shell.
        /// </summary>
        private const string HelpTopicsPage = "http://www.vendor.example/smartbuddy/support.aspx";
        /// <summary>
        /// Opened by the Request a Feature menu item through the shell.
        /// </summary>
        private const string RequestAFeaturePage = "http://www.vendor.example/contact_us/contactus_requestsupport.aspx";
        /// <summary>
        /// Opened by the FAQ menu item through the shell.
        /// </summary>
        private const string FAQPage = "http://www.vendor.example/smartbuddy/faq.aspx";
        /// <summary>
        /// Shown in the bottom browser for registered users, and after every successful login.
        /// </summary>
        private const string RegisteredPage = "http://www.vendor.example/feed/registered/SmartBuddy.html";
        /// <summary>
        /// Shown in the bottom browser at load while the configuration still marks an evaluation
        /// version.
        /// </summary>
        private const string EvaluationPage = "http://www.vendor.example/feed/evaluation/SmartBuddy.html";
        /// <summary>
        /// Opened by the Block Username menu item through the shell.
        /// </summary>
        private const string BlockUsernamePage = "http://www.vendor.example/opt_outfromsearch/opt_outfromsearch.aspx";
        /// <summary>
        /// XML namespace given to the PokerTable, PokerTournament and PokerPlayer type overrides,
        /// so that the activity XML deserializes against the web service's type names.
        /// </summary>
        private const string PokerFeedsServicesNamespace = "http://www.pplserver.com/PokerFeedsServices/";
        /// <summary>
        /// Windows message sent when the session asks to end. Both WndProc and CallbackWndProc set
        /// exit on it, so the closing that follows is not turned into a minimize.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x0011;
        /// <summary>
        /// Taken from Config.Instance once, in the constructor. The groups and players edited here
        /// are the same objects that Config.Instance.Save writes out.
        /// </summary>
        private SmartBuddySettings smartBuddySettings;
        private SmartBuddyConfig smartBuddyConfig;
        /// <summary>
        /// Floating player-info window that stays shown for the life of the form. It is hidden by
        /// parking it at (-1000, -1000) rather than by closing it.
        /// </summary>
        private ToolTipPlayerInfoForm toolTipPlayerInfoForm;
        /// <summary>
        /// Built once so that Load subscribes this exact delegate instance to the web service's
        /// completed event.
        /// </summary>
        private PokerFeedsServices.GetPlayersActivityZipCompletedEventHandler getPlayersActivityZipCompletedEventHandler;
        /// <summary>
        /// loading adds a loading suffix to group captions until the first activity reply is
        /// processed. login gates menus, alerts and the rearming of timers after errors. exit tells
        /// FormClosing to really close instead of minimizing.
        /// </summary>
        private bool loading = true, login, exit;
        /// <summary>
        /// Created and given a handle in Load, with this form passed in.
        /// </summary>
        private CallbackWindowForm callbackWindow;
        /// <summary>
        /// Built once in the constructor and reused for every request and reply. The activity
        /// serializer carries the namespace overrides.
        /// </summary>
        private XmlSerializer activityRequestXmlSerializer, pokerActivityXmlSerializer;
        /// <summary>
        /// Created at the end of Load from this form and both settings objects.
        /// </summary>
        private TableSharkPlayersUpdater tableSharkPlayersUpdater;
        /// <summary>
        /// sendClient is a connection that has just been opened. On the first send it is promoted
        /// to receiveClient, the long-lived socket that reads replies and carries keep-alives. A
        /// sendClient opened while receiveClient exists is used for one write and then closed.
        /// </summary>
        private TcpClient sendClient = null, receiveClient = null;
        /// <summary>
        /// Read state for the current reply frame. responseBytesRead counts bytes already in
        /// responseHeader or responseData, and responseDataLength is the payload size taken from
        /// the header.
        /// </summary>
        private int responseBytesRead = 0, responseDataLength = 0;
        /// <summary>
        /// responseData being null means the four-byte length header is still being read. Once it
        /// is non-null, the payload is being read.
        /// </summary>
        private byte[] responseHeader = new byte[4], responseData = null;
        /// <summary>
        /// Set after a web service reply while logged in, so that the next update tick tries a
        /// fresh TCP connection instead of sending a request.
        /// </summary>
        private bool attemptConnect = false;

        private IContainer components;
        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem playersToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private PictureBox topPictureBox;
        private WebBrowser bottomWebBrowser;
        private ContextMenuStrip playersTreeContextMenuStrip;
        private ToolStripMenuItem editPlayerToolStripMenuItem;
        private ToolStripMenuItem deletePlayerToolStripMenuItem;
        private ToolStripMenuItem aboutSmartBuddyToolStripMenuItem;
        private ToolStripMenuItem mainMenuCreateNewGroupToolStripMenuItem;
        private ToolStripMenuItem mainMenuRenameGroupToolStripMenuItem;
        private ToolStripMenuItem mainMenuDeleteGroupToolStripMenuItem;
        private ToolStripSeparator mainMenuPlayersSeparatorToolStripMenuItem;
        private ToolStripMenuItem mainMenuAddAPlayerToolStripMenuItem;
        private ToolStripMenuItem mainMenuEditPlayerToolStripMenuItem;
        private ToolStripMenuItem mainMenuDeletePlayerToolStripMenuItem;
        private ToolStripMenuItem renameGroupToolStripMenuItem;
        private ToolStripMenuItem deleteGroupToolStripMenuItem;
        private ToolStripSeparator playersTreeContextMenuSeparatorToolStripMenuItem;
        private ToolStripMenuItem addAPlayerToolStripMenuItem;
        private ToolStripMenuItem createNewGroupToolStripMenuItem;
        private UltraTree playersTree;
        private ToolStripMenuItem mainMenuChangePlayerGroupToolStripMenuItem;
        private ToolStripMenuItem changePlayerGroupToolStripMenuItem;
        private System.Windows.Forms.Timer updateTimer;
        private Panel loginPanel;
        private Label userIdLabel;
        private CheckBox savePasswordCheckBox;
        private TextBox passwordTextBox;
        private TextBox userIdTextBox;
        private Label passwordLabel;
        private CheckBox loginAutomaticallyCheckBox;
        private Button loginButton;
        private ErrorProvider errorProvider;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem logoutToolStripMenuItem;
        private ToolStripSeparator separatorFileMenuToolStripMenuItem;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip notifyIconContextMenuStrip;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem updateStarsListToolStripMenuItem;
        private ToolStripMenuItem showActivePlayersToolStripMenuItem;
        private ToolStripMenuItem helpTopicsToolStripMenuItem;
        private ToolStripMenuItem requestAFeatureToolStripMenuItem;
        private ToolStripMenuItem fAQToolStripMenuItem;
        private ToolStripSeparator separatorSettingsMenuToolStripMenuItem;
        private ToolStripMenuItem openTableToolStripMenuItem;
        private ToolStripMenuItem blockUsernameToolStripMenuItem;
        private ToolStripMenuItem preferencesToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem fromTextFileToolStripMenuItem;
        private System.Windows.Forms.Timer restoreTimer;
        private ToolStripMenuItem applyFiltersToolStripMenuItem;
        private ToolStripMenuItem showStarsToolStripMenuItem;
        private ToolStripMenuItem fromPokerTrackerToolStripMenuItem;
        private ToolStripMenuItem fromPokerClientToolStripMenuItem;
        private Button getTrialLicenseButton;
        private ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.Timer keepAliveSignalTimer;

        /// <summary>
        /// Signatures used with Invoke to carry socket callback results from thread-pool threads
        /// onto the UI thread.
        /// </summary>
        private delegate void ClientConnectedDelegate(bool error);
        private delegate void ClientReadCompletedDelegate(bool error);
        private delegate void ClientWriteCompletedDelegate(bool error);

        /// <summary>
        /// The serializers are built before InitializeComponent. The tooltip form is built after
        /// it, because it needs smartBuddyConfig and is shown in Load.
        /// </summary>
        public SmartBuddyForm()
        {
            // Each override renames a generated service type to the name and namespace the reply
            // XML uses, so PokerActivity's nested arrays bind.
            XmlAttributes pokerTableXmlAttributes = new XmlAttributes(), 
                pokerTournamentXmlAttributes = new XmlAttributes(), 
                pokerPlayerXmlAttributes = new XmlAttributes();
            pokerTableXmlAttributes.XmlType = new XmlTypeAttribute("PokerTable");
            pokerTableXmlAttributes.XmlType.Namespace = PokerFeedsServicesNamespace;
            pokerTournamentXmlAttributes.XmlType = new XmlTypeAttribute("PokerTournament");
            pokerTournamentXmlAttributes.XmlType.Namespace = PokerFeedsServicesNamespace;
            pokerPlayerXmlAttributes.XmlType = new XmlTypeAttribute("PokerPlayer");
            pokerPlayerXmlAttributes.XmlType.Namespace = PokerFeedsServicesNamespace;
            XmlAttributeOverrides xmlAttributeOverrides = new XmlAttributeOverrides();
            xmlAttributeOverrides.Add(typeof(PokerFeedsServices.PokerTable), pokerTableXmlAttributes);
            xmlAttributeOverrides.Add(typeof(PokerFeedsServices.PokerTournament), pokerTournamentXmlAttributes);
            xmlAttributeOverrides.Add(typeof(PokerFeedsServices.PokerPlayer), pokerPlayerXmlAttributes);
            // The request serializer uses plain type names, with no overrides.
            activityRequestXmlSerializer = new XmlSerializer(typeof(ActivityRequest));
            pokerActivityXmlSerializer = new XmlSerializer(typeof(PokerActivity), xmlAttributeOverrides);
            smartBuddySettings = Config.Instance.SmartBuddySettings;
            smartBuddyConfig = Config.Instance.SmartBuddyConfig;
            // The handler is created here but only subscribed in Load, after the first tree build
            // and any auto-login.
            getPlayersActivityZipCompletedEventHandler = new PokerFeedsServices.GetPlayersActivityZipCompletedEventHandler(PokerFeedsService_GetPlayersActivityZipCompleted);
            InitializeComponent();
            toolTipPlayerInfoForm = new ToolTipPlayerInfoForm(smartBuddyConfig);
        }

        /// <summary>
        /// Items that act on a group are enabled only when the active node's Tag is a PlayersGroup,
        /// and player items only when it is a Player. Create New Group is always enabled, so F2
        /// works with nothing selected.
        /// </summary>
        private void playersToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            mainMenuAddAPlayerToolStripMenuItem.Enabled =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is PlayersGroup;
            mainMenuCreateNewGroupToolStripMenuItem.Enabled = true;
            mainMenuDeleteGroupToolStripMenuItem.Enabled =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is PlayersGroup;
            mainMenuDeletePlayerToolStripMenuItem.Enabled =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Player;
            mainMenuEditPlayerToolStripMenuItem.Enabled =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Player;
            mainMenuRenameGroupToolStripMenuItem.Enabled =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is PlayersGroup;
            mainMenuChangePlayerGroupToolStripMenuItem.Enabled =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Player;
        }

        /// <summary>
        /// Same rules as the main menu, but items are hidden instead of disabled. Open Table
        /// appears only on a Table node.
        /// </summary>
        private void playersExplorerContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            addAPlayerToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is PlayersGroup;
            createNewGroupToolStripMenuItem.Visible = true;
            // The separator is shown with no active node or on a group or player node, and hidden
            // on Table and Tournament nodes, where only Open Table or nothing remains.
            playersTreeContextMenuSeparatorToolStripMenuItem.Visible =
                playersTree.ActiveNode == null || playersTree.ActiveNode.Tag is PlayersGroup ||
                playersTree.ActiveNode.Tag is Player;
            deleteGroupToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is PlayersGroup;
            deletePlayerToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Player;
            editPlayerToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Player;
            renameGroupToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is PlayersGroup;
            changePlayerGroupToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Player;
            openTableToolStripMenuItem.Visible =
                playersTree.ActiveNode != null && playersTree.ActiveNode.Tag is Table;
        }

        /// <summary>
        /// Rebuilds the whole tree from smartBuddySettings, discarding existing nodes. Table
        /// highlight times kept by UpdatePlayersTree in the old table nodes are lost, so new table
        /// nodes start without a carried-over OnlineTime.
        /// </summary>
        private void ShowPlayersTree()
        {
            this.playersTree.Nodes.Clear();
            UltraTreeNode groupNode, playerNode, tableNode, tournamentNode;
            foreach (PlayersGroup playersGroup in smartBuddySettings.PlayersGroups)
            {
                groupNode = new UltraTreeNode();
                // Caption from name, active player count and total player count, placed into the
                // format_groupnodetext resource.
                groupNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, playersGroup.Name, 
                    playersGroup.ActivePlayersCount, 
                    playersGroup.PlayersCount).ToString();
                groupNode.Tag = playersGroup;
                groupNode.Expanded = playersGroup.Expanded;
                this.playersTree.Nodes.Add(groupNode);
                foreach (Player player in playersGroup.Players)
                {
                    playerNode = new UltraTreeNode();
                    // The real name appears only when it is not empty. The client name comes from
                    // the network and client IDs, so an unknown pair would have to be handled
                    // inside GetPokerClient.
                    playerNode.Text = player.RealName != string.Empty ?
                        new StringBuilder().AppendFormat(Resources.format_playernodetextwithname,
                            player.Name,
                            player.RealName,
                            smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                        ).ToString() :
                        new StringBuilder().AppendFormat(Resources.format_playernodetext,
                            player.Name,
                            smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                        ).ToString();
                    // The same active-or-greyed choice is made twice. A node gets no left image
                    // when the chosen icon is null.
                    if ((player.Active ? player.Icon : player.GreyedIcon) != null)
                        playerNode.LeftImages.Add(player.Active ? player.Icon : player.GreyedIcon);
                    playerNode.Override.NodeAppearance.FontData.Bold =
                        (player.Active ? DefaultableBoolean.True : DefaultableBoolean.False);
                    // Blue marks a player who is active and has a recent OnlineTime.
                    // UpdatePlayersTree clears OnlineTime 180 seconds after the player came
                    // online.
                    playerNode.Override.NodeAppearance.ForeColor =
                        player.OnlineTime != DateTime.MinValue && player.Active ?
                        Color.Blue : Color.Black;
                    playerNode.Tag = player;
                    playerNode.Expanded = true;
                    // The notes image shows only when Notes is non-empty. The greyed version is
                    // used for inactive players.
                    if (player.Notes.Length != 0)
                        playerNode.Override.NodeAppearance.Image =
                            (player.Active ? Resources.Notes : Resources.GreyedNotes);
                    groupNode.Nodes.Add(playerNode);
                    // Visibility is set after the node joins the group, so hidden players keep
                    // their place in the tree and can be shown again by ShowVisibleNodes.
                    playerNode.Visible = IsPlayerVisible(player);
                    // Numbers at or below zero appear as the n/a text. For example, a table with
                    // PlayersCount 0 and AvgPot 12 shows n/a for players and the money symbol
                    // followed by 12 for the pot.
                    if (player.RingGameTables != null)
                        foreach (Table table in player.RingGameTables)
                        {
                            tableNode = new UltraTreeNode();
                            tableNode.Text = new StringBuilder().AppendFormat(Resources.format_tablenodetext,
                                table.Name,
                                table.MinStake,
                                table.MaxStake,
                                table.PokerTypeText,
                                table.LimitTypeText,
                                (table.PlayersCount <= 0 ? Resources.text_na : table.PlayersCount.ToString()),
                                (table.AvgPot <= 0 ? Resources.text_na : Resources.symbol_money + table.AvgPot.ToString()),
                                (table.PlrPerFlop <= 0 ? Resources.text_na : Resources.symbol_percentage + table.PlrPerFlop.ToString()),
                                (table.HPerHr <= 0 ? Resources.text_na : table.HPerHr.ToString())
                            ).ToString();
                            tableNode.Tag = table;
                            tableNode.Expanded = true;
                            tableNode.Visible = IsTableVisible(table);
                            playerNode.Nodes.Add(tableNode);
                        }
                    // A tournament name is wrapped as " (name)" only when present. PlayersCount
                    // must be above zero, and TotalPrizePool other than -1, to be printed instead
                    // of n/a.
                    if (player.Tournaments != null)
                        foreach (Tournament tournament in player.Tournaments)
                        {
                            tournamentNode = new UltraTreeNode();
                            tournamentNode.Text = new StringBuilder().AppendFormat(Resources.format_tournamentnodetext,
                                tournament.TournamentTypeText,
                                tournament.TournamentGroupText,
                                tournament.TournamentId,
                                tournament.Name != string.Empty ? " (" + tournament.Name + ")" : string.Empty,
                                tournament.PokerTypeText,
                                tournament.LimitTypeText,
                                GetBuyInText(tournament),
                                (tournament.PlayersCount > 0 ?
                                    tournament.PlayersCount.ToString() : Resources.text_na),
                                (tournament.TotalPrizePool != -1 ? tournament.TotalPrizePool.ToString() : Resources.text_na)
                            ).ToString();
                            tournamentNode.Tag = tournament;
                            tournamentNode.Expanded = true;
                            tournamentNode.Visible = IsTournamentVisible(tournament);
                            playerNode.Nodes.Add(tournamentNode);
                        }
                }
            }
            // Clear() does not necessarily clear ActiveNode, so the remaining active node is
            // marked selected again.
            if (this.playersTree.ActiveNode != null)
                this.playersTree.ActiveNode.Selected = true;
        }

        /// <summary>
        /// Builds the buy-in column from the payment type, with -1 meaning unknown. A Freeroll
        /// shows the payment type text. FPP with BuyIn 500 shows "500 " plus that text. RealMoney
        /// with BuyIn 10 and Fee 1 shows the money symbol and 10, then " + ", then the money symbol
        /// and 1. Any other payment type shows n/a.
        /// </summary>
        public string GetBuyInText(Tournament tournament)
        {
            string buyInText = string.Empty;
            if (tournament.PaymentType == PaymentType.Freeroll)
                buyInText += tournament.PaymentTypeText;
            else if (tournament.PaymentType == PaymentType.FPP)
                if (tournament.BuyIn == -1)
                    buyInText += Resources.text_na;
                else
                    buyInText +=
                        tournament.BuyIn.ToString() +
                        " " +
                        tournament.PaymentTypeText;
            else if (tournament.PaymentType == PaymentType.RealMoney)
            {
                // Without a known buy-in the fee is not shown, even when Fee is set.
                if (tournament.BuyIn == -1)
                    buyInText += Resources.text_na;
                else
                {
                    buyInText += Resources.symbol_money + tournament.BuyIn.ToString();
                    // A Fee of -1 leaves just the buy-in. For example, BuyIn 20 with Fee -1 shows
                    // only the money symbol and 20.
                    if (tournament.Fee != -1)
                        buyInText += " + " + Resources.symbol_money + tournament.Fee.ToString();
                }
            } 
            else
                buyInText += Resources.text_na;
            return buyInText;
        }

        /// <summary>
        /// Order matters here. The callback window and tree exist before an auto-login rebuilds the
        /// tree, and the completed-event handler and session-ending handler are attached only after
        /// that possible auto-login.
        /// </summary>
        private void SmartBuddyForm_Load(object sender, EventArgs e)
        {
            Icon = Resources.SmartBuddyIcon;
            notifyIcon.Icon = Resources.SmartBuddyIcon;
            callbackWindow = new CallbackWindowForm(this);
            // Forces the callback window's handle to be created without showing it.
            callbackWindow.CreateControl();
            ShowPlayersTree();
            // Stored credentials are filled in only when the password was saved. Otherwise the
            // boxes stay empty.
            if (Config.Instance.SavePassword)
            {
                userIdTextBox.Text = Config.Instance.UserId;
                passwordTextBox.Text = Config.Instance.Password;
            }
            loginAutomaticallyCheckBox.Checked = Config.Instance.AutoLogin;
            // Auto-login can only be chosen when the password is saved, which matches
            // savePasswordCheckBox_CheckedChanged.
            loginAutomaticallyCheckBox.Enabled = Config.Instance.SavePassword;
            savePasswordCheckBox.Checked = Config.Instance.SavePassword;
            // Shown with this form as owner. It is moved off-screen rather than hidden when not in
            // use.
            toolTipPlayerInfoForm.Show(this);
            // login is still false here unless something set it earlier, so the Players and
            // Settings menus start hidden until loginButton_Click shows them.
            playersToolStripMenuItem.Visible = login;
            settingsToolStripMenuItem.Visible = login;
            getTrialLicenseButton.Visible = Config.Instance.EvaluationVersion;
            showActivePlayersToolStripMenuItem.Checked = Config.Instance.ShowActivePlayers;
            applyFiltersToolStripMenuItem.Checked = Config.Instance.ApplyFilters;
            showStarsToolStripMenuItem.Checked = Config.Instance.ShowStars;
            // Level 0 holds group nodes and level 1 holds player nodes. Alphabetic order sorts
            // both, and turning it off leaves the current order until the tree is rebuilt.
            playersTree.NodeLevelOverrides[0].Sort = Config.Instance.AlphabeticOrder ? SortType.Ascending : SortType.None;
            playersTree.NodeLevelOverrides[1].Sort = Config.Instance.AlphabeticOrder ? SortType.Ascending : SortType.None;
            // Runs the same path as the button, including validation messages and a possible
            // license-expired browser launch.
            if (loginAutomaticallyCheckBox.Checked)
                loginButton_Click(loginButton, e);
            // After a successful auto-login EvaluationVersion is false, so the registered page
            // replaces the one loginButton_Click already set only with itself.
            if (Config.Instance.EvaluationVersion)
                bottomWebBrowser.Url = new Uri(EvaluationPage);
            else
                bottomWebBrowser.Url = new Uri(RegisteredPage);
            // A session ending sets exit and closes, so the tray-minimize branch of FormClosing
            // does not block shutdown.
            SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);
            // Replies to GetPlayersActivityZipAsync from every later update tick arrive through
            // this handler.
            Config.Instance.PokerFeedsService.GetPlayersActivityZipCompleted += getPlayersActivityZipCompletedEventHandler;
            tableSharkPlayersUpdater = new TableSharkPlayersUpdater(this, smartBuddySettings, smartBuddyConfig);
        }

        /// <summary>
        /// Setting exit first makes FormClosing log out and stop the sound thread instead of
        /// cancelling the close.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            exit = true;
            Close();
        }

        /// <summary>
        /// Only watches for the end-session query and always forwards the message, so normal
        /// processing is unchanged.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION)
                exit = true;
            base.WndProc(ref m);
        }

        /// <summary>
        /// Shows the create dialog. On OK it adds a root node for the new group, selects it, saves
        /// and returns the group. On cancel it returns null and changes nothing.
        /// </summary>
        public PlayersGroup CreateNewGroup()
        {
            CreateNewGroupForm form = new CreateNewGroupForm(smartBuddySettings);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                UltraTreeNode groupNode = new UltraTreeNode();
                groupNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, 
                    form.PlayersGroup.Name, 
                    form.PlayersGroup.ActivePlayersCount, 
                    form.PlayersGroup.PlayersCount).ToString();
                groupNode.Tag = form.PlayersGroup;
                // The new node takes the group's stored Expanded state instead of forcing it open.
                groupNode.Expanded = form.PlayersGroup.Expanded;
                this.playersTree.Nodes.Add(groupNode);
                groupNode.Selected = true;
                playersTree.ActiveNode = groupNode;
                Config.Instance.Save(false);
                return form.PlayersGroup;
            }
            return null;
        }

        private void createNewGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewGroup();
        }

        /// <summary>
        /// Assumes the active node is a group. The menus enable this item only on group nodes, and
        /// the Delete key path checks the Tag first.
        /// </summary>
        private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PlayersGroup playersGroup = (PlayersGroup) playersTree.ActiveNode.Tag;
            // An empty group gets a different confirmation text from one that still holds players.
            // Both are formatted with the group name.
            if (MessageBox.Show(this,
                new StringBuilder().AppendFormat(
                    (playersGroup.Players.Length == 0 ?
                        Resources.message_delete_empty_group : 
                            Resources.message_delete_group),
                    playersGroup.Name).ToString(), 
                Resources.caption_delete_group, 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The node is removed before the model, then the configuration is saved.
                // Cancelling leaves both untouched.
                playersTree.Nodes.Remove(playersTree.ActiveNode);
                smartBuddySettings.RemovePlayersGroup(playersGroup);
                Config.Instance.Save(false);
            }
        }

        /// <summary>
        /// The dialog edits the group it is given. The node caption is rebuilt from the group after
        /// OK, keeping the counts.
        /// </summary>
        private void renameGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PlayersGroup playersGroup = (PlayersGroup)playersTree.ActiveNode.Tag;
            RenameGroupForm form = new RenameGroupForm(smartBuddySettings);
            form.PlayersGroup = playersGroup;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                playersTree.ActiveNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, 
                    form.PlayersGroup.Name, 
                    form.PlayersGroup.ActivePlayersCount, 
                    form.PlayersGroup.PlayersCount).ToString();
                Config.Instance.Save(false);
            }
        }

        /// <summary>
        /// Adds nodes for players that callers have already placed in playersGroup. The group node
        /// is found by reference among root nodes and must exist. Nodes are added without
        /// visibility checks or table children; those come from the next activity update, which
        /// ConnectToSmartBuddyServer triggers.
        /// </summary>
        public void AddPlayers(Player[] players, PlayersGroup playersGroup)
        {
            UltraTreeNode groupNode = null, playerNode;
            foreach (UltraTreeNode node in this.playersTree.Nodes)
                if (node.Tag != null && node.Tag is PlayersGroup && (PlayersGroup)node.Tag == playersGroup)
                {
                    groupNode = node;
                    break;
                }
            foreach (Player player in players)
            {
                // The caption uses the group's current counts, so rewriting it for every player
                // gives the same text each time.
                groupNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, 
                    playersGroup.Name, 
                    playersGroup.ActivePlayersCount, 
                    playersGroup.PlayersCount).ToString();
                playerNode = new UltraTreeNode();
                playerNode.Text = player.RealName != string.Empty ?
                    new StringBuilder().AppendFormat(Resources.format_playernodetextwithname,
                        player.Name,
                        player.RealName,
                        smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                    ).ToString() :
                    new StringBuilder().AppendFormat(Resources.format_playernodetext,
                        player.Name,
                        smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                    ).ToString();
                if ((player.Active ? player.Icon : player.GreyedIcon) != null)
                    playerNode.LeftImages.Add(player.Active ? player.Icon : player.GreyedIcon);
                playerNode.Override.NodeAppearance.FontData.Bold =
                    (player.Active ? DefaultableBoolean.True : DefaultableBoolean.False);
                playerNode.Override.NodeAppearance.ForeColor =
                    player.OnlineTime != DateTime.MinValue && player.Active ?
                        Color.Blue : Color.Black;
                playerNode.Tag = player;
                playerNode.Expanded = true;
                if (player.Notes.Length != 0)
                    playerNode.Override.NodeAppearance.Image =
                        (player.Active ? Resources.Notes : Resources.GreyedNotes);
                groupNode.Nodes.Add(playerNode);
            }
            // One save and one connection attempt for the whole batch, after all nodes are added.
            Config.Instance.Save(false);
            ConnectToSmartBuddyServer();
        }

        /// <summary>
        /// Walks up from the active node to the nearest group, so the group is found from a group
        /// node or any node beneath one. With no active node nothing happens.
        /// </summary>
        private void addAPlayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UltraTreeNode groupNode = playersTree.ActiveNode;
            while (groupNode != null && (groupNode.Tag == null || !(groupNode.Tag is PlayersGroup)))
                groupNode = groupNode.Parent;
            if (groupNode != null)
            {
                PlayersGroup playersGroup = (PlayersGroup) groupNode.Tag;
                AddPlayerForm form = new AddPlayerForm(smartBuddySettings, smartBuddyConfig);
                form.PlayersGroup = playersGroup;
                // On OK the dialog has already put form.Player into the group, which is why the
                // caption counts below include it.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    groupNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, 
                        playersGroup.Name, 
                        playersGroup.ActivePlayersCount, 
                        playersGroup.PlayersCount).ToString();
                    UltraTreeNode playerNode = new UltraTreeNode();
                    playerNode.Text = form.Player.RealName != string.Empty ?
                        new StringBuilder().AppendFormat(Resources.format_playernodetextwithname,
                            form.Player.Name,
                            form.Player.RealName,
                            smartBuddyConfig.GetPokerClient(form.Player.PokerNetworkId, 
                                form.Player.PokerClientId).Name
                        ).ToString() : 
                        new StringBuilder().AppendFormat(Resources.format_playernodetext,
                            form.Player.Name,
                            smartBuddyConfig.GetPokerClient(form.Player.PokerNetworkId,
                                form.Player.PokerClientId).Name
                        ).ToString();
                    if ((form.Player.Active ? form.Player.Icon : form.Player.GreyedIcon) != null)
                        playerNode.LeftImages.Add(form.Player.Active ?
                            form.Player.Icon : form.Player.GreyedIcon);
                    playerNode.Override.NodeAppearance.FontData.Bold =
                        (form.Player.Active ? DefaultableBoolean.True : DefaultableBoolean.False);
                    playerNode.Tag = form.Player;
                    playerNode.Expanded = true;
                    if (form.Player.Notes.Length != 0)
                        playerNode.Override.NodeAppearance.Image = 
                            (form.Player.Active ? Resources.Notes : Resources.GreyedNotes);
                    groupNode.Nodes.Add(playerNode);
                    // A new player hidden by the current filters is added but not selected, so the
                    // selection does not land on an invisible node.
                    playerNode.Visible = IsPlayerVisible(form.Player);
                    if (playerNode.Visible)
                    {
                        playerNode.Selected = true;
                        playersTree.ActiveNode = playerNode;
                    }
                    Config.Instance.Save(false);
                    // A new player has no activity yet. Connecting makes ClientConnectedCallback
                    // run an update tick at once instead of waiting up to 60 seconds.
                    ConnectToSmartBuddyServer();
                }
            }
        }

        /// <summary>
        /// The active node is a Player whose parent is its group node. Model and node are removed,
        /// then the parent caption is recounted.
        /// </summary>
        private void deletePlayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Player player = (Player)playersTree.ActiveNode.Tag;
            if (MessageBox.Show(this, 
                new StringBuilder().AppendFormat(Resources.message_delete_player, player.Name).ToString(), 
                Resources.caption_delete_player, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                UltraTreeNode groupNode = playersTree.ActiveNode.Parent;
                PlayersGroup playersGroup = (PlayersGroup)groupNode.Tag;
                playersGroup.RemovePlayer(player);
                playersTree.ActiveNode.Remove();
                groupNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, playersGroup.Name,
                    playersGroup.ActivePlayersCount, playersGroup.PlayersCount).ToString();
                Config.Instance.Save(false);
            }
        }

        /// <summary>
        /// Only players and groups can be dragged. Tables and tournaments never start a drag.
        /// </summary>
        private void playersTree_SelectionDragStart(object sender, EventArgs e)
        {
            if (playersTree.ActiveNode.Tag is Player || playersTree.ActiveNode.Tag is PlayersGroup)
                DoDragDrop(playersTree.ActiveNode, DragDropEffects.Move);
        }

        /// <summary>
        /// playersTree.Tag holds the dragged node while a hover target is highlighted. Leaving the
        /// tree gives the selection back to the dragged node and clears the marker.
        /// </summary>
        private void playersTree_DragLeave(object sender, EventArgs e)
        {
            if (playersTree.Tag != null)
            {
                ((UltraTreeNode)playersTree.Tag).Selected = true;
                playersTree.Tag = null;
            }
        }

        /// <summary>
        /// Handles three drops: a player onto a different group, which is a move after
        /// confirmation; a player onto a sibling player; and a group onto a group. Reordering is
        /// allowed only when alphabetic order is off, because sorting would override the new
        /// position.
        /// </summary>
        private void playersTree_DragDrop(object sender, DragEventArgs e)
        {
            UltraTreeNode node = (UltraTreeNode)e.Data.GetData(typeof(UltraTreeNode));
            if (node != null)
            {
                playersTree.Tag = null;
                node.Selected = true;
                Point p = playersTree.PointToClient(new Point(e.X, e.Y));
                UltraTreeNode targetNode = playersTree.GetNodeFromPoint(p);
                if (targetNode != null)
                {
                    // Dropping on the player's own group, or on anything that is not a group,
                    // falls through to the reorder cases.
                    if (targetNode != node.Parent && targetNode.Tag is PlayersGroup && node.Tag is Player)
                    {
                        if (MessageBox.Show(
                            this, 
                            new StringBuilder().AppendFormat(
                                Resources.message_move_player,
                                ((Player)node.Tag).Name,
                                ((PlayersGroup)node.Parent.Tag).Name,
                                ((PlayersGroup)targetNode.Tag).Name
                            ).ToString(), 
                            Resources.caption_move_player, 
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Question) == DialogResult.Yes
                            )
                        {
                            // The old group loses the player and its caption is recounted before
                            // the node is attached under the target group, keeping both captions
                            // and both groups in step.
                            UltraTreeNode groupNode = node.Parent;
                            PlayersGroup playersGroup = (PlayersGroup)groupNode.Tag;
                            playersGroup.RemovePlayer((Player)node.Tag);
                            node.Remove();
                            groupNode.Text =
                                new StringBuilder().AppendFormat(Resources.format_groupnodetext,
                                    playersGroup.Name, playersGroup.ActivePlayersCount, playersGroup.PlayersCount).
                                    ToString();
                            playersGroup = (PlayersGroup)targetNode.Tag;
                            playersGroup.AddPlayer((Player)node.Tag);
                            targetNode.Nodes.Add(node);
                            targetNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext,
                                playersGroup.Name, playersGroup.ActivePlayersCount, playersGroup.PlayersCount).ToString();
                            targetNode.Expanded = true;
                            Config.Instance.Save(false);
                        }
                        // Whether the move was confirmed or declined, selection returns to the
                        // dragged node.
                        node.Selected = true;
                        playersTree.ActiveNode = node;
                    }
                    else if (targetNode.Parent == node.Parent && targetNode.Tag is Player &&
                        node.Tag is Player && !Config.Instance.AlphabeticOrder)
                    {
                        // The node takes the target's index and the model is reordered to match,
                        // so the saved order equals the shown order.
                        node.Reposition(targetNode.Parent.Nodes, targetNode.Index);
                        ((PlayersGroup)targetNode.Parent.Tag).Reposition((Player)node.Tag, (Player)targetNode.Tag);
                        Config.Instance.Save(false);
                        node.Selected = true;
                        playersTree.ActiveNode = node;
                    }
                    else if (targetNode.Parent == node.Parent && targetNode.Tag is PlayersGroup &&
                        node.Tag is PlayersGroup && !Config.Instance.AlphabeticOrder)
                    {
                        // Group nodes are roots, so both Parent values are null and the sibling
                        // test passes for any two groups. The model order is changed with them.
                        node.Reposition(playersTree.Nodes, targetNode.Index);
                        smartBuddySettings.Reposition((PlayersGroup) node.Tag, (PlayersGroup) targetNode.Tag);
                        Config.Instance.Save(false);
                        node.Selected = true;
                        playersTree.ActiveNode = node;
                    }
                }
            }    
        }

        /// <summary>
        /// Scrolls while dragging. dh is the distance from the pointer to the tree's bottom edge.
        /// For example, with a height of 339, Y 300 gives dh 39, in the lower half, so the next
        /// visible node is brought into view. Y 50 gives dh 289, in the upper half, so the previous
        /// node is brought into view.
        /// </summary>
        private void playersTree_DragOver(object sender, DragEventArgs e)
        {
            Point p = playersTree.PointToClient(new Point(e.X, e.Y));
            UltraTreeNode hoveredNode = playersTree.GetNodeFromPoint(p);
            if (hoveredNode != null)
            {
                int dh = playersTree.Height - p.Y;
                if (dh < (playersTree.Height) / 2 && dh > 0 && hoveredNode.NextVisibleNode != null)
                    hoveredNode.NextVisibleNode.BringIntoView();    
                if (dh > (playersTree.Height) / 2 && dh < playersTree.Height && hoveredNode.PrevVisibleNode != null)
                    hoveredNode.PrevVisibleNode.BringIntoView();
            }
            UltraTreeNode draggingNode =
                (UltraTreeNode)e.Data.GetData(typeof(UltraTreeNode));
            // Accepts the same drops as playersTree_DragDrop, and never a node onto itself: a
            // player onto another group, a player onto a sibling player, or a group onto a group,
            // the last two only without alphabetic order.
            if (hoveredNode != null && draggingNode != null && hoveredNode != draggingNode &&
                ((draggingNode.Parent != hoveredNode && hoveredNode.Tag is PlayersGroup && 
                    draggingNode.Tag is Player) || 
                (draggingNode.Parent == hoveredNode.Parent && hoveredNode.Tag is Player && draggingNode.Tag is Player &&
                    !Config.Instance.AlphabeticOrder) || (draggingNode.Tag is PlayersGroup && hoveredNode.Tag is
                    PlayersGroup && !Config.Instance.AlphabeticOrder)))
            {
                // The hovered node is selected as a drop marker, and the dragged node is kept so
                // that it can be reselected on reject or leave.
                playersTree.Tag = draggingNode;
                hoveredNode.Selected = true;
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                // On a rejected target the selection returns to the dragged node and the marker is
                // cleared.
                if (playersTree.Tag != null)
                {
                    ((UltraTreeNode)playersTree.Tag).Selected = true;
                    playersTree.Tag = null;
                }
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Makes a mouse press, including a right click, move the selection, so the context menu's
        /// Opening handler and the handlers it runs see the node under the pointer as ActiveNode.
        /// </summary>
        private void playersTree_MouseDown(object sender, MouseEventArgs e)
        {
            UltraTreeNode node = playersTree.GetNodeFromPoint(e.X, e.Y);
            if (node != null)
            {
                node.Selected = true;
                playersTree.ActiveNode = node;
            }
        }

        /// <summary>
        /// Moves the active player to the group chosen in a dialog, after a second confirmation.
        /// The model is updated and saved first. The existing node is then moved under the matching
        /// root node, keeping its children and appearance.
        /// </summary>
        private void changePlayerGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (playersTree.ActiveNode != null && playersTree.ActiveNode.Tag != null &&
                playersTree.ActiveNode.Tag is Player)
            {
                Player player = (Player)playersTree.ActiveNode.Tag;
                ChangePlayerGroupForm form = new ChangePlayerGroupForm(smartBuddySettings, smartBuddyConfig);
                form.Player = player;
                if (form.ShowDialog(this) == DialogResult.OK &&
                    MessageBox.Show(
                        this, 
                        new StringBuilder().AppendFormat(
                            Resources.message_move_player, 
                            player.Name, 
                            player.PlayerGroup.Name, 
                            form.PlayersGroup.Name
                        ).ToString(), 
                        Resources.caption_move_player, 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    PlayersGroup playersGroup = player.PlayerGroup;
                    playersGroup.RemovePlayer(player);
                    UltraTreeNode node = playersTree.ActiveNode;
                    // The old group's caption is recounted while the node still has its parent,
                    // because Remove detaches it.
                    node.Parent.Text =
                        new StringBuilder().AppendFormat(Resources.format_groupnodetext, playersGroup.Name,
                            playersGroup.ActivePlayersCount, playersGroup.PlayersCount).ToString();
                    playersTree.ActiveNode.Remove();
                    form.PlayersGroup.AddPlayer(player);
                    Config.Instance.Save(false);
                    // Every root node is treated as a group, and the target node is found by
                    // reference to the dialog's chosen group.
                    foreach (UltraTreeNode treeNode in playersTree.Nodes)
                    {
                        playersGroup = (PlayersGroup)treeNode.Tag;
                        if (playersGroup == form.PlayersGroup)
                        {
                            treeNode.Expanded = true;
                            treeNode.Nodes.Add(node);
                            treeNode.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext,
                                playersGroup.Name, playersGroup.ActivePlayersCount, playersGroup.PlayersCount).ToString();
                            node.Selected = true;
                            playersTree.ActiveNode = node;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the edit dialog, the icon, notes image and caption are refreshed in place. A
        /// player without notes gets the image reset here, which UpdatePlayersTree does not do.
        /// </summary>
        private void editPlayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Player player = (Player)playersTree.ActiveNode.Tag;
            EditPlayerForm form = new EditPlayerForm(smartBuddyConfig);
            form.Player = player;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                if ((player.Active ? player.Icon : player.GreyedIcon) != null)
                {
                    // Slot 0 is replaced when present so that a second image is never appended. A
                    // null icon clears all left images.
                    if (playersTree.ActiveNode.LeftImages.Count > 0)
                        playersTree.ActiveNode.LeftImages[0] = player.Active ? player.Icon : player.GreyedIcon;
                    else
                        playersTree.ActiveNode.LeftImages.Add(player.Active ? player.Icon : player.GreyedIcon);
                }
                else
                    playersTree.ActiveNode.LeftImages.Clear();
                if (player.Notes.Length != 0)
                    playersTree.ActiveNode.Override.NodeAppearance.Image = (player.Active ? 
                        Resources.Notes : Resources.GreyedNotes);
                else
                    playersTree.ActiveNode.Override.NodeAppearance.ResetImage();
                playersTree.ActiveNode.Text = player.RealName != string.Empty ?
                    new StringBuilder().AppendFormat(Resources.format_playernodetextwithname,
                        player.Name,
                        player.RealName,
                        smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                    ).ToString() :
                    new StringBuilder().AppendFormat(Resources.format_playernodetext,
                        player.Name,
                        smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                    ).ToString();
                Config.Instance.Save(false);
            }
        }

        /// <summary>
        /// Double-clicking a player opens the edit dialog and double-clicking a table opens it.
        /// Group nodes keep the tree's own double-click handling.
        /// </summary>
        private void playersTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            UltraTreeNode node = playersTree.GetNodeFromPoint(e.X, e.Y);
            if (node != null && node.Tag is Player)
                editPlayerToolStripMenuItem_Click(editPlayerToolStripMenuItem, e);
            else if (node != null && node.Tag is Table)
                openTableToolStripMenuItem_Click(openTableToolStripMenuItem, e);
        }

        /// <summary>
        /// Return edits a player. Delete removes a player or a group, each through the same
        /// confirmation as the menu items.
        /// </summary>
        private void playersTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && playersTree.ActiveNode != null &&
                playersTree.ActiveNode.Tag is Player)
                editPlayerToolStripMenuItem_Click(editPlayerToolStripMenuItem, e);
            else if (e.KeyCode == Keys.Delete && playersTree.ActiveNode != null &&
                playersTree.ActiveNode.Tag is Player)
                deletePlayerToolStripMenuItem_Click(deletePlayerToolStripMenuItem, e);
            else if (e.KeyCode == Keys.Delete && playersTree.ActiveNode != null &&
                playersTree.ActiveNode.Tag is PlayersGroup)
                deleteGroupToolStripMenuItem_Click(deletePlayerToolStripMenuItem, e);
        }

        /// <summary>
        /// Shows the info window beside the tree for the player under the pointer. The position is
        /// recomputed only when the hovered player changes, which the window's Tag tracks.
        /// Vertically it is centred on the pointer. Horizontally it goes left of the tree if that
        /// fits on the screen, otherwise right of it, or flush against the right edge when neither
        /// fits.
        /// </summary>
        private void playersTree_MouseMove(object sender, MouseEventArgs e)
        {
            if (playersTree.Focused)
            {
                UltraTreeNode node = playersTree.GetNodeFromPoint(e.X, e.Y);
                if (node != null && node.Tag is Player)
                {
                    if (toolTipPlayerInfoForm.Tag != node.Tag)
                    {
                        Point p = new Point(0, playersTree.PointToScreen(new Point(e.X, e.Y)).Y -
                            toolTipPlayerInfoForm.Height / 2);
                        Rectangle r = playersTree.RectangleToScreen(playersTree.ClientRectangle);
                        // For example, with the tree's left edge at 100 and a window width of 200,
                        // 100 - 200 is below 0, so the right side is tried. With the left edge at
                        // 500 the window starts at 302, overlapping the tree by two pixels.
                        if (r.Left - toolTipPlayerInfoForm.Width < 0)
                            if (r.Right + toolTipPlayerInfoForm.Width < Screen.PrimaryScreen.Bounds.Width)
                                p.X = r.Right;
                            else
                                p.X = r.Right - toolTipPlayerInfoForm.Width;
                        else
                            p.X = r.Left - toolTipPlayerInfoForm.Width + 2;
                        toolTipPlayerInfoForm.Location = p;
                        toolTipPlayerInfoForm.Tag = node.Tag;
                        toolTipPlayerInfoForm.Player = (Player)node.Tag;
                    }
                }
                else
                {
                    // Moved off-screen instead of hidden, and the Tag is cleared so that the next
                    // player hover repositions it.
                    toolTipPlayerInfoForm.Location = new Point(-1000, -1000);
                    toolTipPlayerInfoForm.Tag = null;
                }
            }
        }

        /// <summary>
        /// Losing focus parks the info window, unless focus went to the info window itself.
        /// </summary>
        private void SmartBuddyForm_Deactivate(object sender, EventArgs e)
        {
            if (!toolTipPlayerInfoForm.Active)
            {
                toolTipPlayerInfoForm.Location = new Point(-1000, -1000);
                toolTipPlayerInfoForm.Tag = null;
            }
        }

        /// <summary>
        /// Disables the timer first so that no second request starts while one is in flight. The
        /// callbacks re-enable it. When attemptConnect is set, this tick only opens a TCP
        /// connection, and ClientConnectedCallback runs the tick again.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            if (updateTimer.Enabled)
            {
                updateTimer.Enabled = false;
                if (attemptConnect)
                {
                    ConnectToSmartBuddyServer();
                    return;
                }
                // The request lists every player node under a group, hidden ones included, so
                // filters never stop activity being fetched.
                List<PokerFeedsServices.PokerPlayer> players = new List<PokerFeedsServices.PokerPlayer>();
                foreach (UltraTreeNode groupNode in playersTree.Nodes)
                    if (groupNode.Tag != null && groupNode.Tag is PlayersGroup)
                        foreach (UltraTreeNode playerNode in groupNode.Nodes)
                            if (playerNode.Tag != null && playerNode.Tag is Player)
                            {
                                Player player = (Player) playerNode.Tag;
                                PokerFeedsServices.PokerPlayer pokerPlayer = new PokerFeedsServices.PokerPlayer();
                                pokerPlayer.Name = player.Name;
                                // A PlayerId of -1 is passed through as is, leaving the name to
                                // identify the player. Both branches give the same value.
                                if (player.PlayerId != -1)
                                    pokerPlayer.PlayerId = player.PlayerId;
                                else
                                    pokerPlayer.PlayerId = -1;
                                pokerPlayer.PokerNetworkId = player.PokerNetworkId;
                                pokerPlayer.PokerClientId = player.PokerClientId;
                                players.Add(pokerPlayer);
                            }
                if (players.Count != 0)
                {
                    ActivityRequest activityRequest = new ActivityRequest();
                    activityRequest.UserName = Config.Instance.UserTokenName;
                    activityRequest.Players = players.ToArray();
                    // Connect is true only while no receive connection exists, which is the
                    // request that turns a new socket into the reply channel.
                    activityRequest.Connect = receiveClient == null;
                    byte[] xmlData;
                    // The XML is written as UTF-8. The writer is disposed before ToArray so that
                    // its buffer is flushed.
                    using (MemoryStream inStream = new MemoryStream())
                    {
                        using (StreamWriter sw = new StreamWriter(inStream, Encoding.UTF8))
                        {
                            activityRequestXmlSerializer.Serialize(sw, activityRequest);
                        }
                        xmlData = inStream.ToArray();
                    }
                    byte[] xmlZipData;
                    // The GZipStream leaves inStream open, so after the compressor closes the
                    // uncompressed length can be appended as a 4-byte little-endian int. For
                    // example, 1000 bytes of XML compressing to 300 give a 304-byte body whose
                    // last four bytes hold 1000. GetPlayersActivityZipCompleted expects the same
                    // layout in replies.
                    using (MemoryStream inStream = new MemoryStream())
                    {
                        using (GZipStream outStream = new GZipStream(inStream, CompressionMode.Compress, true))
                        {
                            outStream.Write(xmlData, 0, xmlData.Length);
                            outStream.Close();
                        }
                        new BinaryWriter(inStream).Write(xmlData.Length);
                        xmlZipData = inStream.ToArray();
                    }
                    // Frames the body with its own 4-byte length, the same framing
                    // BeginReadAsyncCallback reads. With an open receiveClient but no new
                    // sendClient, nothing is sent and, because a socket exists, the web service
                    // fallback is skipped too.
                    if (sendClient != null)
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            new BinaryWriter(ms).Write(xmlZipData.Length);
                            ms.Write(xmlZipData, 0, xmlZipData.Length);
                            byte[] data = ms.ToArray();
                            try
                            {
                                NetworkStream stream = null;
                                // First send on a fresh connection: it becomes the reply socket
                                // and reading of the first header starts before the request is
                                // written, so an early reply is not missed.
                                if (receiveClient == null)
                                {
                                    receiveClient = sendClient;
                                    sendClient = null;
                                    stream = receiveClient.GetStream();
                                    stream.BeginRead(responseHeader, 0, responseHeader.Length,
                                        new AsyncCallback(BeginReadAsyncCallback), stream);
                                }
                                if (stream == null)
                                    stream = sendClient.GetStream();
                                // The state pairs the stream with the client it belongs to.
                                // BeginWriteAsyncCallback closes any sendClient that differs from
                                // that client.
                                stream.BeginWrite(data, 0, data.Length,
                                    new AsyncCallback(BeginWriteAsyncCallback),
                                    new object[] { stream, receiveClient == null ? sendClient : receiveClient });
                            }
                            catch (Exception)
                            {
                                if (receiveClient != null)
                                    try
                                    {
                                        receiveClient.Close();
                                    }
                                    finally
                                    {
                                        receiveClient = null;
                                    }
                                if (sendClient != null)
                                    try
                                    {
                                        sendClient.Close();
                                    }
                                    finally
                                    {
                                        sendClient = null;
                                    }
                            }
                        }
                    }
                    // Web service fallback, used when no socket is open, either because none was
                    // made or because the one above failed. Its reply comes back through
                    // PokerFeedsService_GetPlayersActivityZipCompleted.
                    if (sendClient == null && receiveClient == null)
                        Config.Instance.PokerFeedsService.GetPlayersActivityZipAsync(xmlZipData);
                }
            }
        }

        /// <summary>
        /// Sends four zero bytes on the reply socket, which is a frame header with length 0. A
        /// failure to start the write drops the socket and reports a write error, which re-enables
        /// the update timer while logged in.
        /// </summary>
        private void keepAliveSignalTimer_Tick(object sender, EventArgs e)
        {
            if (receiveClient != null)
            {
                try
                {
                    NetworkStream stream = receiveClient.GetStream();
                    stream.BeginWrite(new byte[4], 0, 4, new AsyncCallback(BeginWriteAsyncCallback),
                        new object[] { stream, receiveClient });
                }
                catch (Exception)
                {
                    if (receiveClient != null)
                        try
                        {
                            receiveClient.Close();
                        }
                        finally
                        {
                            receiveClient = null;
                        }
                    ClientWriteCompletedCallback(true);
                }
            }
        }

        /// <summary>
        /// Opens a new connection to the configured server host on port 8082 and replaces
        /// sendClient. A failure to even start the connect is reported at once as a connection
        /// error.
        /// </summary>
        private void ConnectToSmartBuddyServer()
        {
            try
            {
                sendClient = new TcpClient();
                sendClient.BeginConnect(Settings.Default.SmartBuddy_SmartBuddyServer, 8082, 
                    new AsyncCallback(BeginConnectAsyncCallback), sendClient);
            }
            catch (Exception)
            {
                ClientConnectedCallback(true);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The result is marshalled to the UI thread because
        /// ClientConnectedCallback touches the timer and sockets. A failing Invoke during error
        /// reporting is ignored.
        /// </summary>
        private void BeginConnectAsyncCallback(IAsyncResult ar)
        {
            TcpClient client = (TcpClient)ar.AsyncState;
            try
            {
                client.EndConnect(ar);
                if (InvokeRequired)
                    Invoke(new ClientConnectedDelegate(ClientConnectedCallback), false);
                else
                    ClientConnectedCallback(false);
            }
            catch (Exception)
            {
                if (InvokeRequired)
                    try
                    {
                        Invoke(new ClientConnectedDelegate(ClientConnectedCallback), true);
                    }
                    catch (Exception)
                    {
                    }
                else
                    ClientConnectedCallback(true);
            }
        }

        /// <summary>
        /// On error the failed client is closed and forgotten. Either way, attemptConnect is
        /// cleared and a tick runs straight away, sending over the new socket or, after an error,
        /// through the web service.
        /// </summary>
        private void ClientConnectedCallback(bool error)
        {
            if (error)
                try
                {
                    sendClient.Close();
                }
                finally
                {
                    sendClient = null;
                }
            attemptConnect = false;
            updateTimer.Enabled = true;
            updateTimer_Tick(updateTimer, new EventArgs());
        }

        /// <summary>
        /// Reads reply frames as a chain of BeginRead calls, each callback starting the next. It
        /// reads a 4-byte little-endian length header, then that many payload bytes, hands the
        /// payload to the UI thread, and starts over with the next header. A read of zero bytes
        /// means the peer closed and goes to the error path.
        /// </summary>
        private void BeginReadAsyncCallback(IAsyncResult ar)
        {
            NetworkStream stream = (NetworkStream)ar.AsyncState;
            try
            {
                int bytesRead = stream.EndRead(ar);
                if (bytesRead == 0)
                    throw new IOException();
                if (responseData == null)
                {
                    // A header can arrive split. For example, after 1 byte the next read asks for
                    // the remaining 3 bytes at offset 1.
                    if (bytesRead + responseBytesRead != responseHeader.Length)
                    {
                        responseBytesRead += bytesRead;
                        stream.BeginRead(responseHeader, responseBytesRead, responseHeader.Length - responseBytesRead,
                            new AsyncCallback(BeginReadAsyncCallback), stream);
                    }
                    else
                    {
                        // For example, header bytes 10 27 00 00 in hex give a payload length of
                        // 10000.
                        responseDataLength = new BinaryReader(new MemoryStream(responseHeader)).ReadInt32();
                        // A zero or negative length is treated as a broken stream, which closes
                        // the socket.
                        if (responseDataLength <= 0)
                            throw new IOException();
                        // the buffer grows as data arrives, so memory follows the bytes actually received
                        responseData = new byte[Math.Min(responseDataLength, 65536)];
                        // The counter is reused for the payload once the header is complete.
                        responseBytesRead = 0;
                        stream.BeginRead(responseData, responseBytesRead, responseData.Length - responseBytesRead,
                            new AsyncCallback(BeginReadAsyncCallback), stream);
                    }
                }
                else
                {
                    // Compares the running total with the full length, not with the buffer size,
                    // so a buffer smaller than the payload keeps reading.
                    if (bytesRead + responseBytesRead != responseDataLength)
                    {
                        responseBytesRead += bytesRead;
                        // When the buffer is full it doubles, capped at the payload length. For
                        // example, 200000 bytes go 65536, then 131072, then 200000. The doubling
                        // is done in long so that a large buffer times two cannot overflow int
                        // before the cap is applied.
                        if (responseBytesRead == responseData.Length)
                            Array.Resize(ref responseData,
                                (int)Math.Min(responseDataLength, (long)responseData.Length * 2));
                        stream.BeginRead(responseData, responseBytesRead, responseData.Length - responseBytesRead,
                            new AsyncCallback(BeginReadAsyncCallback), stream);
                    }
                    else
                    {
                        // Invoke waits for ClientReadCompletedCallback to finish with
                        // responseData, so the buffer can be cleared and reused straight after.
                        if (InvokeRequired)
                            Invoke(new ClientReadCompletedDelegate(ClientReadCompletedCallback), false);
                        else
                            ClientReadCompletedCallback(false);
                        responseData = null;
                        responseBytesRead = 0;
                        // Reading loops back to the next header on the same stream, so the socket
                        // keeps receiving replies without another request.
                        stream.BeginRead(responseHeader, 0, responseHeader.Length,
                            new AsyncCallback(BeginReadAsyncCallback), stream);
                    }
                }
            }
            catch (Exception)
            {
                // Any read, parse or marshalling failure drops the reply socket and the partial
                // frame, then reports an error to the UI thread, ignoring a failure of that
                // report.
                if (receiveClient != null)
                    try
                    {
                        receiveClient.Close();
                    }
                    finally
                    {
                        receiveClient = null;
                    }
                responseData = null;
                responseBytesRead = 0;
                try
                {
                    if (InvokeRequired)
                        Invoke(new ClientReadCompletedDelegate(ClientReadCompletedCallback), true);
                    else
                        ClientReadCompletedCallback(true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// On success the payload is processed on the UI thread. On error, and only while logged
        /// in, polling restarts and keep-alives stop, since the reply socket is gone.
        /// </summary>
        private void ClientReadCompletedCallback(bool error)
        {
            if (error)
            {
                if (login)
                {
                    updateTimer.Enabled = true;
                    keepAliveSignalTimer.Enabled = false;
                }
            }
            else
                GetPlayersActivityZipCompleted(responseData);
        }

        /// <summary>
        /// Runs after a frame or keep-alive write. Errors are judged by whether receiveClient
        /// survived, so a write failure closes the reply socket and counts as an error.
        /// </summary>
        private void BeginWriteAsyncCallback(IAsyncResult ar)
        {
            NetworkStream writeStream = (NetworkStream)((object[])ar.AsyncState)[0];
            try
            {
                writeStream.EndWrite(ar);
            }
            catch (Exception)
            {
                if (receiveClient != null)
                    try
                    {
                        receiveClient.Close();
                    }
                    finally
                    {
                        receiveClient = null;
                    }
            }
            try
            {
                // Passes true when no reply socket is left, which includes a write that succeeded
                // on a socket some other failure had already dropped.
                if (InvokeRequired)
                    Invoke(new ClientWriteCompletedDelegate(ClientWriteCompletedCallback), receiveClient == null);
                else
                    ClientWriteCompletedCallback(receiveClient == null);
            }
            catch (Exception)
            {
            }
            // A one-off sendClient used while a reply socket already existed is closed after its
            // single write. The reply socket itself is never closed here.
            if (sendClient != null && sendClient != (TcpClient)((object[])ar.AsyncState)[1])
                try
                {
                    sendClient.Close();
                }
                finally
                {
                    sendClient = null;
                }
        }

        /// <summary>
        /// The first successful write turns keep-alives on. An error while logged in turns them off
        /// and brings back the polling timer.
        /// </summary>
        private void ClientWriteCompletedCallback(bool error)
        {
            if (error)
            {
                if (login)
                {
                    updateTimer.Enabled = true;
                    keepAliveSignalTimer.Enabled = false;
                }
            }
            else if (!keepAliveSignalTimer.Enabled)
                keepAliveSignalTimer.Enabled = true;
        }

        /// <summary>
        /// Applies the same end-session check as WndProc to a message passed in by a caller,
        /// without forwarding the message anywhere.
        /// </summary>
        public void CallbackWndProc(ref Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION)
                exit = true;
        }

        /// <summary>
        /// Win32 call that fills OSVERSIONINFOW and returns non-zero on success. It is used only
        /// for the OS fields of the trial-license request.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetVersionExW", ExactSpelling = true,
            CharSet = CharSet.Unicode, SetLastError = true)]
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        public static extern int GetVersionExW(ref OSVERSIONINFOW lpVersionInfo);

        /// <summary>
        /// Sequential layout matching the extended Win32 version structure. dwOSVersionInfoSize
        /// must hold the marshalled size before the call, which getTrialLicenseButton_Click sets
        /// through Marshal.SizeOf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct OSVERSIONINFOW
        {
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            /// <summary>
            /// The service-pack text is marshalled as 128 UTF-16 units held as shorts, so the array
            /// must be allocated at that length before the call.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public short[] szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// Refreshes each player node under one group from the model after an activity update, and
        /// raises alerts. Changes are found by comparing the node's old children, the tables and
        /// tournaments of the last update, with the player's new Active state before those children
        /// are rebuilt. Table highlight times are carried over by TableId.
        /// </summary>
        private void UpdatePlayersTree(UltraTreeNode treeNode)
        {
            foreach (UltraTreeNode playerNode in treeNode.Nodes)
                if (playerNode.Tag != null && playerNode.Tag is Player)
                {
                    Player player = (Player)playerNode.Tag;
                    if (player.RealName != string.Empty)
                        playerNode.Text = new StringBuilder().AppendFormat(Resources.format_playernodetextwithname,
                                player.Name,
                                player.RealName,
                                smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                            ).ToString();
                    else
                        playerNode.Text = new StringBuilder().AppendFormat(Resources.format_playernodetext,
                            player.Name,
                            smartBuddyConfig.GetPokerClient(player.PokerNetworkId, player.PokerClientId).Name
                        ).ToString();
                    // Same icon rules as editPlayerToolStripMenuItem_Click: slot 0 is replaced, or
                    // the images are cleared when the chosen icon is null.
                    if ((player.Active ? player.Icon : player.GreyedIcon) != null)
                    {
                        if (playerNode.LeftImages.Count > 0)
                            playerNode.LeftImages[0] = player.Active ? player.Icon : player.GreyedIcon;
                        else
                            playerNode.LeftImages.Add(player.Active ? player.Icon : player.GreyedIcon);
                    }
                    else
                        playerNode.LeftImages.Clear();
                    playerNode.Override.NodeAppearance.FontData.Bold =
                        (player.Active ? DefaultableBoolean.True : DefaultableBoolean.False);
                    // Unlike the edit handler, an empty Notes value leaves any earlier image in
                    // place.
                    if (player.Notes.Length != 0)
                        playerNode.Override.NodeAppearance.Image =
                            (player.Active ? Resources.Notes : Resources.GreyedNotes);
                    bool playerVisible = IsPlayerVisible(player);
                    bool playerOnline = false;
                    // With login false, as after Logout, the tree is repainted but no alerts fire
                    // and OnlineTime is not set.
                    if (login)
                    {
                        // online, offline or no change
                        playerOnline = playerNode.Nodes.Count != 0 && player.Active && playerVisible;
                        // Coming online means no children from the last update and now active and
                        // visible. `playerVisible != false` is just playerVisible.
                        if (playerNode.Nodes.Count == 0 && player.Active && playerVisible != false)
                        {
                            // online
                            if (Config.Instance.AlertsSettings[Config.OnlineAlertIndex].ShowMessage)
                            {
                                AlertForm alertForm = new AlertForm(smartBuddyConfig);
                                alertForm.Online = true;
                                alertForm.Player = player;
                                if (Config.Instance.AlertsSettings[Config.OnlineAlertIndex].PlayAlertSound)
                                {
                                    // A per-icon sound is looked up by the player's icon. When no
                                    // icon matches, or its sound path is empty, the general online
                                    // sound is used.
                                    SmartBuddyLibrary.PlayerIcon playerIcon =
                                        smartBuddyConfig.FindIcon((Bitmap) player.IconCopy);
                                    if (playerIcon != null)
                                        alertForm.SoundFilePath =
                                            Config.Instance.GetOnlineAlertSettings(
                                                playerIcon.Name).AlertSoundFilePath;
                                    if (string.IsNullOrEmpty(alertForm.SoundFilePath))
                                        alertForm.SoundFilePath = Config.Instance.AlertsSettings[Config.OnlineAlertIndex].AlertSoundFilePath;
                                }
                                alertForm.Show(this);
                            }
                            else if (Config.Instance.EnableAlertSounds &&
                                Config.Instance.AlertsSettings[Config.OnlineAlertIndex].PlayAlertSound &&
                                !string.IsNullOrEmpty(Config.Instance.AlertsSettings[Config.OnlineAlertIndex].AlertSoundFilePath))
                                Winmm.PlaySound(Config.Instance.AlertsSettings[Config.OnlineAlertIndex].AlertSoundFilePath);
                            // Starts the 180-second blue highlight for the player.
                            player.OnlineTime = DateTime.Now;
                        }
                        else if (playerNode.Nodes.Count != 0 && !player.Active && playerNode.Visible)
                        {
                            // offline
                            if (Config.Instance.AlertsSettings[Config.OfflineAlertIndex].ShowMessage)
                            {
                                AlertForm alertForm = new AlertForm(smartBuddyConfig);
                                alertForm.Online = false;
                                alertForm.Player = player;
                                if (Config.Instance.AlertsSettings[Config.OfflineAlertIndex].PlayAlertSound)
                                    alertForm.SoundFilePath = Config.Instance.AlertsSettings[Config.OfflineAlertIndex].AlertSoundFilePath;
                                alertForm.Show(this);
                            }
                            else if (Config.Instance.EnableAlertSounds &&
                                Config.Instance.AlertsSettings[Config.OfflineAlertIndex].PlayAlertSound &&
                                !string.IsNullOrEmpty(Config.Instance.AlertsSettings[Config.OfflineAlertIndex].AlertSoundFilePath))
                                Winmm.PlaySound(Config.Instance.AlertsSettings[Config.OfflineAlertIndex].AlertSoundFilePath);
                        }
                    }
                    // The highlight expires 180 seconds after OnlineTime. For example, online at
                    // 12:00:00 and checked at 12:03:01 gives 181 seconds, so OnlineTime goes back
                    // to MinValue and the name turns black.
                    if (player.OnlineTime != DateTime.MinValue)
                    {
                        if ((DateTime.Now.Ticks - player.OnlineTime.Ticks) / TimeSpan.TicksPerSecond > 180)
                            player.OnlineTime = DateTime.MinValue;
                    }
                    playerNode.Override.NodeAppearance.ForeColor =
                        player.OnlineTime != DateTime.MinValue && player.Active ?
                            Color.Blue : Color.Black;
                    playerNode.Visible = playerVisible;
                    // Old table objects are kept by TableId before the children are cleared, so
                    // that their OnlineTime can move to the new objects. A duplicate TableId keeps
                    // the first one.
                    Dictionary<int, Table> initialTablesDictionary = new Dictionary<int, Table>();
                    foreach (UltraTreeNode tableNode in playerNode.Nodes)
                        if (tableNode.Tag != null && tableNode.Tag is Table && 
                            !initialTablesDictionary.ContainsKey(((Table)tableNode.Tag).TableId))
                            initialTablesDictionary.Add(((Table)tableNode.Tag).TableId, (Table)tableNode.Tag);
                    // Every child is rebuilt from the model on each update, so table and
                    // tournament node state survives only through the dictionary above.
                    playerNode.Nodes.Clear();
                    if (player.RingGameTables != null)
                        foreach (Table table in player.RingGameTables)
                        {
                            UltraTreeNode tableNode = new UltraTreeNode();
                            tableNode.Text = new StringBuilder().AppendFormat(Resources.format_tablenodetext,
                                table.Name,
                                table.MinStake,
                                table.MaxStake,
                                table.PokerTypeText,
                                table.LimitTypeText,
                                (table.PlayersCount <= 0 ? Resources.text_na : table.PlayersCount.ToString()),
                                (table.AvgPot <= 0 ? Resources.text_na : Resources.symbol_money + table.AvgPot.ToString()),
                                (table.PlrPerFlop <= 0 ? Resources.text_na : Resources.symbol_percentage + table.PlrPerFlop.ToString()),
                                (table.HPerHr <= 0 ? Resources.text_na : table.HPerHr.ToString())
                            ).ToString();
                            tableNode.Tag = table;
                            tableNode.Expanded = true;
                            tableNode.Visible = IsTableVisible(table);
                            Table initialTable = null;
                            // A table not seen in the last update is highlighted from now. A
                            // joined alert is raised only when the player was already online.
                            if (!initialTablesDictionary.TryGetValue(table.TableId, out initialTable))
                            {
                                table.OnlineTime = DateTime.Now;
                                // new table for online player
                                if (playerOnline)
                                {
                                    if (Config.Instance.AlertsSettings[Config.JoinedAlertIndex].ShowMessage)
                                    {
                                        AlertForm alertForm = new AlertForm(smartBuddyConfig);
                                        alertForm.Table = table;
                                        alertForm.Player = player;
                                        if (Config.Instance.AlertsSettings[Config.JoinedAlertIndex].PlayAlertSound)
                                            alertForm.SoundFilePath = Config.Instance.AlertsSettings[Config.JoinedAlertIndex].AlertSoundFilePath;
                                        alertForm.Show(this);
                                    }
                                    else if (Config.Instance.EnableAlertSounds &&
                                         Config.Instance.AlertsSettings[Config.JoinedAlertIndex].PlayAlertSound &&
                                         !string.IsNullOrEmpty(Config.Instance.AlertsSettings[Config.JoinedAlertIndex].AlertSoundFilePath))
                                        Winmm.PlaySound(Config.Instance.AlertsSettings[Config.JoinedAlertIndex].AlertSoundFilePath);
                                }
                            }
                            else
                            {
                                // A known table keeps its old highlight time until that time is
                                // more than 180 seconds old, then the highlight is cleared.
                                if (initialTable.OnlineTime != DateTime.MinValue &&
                                    (DateTime.Now.Ticks - initialTable.OnlineTime.Ticks) / TimeSpan.TicksPerSecond > 180)
                                    table.OnlineTime = DateTime.MinValue;
                                else
                                    table.OnlineTime = initialTable.OnlineTime;
                            }
                            tableNode.Override.NodeAppearance.ForeColor =
                                table.OnlineTime != DateTime.MinValue ? Color.Blue : Color.Black;
                            playerNode.Nodes.Add(tableNode);
                        }
                    // Tournament nodes are rebuilt with no highlight or alert handling.
                    if (player.Tournaments != null)
                        foreach (Tournament tournament in player.Tournaments)
                        {
                            UltraTreeNode tournamentNode = new UltraTreeNode(); 
                            tournamentNode.Text = new StringBuilder().AppendFormat(Resources.format_tournamentnodetext,
                                tournament.TournamentTypeText,
                                tournament.TournamentGroupText,
                                tournament.TournamentId,
                                tournament.Name != string.Empty ? " (" + tournament.Name + ")" : string.Empty,
                                tournament.PokerTypeText,
                                tournament.LimitTypeText,
                                GetBuyInText(tournament),
                                (tournament.PlayersCount > 0 ?
                                    tournament.PlayersCount.ToString() : Resources.text_na),
                                (tournament.TotalPrizePool != -1 ? tournament.TotalPrizePool.ToString() : Resources.text_na)
                            ).ToString();
                            tournamentNode.Tag = tournament;
                            tournamentNode.Expanded = true;
                            tournamentNode.Visible = IsTournamentVisible(tournament);
                            playerNode.Nodes.Add(tournamentNode);
                        }
                }
        }

        /// <summary>
        /// The checks run in order. Stars are hidden when Show Stars is off. Inactive players are
        /// hidden in active-only mode. With filters on, a player shows only if at least one
        /// tournament or table passes, so a player with none is hidden.
        /// </summary>
        private bool IsPlayerVisible(Player player)
        {
            if (!Config.Instance.ShowStars && player.Star)
                return false;
            if (Config.Instance.ShowActivePlayers && !player.Active)
                return false;
            if (Config.Instance.ApplyFilters)
            {
                if (player.Tournaments != null)
                    foreach (Tournament tournament in player.Tournaments)
                        if (IsTournamentVisible(tournament))
                            return true;
                if (player.RingGameTables != null)
                    foreach (Table table in player.RingGameTables)
                        if (IsTableVisible(table))
                            return true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// With filters off every tournament shows. With filters on, at least one of Sit and Go or
        /// Tournaments must be enabled, or every tournament is hidden. After that, any failing
        /// check hides it.
        /// </summary>
        private bool IsTournamentVisible(Tournament tournament)
        {
            if (Config.Instance.ApplyFilters)
            {
                FiltersSettings filtersSettings = Config.Instance.FiltersSettings;
                if (filtersSettings.SitAndGo || filtersSettings.Tournaments)
                {
                    // Scheduled tournaments need the Tournaments filter and Sit and Go ones need
                    // the Sit and Go filter.
                    if ((!filtersSettings.Tournaments &&
                            tournament.TournamentGroup == TournamentGroup.Scheduled) ||
                        (!filtersSettings.SitAndGo &&
                            tournament.TournamentGroup == TournamentGroup.SitAndGo)
                        )
                        return false;
                    // OtherGames covers every poker type outside the eight listed, so a new type
                    // is controlled by that single flag.
                    if (
                        (!filtersSettings.Holdem && tournament.PokerType == PokerType.Holdem) ||
                        (!filtersSettings.Omaha && tournament.PokerType == PokerType.Omaha) ||
                        (!filtersSettings.OmahaHiLo && tournament.PokerType == PokerType.OmahaHiLo) ||
                        (!filtersSettings.Stud && tournament.PokerType == PokerType.SevenCardStud) ||
                        (!filtersSettings.StudHiLo && tournament.PokerType == PokerType.SevenCardStudHiLo) ||
                        (!filtersSettings.Razz && tournament.PokerType == PokerType.Razz) ||
                        (!filtersSettings.FiveCardDraw && tournament.PokerType == PokerType.FiveCardDraw) ||
                        (!filtersSettings.TripleDraw && tournament.PokerType == PokerType.TwoSevenTripleDraw) ||
                        (!filtersSettings.OtherGames && tournament.PokerType != PokerType.Holdem &&
                            tournament.PokerType != PokerType.Omaha && 
                            tournament.PokerType != PokerType.OmahaHiLo &&
                            tournament.PokerType != PokerType.SevenCardStud &&
                            tournament.PokerType != PokerType.SevenCardStudHiLo &&
                            tournament.PokerType != PokerType.Razz &&
                            tournament.PokerType != PokerType.FiveCardDraw &&
                            tournament.PokerType != PokerType.TwoSevenTripleDraw)
                        )
                        return false;
                    if (
                        (!filtersSettings.FixedLimit && tournament.LimitType == LimitType.FixedLimit) ||
                        (!filtersSettings.PotLimit && tournament.LimitType == LimitType.PotLimit) ||
                        (!filtersSettings.NoLimit && tournament.LimitType == LimitType.NoLimit)
                        )
                        return false;
                    // Payment filters apply only to scheduled tournaments. Sit and Go entries pass
                    // whatever their payment type.
                    if (tournament.TournamentGroup == TournamentGroup.Scheduled)
                    {
                        if ((!filtersSettings.RealMoney && 
                                tournament.PaymentType == PaymentType.RealMoney) ||
                            (!filtersSettings.Freeroll && 
                                tournament.PaymentType == PaymentType.Freeroll) ||
                            (!filtersSettings.FPP && 
                                tournament.PaymentType == PaymentType.FPP)
                            )
                            return false;
                    }
                    // Single-table, multi-table and heads-up filters apply only to Sit and Go
                    // tournaments.
                    if (tournament.TournamentGroup == TournamentGroup.SitAndGo)
                    {
                        if ((!filtersSettings.OneTable &&
                                tournament.TournamentType == TournamentType.SingleTable) ||
                            (!filtersSettings.MultiTable && 
                                tournament.TournamentType == TournamentType.MultiTable) ||
                            (!filtersSettings.HeadsUp &&
                                tournament.TournamentType == TournamentType.HeadsUp)
                            )
                            return false;
                    }
                    // Both branches use the same limits, so the player range applies to scheduled
                    // and Sit and Go tournaments alike and to no other group.
                    if (!filtersSettings.TournamentPlayersIgnore)
                    {
                        if (tournament.TournamentGroup == TournamentGroup.Scheduled)
                        {
                            if (tournament.PlayersCount < filtersSettings.TournamentPlayersMin ||
                                tournament.PlayersCount > filtersSettings.TournamentPlayersMax)
                                return false;
                        }
                        if (tournament.TournamentGroup == TournamentGroup.SitAndGo)
                        {
                            if (tournament.PlayersCount < filtersSettings.TournamentPlayersMin ||
                                tournament.PlayersCount > filtersSettings.TournamentPlayersMax)
                                return false;
                        }
                    }
                    // An unknown prize pool of -1 is compared as is. For example, with a minimum
                    // of 0 it fails and the tournament is hidden.
                    if (!filtersSettings.TournamentPrizeIgnore)
                    {
                        if (tournament.TotalPrizePool < filtersSettings.TournamentPrizeMin ||
                            tournament.TotalPrizePool > filtersSettings.TournamentPrizeMax)
                            return false;
                    }
                    if (!filtersSettings.BuyInIgnore)
                    {
                        // Unknown parts count as 0. For example, BuyIn 10 with Fee 1 gives 11, and
                        // BuyIn -1 with Fee -1 gives 0.
                        double buyIn = 0 + (tournament.BuyIn == -1 ? 0 : tournament.BuyIn) +
                            (tournament.Fee == -1 ? 0 : tournament.Fee);
                        if (buyIn < filtersSettings.BuyInMin || buyIn > filtersSettings.BuyInMax)
                            return false;
                    }
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With filters off every table shows. With filters on, RingGames must be enabled or every
        /// table is hidden. After that, any failing check hides it.
        /// </summary>
        private bool IsTableVisible(Table table)
        {
            if (Config.Instance.ApplyFilters)
            {
                FiltersSettings filtersSettings = Config.Instance.FiltersSettings;
                if (filtersSettings.RingGames)
                {
                    // Same game-type rule as for tournaments, with OtherGames covering every type
                    // outside the eight listed.
                    if (
                        (!filtersSettings.Holdem && table.PokerType == PokerType.Holdem) ||
                        (!filtersSettings.Omaha && table.PokerType == PokerType.Omaha) ||
                        (!filtersSettings.OmahaHiLo && table.PokerType == PokerType.OmahaHiLo) ||
                        (!filtersSettings.Stud && table.PokerType == PokerType.SevenCardStud) ||
                        (!filtersSettings.StudHiLo && table.PokerType == PokerType.SevenCardStudHiLo) ||
                        (!filtersSettings.Razz && table.PokerType == PokerType.Razz) ||
                        (!filtersSettings.FiveCardDraw && table.PokerType == PokerType.FiveCardDraw) ||
                        (!filtersSettings.TripleDraw && table.PokerType == PokerType.TwoSevenTripleDraw) ||
                        (!filtersSettings.OtherGames && table.PokerType != PokerType.Holdem &&
                            table.PokerType != PokerType.Omaha &&
                            table.PokerType != PokerType.OmahaHiLo &&
                            table.PokerType != PokerType.SevenCardStud &&
                            table.PokerType != PokerType.SevenCardStudHiLo &&
                            table.PokerType != PokerType.Razz &&
                            table.PokerType != PokerType.FiveCardDraw &&
                            table.PokerType != PokerType.TwoSevenTripleDraw)
                        )
                        return false;
                    if (
                        (!filtersSettings.FixedLimit && table.LimitType == LimitType.FixedLimit) ||
                        (!filtersSettings.PotLimit && table.LimitType == LimitType.PotLimit) ||
                        (!filtersSettings.NoLimit && table.LimitType == LimitType.NoLimit)
                        )
                        return false;
                    // The check runs only when at least one stake range is active. A table passes
                    // if its MinStake is inside any active range, checked in order and stopping at
                    // the first match. For example, with ranges 0.5 to 1 and 2 to 5, MinStake 3
                    // fails the first and passes the second.
                    if (!filtersSettings.Stakes1Ignore || !filtersSettings.Stakes2Ignore ||
                        !filtersSettings.Stakes3Ignore || !filtersSettings.Stakes4Ignore)
                    {
                        bool result = false;
                        if (!filtersSettings.Stakes1Ignore)
                            result = table.MinStake >= filtersSettings.Stakes1Min &&
                                table.MinStake <= filtersSettings.Stakes1Max;
                        if (!result && !filtersSettings.Stakes2Ignore)
                            result = table.MinStake >= filtersSettings.Stakes2Min &&
                                table.MinStake <= filtersSettings.Stakes2Max;
                        if (!result && !filtersSettings.Stakes3Ignore)
                            result = table.MinStake >= filtersSettings.Stakes3Min &&
                                table.MinStake <= filtersSettings.Stakes3Max;
                        if (!result && !filtersSettings.Stakes4Ignore)
                            result = table.MinStake >= filtersSettings.Stakes4Min &&
                                table.MinStake <= filtersSettings.Stakes4Max;
                        if (!result)
                            return false;
                    }
                    // Counts are compared raw, so a table with PlayersCount 0, shown as n/a, fails
                    // any minimum above 0.
                    if (!filtersSettings.TablePlayersIgnore)
                    {
                        if (table.PlayersCount < filtersSettings.TablePlayersMin || 
                            table.PlayersCount > filtersSettings.TablePlayersMax)
                            return false;
                    }
                    // The average pot, hands per hour and players per flop ranges each apply only
                    // when not ignored. Values at or below zero are compared raw like any other.
                    if (!filtersSettings.AvgPotIgnore)
                    {
                        if (table.AvgPot < filtersSettings.AvgPotMin ||
                            table.AvgPot > filtersSettings.AvgPotMax)
                            return false;
                    }
                    if (!filtersSettings.HandsPerHourIgnore)
                    {
                        if (table.HPerHr < filtersSettings.HandsPerHourMin ||
                            table.HPerHr > filtersSettings.HandsPerHourMax)
                            return false;
                    }
                    if (!filtersSettings.PlrsPerFlopIgnore)
                    {
                        if (table.PlrPerFlop < filtersSettings.PlrsPerFlopMin ||
                            table.PlrPerFlop > filtersSettings.PlrsPerFlopMax)
                            return false;
                    }
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes every group caption and then its players. Until the first reply clears
        /// loading, each caption ends with the loading text.
        /// </summary>
        private void UpdatePlayersTree()
        {
            foreach (UltraTreeNode node in playersTree.Nodes)
            {
                if (node.Tag != null && node.Tag is PlayersGroup)
                {
                    PlayersGroup playersGroup = (PlayersGroup)node.Tag;
                    node.Text = new StringBuilder().AppendFormat(Resources.format_groupnodetext, playersGroup.Name,
                        playersGroup.ActivePlayersCount, playersGroup.PlayersCount).ToString() +
                        (loading ? " " + Resources.text_loading : string.Empty);
                }
                // Called for every root node, even one whose Tag is not a group.
                UpdatePlayersTree(node);
            }
        }

        /// <summary>
        /// Reapplies only visibility, for players and their table and tournament children, without
        /// touching text, icons, alerts or highlight times. Used after filter toggles and
        /// preference changes.
        /// </summary>
        private void ShowVisibleNodes(UltraTreeNode treeNode)
        {
            foreach (UltraTreeNode playerNode in treeNode.Nodes)
                if (playerNode.Tag != null && playerNode.Tag is Player)
                {
                    Player player = (Player)playerNode.Tag;
                    playerNode.Visible = IsPlayerVisible(player);
                    foreach (UltraTreeNode node in playerNode.Nodes)
                        if (node.Tag != null)
                            if (node.Tag is Table)
                                node.Visible = IsTableVisible((Table)node.Tag);
                            else if (node.Tag is Tournament)
                                node.Visible = IsTournamentVisible((Tournament)node.Tag);
                }
        }

        /// <summary>
        /// Walks every root node, so one filter change updates the whole tree.
        /// </summary>
        private void ShowVisibleNodes()
        {
            foreach (UltraTreeNode node in playersTree.Nodes)
                ShowVisibleNodes(node);
        }

        /// <summary>
        /// Turns the reply's flat tournament entries into model objects. Each entry is read for its
        /// first listed player only. Entries that share an Id become one Tournament whose Players
        /// collects every matched player. Each watched player then gets an array of their
        /// tournaments, or null when the reply has none. For example, entries with Id 7 for players
        /// A and B give one Tournament shared by both.
        /// </summary>
        private void UpdateTournaments(PokerFeedsServices.PokerTournament[] pokerTournaments)
        {
            Dictionary<int, Dictionary<int, List<Tournament>>> pokerNetworksDictionary =
                new Dictionary<int, Dictionary<int, List<Tournament>>>();
            Dictionary<int, Tournament> tournamentsDictionary = new Dictionary<int, Tournament>();
            Dictionary<int, Player> playersDictionary = new Dictionary<int, Player>();
            Dictionary<int, List<Player>> tournamentsPlayersDictionary = new Dictionary<int, List<Player>>();
            if (pokerTournaments != null)
            {
                foreach (PokerFeedsServices.PokerTournament pokerTournament in pokerTournaments)
                {
                    PokerFeedsServices.PokerPlayer pokerPlayer = pokerTournament.Players[0];
                    Player player = null;
                    // Players already matched in this reply are found by PlayerId without a new
                    // lookup.
                    if (playersDictionary.ContainsKey(pokerPlayer.PlayerId))
                        player = playersDictionary[pokerPlayer.PlayerId];
                    else
                    {
                        // A name takes priority over the ID. A match by name also stores the
                        // server's PlayerId on the player, so later requests carry it.
                        if (!string.IsNullOrEmpty(pokerPlayer.Name))
                        {
                            player = smartBuddySettings.GetPlayerByName(
                                pokerPlayer.PokerNetworkId,
                                pokerPlayer.Name
                            );
                            if (player != null)
                                player.PlayerId = pokerPlayer.PlayerId;
                        }
                        else
                            player = smartBuddySettings.GetPlayerById(pokerPlayer.PokerNetworkId, pokerPlayer.PlayerId);
                        // An unmatched entry is skipped entirely, so tournaments for players not
                        // in any group are dropped.
                        if (player != null)
                            playersDictionary[player.PlayerId] = player;
                    }
                    if (player != null)
                    {
                        Tournament tournament = null;
                        // The first entry with an Id creates the Tournament from its fields, and
                        // later entries only add players.
                        if (tournamentsDictionary.ContainsKey(pokerTournament.Id))
                            tournament = tournamentsDictionary[pokerTournament.Id];
                        else
                        {
                            tournament = new Tournament();
                            tournament.Id = pokerTournament.Id;
                            tournament.TournamentId = pokerTournament.TournamentId;
                            tournament.PokerType = pokerTournament.PokerType;
                            tournament.LimitType = pokerTournament.LimitType;
                            tournament.Name = pokerTournament.Name;
                            // Group, type and payment IDs are cast straight to the enums, so the
                            // numbers must match the enum values.
                            tournament.TournamentGroup = (TournamentGroup)pokerTournament.TournamentGroupId;
                            tournament.TournamentType = (TournamentType)pokerTournament.TournamentTypeId;
                            tournament.BuyIn = pokerTournament.BuyIn;
                            tournament.Fee = pokerTournament.Fee;
                            tournament.TotalPrizePool = pokerTournament.TotalPrizePool;
                            tournament.Starts = pokerTournament.Starts;
                            tournament.PlayersCount = pokerTournament.PlayersCount;
                            tournament.MaxPlayersCount = pokerTournament.MaxPlayersCount;
                            tournament.PaymentType = (PaymentType)pokerTournament.PaymentTypeId;
                            // Prize places are copied into library objects only when the reply
                            // includes them. Otherwise TournamentPrizeInfo keeps the Tournament
                            // default.
                            if (pokerTournament.TournamentPrizeInfo != null)
                            {
                                List<SmartBuddyLibrary.PrizeInfo> list = new List<SmartBuddyLibrary.PrizeInfo>();
                                foreach (PokerFeedsServices.PrizeInfo info in pokerTournament.TournamentPrizeInfo)
                                {
                                    SmartBuddyLibrary.PrizeInfo prizeInfo = new SmartBuddyLibrary.PrizeInfo();
                                    prizeInfo.Place = info.Place;
                                    prizeInfo.Prize = info.Prize;
                                    list.Add(prizeInfo);
                                }
                                tournament.TournamentPrizeInfo = list.ToArray();
                            }
                            tournamentsDictionary[pokerTournament.Id] = tournament;
                        }
                        if (!tournamentsPlayersDictionary.ContainsKey(tournament.Id))
                            tournamentsPlayersDictionary[tournament.Id] = new List<Player>();
                        tournamentsPlayersDictionary[tournament.Id].Add(player);
                        // Tournaments are listed by network and then by server PlayerId, which are
                        // the keys used for the final assignment.
                        if (!pokerNetworksDictionary.ContainsKey(pokerPlayer.PokerNetworkId))
                            pokerNetworksDictionary[pokerPlayer.PokerNetworkId] = 
                                new Dictionary<int, List<Tournament>>();
                        if (!pokerNetworksDictionary[pokerPlayer.PokerNetworkId].ContainsKey(pokerPlayer.PlayerId))
                            pokerNetworksDictionary[pokerPlayer.PokerNetworkId][pokerPlayer.PlayerId] =
                                new List<Tournament>();
                        pokerNetworksDictionary[pokerPlayer.PokerNetworkId][pokerPlayer.PlayerId].Add(tournament);
                    }
                }
                // Every Tournament in the dictionary has at least one player, because both are
                // added together.
                foreach (Tournament tournament in tournamentsDictionary.Values)
                    tournament.Players = tournamentsPlayersDictionary[tournament.Id].ToArray();
            }
            // Every player in every group is assigned, so anyone missing from the reply, or every
            // player when pokerTournaments is null, loses old tournaments.
            foreach (PlayersGroup playersGroup in smartBuddySettings.PlayersGroups)
                foreach (Player player in playersGroup.Players)
                    if (pokerNetworksDictionary.ContainsKey(player.PokerNetworkId) && 
                        pokerNetworksDictionary[player.PokerNetworkId].ContainsKey(player.PlayerId))
                        player.Tournaments = pokerNetworksDictionary[player.PokerNetworkId][player.PlayerId].ToArray();
                    else
                        player.Tournaments = null;
        }

        /// <summary>
        /// Same pattern as UpdateTournaments, keyed by TableId. Entries sharing a TableId become
        /// one Table listing every matched player, and each watched player's RingGameTables is
        /// replaced or set to null.
        /// </summary>
        private void UpdateTables(PokerFeedsServices.PokerTable[] pokerTables)
        {
            Dictionary<int, Dictionary<int, List<Table>>> pokerNetworksDictionary =
                new Dictionary<int, Dictionary<int, List<Table>>>();
            Dictionary<int, Table> tablesDictionary = new Dictionary<int, Table>();
            Dictionary<int, Player> playersDictionary = new Dictionary<int, Player>();
            Dictionary<int, List<Player>> tablesPlayersDictionary = new Dictionary<int, List<Player>>();
            if (pokerTables != null)
            {
                foreach (PokerFeedsServices.PokerTable pokerTable in pokerTables)
                {
                    PokerFeedsServices.PokerPlayer pokerPlayer = pokerTable.Players[0];
                    Player player = null;
                    if (playersDictionary.ContainsKey(pokerPlayer.PlayerId))
                        player = playersDictionary[pokerPlayer.PlayerId];
                    else
                    {
                        // A name match takes priority and copies the server PlayerId onto the
                        // player, as in UpdateTournaments.
                        if (!string.IsNullOrEmpty(pokerPlayer.Name))
                        {
                            player = smartBuddySettings.GetPlayerByName(
                                pokerPlayer.PokerNetworkId,
                                pokerPlayer.Name
                            );
                            if (player != null)
                                player.PlayerId = pokerPlayer.PlayerId;
                        }
                        else
                            player = smartBuddySettings.GetPlayerById(pokerPlayer.PokerNetworkId, pokerPlayer.PlayerId);
                        if (player != null)
                            playersDictionary[player.PlayerId] = player;
                    }
                    if (player != null)
                    {
                        Table table = null;
                        if (tablesDictionary.ContainsKey(pokerTable.TableId))
                            table = tablesDictionary[pokerTable.TableId];
                        else
                        {
                            table = new Table();
                            table.TableId = pokerTable.TableId;
                            table.PokerType = pokerTable.PokerType;
                            table.LimitType = pokerTable.LimitType;
                            table.Name = pokerTable.Name;
                            table.AvgPot = pokerTable.AvgPot;
                            table.HPerHr = pokerTable.HPerHr;
                            table.PlrPerFlop = pokerTable.PlrPerFlop;
                            table.MinStake = pokerTable.MinStake;
                            table.MaxStake = pokerTable.MaxStake;
                            table.PlayersCount = pokerTable.PlayersCount;
                            tablesDictionary[pokerTable.TableId] = table;
                        }
                        if (!tablesPlayersDictionary.ContainsKey(table.TableId))
                            tablesPlayersDictionary[table.TableId] = new List<Player>();
                        tablesPlayersDictionary[table.TableId].Add(player);
                        if (!pokerNetworksDictionary.ContainsKey(pokerPlayer.PokerNetworkId))
                            pokerNetworksDictionary[pokerPlayer.PokerNetworkId] = 
                                new Dictionary<int, List<Table>>();
                        if (!pokerNetworksDictionary[pokerPlayer.PokerNetworkId].ContainsKey(pokerPlayer.PlayerId))
                            pokerNetworksDictionary[pokerPlayer.PokerNetworkId][pokerPlayer.PlayerId] = 
                                new List<Table>();
                        pokerNetworksDictionary[pokerPlayer.PokerNetworkId][pokerPlayer.PlayerId].Add(table);
                    }
                }
                // Each Table gets its players only after all entries are read, so a table seen for
                // several players lists all of them.
                foreach (Table table in tablesDictionary.Values)
                    table.Players = tablesPlayersDictionary[table.TableId].ToArray();
            }
            // Players absent from the reply get null, which ShowPlayersTree and UpdatePlayersTree
            // read as having no tables.
            foreach (PlayersGroup playersGroup in smartBuddySettings.PlayersGroups)
                foreach (Player player in playersGroup.Players)
                    if (pokerNetworksDictionary.ContainsKey(player.PokerNetworkId) && 
                        pokerNetworksDictionary[player.PokerNetworkId].ContainsKey(player.PlayerId))
                        player.RingGameTables = pokerNetworksDictionary[player.PokerNetworkId][player.PlayerId].ToArray();
                    else
                        player.RingGameTables = null;
        }

        /// <summary>
        /// Copies each reported player's last online time. Unlike the table and tournament updates,
        /// the ID is tried first and the name only when the ID finds nobody. Unknown players are
        /// ignored.
        /// </summary>
        private void UpdatePlayers(PokerFeedsServices.PokerPlayer[] pokerPlayers)
        {
            // pokerPlayers is used without a null check, so the reply must always carry a players
            // array, even an empty one.
            foreach (PokerFeedsServices.PokerPlayer pokerPlayer in pokerPlayers)
            {
                Player player = smartBuddySettings.GetPlayerById(pokerPlayer.PokerNetworkId, pokerPlayer.PlayerId);
                if (player == null && !string.IsNullOrEmpty(pokerPlayer.Name))
                {
                    player = smartBuddySettings.GetPlayerByName(
                        pokerPlayer.PokerNetworkId,
                        pokerPlayer.Name
                    );
                    if (player != null)
                        player.PlayerId = pokerPlayer.PlayerId;
                }
                if (player != null)
                    player.LastOnlineTime = pokerPlayer.OnlineTime;
            }
        }

        /// <summary>
        /// Processes one compressed reply from either the socket or the web service. It reads the
        /// uncompressed length from the last four bytes, inflates exactly that many bytes,
        /// deserializes PokerActivity, then updates tables, tournaments and players before
        /// redrawing the tree, which reads all three.
        /// </summary>
        private void GetPlayersActivityZipCompleted(byte[] result)
        {
            // Cleared first so that the redraw at the end drops the loading text from group
            // captions.
            loading = false;
            int uncompressedLength;
            using (MemoryStream ms = new MemoryStream(result, result.Length - 4, 4))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    uncompressedLength = br.ReadInt32();
                }
            }
            byte[] xmlData;
            // The decompressor reads the whole buffer, trailer included. The loop stops at the
            // recorded length, so the four trailing bytes are never parsed as more compressed
            // data.
            using (MemoryStream inStream = new MemoryStream(result))
            {
                using (GZipStream outStream = new GZipStream(inStream, CompressionMode.Decompress))
                {
                    using (MemoryStream xmlStream = new MemoryStream())
                    {
                        byte[] buffer = new byte[4096];
                        int read;
                        // Reads in chunks of at most 4096 bytes. For example, a length of 10000
                        // reads 4096, 4096 and then 1808 bytes. A stream that ends early just
                        // gives a shorter array.
                        while (xmlStream.Length < uncompressedLength &&
                            (read = outStream.Read(buffer, 0,
                                (int)Math.Min(buffer.Length, uncompressedLength - xmlStream.Length))) > 0)
                            xmlStream.Write(buffer, 0, read);
                        xmlData = xmlStream.ToArray();
                    }
                }
            }
            PokerActivity pokerActivity;
            using (MemoryStream ms = new MemoryStream(xmlData))
            {
                using (XmlTextReader xmlTextReader = new XmlTextReader(ms))
                {
                    // The override-aware serializer is needed here so the service's type names
                    // bind to the generated classes.
                    pokerActivity = (PokerActivity)pokerActivityXmlSerializer.Deserialize(xmlTextReader);
                }
            }
            UpdateTables(pokerActivity.Tables);
            UpdateTournaments(pokerActivity.Tournaments);
            UpdatePlayers(pokerActivity.Players);
            UpdatePlayersTree();
        }

        /// <summary>
        /// Web service path for a reply. Any processing error is swallowed, except a security fault
        /// without a SQL error in its message, which logs the user out. While still logged in, the
        /// next tick tries TCP again instead of polling the service.
        /// </summary>
        private void PokerFeedsService_GetPlayersActivityZipCompleted(object sender, GetPlayersActivityZipCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                try
                {
                    GetPlayersActivityZipCompleted(e.Result);
                }
                catch (Exception ex)
                {
                    // The service wraps the real failure, so the inner exception is checked when
                    // present.
                    Exception exception = (ex.InnerException != null ? ex.InnerException : ex);
                    if (exception is SoapHeaderException && 
                        exception.Message.IndexOf("Microsoft.Web.Services3.Security.SecurityFault") != -1 &&
                        exception.Message.IndexOf("System.Data.SqlClient.SqlException") == -1)
                    {
                        // Logout clears login, so the block below does not rearm polling after a
                        // forced logout.
                        Logout();
                        MessageBox.Show(this, Resources.message_log_out_notice,
                            Resources.caption_login_status, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            // The timer was disabled by the tick that sent the request. This turns it back on with
            // a connect attempt queued.
            if (login)
            {
                attemptConnect = true;
                updateTimer.Enabled = true;
            }
        }

        private void aboutSmartBuddyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutSmartBuddyForm form = new AboutSmartBuddyForm();
            form.ShowDialog(this);
        }

        /// <summary>
        /// Only shows or clears the error icon. A user ID of spaces counts as empty here.
        /// </summary>
        private void userIdTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(userIdTextBox.Text.Trim()))
                errorProvider.SetError(userIdTextBox, Resources.message_enter_valid_userid);
            else
                errorProvider.SetError(userIdTextBox, string.Empty);
        }

        /// <summary>
        /// Only shows or clears the error icon. The password is not trimmed.
        /// </summary>
        private void passwordTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(passwordTextBox.Text))
                errorProvider.SetError(passwordTextBox, Resources.message_enter_valid_password);
            else
                errorProvider.SetError(passwordTextBox, string.Empty);
        }

        /// <summary>
        /// Runs both validators to show the error icons, then tries to log in only when both boxes
        /// have text.
        /// </summary>
        private void loginButton_Click(object sender, EventArgs e)
        {
            userIdTextBox_Validating(sender, new CancelEventArgs());
            passwordTextBox_Validating(sender, new CancelEventArgs());
            if (!string.IsNullOrEmpty(userIdTextBox.Text) && !string.IsNullOrEmpty(passwordTextBox.Text))
            {
                LoginResult loginResult = Config.Instance.Login(userIdTextBox.Text, passwordTextBox.Text);
                // On success the credentials and checkbox choices are stored, the view switches
                // from the login panel to the tree, state is cleared, the tree is rebuilt, and a
                // connection is opened so the first activity request goes out at once.
                if (loginResult == LoginResult.Ok)
                {
                    Config.Instance.UserId = userIdTextBox.Text;
                    Config.Instance.Password = passwordTextBox.Text;
                    Config.Instance.AutoLogin = loginAutomaticallyCheckBox.Checked;
                    Config.Instance.SavePassword = savePasswordCheckBox.Checked;
                    bottomWebBrowser.Url = new Uri(RegisteredPage);
                    Config.Instance.EvaluationVersion = false;
                    getTrialLicenseButton.Visible = false;
                    // loading is set again so that group captions show the loading text until this
                    // session's first reply.
                    loading = true;
                    login = true;
                    loginPanel.Visible = false;
                    playersTree.Visible = true;
                    settingsToolStripMenuItem.Visible = true;
                    playersToolStripMenuItem.Visible = true;
                    logoutToolStripMenuItem.Enabled = true;
                    // State is cleared before the tree is rebuilt, so no activity from an earlier
                    // session is drawn.
                    smartBuddySettings.ClearState();
                    ShowPlayersTree();
                    UpdatePlayersTree();
                    ConnectToSmartBuddyServer();
                }
                else if (loginResult == LoginResult.Expired)
                {
                    MessageBox.Show(this, Resources.message_license_expired, 
                        Resources.caption_login_status, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = RenewSubscriptionPage;
                    info.WindowStyle = ProcessWindowStyle.Maximized;
                    info.UseShellExecute = true;
                    Process.Start(info);
                }
                else
                    MessageBox.Show(this, 
                        new StringBuilder().AppendFormat(Resources.message_login_failed, 
                            userIdTextBox.Text).ToString(), 
                        Resources.caption_login_status, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closing from the menu does not set exit, so FormClosing turns it into a minimize to the
        /// tray.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Log Out and Import are usable only while logged in. Export stays enabled either way.
        /// </summary>
        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            logoutToolStripMenuItem.Enabled = login;
            importToolStripMenuItem.Enabled = login;
        }

        /// <summary>
        /// Tray Exit is the path that really closes, through the exit flag.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            exit = true;
            Close();
        }

        /// <summary>
        /// Without exit, closing minimizes the window, hides it from the taskbar and cancels. With
        /// exit, an active session is logged out first and the sound thread is stopped.
        /// </summary>
        private void SmartBuddyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!exit)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
                e.Cancel = true;
                return;
            }
            if (login)
                logoutToolStripMenuItem_Click(logoutToolStripMenuItem, e);
            Winmm.StopSoundThread();
        }

        /// <summary>
        /// A left click on the tray icon restores a minimized window to the taskbar and brings it
        /// to the front. The right click is left to the tray menu.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                    ShowInTaskbar = true;
                }
                Activate();
            }
        }

        /// <summary>
        /// Unchecking wipes the stored ID, password and auto-login at once. Checking changes
        /// nothing until the next successful login saves them.
        /// </summary>
        private void savePasswordCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            loginAutomaticallyCheckBox.Enabled = savePasswordCheckBox.Checked;
            if (!savePasswordCheckBox.Checked)
            {
                Config.Instance.SavePassword = savePasswordCheckBox.Checked;
                loginAutomaticallyCheckBox.Checked = false;
                Config.Instance.AutoLogin = false;
                Config.Instance.UserId = string.Empty;
                Config.Instance.Password = string.Empty;
            }
        }

        /// <summary>
        /// login is cleared before the sockets close, so error callbacks from those sockets, which
        /// check login, do not turn polling back on. Close failures are ignored and both fields are
        /// always nulled.
        /// </summary>
        private void Logout()
        {
            login = false;
            keepAliveSignalTimer.Enabled = false;
            if (sendClient != null)
                try
                {
                    sendClient.Close();
                }
                catch (Exception)
                {
                }
                finally
                {
                    sendClient = null;
                }
            if (receiveClient != null)
                try
                {
                    receiveClient.Close();
                }
                catch (Exception)
                {
                }
                finally
                {
                    receiveClient = null;
                }
            // The view returns to the login panel and every timer-driven path stops. The
            // keep-alive timer was stopped above and the update timer here.
            loginPanel.Visible = true;
            playersTree.Visible = false;
            updateTimer.Enabled = false;
            settingsToolStripMenuItem.Visible = false;
            playersToolStripMenuItem.Visible = false;
            logoutToolStripMenuItem.Enabled = false;
            // Clearing state and redrawing with login false repaints players without triggering
            // offline alerts.
            smartBuddySettings.ClearState();
            UpdatePlayersTree();
        }

        /// <summary>
        /// Logs out through Config.Instance first, then tears down local sockets and UI.
        /// FormClosing uses the same path for an active session.
        /// </summary>
        private void logoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Config.Instance.Logout();
            Logout();
        }

        /// <summary>
        /// The star flags may change, so the tree is rebuilt from scratch. Highlight times held in
        /// table nodes are lost.
        /// </summary>
        private void updateStarsListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Config.Instance.UpdateStarsList();
            ShowPlayersTree();
        }

        /// <summary>
        /// Each toggle flips the check, stores it in Config.Instance and reapplies visibility
        /// without a rebuild.
        /// </summary>
        private void showActivePlayersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showActivePlayersToolStripMenuItem.Checked = !showActivePlayersToolStripMenuItem.Checked;
            Config.Instance.ShowActivePlayers = showActivePlayersToolStripMenuItem.Checked;
            ShowVisibleNodes();
        }

        /// <summary>
        /// Each help item opens its page through the shell, maximized.
        /// </summary>
        private void helpTopicsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = HelpTopicsPage;
            info.WindowStyle = ProcessWindowStyle.Maximized;
            info.UseShellExecute = true;
            Process.Start(info);
        }

        private void requestAFeatureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = RequestAFeaturePage;
            info.WindowStyle = ProcessWindowStyle.Maximized;
            info.UseShellExecute = true;
            Process.Start(info);
        }

        private void fAQToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = FAQPage;
            info.WindowStyle = ProcessWindowStyle.Maximized;
            info.UseShellExecute = true;
            Process.Start(info);
        }

        /// <summary>
        /// Does nothing unless the client names a script, that script exists in OpenTableScripts
        /// beside the executable, and the script host exists one folder above it. The wait window
        /// is shown only when OpenTable reports success.
        /// </summary>
        private void OpenTable(SmartBuddyLibrary.PokerClient pokerClient, Table table)
        {
            if (pokerClient.OpenTableScript != null && pokerClient.OpenTableScript != string.Empty)
            {
                string openTableScriptPath = Path.Combine(
                    Path.Combine(
                        Path.GetDirectoryName(Application.ExecutablePath),
                        OpenTableScriptsFolder
                    ), pokerClient.OpenTableScript
                );
                if (File.Exists(openTableScriptPath))
                {
                    string scriptHostPath = Path.Combine(
                        Path.GetDirectoryName(
                            Path.GetDirectoryName(Application.ExecutablePath)),
                            ScriptHostFileName
                        );
                    if (File.Exists(scriptHostPath))
                    {
                        WaitTableForm waitTableForm = new WaitTableForm(pokerClient, table);
                        if (waitTableForm.OpenTable())
                            waitTableForm.Show(this);
                    }
                }
            }
        }

        /// <summary>
        /// A table node's parent is its player node, whose network and client IDs select the poker
        /// client.
        /// </summary>
        private void openTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenTable(smartBuddyConfig.GetPokerClient(
                ((Player)playersTree.ActiveNode.Parent.Tag).PokerNetworkId,
                ((Player)playersTree.ActiveNode.Parent.Tag).PokerClientId),
                (Table)playersTree.ActiveNode.Tag);
        }

        private void blockUsernameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = BlockUsernamePage;
            info.WindowStyle = ProcessWindowStyle.Maximized;
            info.UseShellExecute = true;
            Process.Start(info);
        }

        /// <summary>
        /// After the dialog, sorting follows the new setting. Switching alphabetic order off
        /// rebuilds the tree so that the stored group and player order comes back, and then
        /// visibility is reapplied.
        /// </summary>
        private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PreferencesForm form = new PreferencesForm();
            bool alphabeticOrderWas = Config.Instance.AlphabeticOrder;
            form.ShowDialog(this);
            this.playersTree.NodeLevelOverrides[0].Sort = Config.Instance.AlphabeticOrder ? SortType.Ascending : SortType.None;
            this.playersTree.NodeLevelOverrides[1].Sort = Config.Instance.AlphabeticOrder ? SortType.Ascending : SortType.None;
            if (alphabeticOrderWas && !Config.Instance.AlphabeticOrder)
                ShowPlayersTree();
            ShowVisibleNodes();
        }

        /// <summary>
        /// The import dialog gets this form, so it can add to the tree through methods such as
        /// AddPlayers.
        /// </summary>
        private void fromTextFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportForm form = new ImportForm(this, smartBuddySettings, smartBuddyConfig);
            form.ShowDialog(this);
        }

        /// <summary>
        /// Polls on the form timer's default interval. While minimized, if the named mutex already
        /// exists, the window is restored and brought forward. The mutex made by this call is
        /// disposed at once, so this form never keeps it open.
        /// </summary>
        private void restoreTimer_Tick(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                bool createdNew;
                // createdNew is false when the mutex already existed.
                using (new Mutex(false, "Local\\SmartBuddyRestoreLocalMutex", out createdNew))
                    if (!createdNew)
                    {
                        WindowState = FormWindowState.Normal;
                        ShowInTaskbar = true;
                        Activate();
                    }
            }
        }

        /// <summary>
        /// Filters are applied or removed by visibility only, without a rebuild.
        /// </summary>
        private void applyFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            applyFiltersToolStripMenuItem.Checked = !applyFiltersToolStripMenuItem.Checked;
            Config.Instance.ApplyFilters = applyFiltersToolStripMenuItem.Checked;
            ShowVisibleNodes();
        }

        private void showStarsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showStarsToolStripMenuItem.Checked = !showStarsToolStripMenuItem.Checked;
            Config.Instance.ShowStars = showStarsToolStripMenuItem.Checked;
            ShowVisibleNodes();
        }

        /// <summary>
        /// The dialog edits clones, so Cancel leaves the stored database settings untouched. On OK
        /// the clones replace them and are saved. The first entry marked Default goes to the import
        /// window, or null when none is marked.
        /// </summary>
        private void fromPokerTrackerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DatabaseSettingsForm form = new DatabaseSettingsForm();
            DatabaseSettings[] settings =
                new DatabaseSettings[Config.Instance.DatabasesSettings.Length];
            for (int i = 0; i < Config.Instance.DatabasesSettings.Length; i++)
                settings[i] = (DatabaseSettings)Config.Instance.DatabasesSettings[i].Clone();
            form.DatabasesSettings = settings;
            if (form.ShowDialog() == DialogResult.OK)
            {
                Config.Instance.DatabasesSettings = settings;
                Config.Instance.Save(false);
                DatabaseSettings databaseSettings = null;
                for (int i = 0; i < settings.Length; i++)
                    if (settings[i].Default)
                    {
                        databaseSettings = settings[i];
                        break;
                    }
                PokerTrackerImportForm pokerTrackerImportForm = 
                    new PokerTrackerImportForm(this, smartBuddySettings, smartBuddyConfig);
                pokerTrackerImportForm.DatabaseSettings = databaseSettings;
                pokerTrackerImportForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Same pattern as the text-file import, using the poker client import dialog.
        /// </summary>
        private void fromPokerClientToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PokerClientImportForm form = new PokerClientImportForm(this, smartBuddySettings, smartBuddyConfig);
            form.ShowDialog(this);
        }

        /// <summary>
        /// Requests a trial license over a synchronous GET to the registration URL. The query
        /// carries the email, an optional user name, fixed product and version fields, OS and
        /// service-pack numbers when GetVersionExW succeeds, the physical addresses as MAC0, MAC1
        /// and so on, and TRIAL=1. Any failure to read or parse the reply is shown as a failed
        /// request.
        /// </summary>
        private void getTrialLicenseButton_Click(object sender, EventArgs e)
        {
            GetTrialLicenseForm form = new GetTrialLicenseForm();
            form.Email = Config.Instance.Email;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                string url = "EMAIL=" + form.Email;
                // The USER field is added only when a user name is set.
                if (Config.Instance.UserName != null && Config.Instance.UserName != string.Empty)
                    url += "&USER=" + Config.Instance.UserName;
                url += "&PRODUCT=5&VERSION=1";
                OSVERSIONINFOW osVersionInfo = new OSVERSIONINFOW();
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOW));
                osVersionInfo.dwMajorVersion = 0;
                osVersionInfo.dwMinorVersion = 0;
                osVersionInfo.dwBuildNumber = 0;
                osVersionInfo.dwPlatformId = 0;
                osVersionInfo.szCSDVersion = new short[128];
                osVersionInfo.wServicePackMajor = 0;
                osVersionInfo.wServicePackMinor = 0;
                osVersionInfo.wSuiteMask = 0;
                osVersionInfo.wProductType = 0;
                osVersionInfo.wReserved = 0;
                // The OS fields are added only when the Win32 call reports success. Otherwise the
                // request goes out without them.
                if (GetVersionExW(ref osVersionInfo) != 0)
                    url +=
                        new StringBuilder().AppendFormat(
                            "&OSMAJVER={0}&OSMINVER={1}&SPMAJVER={2}&SPMINVER={3}",
                            osVersionInfo.dwMajorVersion,
                            osVersionInfo.dwMinorVersion,
                            osVersionInfo.wServicePackMajor,
                            osVersionInfo.wServicePackMinor
                        ).ToString();
                NetworkInterface.GetAllNetworkInterfaces();
                // Each address from Config.GetPhysicalAddresses becomes a numbered field. For
                // example, two addresses become MAC0 and MAC1.
                long[] lpMacAdds = Config.GetPhysicalAddresses();
                for (int i = 0; i < lpMacAdds.Length; i++)
                    url += new StringBuilder().AppendFormat("&MAC{0}={1}", i, lpMacAdds[i]).ToString();
                url += "&TRIAL=1";
                // Only these characters are percent-encoded, using two hex digits of their code.
                // For example, a space becomes %20 and '#' becomes %23. Every other character is
                // sent as is.
                char[] ca = new char[] { ' ', '<', '>', '"', '#', '{', '}', '|', '\\', '^', '~', '[', ']', '\'' };
                for (int i = 0; i < ca.Length; i++)
                    url = url.Replace(ca[i].ToString(), "%" + ((int)ca[i]).ToString("X2"));
                // The built query is appended straight to the configured registration URL.
                string epageurl = Config.Instance.SmartBuddyConfig.RegistrationURL + url;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(epageurl);
                req.Method = "GET";
                req.ContentType = "text/xml";
                req.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Win32)";
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                Stream stream = resp.GetResponseStream();
                RegistrationSoftwareResponse result = null;
                try
                {
                    // Save runs only when the reply deserializes. A parse failure leaves result
                    // null, which shows the failure message.
                    XmlSerializer responseXmlSerializer = new XmlSerializer(typeof(RegistrationSoftwareResponse));
                    result = (RegistrationSoftwareResponse)responseXmlSerializer.Deserialize(new StreamReader(stream));
                    Config.Instance.Save(false);
                }
                catch (Exception)
                {
                }
                if (result != null && result.RegistrationResult == RegistrationResult.Succeeded)
                    MessageBox.Show(this, Resources.message_trial_license_request_succeeded, this.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(this, Resources.message_trial_license_request_failed, this.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The export dialog gets this form and both settings objects, and is shown without an
        /// explicit owner.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportForm exportForm = new ExportForm(this, smartBuddySettings, smartBuddyConfig);
            exportForm.ShowDialog();
        }

        /// <summary>
        /// Disposes the designer container, which holds the timers, context menus, error provider
        /// and tray icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wiring. updateTimer and keepAliveSignalTimer both use 60000 ms,
        /// which is one minute, and neither starts enabled. restoreTimer starts enabled. The tree
        /// starts hidden behind the login panel at the same location. NodeLevelOverrides index 0
        /// styles the group level and index 1 the player level, which the sort settings in Load and
        /// Preferences rely on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            UltraTreeColumnSet rootColumnSet = new UltraTreeColumnSet();
            Override groupsOverride = new Override();
            Infragistics.Win.Appearance expandedNodeAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance groupNodeAppearance = new Infragistics.Win.Appearance();
            Override playersOverride = new Override();
            mainMenuStrip = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            logoutToolStripMenuItem = new ToolStripMenuItem();
            importToolStripMenuItem = new ToolStripMenuItem();
            fromTextFileToolStripMenuItem = new ToolStripMenuItem();
            fromPokerTrackerToolStripMenuItem = new ToolStripMenuItem();
            fromPokerClientToolStripMenuItem = new ToolStripMenuItem();
            exportToolStripMenuItem = new ToolStripMenuItem();
            separatorFileMenuToolStripMenuItem = new ToolStripSeparator();
            closeToolStripMenuItem = new ToolStripMenuItem();
            playersToolStripMenuItem = new ToolStripMenuItem();
            mainMenuCreateNewGroupToolStripMenuItem = new ToolStripMenuItem();
            mainMenuRenameGroupToolStripMenuItem = new ToolStripMenuItem();
            mainMenuDeleteGroupToolStripMenuItem = new ToolStripMenuItem();
            mainMenuPlayersSeparatorToolStripMenuItem = new ToolStripSeparator();
            mainMenuAddAPlayerToolStripMenuItem = new ToolStripMenuItem();
            mainMenuEditPlayerToolStripMenuItem = new ToolStripMenuItem();
            mainMenuChangePlayerGroupToolStripMenuItem = new ToolStripMenuItem();
            mainMenuDeletePlayerToolStripMenuItem = new ToolStripMenuItem();
            settingsToolStripMenuItem = new ToolStripMenuItem();
            updateStarsListToolStripMenuItem = new ToolStripMenuItem();
            showActivePlayersToolStripMenuItem = new ToolStripMenuItem();
            applyFiltersToolStripMenuItem = new ToolStripMenuItem();
            showStarsToolStripMenuItem = new ToolStripMenuItem();
            separatorSettingsMenuToolStripMenuItem = new ToolStripSeparator();
            preferencesToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            helpTopicsToolStripMenuItem = new ToolStripMenuItem();
            requestAFeatureToolStripMenuItem = new ToolStripMenuItem();
            fAQToolStripMenuItem = new ToolStripMenuItem();
            blockUsernameToolStripMenuItem = new ToolStripMenuItem();
            aboutSmartBuddyToolStripMenuItem = new ToolStripMenuItem();
            topPictureBox = new PictureBox();
            playersTreeContextMenuStrip = new ContextMenuStrip(components);
            openTableToolStripMenuItem = new ToolStripMenuItem();
            createNewGroupToolStripMenuItem = new ToolStripMenuItem();
            renameGroupToolStripMenuItem = new ToolStripMenuItem();
            deleteGroupToolStripMenuItem = new ToolStripMenuItem();
            playersTreeContextMenuSeparatorToolStripMenuItem = new ToolStripSeparator();
            addAPlayerToolStripMenuItem = new ToolStripMenuItem();
            editPlayerToolStripMenuItem = new ToolStripMenuItem();
            changePlayerGroupToolStripMenuItem = new ToolStripMenuItem();
            deletePlayerToolStripMenuItem = new ToolStripMenuItem();
            bottomWebBrowser = new WebBrowser();
            playersTree = new UltraTree();
            updateTimer = new System.Windows.Forms.Timer(components);
            loginPanel = new Panel();
            getTrialLicenseButton = new Button();
            loginButton = new Button();
            loginAutomaticallyCheckBox = new CheckBox();
            savePasswordCheckBox = new CheckBox();
            passwordTextBox = new TextBox();
            userIdTextBox = new TextBox();
            passwordLabel = new Label();
            userIdLabel = new Label();
            errorProvider = new ErrorProvider(components);
            notifyIcon = new NotifyIcon(components);
            notifyIconContextMenuStrip = new ContextMenuStrip(components);
            exitToolStripMenuItem = new ToolStripMenuItem();
            restoreTimer = new System.Windows.Forms.Timer(components);
            keepAliveSignalTimer = new System.Windows.Forms.Timer(components);
            mainMenuStrip.SuspendLayout();
            ((ISupportInitialize)topPictureBox).BeginInit();
            playersTreeContextMenuStrip.SuspendLayout();
            ((ISupportInitialize)playersTree).BeginInit();
            loginPanel.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            notifyIconContextMenuStrip.SuspendLayout();
            SuspendLayout();
            // mainMenuStrip
            mainMenuStrip.Items.AddRange(new ToolStripItem[] {
                fileToolStripMenuItem,
                playersToolStripMenuItem,
                settingsToolStripMenuItem,
                helpToolStripMenuItem });
            mainMenuStrip.Location = new Point(0, 0);
            mainMenuStrip.Name = "mainMenuStrip";
            mainMenuStrip.Size = new Size(327, 24);
            mainMenuStrip.TabIndex = 0;
            // fileToolStripMenuItem
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                logoutToolStripMenuItem,
                importToolStripMenuItem,
                exportToolStripMenuItem,
                separatorFileMenuToolStripMenuItem,
                closeToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(35, 20);
            fileToolStripMenuItem.Text = "File";
            fileToolStripMenuItem.DropDownOpening += new EventHandler(fileToolStripMenuItem_DropDownOpening);
            // logoutToolStripMenuItem
            logoutToolStripMenuItem.Name = "logoutToolStripMenuItem";
            logoutToolStripMenuItem.Size = new Size(118, 22);
            logoutToolStripMenuItem.Text = "Log Out";
            logoutToolStripMenuItem.Click += new EventHandler(logoutToolStripMenuItem_Click);
            // importToolStripMenuItem
            importToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                fromTextFileToolStripMenuItem,
                fromPokerTrackerToolStripMenuItem,
                fromPokerClientToolStripMenuItem });
            importToolStripMenuItem.Name = "importToolStripMenuItem";
            importToolStripMenuItem.Size = new Size(118, 22);
            importToolStripMenuItem.Text = "Import";
            // fromTextFileToolStripMenuItem
            fromTextFileToolStripMenuItem.Name = "fromTextFileToolStripMenuItem";
            fromTextFileToolStripMenuItem.Size = new Size(167, 22);
            fromTextFileToolStripMenuItem.Text = "From Text File";
            fromTextFileToolStripMenuItem.Click += new EventHandler(fromTextFileToolStripMenuItem_Click);
            // fromPokerTrackerToolStripMenuItem
            fromPokerTrackerToolStripMenuItem.Name = "fromPokerTrackerToolStripMenuItem";
            fromPokerTrackerToolStripMenuItem.Size = new Size(167, 22);
            fromPokerTrackerToolStripMenuItem.Text = "From Poker Tracker";
            fromPokerTrackerToolStripMenuItem.Click += new EventHandler(fromPokerTrackerToolStripMenuItem_Click);
            // fromPokerClientToolStripMenuItem
            fromPokerClientToolStripMenuItem.Name = "fromPokerClientToolStripMenuItem";
            fromPokerClientToolStripMenuItem.Size = new Size(167, 22);
            fromPokerClientToolStripMenuItem.Text = "From Poker Client";
            fromPokerClientToolStripMenuItem.Click += new EventHandler(fromPokerClientToolStripMenuItem_Click);
            // exportToolStripMenuItem
            exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            exportToolStripMenuItem.Size = new Size(118, 22);
            exportToolStripMenuItem.Text = "Export...";
            exportToolStripMenuItem.Click += new EventHandler(exportToolStripMenuItem_Click);
            // separatorFileMenuToolStripMenuItem
            separatorFileMenuToolStripMenuItem.Name = "separatorFileMenuToolStripMenuItem";
            separatorFileMenuToolStripMenuItem.Size = new Size(115, 6);
            // closeToolStripMenuItem
            closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            closeToolStripMenuItem.Size = new Size(118, 22);
            closeToolStripMenuItem.Text = "Close";
            closeToolStripMenuItem.Click += new EventHandler(closeToolStripMenuItem_Click);
            // playersToolStripMenuItem
            playersToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                mainMenuCreateNewGroupToolStripMenuItem,
                mainMenuRenameGroupToolStripMenuItem,
                mainMenuDeleteGroupToolStripMenuItem,
                mainMenuPlayersSeparatorToolStripMenuItem,
                mainMenuAddAPlayerToolStripMenuItem,
                mainMenuEditPlayerToolStripMenuItem,
                mainMenuChangePlayerGroupToolStripMenuItem,
                mainMenuDeletePlayerToolStripMenuItem });
            playersToolStripMenuItem.Name = "playersToolStripMenuItem";
            playersToolStripMenuItem.Size = new Size(54, 20);
            playersToolStripMenuItem.Text = "Players";
            playersToolStripMenuItem.DropDownOpening += new EventHandler(playersToolStripMenuItem_DropDownOpening);
            // mainMenuCreateNewGroupToolStripMenuItem
            mainMenuCreateNewGroupToolStripMenuItem.Name = "mainMenuCreateNewGroupToolStripMenuItem";
            mainMenuCreateNewGroupToolStripMenuItem.ShortcutKeys = Keys.F2;
            mainMenuCreateNewGroupToolStripMenuItem.Size = new Size(207, 22);
            mainMenuCreateNewGroupToolStripMenuItem.Text = "Create New Group...";
            mainMenuCreateNewGroupToolStripMenuItem.Click += new EventHandler(createNewGroupToolStripMenuItem_Click);
            // mainMenuRenameGroupToolStripMenuItem
            mainMenuRenameGroupToolStripMenuItem.Name = "mainMenuRenameGroupToolStripMenuItem";
            mainMenuRenameGroupToolStripMenuItem.Size = new Size(207, 22);
            mainMenuRenameGroupToolStripMenuItem.Text = "Rename Group...";
            mainMenuRenameGroupToolStripMenuItem.Click += new EventHandler(renameGroupToolStripMenuItem_Click);
            // mainMenuDeleteGroupToolStripMenuItem
            mainMenuDeleteGroupToolStripMenuItem.Name = "mainMenuDeleteGroupToolStripMenuItem";
            mainMenuDeleteGroupToolStripMenuItem.Size = new Size(207, 22);
            mainMenuDeleteGroupToolStripMenuItem.Text = "Delete Group...";
            mainMenuDeleteGroupToolStripMenuItem.Click += new EventHandler(deleteGroupToolStripMenuItem_Click);
            // mainMenuPlayersSeparatorToolStripMenuItem
            mainMenuPlayersSeparatorToolStripMenuItem.Name = "mainMenuPlayersSeparatorToolStripMenuItem";
            mainMenuPlayersSeparatorToolStripMenuItem.Size = new Size(204, 6);
            // mainMenuAddAPlayerToolStripMenuItem
            mainMenuAddAPlayerToolStripMenuItem.Name = "mainMenuAddAPlayerToolStripMenuItem";
            mainMenuAddAPlayerToolStripMenuItem.ShortcutKeys = Keys.F3;
            mainMenuAddAPlayerToolStripMenuItem.Size = new Size(207, 22);
            mainMenuAddAPlayerToolStripMenuItem.Text = "Add a Player...";
            mainMenuAddAPlayerToolStripMenuItem.Click += new EventHandler(addAPlayerToolStripMenuItem_Click);
            // mainMenuEditPlayerToolStripMenuItem
            mainMenuEditPlayerToolStripMenuItem.Name = "mainMenuEditPlayerToolStripMenuItem";
            mainMenuEditPlayerToolStripMenuItem.Size = new Size(207, 22);
            mainMenuEditPlayerToolStripMenuItem.Text = "Edit Player...";
            mainMenuEditPlayerToolStripMenuItem.Click += new EventHandler(editPlayerToolStripMenuItem_Click);
            // mainMenuChangePlayerGroupToolStripMenuItem
            mainMenuChangePlayerGroupToolStripMenuItem.Name = "mainMenuChangePlayerGroupToolStripMenuItem";
            mainMenuChangePlayerGroupToolStripMenuItem.ShortcutKeys = Keys.F4;
            mainMenuChangePlayerGroupToolStripMenuItem.Size = new Size(207, 22);
            mainMenuChangePlayerGroupToolStripMenuItem.Text = "Change Player Group...";
            mainMenuChangePlayerGroupToolStripMenuItem.Click += new EventHandler(changePlayerGroupToolStripMenuItem_Click);
            // mainMenuDeletePlayerToolStripMenuItem
            mainMenuDeletePlayerToolStripMenuItem.Name = "mainMenuDeletePlayerToolStripMenuItem";
            mainMenuDeletePlayerToolStripMenuItem.Size = new Size(207, 22);
            mainMenuDeletePlayerToolStripMenuItem.Text = "Delete Player...";
            mainMenuDeletePlayerToolStripMenuItem.Click += new EventHandler(deletePlayerToolStripMenuItem_Click);
            // settingsToolStripMenuItem
            settingsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                updateStarsListToolStripMenuItem,
                showActivePlayersToolStripMenuItem,
                applyFiltersToolStripMenuItem,
                showStarsToolStripMenuItem,
                separatorSettingsMenuToolStripMenuItem,
                preferencesToolStripMenuItem });
            settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            settingsToolStripMenuItem.Size = new Size(58, 20);
            settingsToolStripMenuItem.Text = "Settings";
            // updateStarsListToolStripMenuItem
            updateStarsListToolStripMenuItem.Name = "updateStarsListToolStripMenuItem";
            updateStarsListToolStripMenuItem.Size = new Size(190, 22);
            updateStarsListToolStripMenuItem.Text = "Update Stars List";
            updateStarsListToolStripMenuItem.Click += new EventHandler(updateStarsListToolStripMenuItem_Click);
            // showActivePlayersToolStripMenuItem
            showActivePlayersToolStripMenuItem.Name = "showActivePlayersToolStripMenuItem";
            showActivePlayersToolStripMenuItem.ShortcutKeys = Keys.F5;
            showActivePlayersToolStripMenuItem.Size = new Size(190, 22);
            showActivePlayersToolStripMenuItem.Text = "Show Active Players";
            showActivePlayersToolStripMenuItem.Click += new EventHandler(showActivePlayersToolStripMenuItem_Click);
            // applyFiltersToolStripMenuItem
            applyFiltersToolStripMenuItem.Name = "applyFiltersToolStripMenuItem";
            applyFiltersToolStripMenuItem.ShortcutKeys = Keys.F6;
            applyFiltersToolStripMenuItem.Size = new Size(190, 22);
            applyFiltersToolStripMenuItem.Text = "Apply Filters";
            applyFiltersToolStripMenuItem.Click += new EventHandler(applyFiltersToolStripMenuItem_Click);
            // showStarsToolStripMenuItem
            showStarsToolStripMenuItem.Name = "showStarsToolStripMenuItem";
            showStarsToolStripMenuItem.Size = new Size(190, 22);
            showStarsToolStripMenuItem.Text = "Show Stars";
            showStarsToolStripMenuItem.Click += new EventHandler(showStarsToolStripMenuItem_Click);
            // separatorSettingsMenuToolStripMenuItem
            separatorSettingsMenuToolStripMenuItem.Name = "separatorSettingsMenuToolStripMenuItem";
            separatorSettingsMenuToolStripMenuItem.Size = new Size(187, 6);
            // preferencesToolStripMenuItem
            preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            preferencesToolStripMenuItem.Size = new Size(190, 22);
            preferencesToolStripMenuItem.Text = "Preferences";
            preferencesToolStripMenuItem.Click += new EventHandler(preferencesToolStripMenuItem_Click);
            // helpToolStripMenuItem
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                helpTopicsToolStripMenuItem,
                requestAFeatureToolStripMenuItem,
                fAQToolStripMenuItem,
                blockUsernameToolStripMenuItem,
                aboutSmartBuddyToolStripMenuItem });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new Size(40, 20);
            helpToolStripMenuItem.Text = "Help";
            // helpTopicsToolStripMenuItem
            helpTopicsToolStripMenuItem.Name = "helpTopicsToolStripMenuItem";
            helpTopicsToolStripMenuItem.Size = new Size(182, 22);
            helpTopicsToolStripMenuItem.Text = "Help Topics";
            helpTopicsToolStripMenuItem.Click += new EventHandler(helpTopicsToolStripMenuItem_Click);
            // requestAFeatureToolStripMenuItem
            requestAFeatureToolStripMenuItem.Name = "requestAFeatureToolStripMenuItem";
            requestAFeatureToolStripMenuItem.Size = new Size(182, 22);
            requestAFeatureToolStripMenuItem.Text = "Request a Feature";
            requestAFeatureToolStripMenuItem.Click += new EventHandler(requestAFeatureToolStripMenuItem_Click);
            // fAQToolStripMenuItem
            fAQToolStripMenuItem.Name = "fAQToolStripMenuItem";
            fAQToolStripMenuItem.Size = new Size(182, 22);
            fAQToolStripMenuItem.Text = "FAQ";
            fAQToolStripMenuItem.Click += new EventHandler(fAQToolStripMenuItem_Click);
            // blockUsernameToolStripMenuItem
            blockUsernameToolStripMenuItem.Name = "blockUsernameToolStripMenuItem";
            blockUsernameToolStripMenuItem.Size = new Size(182, 22);
            blockUsernameToolStripMenuItem.Text = "Block Username";
            blockUsernameToolStripMenuItem.Click += new EventHandler(blockUsernameToolStripMenuItem_Click);
            // aboutSmartBuddyToolStripMenuItem
            aboutSmartBuddyToolStripMenuItem.Name = "aboutSmartBuddyToolStripMenuItem";
            aboutSmartBuddyToolStripMenuItem.Size = new Size(182, 22);
            aboutSmartBuddyToolStripMenuItem.Text = "About Smart Buddy ...";
            aboutSmartBuddyToolStripMenuItem.Click += new EventHandler(aboutSmartBuddyToolStripMenuItem_Click);
            // topPictureBox
            topPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            topPictureBox.BackColor = Color.FromArgb(254, 203, 0);
            topPictureBox.Image = Resources.SmartBuddy;
            topPictureBox.Location = new Point(3, 27);
            topPictureBox.Name = "topPictureBox";
            topPictureBox.Padding = new Padding(3);
            topPictureBox.Size = new Size(321, 122);
            topPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            topPictureBox.TabIndex = 1;
            topPictureBox.TabStop = false;
            // playersTreeContextMenuStrip
            playersTreeContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                openTableToolStripMenuItem,
                createNewGroupToolStripMenuItem,
                renameGroupToolStripMenuItem,
                deleteGroupToolStripMenuItem,
                playersTreeContextMenuSeparatorToolStripMenuItem,
                addAPlayerToolStripMenuItem,
                editPlayerToolStripMenuItem,
                changePlayerGroupToolStripMenuItem,
                deletePlayerToolStripMenuItem });
            playersTreeContextMenuStrip.Name = "playerExplorerContextMenuStrip";
            playersTreeContextMenuStrip.Size = new Size(189, 186);
            playersTreeContextMenuStrip.Opening += new CancelEventHandler(playersExplorerContextMenuStrip_Opening);
            // openTableToolStripMenuItem
            openTableToolStripMenuItem.Name = "openTableToolStripMenuItem";
            openTableToolStripMenuItem.Size = new Size(188, 22);
            openTableToolStripMenuItem.Text = "Open Table";
            openTableToolStripMenuItem.Click += new EventHandler(openTableToolStripMenuItem_Click);
            // createNewGroupToolStripMenuItem
            createNewGroupToolStripMenuItem.Name = "createNewGroupToolStripMenuItem";
            createNewGroupToolStripMenuItem.Size = new Size(188, 22);
            createNewGroupToolStripMenuItem.Text = "Create New Group...";
            createNewGroupToolStripMenuItem.Click += new EventHandler(createNewGroupToolStripMenuItem_Click);
            // renameGroupToolStripMenuItem
            renameGroupToolStripMenuItem.Name = "renameGroupToolStripMenuItem";
            renameGroupToolStripMenuItem.Size = new Size(188, 22);
            renameGroupToolStripMenuItem.Text = "Rename Group...";
            renameGroupToolStripMenuItem.Click += new EventHandler(renameGroupToolStripMenuItem_Click);
            // deleteGroupToolStripMenuItem
            deleteGroupToolStripMenuItem.Name = "deleteGroupToolStripMenuItem";
            deleteGroupToolStripMenuItem.Size = new Size(188, 22);
            deleteGroupToolStripMenuItem.Text = "Delete Group...";
            deleteGroupToolStripMenuItem.Click += new EventHandler(deleteGroupToolStripMenuItem_Click);
            // playersTreeContextMenuSeparatorToolStripMenuItem
            playersTreeContextMenuSeparatorToolStripMenuItem.Name = "playersTreeContextMenuSeparatorToolStripMenuItem";
            playersTreeContextMenuSeparatorToolStripMenuItem.Size = new Size(185, 6);
            // addAPlayerToolStripMenuItem
            addAPlayerToolStripMenuItem.Name = "addAPlayerToolStripMenuItem";
            addAPlayerToolStripMenuItem.Size = new Size(188, 22);
            addAPlayerToolStripMenuItem.Text = "Add a Player...";
            addAPlayerToolStripMenuItem.Click += new EventHandler(addAPlayerToolStripMenuItem_Click);
            // editPlayerToolStripMenuItem
            editPlayerToolStripMenuItem.Name = "editPlayerToolStripMenuItem";
            editPlayerToolStripMenuItem.Size = new Size(188, 22);
            editPlayerToolStripMenuItem.Text = "Edit Player...";
            editPlayerToolStripMenuItem.Click += new EventHandler(editPlayerToolStripMenuItem_Click);
            // changePlayerGroupToolStripMenuItem
            changePlayerGroupToolStripMenuItem.Name = "changePlayerGroupToolStripMenuItem";
            changePlayerGroupToolStripMenuItem.Size = new Size(188, 22);
            changePlayerGroupToolStripMenuItem.Text = "Change Player Group...";
            changePlayerGroupToolStripMenuItem.Click += new EventHandler(changePlayerGroupToolStripMenuItem_Click);
            // deletePlayerToolStripMenuItem
            deletePlayerToolStripMenuItem.Name = "deletePlayerToolStripMenuItem";
            deletePlayerToolStripMenuItem.Size = new Size(188, 22);
            deletePlayerToolStripMenuItem.Text = "Delete Player...";
            deletePlayerToolStripMenuItem.Click += new EventHandler(deletePlayerToolStripMenuItem_Click);
            // bottomWebBrowser
            bottomWebBrowser.Anchor = AnchorStyles.Bottom;
            bottomWebBrowser.Location = new Point(41, 501);
            bottomWebBrowser.MinimumSize = new Size(20, 20);
            bottomWebBrowser.Name = "bottomWebBrowser";
            bottomWebBrowser.Size = new Size(246, 72);
            bottomWebBrowser.TabIndex = 3;
            // playersTree
            playersTree.AllowDrop = true;
            playersTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            playersTree.ColumnSettings.RootColumnSet = rootColumnSet;
            playersTree.ContextMenuStrip = playersTreeContextMenuStrip;
            playersTree.HideSelection = false;
            playersTree.Location = new Point(4, 155);
            playersTree.Name = "playersTree";
            expandedNodeAppearance.Image = Resources.ExpandedNode;
            groupsOverride.ExpandedNodeAppearance = expandedNodeAppearance;
            groupNodeAppearance.FontData.BoldAsString = "True";
            groupNodeAppearance.ForeColor = Color.SteelBlue;
            groupNodeAppearance.Image = Resources.CollapsedNode;
            groupsOverride.NodeAppearance = groupNodeAppearance;
            groupsOverride.ReserveImageSpace = DefaultableBoolean.True;
            playersOverride.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
            playersOverride.ShowExpansionIndicator = ShowExpansionIndicator.Never;
            playersTree.NodeLevelOverrides.Add(groupsOverride);
            playersTree.NodeLevelOverrides.Add(playersOverride);
            playersTree.ShowLines = false;
            playersTree.ShowRootLines = false;
            playersTree.Size = new Size(321, 339);
            playersTree.TabIndex = 4;
            playersTree.Visible = false;
            playersTree.SelectionDragStart += new EventHandler(playersTree_SelectionDragStart);
            playersTree.MouseMove += new MouseEventHandler(playersTree_MouseMove);
            playersTree.DragLeave += new EventHandler(playersTree_DragLeave);
            playersTree.MouseDown += new MouseEventHandler(playersTree_MouseDown);
            playersTree.KeyDown += new KeyEventHandler(playersTree_KeyDown);
            playersTree.MouseDoubleClick += new MouseEventHandler(playersTree_MouseDoubleClick);
            playersTree.DragOver += new DragEventHandler(playersTree_DragOver);
            playersTree.DragDrop += new DragEventHandler(playersTree_DragDrop);
            // updateTimer
            updateTimer.Interval = 60000;
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            // loginPanel
            loginPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            loginPanel.Controls.Add(getTrialLicenseButton);
            loginPanel.Controls.Add(loginButton);
            loginPanel.Controls.Add(loginAutomaticallyCheckBox);
            loginPanel.Controls.Add(savePasswordCheckBox);
            loginPanel.Controls.Add(passwordTextBox);
            loginPanel.Controls.Add(userIdTextBox);
            loginPanel.Controls.Add(passwordLabel);
            loginPanel.Controls.Add(userIdLabel);
            loginPanel.Location = new Point(4, 155);
            loginPanel.Name = "loginPanel";
            loginPanel.Size = new Size(320, 339);
            loginPanel.TabIndex = 5;
            // getTrialLicenseButton
            getTrialLicenseButton.Anchor = AnchorStyles.None;
            getTrialLicenseButton.Location = new Point(78, 213);
            getTrialLicenseButton.Name = "getTrialLicenseButton";
            getTrialLicenseButton.Size = new Size(159, 23);
            getTrialLicenseButton.TabIndex = 8;
            getTrialLicenseButton.Text = "Obtain Trial License";
            getTrialLicenseButton.UseVisualStyleBackColor = true;
            getTrialLicenseButton.Click += new EventHandler(getTrialLicenseButton_Click);
            // loginButton
            loginButton.Anchor = AnchorStyles.None;
            loginButton.Location = new Point(108, 249);
            loginButton.Name = "loginButton";
            loginButton.Size = new Size(75, 23);
            loginButton.TabIndex = 6;
            loginButton.Text = "Log In";
            loginButton.UseVisualStyleBackColor = true;
            loginButton.Click += new EventHandler(loginButton_Click);
            // loginAutomaticallyCheckBox
            loginAutomaticallyCheckBox.Anchor = AnchorStyles.None;
            loginAutomaticallyCheckBox.AutoSize = true;
            loginAutomaticallyCheckBox.Location = new Point(78, 181);
            loginAutomaticallyCheckBox.Name = "loginAutomaticallyCheckBox";
            loginAutomaticallyCheckBox.Size = new Size(119, 17);
            loginAutomaticallyCheckBox.TabIndex = 5;
            loginAutomaticallyCheckBox.Text = "Log in automatically";
            loginAutomaticallyCheckBox.UseVisualStyleBackColor = true;
            // savePasswordCheckBox
            savePasswordCheckBox.Anchor = AnchorStyles.None;
            savePasswordCheckBox.AutoSize = true;
            savePasswordCheckBox.Location = new Point(78, 147);
            savePasswordCheckBox.Name = "savePasswordCheckBox";
            savePasswordCheckBox.Size = new Size(164, 17);
            savePasswordCheckBox.TabIndex = 4;
            savePasswordCheckBox.Text = "Remember my ID & password";
            savePasswordCheckBox.UseMnemonic = false;
            savePasswordCheckBox.UseVisualStyleBackColor = true;
            savePasswordCheckBox.CheckedChanged += new EventHandler(savePasswordCheckBox_CheckedChanged);
            // passwordTextBox
            passwordTextBox.Anchor = AnchorStyles.None;
            passwordTextBox.Location = new Point(78, 112);
            passwordTextBox.Name = "passwordTextBox";
            passwordTextBox.Size = new Size(159, 20);
            passwordTextBox.TabIndex = 3;
            passwordTextBox.UseSystemPasswordChar = true;
            passwordTextBox.Validating += new CancelEventHandler(passwordTextBox_Validating);
            // userIdTextBox
            userIdTextBox.Anchor = AnchorStyles.None;
            userIdTextBox.Location = new Point(78, 63);
            userIdTextBox.Name = "userIdTextBox";
            userIdTextBox.Size = new Size(159, 20);
            userIdTextBox.TabIndex = 2;
            userIdTextBox.Validating += new CancelEventHandler(userIdTextBox_Validating);
            // passwordLabel
            passwordLabel.Anchor = AnchorStyles.None;
            passwordLabel.AutoSize = true;
            passwordLabel.Location = new Point(75, 96);
            passwordLabel.Name = "passwordLabel";
            passwordLabel.Size = new Size(56, 13);
            passwordLabel.TabIndex = 1;
            passwordLabel.Text = "Password:";
            passwordLabel.TextAlign = ContentAlignment.MiddleLeft;
            // userIdLabel
            userIdLabel.Anchor = AnchorStyles.None;
            userIdLabel.AutoSize = true;
            userIdLabel.Location = new Point(75, 47);
            userIdLabel.Name = "userIdLabel";
            userIdLabel.Size = new Size(46, 13);
            userIdLabel.TabIndex = 0;
            userIdLabel.Text = "User ID:";
            userIdLabel.TextAlign = ContentAlignment.MiddleLeft;
            // errorProvider
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            // notifyIcon
            notifyIcon.ContextMenuStrip = notifyIconContextMenuStrip;
            notifyIcon.Text = "Smart Buddy";
            notifyIcon.Visible = true;
            notifyIcon.MouseClick += new MouseEventHandler(notifyIcon_MouseClick);
            // notifyIconContextMenuStrip
            notifyIconContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                exitToolStripMenuItem });
            notifyIconContextMenuStrip.Name = "notifyIconContextMenuStrip";
            notifyIconContextMenuStrip.Size = new Size(93, 26);
            // exitToolStripMenuItem
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new Size(92, 22);
            exitToolStripMenuItem.Text = "Exit";
            exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
            // restoreTimer
            restoreTimer.Enabled = true;
            restoreTimer.Tick += new EventHandler(restoreTimer_Tick);
            // keepAliveSignalTimer
            keepAliveSignalTimer.Interval = 60000;
            keepAliveSignalTimer.Tick += new EventHandler(keepAliveSignalTimer_Tick);
            // SmartBuddyForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(327, 577);
            Controls.Add(loginPanel);
            Controls.Add(bottomWebBrowser);
            Controls.Add(topPictureBox);
            Controls.Add(playersTree);
            Controls.Add(mainMenuStrip);
            MainMenuStrip = mainMenuStrip;
            MinimumSize = new Size(274, 381);
            Name = "SmartBuddyForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Smart Buddy";
            Deactivate += new EventHandler(SmartBuddyForm_Deactivate);
            FormClosing += new FormClosingEventHandler(SmartBuddyForm_FormClosing);
            Load += new EventHandler(SmartBuddyForm_Load);
            mainMenuStrip.ResumeLayout(false);
            mainMenuStrip.PerformLayout();
            ((ISupportInitialize)topPictureBox).EndInit();
            playersTreeContextMenuStrip.ResumeLayout(false);
            ((ISupportInitialize)playersTree).EndInit();
            loginPanel.ResumeLayout(false);
            loginPanel.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            notifyIconContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
