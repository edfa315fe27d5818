using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Obdalio.Utils.Timer
{
	/// <summary>
	/// Runs the started timers on the frame clock, from a kept object it creates when the first
	/// timer starts.
	/// </summary>
	public class TimerManager : MonoBehaviour
	{
		private const string NAME = "TimerManager";

		private static TimerManager _instance;
		private static readonly List<Timer> _timers = new List<Timer>();

		private static void Register(Timer timer)
		{
			if (!_timers.Contains(timer))
			{
				_timers.Add(timer);
			}
			// The Unity null check also catches a host object destroyed with its world.
			if (_instance == null)
			{
				GameObject obj = new GameObject(NAME);
				_instance = obj.AddComponent<TimerManager>();
				DontDestroyOnLoad(obj);
			}
		}

		private static void Unregister(Timer timer)
		{
			_timers.Remove(timer);
		}

		/// <summary>
		/// The kept object goes only with the whole world (a host reset), and its timers with it.
		/// </summary>
		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
				_timers.Clear();
			}
		}

		private void Update()
		{
			float deltaTime = Time.deltaTime;
			// A copy, since a timer's callback may start or stop timers.
			Timer[] timers = _timers.ToArray();
			for (int i = 0; i < timers.Length; i++)
			{
				timers[i].Tick(deltaTime);
			}
		}

		/// <summary>
		/// Calls its handler every Delay seconds, Repeat times (0: until stopped). CurrentRepeat
		/// counts the calls made since the last ResetTimer, the current call included.
		/// </summary>
		public class Timer
		{
			private readonly Action<Timer> _handler;
			private float _remainTime;
			private bool _isRunning;

			public Timer(float delay, int repeat, Action<Timer> handler)
			{
				Delay = delay;
				Repeat = repeat;
				_handler = handler;
			}

			public float Delay { get; set; }

			public int Repeat { get; set; }

			public int CurrentRepeat { get; private set; }

			/// <summary>
			/// Starts or restarts the countdown to the next call; the first call comes after
			/// firstDelay seconds, or after Delay when none is given.
			/// </summary>
			public void StartTimer(float firstDelay = -1f)
			{
				_remainTime = firstDelay >= 0f ? firstDelay : Delay;
				_isRunning = true;
				Register(this);
			}

			/// <summary>
			/// Stops the calls and keeps CurrentRepeat.
			/// </summary>
			public void StopTimer()
			{
				_isRunning = false;
				Unregister(this);
			}

			/// <summary>
			/// Stops the calls and sets CurrentRepeat back to 0.
			/// </summary>
			public void ResetTimer()
			{
				StopTimer();
				CurrentRepeat = 0;
			}

			internal void Tick(float deltaTime)
			{
				if (!_isRunning)
				{
					return;
				}
				_remainTime -= deltaTime;
				// One call a frame at most; a frame longer than the delay is caught up on the next
				// frames.
				if (_remainTime <= 0f)
				{
					CurrentRepeat++;
					if (Repeat > 0 && CurrentRepeat >= Repeat)
					{
						StopTimer();
					}
					else
					{
						_remainTime += Delay;
					}
					if (_handler != null)
					{
						_handler(this);
					}
				}
			}
		}
	}
}
