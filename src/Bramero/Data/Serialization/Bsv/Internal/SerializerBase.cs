/*
 * Serializers derive from SerializerBase, expose their schema hashes for the header check, and
 * decode nested components by fetching the component type's serializer from SerializerFactory.
 */
using Bramero.Data.Serialization.Bsv.Internal.Generated;

namespace Bramero.Data.Serialization.Bsv.Internal
{
    public class SchemaDefinition
    {
        public uint NameHash;
        public uint TypeHash;
    }

    public abstract class SerializerBase<T>
    {
        public abstract SchemaDefinition[] GetSchemaDefinitions();

        public abstract T Deserialize(BufferStream stream);

        public CT DeserializeComp<CT, CDT>(BufferStream stream) where CDT : SerializerBase<CT>
        {
            // If no serializer of type CDT is registered for CT, the cast yields null and the next
            // line throws NullReferenceException.
            var serializer = SerializerFactory.GetSerializer(typeof(CT)) as CDT;
            return serializer.Deserialize(stream);
        }
    }
}
