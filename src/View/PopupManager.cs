using System;
using System.Collections.Generic;
using Com.Obdalio.Data;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Popup;
using UnityEngine;

namespace Com.Obdalio.View
{
	/// <summary>
	/// Creates the popups from their prefabs under Resources ("Popups/" + PopupName), one instance
	/// each, kept under a root that survives scene loads; shows, hides and queues them. A show or a
	/// hide takes ANIMATION_TIME seconds before OnShowComplete or OnHideComplete, unless asked
	/// without animation.
	/// </summary>
	public class PopupManager
	{
		public static readonly PopupManager Instance = new PopupManager();

		private const string PATH = "Popups/";
		private const string ROOT_NAME = "Popups";
		private const float ANIMATION_TIME = 0.25f;

		private readonly Dictionary<PopupName, BasePopup> _popups = new Dictionary<PopupName, BasePopup>();
		private readonly Dictionary<PopupName, TimerManager.Timer> _transitions = new Dictionary<PopupName, TimerManager.Timer>();
		private readonly List<BasePopup> _activePopups = new List<BasePopup>();
		private readonly Queue<ShowPopupData> _popupsToShow = new Queue<ShowPopupData>();
		private readonly List<PopupName> _loadingOwners = new List<PopupName>();
		private GameObject _root;

		/// <summary>
		/// Raised after a popup is shown; the sender is the popup.
		/// </summary>
		public event EventHandler ShowPopupHandler;

		/// <summary>
		/// Raised after a popup is hidden; the sender is the popup.
		/// </summary>
		public event EventHandler HidePopupHandler;

		private PopupManager()
		{
		}

		public bool HasAnyActivePopup
		{
			get
			{
				// The Unity null check drops popups destroyed with their world.
				_activePopups.RemoveAll(popup => popup == null);
				return _activePopups.Count > 0;
			}
		}

		#region Show - Hide
		/// <summary>
		/// Shows the popup with the data, on top of the others; a popup already shown takes the new
		/// data and runs OnShow again. A popup with no prefab is logged and not shown.
		/// </summary>
		public void ShowPopup(PopupName name, object data = null)
		{
			BasePopup popup = GetPopup(name);
			if (popup == null)
			{
				return;
			}
			StopTransition(name);
			popup.Data = data;
			popup.transform.SetAsLastSibling();
			popup.gameObject.SetActive(true);
			_activePopups.Remove(popup);
			_activePopups.Add(popup);
			popup.RunShow();
			if (!_activePopups.Contains(popup))
			{
				// OnShow hid the popup already.
				return;
			}
			StartTransition(name, () =>
			{
				popup.RunShowComplete();
			});
			OnShowPopup(popup);
		}

		/// <summary>
		/// Hides every shown popup at once: they belong to the scene that is left.
		/// </summary>
		public void HideAllPopups()
		{
			foreach (BasePopup popup in _activePopups.ToArray())
			{
				HidePopup(popup, false);
			}
		}

		public void HidePopup(PopupName name, bool isAnimate = true)
		{
			BasePopup popup;
			if (_popups.TryGetValue(name, out popup) && popup != null)
			{
				HidePopup(popup, isAnimate);
			}
		}

		/// <summary>
		/// Hides a shown popup (a popup not shown is left alone), with the loading shown for it;
		/// once no popup is up, the next popup waiting in AddPopupToShow's queue shows.
		/// </summary>
		public void HidePopup(BasePopup popup, bool isAnimate = true)
		{
			if (!_activePopups.Remove(popup))
			{
				return;
			}
			PopupName name = popup.Name;
			StopTransition(name);
			popup.RunHide();
			if (isAnimate)
			{
				StartTransition(name, () =>
				{
					CompleteHide(popup);
				});
			}
			else
			{
				CompleteHide(popup);
			}
			OnHidePopup(popup);

			if (name == PopupName.LoadingPopup)
			{
				_loadingOwners.Clear();
			}
			else if (_loadingOwners.Remove(name) && _loadingOwners.Count == 0)
			{
				HidePopup(PopupName.LoadingPopup, isAnimate);
			}

			ShowNextPopup();
		}

		/// <summary>
		/// Shows the popup at once when no popup is up, else once the popups up are hidden.
		/// </summary>
		public void AddPopupToShow(PopupName name, object data = null)
		{
			_popupsToShow.Enqueue(new ShowPopupData(name, data));
			ShowNextPopup();
		}

		private void ShowNextPopup()
		{
			while (!HasAnyActivePopup && _popupsToShow.Count > 0)
			{
				ShowPopupData next = _popupsToShow.Dequeue();
				ShowPopup(next.Name, next.Data);
			}
		}

		private void CompleteHide(BasePopup popup)
		{
			if (popup != null)
			{
				popup.gameObject.SetActive(false);
				popup.RunHideComplete();
			}
		}
		#endregion

		#region Loading
		/// <summary>
		/// Shows the loading popup over the named popup until HideLoading, or until that popup hides.
		/// </summary>
		public void ShowLoading(PopupName owner)
		{
			ShowLoading(owner, null);
		}

		/// <summary>
		/// Shows the loading popup, with the data, over the popup until HideLoading, or until that
		/// popup hides.
		/// </summary>
		public void ShowLoading(BasePopup owner, object data)
		{
			ShowLoading(owner.Name, data);
		}

		/// <summary>
		/// Ends the loading shown for the popup; the loading popup hides once no popup waits on it.
		/// </summary>
		public void HideLoading(BasePopup owner, bool isAnimate = true)
		{
			if (_loadingOwners.Remove(owner.Name) && _loadingOwners.Count == 0)
			{
				HidePopup(PopupName.LoadingPopup, isAnimate);
			}
		}

		private void ShowLoading(PopupName owner, object data)
		{
			if (!_loadingOwners.Contains(owner))
			{
				_loadingOwners.Add(owner);
			}
			ShowPopup(PopupName.LoadingPopup, data);
		}
		#endregion

		#region Creation
		private BasePopup GetPopup(PopupName name)
		{
			BasePopup popup;
			// The Unity null check also drops a popup destroyed with its world.
			if (_popups.TryGetValue(name, out popup) && popup != null)
			{
				return popup;
			}
			GameObject prefab = Resources.Load<GameObject>(PATH + name);
			if (prefab == null)
			{
				Debug.LogWarning("PopupManager: popup " + name + " has no prefab");
				return null;
			}
			GameObject obj = UnityEngine.Object.Instantiate(prefab, GetRoot().transform);
			obj.name = name.ToString();
			popup = obj.GetComponent<BasePopup>();
			if (popup == null)
			{
				Debug.LogError("PopupManager: prefab of " + name + " holds no popup");
				UnityEngine.Object.Destroy(obj);
				return null;
			}
			_popups[name] = popup;
			popup.Init();
			obj.SetActive(false);
			return popup;
		}

		private GameObject GetRoot()
		{
			if (_root == null)
			{
				// A new root means the old one went with its world, and its popups with it.
				_popups.Clear();
				_activePopups.Clear();
				_loadingOwners.Clear();
				foreach (TimerManager.Timer timer in _transitions.Values)
				{
					timer.StopTimer();
				}
				_transitions.Clear();
				_root = new GameObject(ROOT_NAME);
				UnityEngine.Object.DontDestroyOnLoad(_root);
			}
			return _root;
		}
		#endregion

		#region Transition
		private void StartTransition(PopupName name, Action complete)
		{
			TimerManager.Timer timer = new TimerManager.Timer(ANIMATION_TIME, 1, (TimerManager.Timer t) =>
			{
				_transitions.Remove(name);
				complete();
			});
			_transitions[name] = timer;
			timer.StartTimer();
		}

		/// <summary>
		/// Drops a show or hide still under way, whose complete step no longer applies once the
		/// popup is shown or hidden again.
		/// </summary>
		private void StopTransition(PopupName name)
		{
			TimerManager.Timer timer;
			if (_transitions.TryGetValue(name, out timer))
			{
				timer.StopTimer();
				_transitions.Remove(name);
			}
		}
		#endregion

		protected virtual void OnShowPopup(BasePopup popup)
		{
			if (ShowPopupHandler != null)
			{
				ShowPopupHandler(popup, EventArgs.Empty);
			}
		}

		protected virtual void OnHidePopup(BasePopup popup)
		{
			if (HidePopupHandler != null)
			{
				HidePopupHandler(popup, EventArgs.Empty);
			}
		}
	}
}
