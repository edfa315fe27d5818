/*
 * Keeps at most one SmallPanel open. Start subscribes to each panel's ShowHandler. When a panel is
 * shown, every other panel is hidden. Since SmallPanel.Hide raises no event, hiding cannot set off
 * further handlers.
 */
using DG.Tweening;
using UnityEngine;

namespace Com.Obdalio.View.Component {
    /// <summary>
    /// Only one small panel could be opened at once
    /// </summary>
    public class SmallPanelGroup : BaseView {
        [SerializeField]
        private SmallPanel[] _smallPanels;
        
        private void Start()
        {
            AddEvent();
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            foreach (var panel in _smallPanels) {
                panel.ShowHandler += OnPanelShowHandler;
            }
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            foreach (var panel in _smallPanels) {
                panel.ShowHandler -= OnPanelShowHandler;
            }
        }

        private void OnPanelShowHandler(SmallPanel panel)
        {
            foreach (var item in _smallPanels) {
                // The reference check skips the panel that raised the event, and it has already
                // been activated.
                if (item != panel) {
                    item.Hide();
                }
            }
        }

        public void HideAll()
        {
            foreach (var item in _smallPanels) {
                // Hides each panel, including ones already hidden.
                item.Hide();
            }
        }
    }
}
