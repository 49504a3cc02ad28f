/*
 * Reads tables from a BufferStream in a binary layout. The layout starts with a header of name and
 * type hashes, which must match the registered serializer for T. The payload after the header is
 * unmasked in place by XOR with a seeded byte sequence, and only then does the registered
 * serializer decode it. WriteSchema emits the same header layout that ReadAndCheckSchema expects.
 */
using Bramero.Common.Prng;
using Bramero.Data.Serialization.Bsv.Internal;
using Bramero.Data.Serialization.Bsv.Internal.Generated;
using System.Collections.Generic;

namespace Bramero.Data.Serialization.Bsv
{
    public class BinSerializer
    {

        /// <summary>
        /// 스키마를 읽고 체크한다
        /// </summary>
        private static bool ReadAndCheckSchema(BufferStream stream, SchemaDefinition[] schemaList)
        {
            // The header is a u16 entry count, then one u32 name hash and one u32 type hash per
            // entry, in the serializer's own order.
            var readLen = stream.ReadU16();
            var schemaCount = schemaList.Length;

            if (readLen != schemaCount)
                return false;

            for (int i = 0; i < schemaCount; i++)
            {
                var expectNameHash = schemaList[i].NameHash;
                var readNameHash = stream.ReadU32();

                var expectTypeHash = schemaList[i].TypeHash;
                var readTypeHash = stream.ReadU32();

                // Returns at the first mismatch, so the stream pointer sits past the whole header
                // only when true is returned.
                if (expectNameHash != readNameHash || expectTypeHash != readTypeHash)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 스키마 정보를 스트림에 쓴다
        /// </summary>
        private static void WriteSchema(BufferStream stream, SchemaDefinition[] schemaList)
        {
            // The cast keeps only the low 16 bits, so the count round-trips only for lists of up
            // to 65535 entries.
            stream.WriteU16((ushort)schemaList.Length);

            for (int i = 0; i < schemaList.Length; i++)
            {
                stream.WriteU32(schemaList[i].NameHash);
                stream.WriteU32(schemaList[i].TypeHash);
            }
        }

        public static T Deserialize<T>(BufferStream stream) where T : class
        {
            var serializer = SerializerFactory.GetSerializer(typeof(T)) as SerializerBase<T>;
            var schemaList = serializer.GetSchemaDefinitions();

            if (!ReadAndCheckSchema(stream, schemaList))
                return null;

            // Unmasking runs from the current pointer, just past the header, to Offset + Length
            // and overwrites stream.Bytes, so the header stays plain and the buffer holds decoded
            // bytes afterwards. This method seeds with a fixed constant; the list version seeds
            // with the element count.
            PrngEncryptionProvider<XSP> encryption = new PrngEncryptionProvider<XSP>(new XSP(), 11221122);
            var bytes = stream.Bytes;
            var offset = stream.Pointer;
            int end = stream.Offset + stream.Length;
            for (int i = offset; i < end; i++) {
                bytes[i] ^= encryption.NextByte();
            }

            return serializer.Deserialize(stream);
        }

        public static IList<T> DeserializeList<T>(BufferStream stream) where T : class
        {
            var serializer = SerializerFactory.GetSerializer(typeof(T)) as SerializerBase<T>;
            if (null == serializer)
                return null;
            var schemaList = serializer.GetSchemaDefinitions();

            if (!ReadAndCheckSchema(stream, schemaList))
                return null;

            // The element count is read before unmasking and so stays plain; it also seeds the
            // byte sequence, so the payload's masking depends on it.
            VarInt.ReadVarInt(stream, out var count);

            var offset = stream.Pointer;
            PrngEncryptionProvider<XSP> encryption = new PrngEncryptionProvider<XSP>(new XSP(), count);
            var bytes = stream.Bytes;
            int end = stream.Offset + stream.Length;
            for (int i = offset; i < end; i++) {
                bytes[i] ^= encryption.NextByte();
            }

            // A negative count makes the List constructor throw; the table loader catches this and
            // falls back to its CSV chunk.
            List<T> res = new List<T>(count);

            for (int i = 0; i < count; i++)
            {
                var element = serializer.Deserialize(stream);
                res.Add(element);
            }

            return res;
        }
    }
}
