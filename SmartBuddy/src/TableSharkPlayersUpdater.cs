using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SmartBuddy.TableSharkIntegration;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Polls the companion program's players file on the UI thread and adds the players found
    /// there to the watch list.
    /// </summary>
    public class TableSharkPlayersUpdater
    {
        private SmartBuddyForm smartBuddyForm;
        private SmartBuddySettings smartBuddySettings;
        private SmartBuddyConfig smartBuddyConfig;
        private TableSharkPlayersFileAdapter tableSharkPlayersFileAdapter = new TableSharkPlayersFileAdapter();
        private Timer timer = new Timer();

        public TableSharkPlayersUpdater(SmartBuddyForm smartBuddyForm, SmartBuddySettings smartBuddySettings,
            SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddyForm = smartBuddyForm;
            this.smartBuddySettings = smartBuddySettings;
            this.smartBuddyConfig = smartBuddyConfig;
            timer.Interval = 5000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
            // Polling ends with the main window, which the new players are handed to.
            smartBuddyForm.Disposed += new EventHandler(smartBuddyForm_Disposed);
        }

        private void smartBuddyForm_Disposed(object sender, EventArgs e)
        {
            timer.Dispose();
        }

        /// <summary>
        /// Reading the file deletes it, so each batch is seen once. Players of an unknown poker
        /// client, and those AddPlayer refuses (already tracked on their network), are skipped.
        /// The rest go to the watch list, or to the first group when the watch list was deleted or
        /// renamed, and get the default icon.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            List<Player> players = new List<Player>();
            PlayersGroup playersGroup = smartBuddySettings.GetGroup(Properties.Resources.group_name_watch_list);
            if (playersGroup == null && smartBuddySettings.PlayersGroups.Length > 0)
                playersGroup = smartBuddySettings.PlayersGroups[0];
            foreach (TableSharkPlayer tableSharkPlayer in tableSharkPlayersFileAdapter.TableSharkPlayers.Items)
            {
                PokerClient pokerClient = smartBuddyConfig.GetPokerClient(tableSharkPlayer.PokerNetworkId,
                    tableSharkPlayer.PokerClientId);
                if (playersGroup == null || pokerClient == null)
                    continue;
                try
                {
                    Player player = smartBuddySettings.AddPlayer(tableSharkPlayer.Name, playersGroup, pokerClient);
                    PlayerIcon playerIcon = smartBuddyConfig.GetPlayerIcon(Config.Instance.DefaultPlayerIconName);
                    if (playerIcon != null)
                        player.Icon = playerIcon.Icon;
                    players.Add(player);
                }
                catch (InvalidPlayerNameException)
                {
                }
                catch (PlayerAlreadyExistException)
                {
                }
            }
            if (players.Count > 0)
                smartBuddyForm.AddPlayers(players.ToArray(), playersGroup);
        }
    }
}
