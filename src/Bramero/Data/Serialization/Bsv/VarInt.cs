/*
 * Encodes an int in one to five bytes, and the first byte picks the form: 0 to 219 stand for
 * themselves, 224 to 255 stand for -32 to -1, and 223, 222, 221 and 220 prefix one, two, three or
 * four little-endian payload bytes. Both methods advance stream.Pointer and return the count of
 * bytes used; only the writer grows stream.Length.
 */
namespace Bramero.Data.Serialization.Bsv
{
    static class VarInt
    {
        //ReadVarint
        public static int ReadVarInt(BufferStream stream, out int value)
        {
            // input: stream
            // output: int value, byteRead
            var b = stream.Bytes[stream.Pointer++];

            if (b < 220)
            {
                value = b;
                return 1;
            }

            if (b >= 224)
            {
                // The sbyte cast maps 224 to -32 and 255 to -1; for example, byte 251 reads as -5.
                value = (sbyte)b;
                return 1;
            }

            if (b == 223)
            {
                value = stream.Bytes[stream.Pointer++];
                return 2;
            }

            if (b == 222)
            {
                value = stream.Bytes[stream.Pointer++];
                // Example: the bytes 222, 0x2C, 0x01 give 0x2C | 0x01 << 8 = 300.
                value |= stream.Bytes[stream.Pointer++] << 8;
                return 3;
            }

            if (b == 221)
            {
                value = stream.Bytes[stream.Pointer++];
                value |= stream.Bytes[stream.Pointer++] << 8;
                value |= stream.Bytes[stream.Pointer++] << 16;
                return 4;
            }

            if (b == 220)
            {
                value = stream.Bytes[stream.Pointer++];
                value |= stream.Bytes[stream.Pointer++] << 8;
                value |= stream.Bytes[stream.Pointer++] << 16;
                // Shifting the top byte by 24 sets the sign bit, so this form carries negatives
                // below -32; for example, -33 is stored as 220, 0xDF, 0xFF, 0xFF, 0xFF.
                value |= stream.Bytes[stream.Pointer++] << 24;
                return 5;
            }

            value = 0;
            return 0;
        }

        //WriteVarint
        public static int WriteVarInt(BufferStream stream, int value)
        {
            // The uint cast turns negatives into large values, so -1 becomes 0xFFFFFFFF and takes
            // the one-byte signed case, while -33 passes no size check and falls through to the
            // five-byte form.
            var cvalue = (uint)value;

            // unsigned cases 0 ~ 219
            if (cvalue < 220)
            {
                // Nothing checks capacity, so Bytes must already have room for up to five bytes
                // past Pointer.
                stream.Bytes[stream.Pointer++] = (byte)cvalue;
                stream.Length++;
                return 1;
            }

            // signed cases -1 ~ -32, (cvalue 4294967264 ~ 4294967295)
            if (0xffffffe0 <= cvalue)
            {
                stream.Bytes[stream.Pointer++] = (byte)(cvalue);
                stream.Length++;
                return 1;
            }

            if (cvalue <= 0xff)
            {
                stream.Bytes[stream.Pointer++] = 223;
                stream.Bytes[stream.Pointer++] = (byte)(cvalue);
                stream.Length += 2;
                return 2;
            }

            if (cvalue <= 0xffff)
            {
                stream.Bytes[stream.Pointer++] = 222;
                stream.Bytes[stream.Pointer++] = (byte)(cvalue);
                stream.Bytes[stream.Pointer++] = (byte)(cvalue >> 8);
                stream.Length += 3;
                return 3;
            }

            if (cvalue <= 0xffffff)
            {
                stream.Bytes[stream.Pointer++] = 221;
                stream.Bytes[stream.Pointer++] = (byte)(cvalue);
                stream.Bytes[stream.Pointer++] = (byte)(cvalue >> 8);
                stream.Bytes[stream.Pointer++] = (byte)(cvalue >> 16);
                stream.Length += 4;
                return 4;
            }

            stream.Bytes[stream.Pointer++] = 220;
            stream.Bytes[stream.Pointer++] = (byte)(cvalue);
            stream.Bytes[stream.Pointer++] = (byte)(cvalue >> 8);
            stream.Bytes[stream.Pointer++] = (byte)(cvalue >> 16);
            stream.Bytes[stream.Pointer++] = (byte)(cvalue >> 24);
            stream.Length += 5;
            return 5;
        }

    }
}
