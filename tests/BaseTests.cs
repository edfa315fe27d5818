/*
 * Tests for the shared view, popup, timer, control and request-data code, driven frame by frame
 * through Host. Each probe subclass writes the hook it receives into the static Log, and Drain
 * joins and empties that log, so each assertion sees only the calls made since the previous drain.
 * The constructor resets Host and the log, so every test starts from an empty world and an empty
 * trace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Com.Obdalio;
using Com.Obdalio.Data;
using Com.Obdalio.Net;
using Com.Obdalio.Smartfox.Parameter;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.Component.BetSelect;
using Com.Obdalio.View.Component.Control.Scroll;
using Com.Obdalio.View.Component.SelectBox;
using Com.Obdalio.View.Intro;
using Com.Obdalio.View.Popup;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rami.Tests
{
	public class BaseTests
	{
		/// <summary>
		/// Static because the nested probe classes have no reference to the test instance; the
		/// constructor clears it, since xUnit builds a new instance for each test.
		/// </summary>
		private static readonly List<string> Log = new List<string>();

		public BaseTests()
		{
			Host.Reset();
			Log.Clear();
		}

		/// <summary>
		/// Records every BaseView hook by a fixed word, so a test can check which hooks ran and in
		/// what order.
		/// </summary>
		private class ProbeView : BaseView
		{
			protected override void OnInit() { Log.Add("init"); }
			protected override void OnChangeLanguage() { Log.Add("lang"); }
			protected override void OnAddEvent() { Log.Add("add"); }
			protected override void OnRemoveEvent() { Log.Add("remove"); }
			protected override void OnUpdateParameter() { Log.Add("param"); }
		}

		/// <summary>
		/// Each entry is prefixed with Name so two popups can be told apart in one trace; the add
		/// and remove overrides call the base first so the base event wiring still runs, and OnShow
		/// logs Data to show what the manager passed in.
		/// </summary>
		private class ProbePopup : BasePopup
		{
			public override PopupName Name { get { return PopupName.MessagePopup; } }
			protected override void OnInit() { Log.Add(Name + " init"); }
			protected override void OnAddEvent() { base.OnAddEvent(); Log.Add(Name + " add"); }
			protected override void OnRemoveEvent() { base.OnRemoveEvent(); Log.Add(Name + " remove"); }
			protected override void OnShow() { Log.Add(Name + " show " + Data); }
			protected override void OnShowComplete() { Log.Add(Name + " shown"); }
			protected override void OnHide() { Log.Add(Name + " hide"); }
			protected override void OnHideComplete() { Log.Add(Name + " hidden"); }
		}

		/// <summary>
		/// Same logging as ProbePopup under another Name, giving the manager a second popup type to
		/// queue behind the first.
		/// </summary>
		private class OtherPopup : ProbePopup
		{
			public override PopupName Name { get { return PopupName.ConfirmationPopup; } }
		}

		/// <summary>
		/// Calls the non-public OnUpdateParameter on the parameter manager through reflection,
		/// which raises a parameter update to whoever is subscribed; if the method is renamed,
		/// GetMethod returns null and Invoke throws.
		/// </summary>
		private static void UpdateParameters()
		{
			typeof(SmartfoxParameterManager).GetMethod("OnUpdateParameter", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(GlobalManager.parameterManager, null);
		}

		private static string Drain()
		{
			string text = string.Join(",", Log);
			Log.Clear();
			return text;
		}

		[Fact]
		public void ViewInitsOnceAndBracketsItsEventsFollowingLanguageAndParametersOnlyWhileAdded()
		{
			ProbeView view = new GameObject("View").AddComponent<ProbeView>();
			// The second Init logs nothing, so the trace shows init and the first language pass
			// only once.
			view.Init();
			view.Init();
			Assert.Equal("init,lang", Drain());

			// Neither the language change nor the update may reach the view yet, because its
			// events are not added.
			GlobalManager.languageManager.ChangeLanguage("fr_FR");
			UpdateParameters();
			// The second AddEvent must not subscribe twice, or lang and param would each show up
			// twice.
			view.AddEvent();
			view.AddEvent();
			GlobalManager.languageManager.ChangeLanguage("fr_FR");
			UpdateParameters();
			view.RemoveEvent();
			view.RemoveEvent();
			// After RemoveEvent these changes must not be heard; the expected trace holds exactly
			// one lang and one param.
			GlobalManager.languageManager.ChangeLanguage("fr_FR");
			UpdateParameters();
			Assert.Equal("add,lang,param,remove", Drain());

			view.AddEvent();
			// Unity defers Destroy to the end of the frame, so Host.Frame is needed before the
			// destroyed view reports remove and stops hearing updates.
			UnityEngine.Object.Destroy(view.gameObject);
			Host.Frame();
			UpdateParameters();
			Assert.Equal("add,remove", Drain());
		}

		[Fact]
		public void PopupsShowHideAndQueueWithTheirDataAndEvents()
		{
			// The factories are registered under the "Popups/" path plus the popup's name;
			// ChatPopup is not registered, which drives the missing-prefab case at the end.
			Host.RegisterPrefab("Popups/MessagePopup", () => { GameObject go = new GameObject("MessagePopup"); go.AddComponent<ProbePopup>(); return go; });
			Host.RegisterPrefab("Popups/ConfirmationPopup", () => { GameObject go = new GameObject("ConfirmationPopup"); go.AddComponent<OtherPopup>(); return go; });
			PopupManager popups = GlobalManager.popupManager;
			List<string> events = new List<string>();
			EventHandler shown = (s, e) => events.Add("+" + ((BasePopup)s).Name);
			EventHandler hidden = (s, e) => events.Add("-" + ((BasePopup)s).Name);
			popups.ShowPopupHandler += shown;
			popups.HidePopupHandler += hidden;
			// Stderr is kept so the finally block can restore it after it is redirected to capture
			// the missing-prefab message.
			TextWriter stderr = Console.Error;
			StringWriter logs = new StringWriter();
			try
			{
				Assert.False(popups.HasAnyActivePopup);
				popups.ShowPopup(PopupName.MessagePopup, "a");
				Assert.True(popups.HasAnyActivePopup);
				Assert.Equal("MessagePopup init,MessagePopup add,MessagePopup show a", Drain());
				// Shown only arrives once the show has played for half a second, not within
				// ShowPopup.
				Host.AdvanceSeconds(0.5f);
				Assert.Equal("MessagePopup shown", Drain());

				// A popup is already up, so the second one is queued and none of its hooks run
				// yet.
				popups.AddPopupToShow(PopupName.ConfirmationPopup, "b");
				Assert.Equal("", Drain());
				BasePopup message = Host.Find("MessagePopup").GetComponent<BasePopup>();
				// Closing the message starts its hide and shows the queued popup in the same step;
				// the message object stays active until its hide finishes half a second later.
				Assert.True(Host.Click(message.CloseButton.gameObject));
				Assert.True(popups.HasAnyActivePopup);
				Assert.Equal("MessagePopup hide,MessagePopup remove,ConfirmationPopup init,ConfirmationPopup add,ConfirmationPopup show b", Drain());
				Assert.True(message.gameObject.activeSelf);
				Host.AdvanceSeconds(0.5f);
				Assert.False(message.gameObject.activeSelf);
				Assert.Equal("MessagePopup hidden,ConfirmationPopup shown", Drain());

				// With false, hide, remove and hidden are all logged within the call, and no popup
				// stays active.
				popups.HidePopup(PopupName.ConfirmationPopup, false);
				Assert.False(popups.HasAnyActivePopup);
				Assert.Equal("ConfirmationPopup hide,ConfirmationPopup remove,ConfirmationPopup hidden", Drain());
				// With nothing showing, the popup appears at once, and the existing MessagePopup
				// is reused: no init is logged and its Data becomes "c".
				popups.AddPopupToShow(PopupName.MessagePopup, "c");
				Assert.Equal("c", message.Data);
				Assert.Equal("MessagePopup add,MessagePopup show c", Drain());
				Assert.Equal(new[] { "+MessagePopup", "-MessagePopup", "+ConfirmationPopup", "-ConfirmationPopup", "+MessagePopup" }, events);

				// Showing a popup with no prefab writes an error and raises no show event, so the
				// count stays at 5.
				Console.SetError(logs);
				popups.ShowPopup(PopupName.ChatPopup);
				Assert.Contains("ChatPopup has no prefab", logs.ToString());
				Assert.Equal(5, events.Count);
			}
			finally
			{
				Console.SetError(stderr);
				popups.ShowPopupHandler -= shown;
				popups.HidePopupHandler -= hidden;
			}
		}

		[Fact]
		public void TimersCallEveryDelayUpToTheirRepeatCountOrUntilStopped()
		{
			int calls = 0;
			// Delay 0.5 s with 2 repeats: nothing at 0.4 s, the first call by 0.6 s, still one at
			// 0.9 s, and only two by 2.9 s because the repeat count caps it.
			TimerManager.Timer twice = new TimerManager.Timer(0.5f, 2, t => calls++);
			twice.StartTimer();
			Host.AdvanceSeconds(0.4f);
			Assert.Equal(0, calls);
			Host.AdvanceSeconds(0.2f);
			Assert.Equal(1, twice.CurrentRepeat);
			Host.AdvanceSeconds(0.3f);
			Assert.Equal(1, calls);
			Host.AdvanceSeconds(2f);
			Assert.Equal(2, calls);
			// ResetTimer sets CurrentRepeat back to 0, and the next start counts from zero again.
			twice.ResetTimer();
			Assert.Equal(0, twice.CurrentRepeat);
			twice.StartTimer();
			Host.AdvanceSeconds(0.6f);
			Assert.Equal(1, twice.CurrentRepeat);

			int endless = 0;
			// A repeat count of 0 means no limit; 2 s at 0.2 s a call gives 10, and the range
			// allows one less for frame rounding.
			TimerManager.Timer forever = new TimerManager.Timer(0.2f, 0, t => endless++);
			forever.StartTimer();
			Host.AdvanceSeconds(2f);
			Assert.InRange(endless, 9, 10);
			// After StopTimer another second adds no calls, so the repeat count still matches the
			// number of calls.
			forever.StopTimer();
			Host.AdvanceSeconds(1f);
			Assert.InRange(forever.CurrentRepeat, 9, 10);
			Assert.Equal(forever.CurrentRepeat, endless);

			int slow = 0;
			TimerManager.Timer late = new TimerManager.Timer(2f, 0, t => slow++);
			// The argument sets the first wait to 0.15 s; later calls keep the 2 s delay, so the
			// next one (at 2.15 s) has not come by 1.7 s.
			late.StartTimer(0.15f);
			Host.AdvanceSeconds(0.2f);
			Assert.Equal(1, slow);
			Host.AdvanceSeconds(1.5f);
			Assert.Equal(1, slow);
		}

		[Fact]
		public void SelectBoxClickMovesToTheNextValueAndWraps()
		{
			EnhancedSelectBox box = new GameObject("Box").AddComponent<EnhancedSelectBox>();
			List<object> changes = new List<object>();
			box.ChangeValueHandler += (s, e) => changes.Add(e.Value);
			box.Init(new object[] { 1, 2, 3 }, new[] { "one", "two", "three" });
			Assert.Equal("one", box.Label.text);
			Host.Click(box.gameObject);
			Assert.Equal(2, box.ValueSelect);
			Assert.Equal("two", box.Label.text);
			// SetIndex(2) selects the value 3 and raises a change; SetIndex(3) is past the end and
			// neither raises a change nor moves the selection, so the next click wraps from index
			// 2 to the value 1.
			box.SetIndex(2);
			box.SetIndex(3);
			Host.Click(box.gameObject);
			Assert.Equal(1, box.ValueSelect);
			Assert.Equal(new object[] { 2, 3, 1 }, changes);
			// The labels are replaced in place, and the label shows the one for the current index
			// 0.
			box.UpdateLabel(new[] { "un", "deux", "trois" });
			Assert.Equal("un", box.Label.text);
			// Once disposed, a click neither selects nor raises a change, and ValueSelect is null.
			box.Dispose();
			Host.Click(box.gameObject);
			Assert.Null(box.ValueSelect);
			Assert.Equal(3, changes.Count);
		}

		[Fact]
		public void SwitchingPanelWrapsBothWaysAndFollowsItsItems()
		{
			SwitchingPanel panel = new GameObject("Panel").AddComponent<SwitchingPanel>();
			SwitchingPanelItem[] items = panel.SwitchingItems;
			Func<string> shown = () => string.Join("", items.Select(i => i.gameObject.activeSelf ? "1" : "0"));
			panel.Init();
			// The panel has four items; ShowNextItem from the last one wraps to the first, and
			// GoBack on the first wraps to the last.
			panel.ShowItem(3);
			Assert.Equal("0001", shown());
			panel.ShowNextItem();
			Assert.Equal("1000", shown());
			items[0].GoBack();
			Assert.Equal("0001", shown());
			items[3].GoNext();
			items[0].GoNext();
			Assert.Equal("0100", shown());
			// After HideAllItems, ShowNextItem shows item 1.
			panel.HideAllItems();
			Assert.Equal("0000", shown());
			panel.ShowNextItem();
			Assert.Equal("0100", shown());
			// With the events removed, an item's GoNext no longer moves the panel.
			panel.RemoveEvent();
			items[1].GoNext();
			Assert.Equal("0100", shown());
		}

		[Fact]
		public void GameMenuSelectUpdatesChipsBySlotAndCentersOnTheFirstMatchingChip()
		{
			GameMenuSelect select = new GameObject("Select").AddComponent<GameMenuSelect>();
			// The item template gets a fixed height so the scroll position can be computed in a
			// world with no layout pass.
			select.GetComponentInChildren<GameMenuSelectItem>(true).GetComponentInChildren<LayoutElement>(true).preferredHeight = 100f;
			BetData[] datas = { new BetData(0, 0, true), new BetData(1, 10, false), new BetData(2, 20, false) };
			select.Init(datas);
			EnhancedScroll scroll = select.GetComponentInChildren<EnhancedScroll>();

			// The first entry takes the first argument and the rest take the array in order, so
			// [50, 50, 70] fills the two remaining slots and 70 is dropped; an empty array changes
			// only the first entry.
			select.UpdateChip(5, new[] { 50, 50, 70 });
			Assert.Equal(new[] { 5, 50, 50 }, datas.Select(d => d.Chip));
			select.UpdateChip(6, new int[0]);
			Assert.Equal(new[] { 6, 50, 50 }, datas.Select(d => d.Chip));

			// The first entry whose chip is 50 is index 1 of 3, which centres at 0.5; a chip that
			// no entry has scrolls to 1.
			select.SetCenterByChip(50);
			Assert.Equal(0.5f, scroll.ScrollNormalizedPosition, 4);
			select.SetCenterByChip(99);
			Assert.Equal(1f, scroll.ScrollNormalizedPosition, 4);

			GameMenuSelect single = new GameObject("Single").AddComponent<GameMenuSelect>();
			BetData[] one = { new BetData(0, 0, true) };
			single.Init(one);
			// With a single entry, the first argument is not applied and the chip stays 0.
			single.UpdateChip(5, new[] { 50 });
			Assert.Equal(0, one[0].Chip);
		}

		[Fact]
		public void RequestDataEscapesValuesAndReplacesRepeatedNames()
		{
			RequestData data = new RequestData();
			data.AddField("name", "a b&c");
			data.AddField("chip", 5);
			// Adding a name again replaces its value but keeps the field in its first position.
			data.AddField("name", "x");
			Assert.Equal("?name=x&chip=5", data.GetUrlParameters());
			data.AddField("q", "a b&c");
			// The URL form starts with "?", while the body from GetBytes does not; spaces are
			// encoded as "+" and "&" as "%26".
			Assert.Equal("name=x&chip=5&q=a+b%26c", Encoding.UTF8.GetString(data.GetBytes()));
		}
	}
}
