/*
 * Reads struct values through getter delegates and tells callbacks registered under a string key
 * when a value differs from the last one seen. Each ObserveTarget pairs a key with a RefVariable
 * and keeps its previous value. ChangeTracker keeps targets by key, subscriber lists by key, and a
 * reverse index from subscriber to key that RemoveSubscriber uses. Nothing fires by itself:
 * UpdateAll or UpdateProperty must be called to compare values and notify.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

namespace Bramero.Foundation
{
	/// <summary>
	/// GetValue runs the stored getter on every call, so it returns the value at the moment of
	/// reading rather than a copy kept here.
	/// </summary>
	public class RefVariable<T> where T : struct
	{
		private Func<T> getter;
		
		public T GetValue() => getter();

		public RefVariable(Func<T> getter) => this.getter = getter;
	}

	public class RefWritableVariable<T> : RefVariable<T> where T : struct
	{
		private Action<T> setter;

		public void SetValue(T value) => setter(value);

		public RefWritableVariable(Func<T> getter, Action<T> setter) : base(getter)
		{
			this.setter = setter;
		}
	}

	public class ObserveTarget<T> where T : struct
	{
		private string key;
		public string Key => key;

		private RefVariable<T> targetVariable;
		/// <summary>
		/// Starts as default(T). For int, a first read of 0 reports nothing, while a first read of
		/// 5 reports (key, 0, 5).
		/// </summary>
		private T prevValue;

		public ObserveTarget(string key, RefVariable<T> target)
		{
			this.key = key;
			targetVariable = target;
		}

		/// <summary>
		/// A null list notifies no one but still moves prevValue forward, so that change is never
		/// reported later.
		/// </summary>
		public void Update(List<OnPropertyChangedCallback<T>> subscribers)
		{
			T newValue = targetVariable.GetValue();
			if (!newValue.Equals(prevValue))
			{
				// prevValue moves only after every subscriber returns. If one throws, the same
				// change is reported again on the next Update.
				// A copy, so a subscriber may add or remove subscribers while being notified.
				subscribers?.GetRange(0, subscribers.Count).ForEach(p => p(key, prevValue, newValue));
				prevValue = newValue;
			}
		}
	}

	public class ChangeTracker<T> where T : struct
	{
		private Dictionary<string, ObserveTarget<T>> observeTargetDictionary = new Dictionary<string, ObserveTarget<T>>();
		private Dictionary<string, List<OnPropertyChangedCallback<T>>> keyToSubscriberIx = new Dictionary<string, List<OnPropertyChangedCallback<T>>>();
		/// <summary>
		/// Lets each delegate belong to one key; a second AddSubscriber with the same delegate
		/// throws from Add here.
		/// </summary>
		private Dictionary<OnPropertyChangedCallback<T>, string> subscriberToKeyIx = new Dictionary<OnPropertyChangedCallback<T>, string>();

		public ChangeTracker()
		{
		}

		public void AddTarget(ObserveTarget<T> target)
		{
			observeTargetDictionary.Add(target.Key, target);
		}

		public void RemoveTarget(ObserveTarget<T> target)
		{
			observeTargetDictionary.Remove(target.Key);
		}

		public void AddSubscriber(OnPropertyChangedCallback<T> sub, string key, T initialValue = default)
		{
			if (!keyToSubscriberIx.TryGetValue(key, out var subscriberList))
			{
				subscriberList = new List<OnPropertyChangedCallback<T>>();
				keyToSubscriberIx.Add(key, subscriberList);
			}

			subscriberList.Add(sub);
			subscriberToKeyIx.Add(sub, key);
		}

		public void RemoveSubscriber(OnPropertyChangedCallback<T> sub)
		{
			// Unknown delegates are ignored. The key's list stays in place even when it becomes
			// empty.
			if (subscriberToKeyIx.TryGetValue(sub, out var key))
			{
				if (keyToSubscriberIx.TryGetValue(key, out var subscriberList))
				{
					subscriberList.Remove(sub);
				}

				subscriberToKeyIx.Remove(sub);
			}
		}

		public void UpdateAll()
		{
			foreach (var targetKV in observeTargetDictionary)
			{
				// Targets whose key has no list entry are skipped and keep their old prevValue. A
				// key whose list exists but is empty still advances.
				if (keyToSubscriberIx.TryGetValue(targetKV.Key, out var subscriberList))
				{
					targetKV.Value.Update(subscriberList);
				}
			}
		}

		public void UpdateProperty(string key)
		{
			if (observeTargetDictionary.TryGetValue(key, out var target))
			{
				// When no list exists this passes null, so unlike UpdateAll the target's prevValue
				// still advances.
				keyToSubscriberIx.TryGetValue(target.Key, out var subscriberList);
				target.Update(subscriberList);
			}
		}
	}
}
