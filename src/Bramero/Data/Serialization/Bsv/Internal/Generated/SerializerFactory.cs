/*
 * Holds one process-wide map from a type to its serializer object, which RegisterSerializers
 * replaces wholesale. GetSerializer returns null until registration and for types with no entry.
 */
using System;
using System.Collections.Generic;

namespace Bramero.Data.Serialization.Bsv.Internal.Generated
{
    public static class SerializerFactory
    {
        static private Dictionary<Type, object> serializerMapper;

        static public void RegisterSerializers(Dictionary<Type, object> serializers)
        {
            serializerMapper = serializers;
        }

        static public object GetSerializer(Type type)
        {
            if (null == serializerMapper)
                return null;

            object o;
            serializerMapper.TryGetValue(type, out o);

            return o;
        }
    }
}
