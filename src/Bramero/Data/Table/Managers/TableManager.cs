/*
 * Base class for loading game data tables inside Unity coroutines. Each LoadAsync call prefers a
 * valid .bsv file over the .csv one, fetches the bytes and drives a table loader through
 * CompleteLoading. It then hands the loader to a setter and counts finished loads for progress.
 * Other routines can be queued with AddConcurrentTask and awaited together through
 * WaitForConcurrentTask, which empties the queue afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bramero.Data.Serialization.Bsv;
using Bramero.Data.Table.Loader;
using UnityEngine;
using UnityEngine.Assertions;

namespace Bramero.Data.Table.Managers
{
    /// <summary>
    /// 게임 데이터 테이블의 로드와 저장을 관리하는 클래스.
    /// </summary>
    /// <remarks>
    /// TableManager was born for ease and acceleration of using tables. it takes care of file loading, serializing, and use of them.
    /// </remarks>
    public abstract class TableManager
    {
        private List<Coroutine> concurrentTasks = new List<Coroutine>();

        int loadCount = 0;
        float currentAmount = 0;
        public float LoadAmount
        {
            // The whole part is the number of finished loads and the fraction is the current
            // load's progress; for example, three tables done and the fourth at 0.5 gives 3.5.
            get { return loadCount + currentAmount; }
        }
        protected System.Action<float> loadAmountAccessor = null;

        void LoadAmountUpdater(float v)
        {
            currentAmount = v;
            if (null != loadAmountAccessor)
                loadAmountAccessor(LoadAmount);
        }
        public abstract IEnumerator LoadYield(int iPathType, string tablePath, string dotName, System.Action<float> loadAmountAccessor);

        protected IEnumerator LoadAsync<T>(int iPathType, string completePath, System.Action<T> loaderSetter) where T : class, IThreadedTableLoader, new() {
            T loader = default(T);
            TableType tableType = TableType.Csv;
            
            // if completePath doesn't end with "bsv" .. change csvPath to binaryPath
            if (!completePath.ToLower().EndsWith("bsv"))
            {
                // binary path
                string binaryPath = completePath.Substring(0, completePath.Length - ".csv".Length) + ".bsv";
                // The last four characters were replaced without checking them, so
                // "Tables/Item.csv" becomes "Tables/Item.bsv". The path and type switch only if
                // BCCFile accepts that file; otherwise the CSV path stays.
                if (BCCFile.CheckValidFile(binaryPath))
                {
                    completePath = binaryPath;
                    tableType = TableType.Bsv;
                }
            }
            else
                tableType = TableType.Bsv;

            yield return NFLU.LoadYield(iPathType, 0, completePath, ret =>
            {
                // The loader is created before the null check, so with no bytes nothing is
                // decoded, and CompleteLoading later passes a null list to PostProcess.
                loader = new T();
                if (ret[0].Bytes == null) {
                    return;
                }
                loader.StartLoadingAsync(ret[0].Bytes, tableType);
            });

            // Loader progress goes through LoadAmountUpdater, which stores it and, if an accessor
            // is set, reports the combined LoadAmount to it.
            yield return CoroutineTaskManager.AddTask(loader.CompleteLoading(LoadAmountUpdater));
            loaderSetter(loader);

            // Each finished table adds one to LoadAmount, and the next load starts from a fraction
            // of 0.
            currentAmount = 0;
            ++loadCount;
        }

        /// <summary>
        /// Follows the same flow as the overload above, but the loader comes from the ctor
        /// delegate, so T needs no parameterless constructor.
        /// </summary>
        protected IEnumerator LoadAsync<T>(int iPathType, string completePath, Func<T> ctor, System.Action<T> loaderSetter) where T : class, IThreadedTableLoader
        {
            T loader = default(T);
            TableType tableType = TableType.Csv;

            // if completePath doesn't end with "bsv" .. change csvPath to binaryPath
            if (!completePath.ToLower().EndsWith("bsv"))
            {
                // binary path
                string binaryPath = completePath.Substring(0, completePath.Length - ".csv".Length) + ".bsv";
                if (BCCFile.CheckValidFile(binaryPath))
                {
                    completePath = binaryPath;
                    tableType = TableType.Bsv;
                }
            }
            else
                tableType = TableType.Bsv;

            yield return NFLU.LoadYield(iPathType, 0, completePath, ret =>
            {
                loader = ctor();
                if (ret[0].Bytes == null) {
                    return;
                }
                loader.StartLoadingAsync(ret[0].Bytes, tableType);
            });

            yield return CoroutineTaskManager.AddTask(loader.CompleteLoading(LoadAmountUpdater));
            loaderSetter(loader);

            currentAmount = 0;
            ++loadCount;
        }

        protected void AddConcurrentTask(IEnumerator routine) {
            var task = CoroutineTaskManager.AddTask(routine);
            concurrentTasks.Add(task);
        }

        IEnumerator _WaitForConcurrentTask() {
            bool waited = false;
            for (int i = 0; i < concurrentTasks.Count; ++i) {
                // Null entries are skipped; the rest are awaited one after another in the order
                // they were added.
                if (null != concurrentTasks[i]) {
                    waited = true;
                    yield return concurrentTasks[i];
                }
            }
            

            // With nothing to wait on, the routine still yields one frame.
            if (!waited) {
                yield return null;
            }
            // Clearing the list afterwards means the next batch of concurrent tasks starts from an
            // empty list.
            concurrentTasks.Clear();
        }

        protected Coroutine WaitForConcurrentTask() {
            return CoroutineTaskManager.AddTask(_WaitForConcurrentTask());
        }
    }
}
