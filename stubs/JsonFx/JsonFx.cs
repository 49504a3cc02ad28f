// Stand-in for the JsonFx serializer (Pathfinding.Serialization.JsonFx) that the project calls:
// JsonWriter.Serialize, JsonReader.Deserialize/CoerceType, [JsonName], [JsonIgnore] and
// JsonDeserializationException. A plain stand-in: it hands the work on to Newtonsoft.Json.
// Public fields and properties are written and read; [JsonName] names a member's JSON key and
// [JsonIgnore] leaves a member out. DateTimes keep their ticks and kind (ISO 8601 text);
// BigIntegers are written as JSON integers and read back exactly. Untyped values (object, and
// the values of a Dictionary<string, object>) come back as plain .NET values: objects as
// Dictionary<string, object>, arrays as object[], numbers as int, long, BigInteger or double.
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Reflection;
using Newtonsoft.Json.Linq;
using NJ = Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    /// <summary>Names the JSON key of a public field or property.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class JsonNameAttribute : Attribute
    {
        internal readonly string jsonName;

        public JsonNameAttribute(string jsonName)
        {
            this.jsonName = jsonName;
        }
    }

    /// <summary>Leaves a public field or property out of the JSON.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class JsonIgnoreAttribute : Attribute
    {
    }

    /// <summary>Thrown by JsonReader when the text is not JSON or does not fit the asked type.</summary>
    public class JsonDeserializationException : Exception
    {
        // Not called by the project: JsonReader below raises it.
        internal JsonDeserializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return NJ.JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
        }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return (T)Deserialize(value, typeof(T));
        }

        public static object Deserialize(string value, Type type)
        {
            try
            {
                return NJ.JsonConvert.DeserializeObject(value, type, JsonFxSettings.Settings);
            }
            catch (NJ.JsonException e)
            {
                throw new JsonDeserializationException(e.Message, e);
            }
        }

        /// <summary>
        /// Converts an already read value (e.g. a Dictionary&lt;string, object&gt; from Deserialize)
        /// into T, matching keys to T's members as Deserialize does.
        /// </summary>
        public static T CoerceType<T>(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            if (value == null)
            {
                return default(T);
            }
            NJ.JsonSerializer serializer = NJ.JsonSerializer.Create(JsonFxSettings.Settings);
            return JToken.FromObject(value, serializer).ToObject<T>(serializer);
        }
    }

    /// <summary>The Newtonsoft settings shared by JsonWriter and JsonReader (not JsonFx API).</summary>
    internal static class JsonFxSettings
    {
        internal static readonly NJ.JsonSerializerSettings Settings = new NJ.JsonSerializerSettings
        {
            ContractResolver = new JsonFxContractResolver(),
            Converters = { new PlainObjectConverter() },
            DateTimeZoneHandling = NJ.DateTimeZoneHandling.RoundtripKind,
            // Strings stay strings in untyped values; DateTime members still parse their text.
            DateParseHandling = NJ.DateParseHandling.None,
            Formatting = NJ.Formatting.None,
        };
    }

    /// <summary>Applies [JsonName] and [JsonIgnore] to Newtonsoft's public members.</summary>
    internal class JsonFxContractResolver : NJ.Serialization.DefaultContractResolver
    {
        protected override NJ.Serialization.JsonProperty CreateProperty(MemberInfo member, NJ.MemberSerialization memberSerialization)
        {
            NJ.Serialization.JsonProperty property = base.CreateProperty(member, memberSerialization);
            JsonNameAttribute name = member.GetCustomAttribute<JsonNameAttribute>(true);
            if (name != null && !string.IsNullOrEmpty(name.jsonName))
            {
                property.PropertyName = name.jsonName;
            }
            if (member.IsDefined(typeof(JsonIgnoreAttribute), true))
            {
                property.Ignored = true;
            }
            return property;
        }
    }

    /// <summary>Reads values declared as object into plain .NET values instead of JTokens.</summary>
    internal class PlainObjectConverter : NJ.JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object);
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(NJ.JsonReader reader, Type objectType, object existingValue, NJ.JsonSerializer serializer)
        {
            return ToPlain(JToken.ReadFrom(reader));
        }

        public override void WriteJson(NJ.JsonWriter writer, object value, NJ.JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        dic[p.Name] = ToPlain(p.Value);
                    }
                    return dic;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    object[] list = new object[array.Count];
                    for (int i = 0; i < list.Length; ++i)
                    {
                        list[i] = ToPlain(array[i]);
                    }
                    return list;
                case JTokenType.Integer:
                    object n = ((JValue)token).Value;
                    if (n is BigInteger)
                    {
                        return n;
                    }
                    long l = Convert.ToInt64(n);
                    if (l >= int.MinValue && l <= int.MaxValue)
                    {
                        return (int)l;
                    }
                    return l;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
