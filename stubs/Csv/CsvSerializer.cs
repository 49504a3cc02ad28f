// Stand-in for the CSV serializer Csv.Serialization.CsvSerializer<T> (ThreadedTableLoader reads
// table files with it). A plain stand-in: CsvHelper parses the text; the first row is the header,
// and each header column fills the public field or property of T with the same name (an exact
// match first, else ignoring case and surrounding spaces), with values read in the invariant
// culture. Columns without a member and members without a column are passed over; an empty cell
// leaves the member as T's constructor set it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Reflection;
using CsvHelper;

namespace Csv.Serialization
{
    public class CsvSerializer<T> where T : new()
    {
        float progress = 0.0f;

        /// <summary>Share of the input read by Deserialize, 0 to 1; 1 once it has returned.</summary>
        public float Progress
        {
            get { return progress; }
        }

        /// <summary>Reads every row after the header as a T; returns a List&lt;T&gt;.</summary>
        public IList Deserialize(Stream stream)
        {
            progress = 0.0f;
            long length = stream.CanSeek ? stream.Length - stream.Position : 0;
            List<T> rows = new List<T>();
            CsvReaderOptions options = new CsvReaderOptions
            {
                Separator = ',',
                HasHeader = true,
                FormatProvider = CultureInfo.InvariantCulture,
            };
            using (CsvReader reader = CsvReader.Create(stream, options, true))
            {
                List<KeyValuePair<int, MemberInfo>> columns = new List<KeyValuePair<int, MemberInfo>>();
                foreach (MemberInfo member in typeof(T).GetMembers(BindingFlags.Public | BindingFlags.Instance))
                {
                    FieldInfo field = member as FieldInfo;
                    PropertyInfo property = member as PropertyInfo;
                    bool settable = (field != null && !field.IsInitOnly && !field.IsLiteral)
                        || (property != null && property.CanWrite && property.GetIndexParameters().Length == 0);
                    int index;
                    if (settable && reader.TryGetFieldIndex(member.Name, out index))
                    {
                        columns.Add(new KeyValuePair<int, MemberInfo>(index, member));
                    }
                }

                while (reader.Read())
                {
                    T row = new T();
                    object boxed = row;
                    foreach (KeyValuePair<int, MemberInfo> column in columns)
                    {
                        string text = reader.GetString(column.Key);
                        if (text.Length == 0)
                        {
                            continue;
                        }
                        FieldInfo field = column.Value as FieldInfo;
                        if (field != null)
                        {
                            field.SetValue(boxed, Convert(reader, column.Key, text, field.FieldType));
                        }
                        else
                        {
                            PropertyInfo property = (PropertyInfo)column.Value;
                            property.SetValue(boxed, Convert(reader, column.Key, text, property.PropertyType));
                        }
                    }
                    rows.Add((T)boxed);
                    if (length > 0)
                    {
                        progress = Math.Min(1.0f, (float)reader.ByteOffset / length);
                    }
                }
            }
            progress = 1.0f;
            return rows;
        }

        static object Convert(CsvReader reader, int index, string text, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text.Trim(), true);
            }
            if (type == typeof(bool))
            {
                // true/false, yes/no, y/n, t/f, 1/0, as CsvHelper reads them.
                return reader.Parse<bool>(index);
            }
            if (type == typeof(BigInteger))
            {
                return BigInteger.Parse(text.Trim(), CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
        }
    }
}
