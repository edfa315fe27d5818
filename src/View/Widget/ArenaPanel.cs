/*
 * Decides which arena card the SwitchingPanel shows, reacting to web service, network and arena
 * manager events. Availability depends on the arena count: a positive count shows the panel, and
 * zero hides every item. Matchmaking events pick the item. Starting a search, or a status
 * reporting a search, shows LoadingArenaAnnounce. Stopping, a ready match, or a status without a
 * search shows ArenaAnnounce. Losing the network or disconnecting hides all items.
 */
using System;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Utils;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.WebService.Arena;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Widget
{
    public class ArenaPanel : BaseView
    {
        public SwitchingPanel SwitchingPanel;

        /// <summary>
        /// HideAllItems(true) runs right after SwitchingPanel.Init, so no item is visible until an
        /// arena load or a Show call decides. Unlike the child widgets, which subscribe in Start,
        /// this panel subscribes during OnInit.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            SwitchingPanel.Init();
            SwitchingPanel.HideAllItems(true);
            AddEvent();
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            GlobalManager.wsManager.Arena.LoadPublishedArenaCompleteHandler += OnLoadPublishedArena;
            GlobalManager.controller.DisconnectHandler += OnDisconnect;
            GlobalManager.smartfoxManager.NetworkConnectionHandler += OnNetworkConnection;


            GlobalManager.ArenaManager.StartFindingMatchHandler += OnStartFindMatch;
            GlobalManager.ArenaManager.StopFindingMatchHandler += OnStopFindMatch;
            GlobalManager.wsManager.Arena.ArenaRemovedHandler += OnArenaRemoved;

            GlobalManager.ArenaManager.ArenaMatchReadyHandler += OnArenaMatchReady;
            GlobalManager.ArenaManager.CannotStartMatchHandler += OnCannotStartMatch;
            GlobalManager.ArenaManager.StatusCheckHandler += OnStatusChecked;
            GlobalManager.wsManager.Arena.CompleteLoadArenaHandler += OnCompleteLoadArena;
        }


        /// <summary>
        /// Must mirror OnAddEvent handler for handler, since these handlers are attached to objects
        /// reached through GlobalManager rather than owned by this view.
        /// </summary>
        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            GlobalManager.wsManager.Arena.LoadPublishedArenaCompleteHandler -= OnLoadPublishedArena;
            GlobalManager.controller.DisconnectHandler -= OnDisconnect;
            GlobalManager.smartfoxManager.NetworkConnectionHandler -= OnNetworkConnection;

            GlobalManager.ArenaManager.StartFindingMatchHandler -= OnStartFindMatch;
            GlobalManager.ArenaManager.StopFindingMatchHandler -= OnStopFindMatch;
            GlobalManager.wsManager.Arena.ArenaRemovedHandler -= OnArenaRemoved;
            GlobalManager.ArenaManager.ArenaMatchReadyHandler -= OnArenaMatchReady;
            GlobalManager.ArenaManager.CannotStartMatchHandler -= OnCannotStartMatch;
            GlobalManager.ArenaManager.StatusCheckHandler -= OnStatusChecked;
            GlobalManager.wsManager.Arena.CompleteLoadArenaHandler -= OnCompleteLoadArena;
        }

        #region Event Handler
        /// <summary>
        /// Only a lost connection acts here; a restored connection changes nothing, so items
        /// reappear only through Show or a later arena event.
        /// </summary>
        private void OnNetworkConnection(object sender, Smartfox.NetworkArgs e)
        {
            if (!e.HasConnection)
            {
                SwitchingPanel.HideAllItems();
            }
        }

        /// <summary>
        /// A match that cannot start returns to the loading card only when IsContinue is set;
        /// otherwise the current item is left as it is.
        /// </summary>
        private void OnCannotStartMatch(object sender, CannotStartGameArgs e)
        {
            if (e.IsContinue)
            {
                SwitchingPanel.ShowItem((int)ArenaPanelItem.LoadingArenaAnnounce);
            }
        }

        private void OnArenaMatchReady(object sender, MatchReadyArgs e)
        {
            SwitchingPanel.ShowItem((int)ArenaPanelItem.ArenaAnnounce);
        }

        private void OnCompleteLoadArena(object sender, EventArgs e)
        {
            CheckAvailableArena();
        }

        private void OnLoadPublishedArena(object sender, EventArgs e)
        {
            SwitchingPanel.Show();
        }

        private void OnArenaRemoved(object sender, ArenaRemovedArgs e)
        {
            CheckAvailableArena();
        }

        private void OnWebServiceReady(object sender, EventArgs e)
        {
            CheckAvailableArena();
        }
        #endregion

        /// <summary>
        /// Shared by the load-complete, arena-removed and Show paths. For example, removing the
        /// last arena makes GetArenaCount return 0 and hides every item, while a count of 1 or more
        /// shows the panel.
        /// </summary>
        private void CheckAvailableArena()
        {
            if (GlobalManager.wsManager.Arena.GetArenaCount() > 0)
            {
                SwitchingPanel.Show();
            }
            else
            {
                SwitchingPanel.HideAllItems();
            }
        }


        /// <summary>
        /// Checks arenas only when the smartfox manager reports internet; without it the call
        /// leaves the panel unchanged rather than hiding it.
        /// </summary>
        public void Show()
        {
            if (GlobalManager.smartfoxManager.HasInternet)
            {
                CheckAvailableArena();
            }
        }


        public void Hide()
        {
            SwitchingPanel.HideAllItems();
        }

        private void OnDisconnect(object sender, EventArgs e)
        {
            SwitchingPanel.HideAllItems();
        }

        #region Arena Event Handle

        private void OnStopFindMatch(object sender, EventArgs e)
        {
            SwitchingPanel.ShowItem((int)ArenaPanelItem.ArenaAnnounce);
        }

        private void OnStartFindMatch(object sender, EventArgs e)
        {
            SwitchingPanel.ShowItem((int)ArenaPanelItem.LoadingArenaAnnounce);
        }

        /// <summary>
        /// IsFindingMatch true shows the loading card and false shows the announce card, whatever
        /// item was showing before the status arrived.
        /// </summary>
        private void OnStatusChecked(object sender, StatusCheckArgs e)
        {
            if (e.Message.IsFindingMatch)
            {
                SwitchingPanel.ShowItem((int)ArenaPanelItem.LoadingArenaAnnounce);
            }
            else
            {
                SwitchingPanel.ShowItem((int)ArenaPanelItem.ArenaAnnounce);
            }
        }
        #endregion
    }
}
