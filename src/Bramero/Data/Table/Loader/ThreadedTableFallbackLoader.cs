/*
 * Keeps the list passed to PostProcess once loading completes, so FallbackProcess can later hand
 * it to an IFallbackTableProcessor. Before that the list is null, and a null processor is ignored.
 */
using System.Collections.Generic;

namespace Bramero.Data.Table.Loader
{
    public abstract class ThreadedTableFallbackLoader<T> : ThreadedTableLoader<T> where T : class, new()
    {
        IList<T> elementList;
        protected override void PostProcess(IList<T> loadedElementList)
        {
            elementList = loadedElementList;
        }

        public void FallbackProcess(IFallbackTableProcessor<T> processor)
        {
            if (null != processor)
                processor.FallbackProcess(elementList);
        }
    }

}
