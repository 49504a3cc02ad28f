/*
 * Turns a table file's bytes into a list of T, either straight from CSV or from a BCC container.
 * In the container, chunk 0 holds the binary form and chunk 1 a CSV copy used when binary decoding
 * fails. StartLoadingAsync performs the decoding inside the call. CompleteLoading is then iterated
 * as a coroutine: it polls a shared running flag, reports progress, rethrows any stored exception,
 * passes the list to PostProcess and drops its own references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Csv.Serialization;
using Bramero.Data.Serialization.Bsv;

namespace Bramero.Data.Table.Loader
{
    public abstract class ThreadedTableLoader<T> : IThreadedTableLoader where T : class, new()
    {
        TableType tableType;

        Thread thread = null;
        /// <summary>
        /// Accessed only through Interlocked; 0 means no decode is running, and CompleteLoading
        /// keeps yielding while the value is non-zero.
        /// </summary>
        int interlockedThreadRunningState = 0;

        IList<T> loadedElementList;

        float loadProgress = 0.0f;
        public float LoadProgress
        {
            get { return loadProgress; }
        }

        protected abstract void PostProcess(IList<T> loadedElementList);
        CsvSerializer<T> serializer;
        /// <summary>
        /// The decoder stores an exception here instead of letting it escape, and CompleteLoading
        /// rethrows it inside the caller's coroutine.
        /// </summary>
        Exception savedException = null;

        byte[] tableBuffer;
        private void DeserializeThreaded(object param)
        {
            tableBuffer = param as byte[];

            try {
                switch (tableType) {
                    case TableType.Csv:
                        using (MemoryStream ms = new MemoryStream(tableBuffer)) {
                            serializer = new CsvSerializer<T>();
                            loadedElementList = serializer.Deserialize(ms) as IList<T>;
                        }
                        break;

                    case TableType.Bsv:
                        {
                            loadProgress = 0.0f;

                            BCCFile bccFile = new BCCFile(tableBuffer, 0, tableBuffer.Length);
                            
                            {   // 바이너리
                                try
                                {
                                    var chunk = bccFile.GetChunk(0);
                                    chunk.Initialize();

                                    // A null result, from a schema mismatch or a missing
                                    // serializer, or any exception in this block sends loading on
                                    // to the CSV chunk.
                                    loadedElementList = BinSerializer.DeserializeList<T>(chunk.Stream);

                                    chunk.Wipe();
                                }
                                catch (Exception)
                                {
                                    loadedElementList = null;
                                }
                            }

                            if (null == loadedElementList)
                            {
                                // fallback csv
                                var chunk = bccFile.GetChunk(1);
                                chunk.Initialize();

                                using (MemoryStream ms = new MemoryStream(chunk.Stream.Bytes, chunk.Stream.Offset, chunk.Stream.Length)) {
                                    serializer = new CsvSerializer<T>();
                                    loadedElementList = serializer.Deserialize(ms) as IList<T>;
                                }

                                chunk.Wipe();
                            }

                            loadProgress = 1.0f;
                            break;
                        }
                }
                
            } catch (Exception e) {
                savedException = e;
            } finally {
                // Runs after both success and failure, so the flag reads 0 and CompleteLoading can
                // leave its loop.
                Interlocked.Exchange(ref interlockedThreadRunningState, 0);
            }
        }

        public void StartLoadingAsync(byte[] csvFileByte, TableType type = TableType.Csv)
        {
            // Does nothing while the thread field holds a live thread; otherwise decoding finishes
            // on the caller's thread before this method returns.
            if (null != thread && thread.IsAlive)
                return;
            tableType = type;
            DeserializeThreaded(csvFileByte);
        }

        public IEnumerator CompleteLoading(Action<float> progressUpdater = null)
        {
            int copiedRunningState;
            do {
                // CompareExchange with 0 as both value and comparand never changes the flag and
                // serves as an atomic read.
                copiedRunningState = Interlocked.CompareExchange(ref interlockedThreadRunningState, 0, 0);

                // Progress is taken from the CSV serializer only; on the binary path serializer is
                // null and loadProgress keeps the value the decoder set.
                if (serializer != null)
                {
                    loadProgress = serializer.Progress;
                    if (null != progressUpdater)
                        progressUpdater(loadProgress);
                }

                // The do-while yields at least once, so even a finished load takes one frame
                // before PostProcess.
                yield return null;
            } while (0 != copiedRunningState);

            if (null != savedException)
                throw savedException;

            loadProgress = 1.0f;
            if (null != progressUpdater)
                progressUpdater(loadProgress);
            PostProcess(loadedElementList);

            // Clearing these fields means the loader holds no reference to the list or the
            // serializer after PostProcess.
            loadedElementList = null;
            serializer = null;
        }
    }

}
