/*
 * Hook that receives the list of loaded table elements for further processing.
 */
using System.Collections.Generic;

namespace Bramero.Data.Table.Loader
{
    public interface IFallbackTableProcessor<T>
    {
        void FallbackProcess(IList<T> loadedElementList);
    }
}
