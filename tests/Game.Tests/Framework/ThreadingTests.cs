/*
 * Checks the engine's threading helpers: the shared worker pool, the per-frame task scheduler, the
 * countdown timer and the coroutine host. The pool tests call Initialize first and Cleanup last,
 * inside finally, because ThreadPool.Instance is one object shared by every test. Frame-driven
 * checks advance the engine with EngineLoop, so counts can be read after an exact number of
 * frames.
 */
using System;
using System.Linq;
using Bramero.Data.User;
using Bramero.Foundation;
using Bramero.Foundation.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    /// <summary>
    /// xUnit runs classes that share a collection one after another, which keeps these singletons
    /// from being used by two tests at once.
    /// </summary>
    [Collection("Engine")]
    public class ThreadingTests
    {
        [Fact]
        public void ThreadPool_runs_tasks_on_its_workers_and_joins_them()
        {
            var pool = ThreadPool.Instance;
            pool.Initialize();
            try
            {
                // The tasks add 1 to 10, so a full run gives 55; the caller's thread id is kept to
                // show that no task ran on the test thread.
                int sum = 0, completed = 0, caller = Environment.CurrentManagedThreadId;
                // Workers enqueue their thread ids concurrently.
                var threads = new InterlockedQueue<int>();
                var tasks = Enumerable.Range(1, 10).Select(i => new ThreadPool.ConcurrentTask
                {
                    Task = () => { System.Threading.Interlocked.Add(ref sum, i); threads.Enqueue(Environment.CurrentManagedThreadId); },
                    OnCompleted = () => System.Threading.Interlocked.Increment(ref completed),
                }).ToList();
                tasks.ForEach(pool.AddTask);
                // Join blocks, so it runs inside Task.Run with a 10 second Wait; a hung pool then
                // fails the assertion instead of stalling the run.
                Assert.True(System.Threading.Tasks.Task.Run(() => tasks.ForEach(t => t.Join())).Wait(10000));
                Assert.Equal(55, sum);
                Assert.Equal(10, completed);
                Assert.All(tasks, t => Assert.True(t.Completed));
                Assert.DoesNotContain(caller, threads.FlushToList());
                // FlushToList must also leave the queue empty.
                Assert.True(threads.IsEmpty);
            }
            finally
            {
                pool.Cleanup();
            }
        }

        [Fact]
        public void ThreadPool_keeps_running_tasks_after_one_throws()
        {
            var pool = ThreadPool.Instance;
            pool.Initialize();
            try
            {
                var tasks = Enumerable.Range(0, 3).Select(i => new ThreadPool.ConcurrentTask { Task = () => throw new InvalidOperationException() }).ToList();
                tasks.ForEach(pool.AddTask);
                // Join must return for tasks whose body threw.
                Assert.True(System.Threading.Tasks.Task.Run(() => tasks.ForEach(t => t.Join())).Wait(10000));
                bool ran = false;
                // A task queued after the three failures still has to run, showing the workers
                // went on after the exceptions.
                var last = new ThreadPool.ConcurrentTask { Task = () => ran = true };
                pool.AddTask(last);
                Assert.True(System.Threading.Tasks.Task.Run(last.Join).Wait(10000));
                Assert.True(ran);
            }
            finally
            {
                pool.Cleanup();
            }
        }

        [Fact]
        public void TaskScheduler_calls_back_at_intervals_unless_paused_or_removed()
        {
            var scheduler = TaskScheduler.Instance;
            int every = 0, slow = 0;
            // Interval 0 fires on each frame; interval 60 must not come due within the seven
            // frames run below.
            int id = scheduler.RegisterScheduledTask(() => every++, 0);
            int slowId = scheduler.RegisterScheduledTask(() => slow++, 60);
            try
            {
                EngineLoop.RunFrames(2);
                Assert.Equal(2, every);
                scheduler.Pause();
                EngineLoop.RunFrames(3);
                Assert.Equal(2, every);
                scheduler.Unpause();
                EngineLoop.RunFrame();
                Assert.Equal(3, every);
                scheduler.RemoveScheduledTask(id);
                EngineLoop.RunFrame();
                Assert.Equal(3, every);
                Assert.Equal(0, slow);
            }
            finally
            {
                // Removal is repeated here so both tasks leave the shared scheduler even when an
                // assertion throws; on success id is removed a second time.
                scheduler.RemoveScheduledTask(id);
                scheduler.RemoveScheduledTask(slowId);
            }
        }

        [Fact]
        public void DefaultTimer_counts_down_to_zero()
        {
            var timer = new DefaultTimer();
            timer.Initialize("energy", 90);
            timer.Update();
            // Either 89 or 90 seconds remain, depending on whether a clock second turned between
            // Initialize and Update.
            Assert.InRange(timer.RemainTime, 89, 90);
            // Started 5 seconds ago with 3 to run: RemainTime reads 3 until Update, after which it
            // is 0, not -2.
            timer.Initialize("energy", DateTime.UtcNow.AddSeconds(-5), 3);
            Assert.Equal(3, timer.RemainTime);
            timer.Update();
            Assert.Equal(0, timer.RemainTime);
        }

        [Fact]
        public void CoroutineTaskManager_keeps_its_host_when_another_instance_is_destroyed()
        {
            var host = new GameObject("tasks").AddComponent<CoroutineTaskManager>();
            var other = new GameObject("tasks2").AddComponent<CoroutineTaskManager>();
            try
            {
                UnityEngine.Object.Destroy(other.gameObject);
                // Unity carries out Destroy after the current frame, so a frame runs before the
                // check.
                EngineLoop.RunFrame();
                Assert.NotNull(CoroutineTaskManager.AddTask(new[] { 0 }.GetEnumerator()));
            }
            finally
            {
                UnityEngine.Object.Destroy(host.gameObject);
                // The frame lets the destroy complete before the next test.
                EngineLoop.RunFrame();
            }
        }
    }
}
