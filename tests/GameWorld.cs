using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.Obdalio;
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.Smartfox;
using Com.Obdalio.Storage;
using Com.Obdalio.WebService;
using Servers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rami.Tests
{
	/// <summary>
	/// The shared fixture: one game world at a time (the Unity stand-in is static). Start gives a
	/// fresh start of the app with its own storage and account store; Restart starts it again
	/// keeping them (a second run).
	/// </summary>
	public static class GameWorld
	{
		/// <summary>The temp folder of the current run's storage (Application.persistentDataPath) and accounts.</summary>
		public static string DataPath { get; private set; }

		/// <summary>
		/// A fresh app start: empty storage and account store, the servers (unless servers is false),
		/// the example's scenes and prefabs, Intro loaded and one second played.
		/// </summary>
		public static void Start(bool servers = true)
		{
			if (DataPath != null && Directory.Exists(DataPath))
			{
				Directory.Delete(DataPath, true);
			}
			DataPath = Path.Combine(Path.GetTempPath(), "rami-tests", Guid.NewGuid().ToString("N"));
			Restart(servers);
		}

		/// <summary>The app started again: same storage and accounts as the last Start.</summary>
		public static void Restart(bool servers = true)
		{
			Clear();
			Host.PersistentDataPath = DataPath;
			ServerHost.AccountStorePath = Path.Combine(DataPath, "accounts.json");
			if (servers)
			{
				ServerHost.Start();
			}
			Example.Scenes.Register();
			Host.LoadScene("Intro");
			Host.AdvanceSeconds(1f);
		}

		/// <summary>The app started again with that token stored from a guest login: it logs in by itself.</summary>
		public static void RestartWithToken(string token)
		{
			StorageManager.Save(StorageKey.ObdalioToken, token);
			StorageManager.Save(StorageKey.LoginType, LoginType.Guest);
			Restart();
		}

		/// <summary>Ends the last world and the game's state that outlives Host.Reset.</summary>
		private static void Clear()
		{
			if (GlobalManager.GameManager.IsOffline || (GlobalManager.TableManager.Status != TableStatus.Undefined && SmartfoxManager.Instance.IsConnected))
			{
				GlobalManager.TableManager.Leave();
				SmartfoxManager.Instance.ProcessEvents();
			}
			if (Controller.Instance != null)
			{
				// The scene's views leave the controller's events while it still lives.
				Host.LoadScene("Empty");
			}
			Host.Reset();
			ServerHost.Stop();
			DropDestroyedHandlers();
			WSManager.Instance.Logout();
			SmartfoxManager.Instance.Logout();
			// Events the last world left queued (connection lost, a reconnect) go to no one.
			SmartfoxManager.Instance.ProcessEvents();
			SmartfoxManager.Instance.ProcessEvents();
			GlobalManager.InGame = null;
		}

		/// <summary>
		/// A view destroyed without leaving the managers' events (Host.Reset alone, an exception in
		/// its OnRemoveEvent) would still hear the next world: its handlers go.
		/// </summary>
		private static void DropDestroyedHandlers()
		{
			List<object> owners = typeof(GlobalManager).GetProperties(BindingFlags.Public | BindingFlags.Static)
				.Select(p => p.GetValue(null)).Where(o => o != null && !(o is UnityEngine.Object)).ToList();
			owners.AddRange(typeof(WSManager).GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.GetValue(WSManager.Instance)));
			owners.Add(Model.Instance);
			foreach (object owner in owners)
			{
				for (Type t = owner.GetType(); t != null; t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						Delegate handlers = field.GetValue(owner) as Delegate;
						if (handlers != null)
						{
							field.SetValue(owner, handlers.GetInvocationList().Where(h => !IsDestroyed(h.Target)).Aggregate((Delegate)null, Delegate.Combine));
						}
					}
				}
			}
		}

		private static bool IsDestroyed(object target)
		{
			UnityEngine.Object unityObject = target as UnityEngine.Object;
			return (object)unityObject != null && unityObject == null;
		}

		public static void Wait(float seconds)
		{
			Host.AdvanceSeconds(seconds);
		}

		/// <summary>Clicks the active object of that name or path, then plays one second.</summary>
		public static void Click(string nameOrPath)
		{
			Assert.True(Host.Click(nameOrPath), "nothing to click at " + nameOrPath);
			Host.AdvanceSeconds(1f);
		}

		public static string Screen
		{
			get { return Host.DumpScreen(); }
		}

		/// <summary>The text of the label shown at that name or path; fails when none is shown.</summary>
		public static string Text(string nameOrPath)
		{
			GameObject found = Host.Find(nameOrPath);
			Assert.True(found != null, "nothing shown at " + nameOrPath + "\n" + Screen + string.Join("\n", Host.Errors));
			return found.GetComponent<UnityEngine.UI.Text>().text;
		}

		public static bool Shows(string text)
		{
			return Host.DumpScreen().Contains(text);
		}

		/// <summary>The login page's guest button, then two seconds: logged in, the menu shown.</summary>
		public static void GuestLogin()
		{
			Click("GuestLoginButton");
			Wait(1f);
		}
	}
}
