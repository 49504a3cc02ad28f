/*
 * Builds BSV tables in memory and reads them back four ways: through the serializer, the BCC
 * container, the threaded fallback loader and the table manager. Row and RowSerializer give a
 * two-field schema. Schema and Bin write a binary table that matches it, and Bcc wraps that table
 * together with a CSV chunk. The constructor registers Row's serializer before any test reads a
 * table. The table manager test also opens the file layer and a coroutine host, and releases both
 * at its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bramero.Common.Prng;
using Bramero.Data.Serialization.Bsv;
using Bramero.Data.Serialization.Bsv.Internal;
using Bramero.Data.Serialization.Bsv.Internal.Generated;
using Bramero.Data.Table.Loader;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    public class Row
    {
        public int Id;
        public bool Flag;
    }

    /// <summary>
    /// Its schema entries are name 1 with type 2 and name 3 with type 4, which is what Schema
    /// writes for name hash 1. Deserialize reads the fields in the order Bin writes them: a U32,
    /// then a bool.
    /// </summary>
    class RowSerializer : SerializerBase<Row>
    {
        public override SchemaDefinition[] GetSchemaDefinitions()
        {
            return new[] { new SchemaDefinition { NameHash = 1, TypeHash = 2 }, new SchemaDefinition { NameHash = 3, TypeHash = 4 } };
        }

        public override Row Deserialize(BufferStream stream)
        {
            return new Row { Id = (int)stream.ReadU32(), Flag = stream.ReadBool() };
        }
    }

    class RowTable : ThreadedTableFallbackLoader<Row>
    {
        class Capture : IFallbackTableProcessor<Row>
        {
            public IList<Row> List;
            public void FallbackProcess(IList<Row> list) { List = list; }
        }

        /// <summary>
        /// Starts the threaded load, then calls MoveNext on the completion coroutine until it ends,
        /// so the load finishes inside this call. The last progress reported must be 1.
        /// </summary>
        public static RowTable Load(byte[] bytes, TableType type)
        {
            var t = new RowTable();
            t.StartLoadingAsync(bytes, type);
            float progress = 0;
            var co = t.CompleteLoading(p => progress = p);
            while (co.MoveNext()) { }
            Assert.Equal(1f, progress);
            return t;
        }

        /// <summary>
        /// The loaded list can only be reached through FallbackProcess, so this passes in a
        /// processor that keeps the list it is handed.
        /// </summary>
        public IList<Row> Rows()
        {
            var capture = new Capture();
            FallbackProcess(capture);
            return capture.List;
        }
    }

    class Tables : Bramero.Data.Table.Managers.TableManager
    {
        public RowTable Rows;

        public override IEnumerator LoadYield(int iPathType, string tablePath, string dotName, Action<float> accessor)
        {
            // Set before loading so the load reports its amount to the test's callback.
            loadAmountAccessor = accessor;
            // The path is the folder, then "rows", then the extension, so ".csv" gives
            // ".../rows.csv". The test expects a valid BSV beside that file to be read instead.
            yield return LoadAsync<RowTable>(iPathType, tablePath + "rows" + dotName, t => Rows = t);
        }
    }

    [Collection("Engine")]
    public class BsvTests
    {
        const string Csv = "Id,Flag\n1,true\n2,false\n";

        public BsvTests()
        {
            SerializerFactory.RegisterSerializers(new Dictionary<Type, object> { { typeof(Row), new RowSerializer() } });
        }

        static byte[] Bytes(BufferStream s)
        {
            // A BufferStream is a window on a larger buffer, so only Length bytes starting at
            // Offset are copied out.
            var b = new byte[s.Length];
            Array.Copy(s.Bytes, s.Offset, b, 0, s.Length);
            return b;
        }

        /// <summary>A binary table: schema, count as a VarInt, then the records masked by the count.</summary>
        static BufferStream Schema(uint nameHash)
        {
            // Writes the field count 2, then a name hash and a type hash for each field: nameHash
            // with 2, then 3 with 4. Only name hash 1 matches RowSerializer.
            var s = new BufferStream(new byte[4], 0, 0);
            s.WriteU16(2);
            s.WriteU32(nameHash); s.WriteU32(2); s.WriteU32(3); s.WriteU32(4);
            return s;
        }

        static byte[] Bin(int count, uint nameHash = 1)
        {
            var s = Schema(nameHash);
            // A count under 220 takes one byte. A larger count takes a 222 marker and two bytes,
            // low byte first, so 300 gives 222, 44, 1.
            s.Write(count < 220 ? new[] { (byte)count } : new byte[] { 222, (byte)count, (byte)(count >> 8) }, 0, count < 220 ? 1 : 3);
            var records = new BufferStream(new byte[4], 0, 0);
            for (int i = 0; i < count; i++)
            {
                records.WriteU32((uint)i);
                // Flag is true for every third Id, so 297 is true and 298 is false.
                records.WriteBool(i % 3 == 0);
            }
            var r = Bytes(records);
            // The records are masked with a keystream seeded by the count, the same value written
            // just before them. The schema and the count stay plain.
            new PrngEncryptionProvider<XSP>(new XSP(), count).ProcessBytes(r);
            s.Write(r, 0, r.Length);
            return Bytes(s);
        }

        static byte[] Bcc(byte[] bin)
        {
            // Chunk 0 holds the binary table unchanged; chunk 1 holds the CSV text, masked.
            var seg = new BCCFileWriter().Write(new ArraySegment<byte>(bin), new ArraySegment<byte>(Encoding.UTF8.GetBytes(Csv)));
            var b = new byte[seg.Count];
            Array.Copy(seg.Array, seg.Offset, b, 0, seg.Count);
            return b;
        }

        [Fact]
        public void Container_written_by_BCCFileWriter_reads_back()
        {
            // 300 records force the three-byte count.
            byte[] bin = Bin(300);
            byte[] file = Bcc(bin);
            // The CSV chunk must not appear in the file as readable text.
            Assert.DoesNotContain("Id,Flag", Encoding.UTF8.GetString(file));

            var bcc = new BCCFile(file, 0, file.Length);
            var plain = bcc.GetChunk(0);
            plain.Initialize();
            Assert.False(plain.Encrypted);
            Assert.Equal(bin, Bytes(plain.Stream));
            var masked = bcc.GetChunk(1);
            masked.Initialize();
            Assert.True(masked.Encrypted);
            Assert.Equal(Csv, Encoding.UTF8.GetString(Bytes(masked.Stream)));

            // Reads the count, then unmasks the records and deserializes 300 rows.
            var rows = BinSerializer.DeserializeList<Row>(plain.Stream);
            Assert.Equal(300, rows.Count);
            Assert.Equal(299, rows[299].Id);
            Assert.True(rows[297].Flag);
            Assert.False(rows[298].Flag);

            // Name hash 9 matches no field in RowSerializer's schema, so no list is returned.
            Assert.Null(BinSerializer.DeserializeList<Row>(new BufferStream(Bin(2, 9), 0, Bin(2, 9).Length)));
            // A bare table is not a BCC container, so the constructor throws.
            Assert.Throws<Exception>(() => new BCCFile(bin, 0, bin.Length));

            // One record: a fixed keystream masks what follows the plain schema, as for a list.
            var one = Schema(1);
            // Only the bytes from this position on are XORed with the key.
            int head = one.Length;
            one.WriteU32(77);
            one.WriteBool(true);
            byte[] b = Bytes(one);
            // A single record is masked with this fixed seed, not with a record count.
            var key = new PrngEncryptionProvider<XSP>(new XSP(), 11221122);
            for (int i = head; i < b.Length; i++)
                b[i] ^= key.NextByte();
            Assert.Equal(77, BinSerializer.Deserialize<Row>(new BufferStream(b, 0, b.Length)).Id);
        }

        [Fact]
        public void Loaders_read_csv_bsv_and_fall_back_to_the_csv_chunk()
        {
            // The CSV table is parsed by its header, and "true" and "false" become the Flag
            // values.
            var csv = RowTable.Load(Encoding.UTF8.GetBytes(Csv), TableType.Csv).Rows();
            Assert.Equal(2, csv.Count);
            Assert.True(csv[0].Flag);
            Assert.Equal(2, csv[1].Id);

            // Five masked records are read from the binary chunk.
            Assert.Equal(5, RowTable.Load(Bcc(Bin(5)), TableType.Bsv).Rows().Count);
            // A schema the serializer does not know: the CSV chunk is read instead.
            Assert.Equal(2, RowTable.Load(Bcc(Bin(5, 9)), TableType.Bsv).Rows().Count);
        }

        [Fact]
        public void TableManager_loads_the_bsv_beside_a_csv_when_valid()
        {
            using (var dir = new TempDir())
            {
                // Table loading runs as a coroutine through CoroutineTaskManager and reads through
                // NFL, so both are set up here and released in finally.
                var host = new GameObject("tasks").AddComponent<CoroutineTaskManager>();
                NFL.Open(typeof(NFLU));
                try
                {
                    dir.File("rows.csv", Encoding.UTF8.GetBytes(Csv));
                    var tables = new Tables();
                    float amount = 0;
                    Func<int> load = () =>
                    {
                        bool done = false;
                        // The load is wrapped so that done is set only after the table manager's
                        // coroutine ends. Frames then run until done is set.
                        CoroutineTaskManager.AddTask(Then(tables.LoadYield((int)NFLU.PATH_T.Custom, dir.Path + "/", ".csv", a => amount = a), () => done = true));
                        Assert.True(Frames.Until(() => done));
                        return tables.Rows.Rows().Count;
                    };
                    Assert.Equal(2, load());
                    Assert.Equal(1f, amount);
                    // Writing a valid BSV beside the CSV makes the next load read its 7 records.
                    dir.File("rows.bsv", Bcc(Bin(7)));
                    Assert.True(BCCFile.CheckValidFile(dir.Path + "/rows.bsv"));
                    Assert.False(BCCFile.CheckValidFile(dir.Path + "/rows.csv"));
                    Assert.Equal(7, load());
                    // The amount callback reports 2 after this second load on the same Tables
                    // object.
                    Assert.Equal(2f, amount);
                }
                finally
                {
                    NFL.Close();
                    UnityEngine.Object.Destroy(host.gameObject);
                    // Destroy takes effect at the end of a frame, so one frame runs here.
                    EngineLoop.RunFrame();
                }
            }
        }

        static IEnumerator Then(IEnumerator work, Action then)
        {
            // Waits for the added task to finish before calling the callback.
            yield return CoroutineTaskManager.AddTask(work);
            then();
        }
    }
}
