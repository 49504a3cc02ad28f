/*
 * Wraps a Queue behind one lock object so producer and consumer threads can share it, with every
 * member holding the lock for its whole operation. Count and IsEmpty return snapshots that may
 * already be stale when the caller acts, so TryDequeue is the way to take an item without racing.
 * FlushToList drains every queued item under one lock, so items enqueued concurrently land either
 * wholly in this batch or in the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bramero.Foundation.Threading
{
	public sealed class InterlockedQueue<T>
	{
		private Queue<T> queue;

		private object lockObj = new object();

		public InterlockedQueue()
		{
			queue = new Queue<T>(); ;
		}

		public InterlockedQueue(IEnumerable<T> collection)
		{
			queue = new Queue<T>(collection);
		}

		public InterlockedQueue(int count)
		{
			queue = new Queue<T>(count);
		}

		// count
		public int Count
		{
			get
			{
				lock (lockObj)
				{
					return queue.Count;
				}
			}
		}

		public bool IsEmpty
		{
			get
			{
				lock (lockObj)
				{
					return queue.Count == 0;
				}
			}
		}

		// operations
		public List<T> FlushToList()
		{
			lock (lockObj)
			{
				var outList = new List<T>(queue.Count);
				while (queue.Count > 0)
				{
					outList.Add(queue.Dequeue());
				}
				return outList;
			}
		}

		/// <summary>
		/// Appends to outList without clearing it, keeping queue order.
		/// </summary>
		public void FlushToList(List<T> outList)
		{
			lock (lockObj)
			{
				while (queue.Count > 0)
				{
					outList.Add(queue.Dequeue());
				}
			}
		}

		public void Enqueue(T elem)
		{
			lock (lockObj)
			{
				queue.Enqueue(elem);
			}
		}

		public bool TryDequeue(out T result)
		{
			// Callers get default(T) whenever this returns false.
			result = default(T);

			lock (lockObj)
			{
				if (queue.Count > 0)
				{
					result = queue.Dequeue();
					return true;
				}
			}

			return false;
		}

		public bool TryPeek(out T result)
		{
			result = default;
			lock (lockObj)
			{
				if (queue.Count > 0)
				{
					result = queue.Peek();
					return true;
				}
			}

			return false;
		}

		public void Clear()
		{
			lock (lockObj)
			{
				queue.Clear();
			}
		}
	}
}
