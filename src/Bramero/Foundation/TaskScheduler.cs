/*
 * Invokes registered callbacks at fixed intervals from a Unity Update loop, through a lazily
 * created instance. Each task keeps a last-run time, and Update fires the task once the current
 * UTC time reaches that time plus the interval. Pause and Unpause nest through a counter. The
 * first Pause records each task's time until due, and the final Unpause rebases the last-run times
 * from that record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Bramero.Foundation
{
	public class TaskScheduler : MonoBehaviour
	{
		private class Task
		{
			public int Id;
			public Action Callback;
			public long IntervalTicks;
			public DateTime LastInvokedTime;
			public TimeSpan PauseDiff;
		}

		private static TaskScheduler instance;

		public static TaskScheduler Instance
		{
			get
			{
				if (instance == null)
				{
					// Creates a host GameObject marked DontDestroyOnLoad, so the component
					// survives scene loads and its Update runs every frame.
					GameObject gameObject = new GameObject(typeof(TaskScheduler).Name);
					UnityEngine.Object.DontDestroyOnLoad(gameObject);
					instance = gameObject.AddComponent<TaskScheduler>();
				}
				return instance;
			}
		}

		private Dictionary<int, Task> taskDictionary = new Dictionary<int, Task>();

		private int nextId = 1;

		/// <summary>
		/// Counts nested Pause calls; while it is above zero, Update does nothing.
		/// </summary>
		private int pauseStack;

		public int RegisterScheduledTask(Action task, int intervalSeconds) {
			Task newTask = new Task ();
			newTask.Id = nextId;
			newTask.Callback = task;
			// A 5 second interval becomes 50,000,000 ticks. The first call comes one interval
			// after registration.
			newTask.IntervalTicks = intervalSeconds * TimeSpan.TicksPerSecond;
			newTask.LastInvokedTime = DateTime.UtcNow;

			taskDictionary.Add (newTask.Id, newTask);
			nextId++;

			return newTask.Id;
		}

		public void RemoveScheduledTask(int id) {
			taskDictionary.Remove (id);
		}

		public void Clear() {
			taskDictionary.Clear ();
		}

		public void Pause () {
			if (pauseStack == 0) {
				DateTime now = DateTime.UtcNow;
				foreach (var pair in taskDictionary) {
					Task task = pair.Value;
					TimeSpan diff = task.LastInvokedTime.AddTicks (task.IntervalTicks) - now;
					task.PauseDiff = diff;
				}
			}
			pauseStack++;
		}

		public void Unpause () {
			pauseStack--;
			if (pauseStack == 0) {
				foreach (var pair in taskDictionary) {
					Task task = pair.Value;
					task.LastInvokedTime = DateTime.UtcNow.AddTicks (task.PauseDiff.Ticks);
				}
			}
		}

		private void Update() {

			if (pauseStack > 0) {
				return;
			}

			DateTime now = DateTime.UtcNow;
			foreach (var pair in taskDictionary) {
				Task task = pair.Value;
				DateTime nextInvoked = task.LastInvokedTime.AddTicks (task.IntervalTicks);
				if (now >= nextInvoked) {
					task.Callback.Invoke ();
					// Advancing from the scheduled time rather than from now keeps the schedule
					// from drifting. Because each frame fires a task at most once, a lag of
					// several intervals is caught up over the following frames.
					task.LastInvokedTime = nextInvoked;
				}
			}
		}
	}
}
