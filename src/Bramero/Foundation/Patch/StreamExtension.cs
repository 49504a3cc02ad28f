/*
 * Copies the rest of one stream into another in chunks (4096 bytes unless given), writing only the
 * count each Read returns. A bufferSize of zero copies nothing.
 */
using System.IO;

namespace Bramero.Foundation.Patch {
    public static class StreamExtension {

        const int BUFFER_SIZE = 4096;

        public static void CopyTo(this Stream source, Stream destination) {
            int read;
            byte[] buffer = new byte[BUFFER_SIZE];

            while ((read = source.Read(buffer, 0, buffer.Length)) > 0) {
                destination.Write(buffer, 0, read);
            }
        }

        public static void CopyTo(this Stream source, Stream destination, int bufferSize) {
            int read;
            byte[] buffer = new byte[bufferSize];

            while ((read = source.Read(buffer, 0, buffer.Length)) > 0) {
                destination.Write(buffer, 0, read);
            }
        }

    }
}
