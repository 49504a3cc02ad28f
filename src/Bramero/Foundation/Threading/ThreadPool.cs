/*
 * Runs ConcurrentTask objects on a fixed set of two worker threads. AddTask enqueues the task and
 * signals an AutoResetEvent. Each Set releases one waiting worker, which takes one task.
 * Initialize must run before tasks can execute. Cleanup sets reqExit and joins each worker, which
 * can take up to the 200 ms wait timeout, then drops queued tasks without running them.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace Bramero.Foundation.Threading
{
	// 스레드 풀
	public sealed class ThreadPool : Singleton<ThreadPool>
	{
		public class ConcurrentTask
		{
			public bool Completed { get; internal set; }
			public Action Task;
			public Action OnCompleted;

			/// <summary>
			/// Polls every 10 ms. A task dropped by Cleanup is never marked Completed, so Join on
			/// it does not return.
			/// </summary>
			public void Join()
			{
				while (!Completed)
				{
					Thread.Sleep(10);
				}
			}
		}

		private volatile bool reqExit = false;
		private int maxThreadCount = 2;
		private List<InnerThread> threads = new List<InnerThread>();
		private AutoResetEvent taskEvent = new AutoResetEvent(false);
		private InterlockedQueue<ConcurrentTask> taskQueue = new InterlockedQueue<ConcurrentTask>();
		
		private class InnerThread
		{
			internal Thread thread;
			internal int debugThreadIdx;
		}

		public void Initialize()
		{
			reqExit = false;
			for (int i = 0; i < maxThreadCount; ++i)
			{
				var thread = new InnerThread() { thread = new Thread(ThreadWorker), debugThreadIdx = i };
				threads.Add(thread);
				thread.thread.Start(thread);
			}
		}

		public void Cleanup()
		{
			reqExit = true;
			for (int i = 0; i < maxThreadCount; ++i)
			{
				threads[i].thread.Join();
			}
			threads.Clear();
			taskQueue.Clear();
		}

		public void AddTask(ConcurrentTask task)
		{
			taskQueue.Enqueue(task);
			taskEvent.Set();
		}

		private void ThreadWorker(object obj)
		{
			while (!reqExit)
			{
				// The timeout lets an idle worker notice reqExit within about 200 ms.
				if (taskEvent.WaitOne(200))
				{
					if (taskQueue.TryDequeue(out var task))
					{
						try
						{
							task.Task();
							// OnCompleted runs on the worker thread and only when Task did not
							// throw. Completed is set after both.
							task.OnCompleted?.Invoke();
						}
						catch (Exception)
						{
							// A throwing task must not end the worker.
						}
						finally
						{
							task.Completed = true;
						}

						// Several AddTask calls before a worker wakes collapse into one signal, so
						// re-signalling after each task lets a worker take the remaining items.
						taskEvent.Set();
					}
				}
			}
		}
	}
}
