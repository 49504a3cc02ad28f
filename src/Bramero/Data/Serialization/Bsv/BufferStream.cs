using System;
using System.IO;

namespace Bramero.Data.Serialization.Bsv
{
    /// <summary>
    /// A little-endian reader and writer over a window of a byte array. Pointer is an index into
    /// Bytes and starts at Offset; Length is the size of the window. Writing moves Pointer, widens
    /// Length to cover what was written, and replaces Bytes by a larger copy when the array is
    /// full.
    /// </summary>
    public class BufferStream
    {
        private byte[] bytes;
        private int offset;

        public BufferStream(byte[] buffer, int offset, int length)
        {
            bytes = buffer;
            this.offset = offset;
            Length = length;
            Pointer = offset;
        }

        public byte[] Bytes
        {
            get { return bytes; }
        }

        public int Offset
        {
            get { return offset; }
        }

        public int Length { get; set; }

        public int Pointer { get; set; }

        private int Take(int count)
        {
            if (Pointer + count > offset + Length)
                throw new EndOfStreamException();
            int at = Pointer;
            Pointer += count;
            return at;
        }

        public bool ReadBool()
        {
            return bytes[Take(1)] != 0;
        }

        public ushort ReadU16()
        {
            int at = Take(2);
            return (ushort)(bytes[at] | (bytes[at + 1] << 8));
        }

        public uint ReadU32()
        {
            int at = Take(4);
            return (uint)bytes[at] | ((uint)bytes[at + 1] << 8) | ((uint)bytes[at + 2] << 16) | ((uint)bytes[at + 3] << 24);
        }

        private int Reserve(int count)
        {
            if (Pointer + count > bytes.Length)
            {
                Array.Resize(ref bytes, Math.Max(bytes.Length * 2, Pointer + count));
            }
            int at = Pointer;
            Pointer += count;
            if (Pointer - offset > Length)
                Length = Pointer - offset;
            return at;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            int at = Reserve(count);
            Buffer.BlockCopy(buffer, offset, bytes, at, count);
        }

        public void WriteBool(bool value)
        {
            int at = Reserve(1);
            bytes[at] = (byte)(value ? 1 : 0);
        }

        public void WriteU16(ushort value)
        {
            int at = Reserve(2);
            bytes[at] = (byte)value;
            bytes[at + 1] = (byte)(value >> 8);
        }

        public void WriteU32(uint value)
        {
            int at = Reserve(4);
            bytes[at] = (byte)value;
            bytes[at + 1] = (byte)(value >> 8);
            bytes[at + 2] = (byte)(value >> 16);
            bytes[at + 3] = (byte)(value >> 24);
        }
    }
}
