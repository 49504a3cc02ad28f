/*
 * Table loading is split into two calls: StartLoadingAsync takes raw bytes and a TableType (Csv by
 * default), and CompleteLoading returns an enumerator that can report float progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bramero.Data.Table.Loader
{
    public enum TableType
    {
        Csv,
        DatCsv,
        Bsv,        // Byte Struct
    }

    public interface IThreadedTableLoader
    {
        void StartLoadingAsync(byte[] csvFileByte, TableType type = TableType.Csv);

        IEnumerator CompleteLoading(Action<float> progressUpdater = null);
    }
}
