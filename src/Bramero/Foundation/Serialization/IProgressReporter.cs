/*
 * Internal contract exposing a read-only float Progress for serialization work.
 */
namespace Bramero.Foundation.Serialization
{
    internal interface IProgressReporter<T>
    {
        float Progress { get; }
    }
}
