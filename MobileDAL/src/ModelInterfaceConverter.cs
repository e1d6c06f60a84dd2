using System;
using System.Collections.Concurrent;
using System.Linq;
using Common;
using Model;
using Newtonsoft.Json;

namespace MobileDAL
{
    /// <summary>
    /// Reads a value declared as a Common interface (IBelvedexUser, ISchool, IMemberDictionary...)
    /// into the Model class of the same name (BelveDexUser, School, MemberDictionary...); a value
    /// already in place, such as a class's Members, is filled as it is.
    /// </summary>
    public class ModelInterfaceConverter : JsonConverter
    {
        private static readonly ConcurrentDictionary<Type, Type> ModelTypes = new ConcurrentDictionary<Type, Type>();

        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType.IsInterface && objectType.Assembly == typeof(IBelvedexUser).Assembly && ModelType(objectType) != null;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            if (existingValue != null)
            {
                serializer.Populate(reader, existingValue);
                return existingValue;
            }
            return serializer.Deserialize(reader, ModelType(objectType));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private static Type ModelType(Type contract)
        {
            return ModelTypes.GetOrAdd(contract, i => typeof(BelveDexUser).Assembly.GetTypes().FirstOrDefault(t =>
                t.IsClass && !t.IsAbstract && i.IsAssignableFrom(t) && t.Name.Equals(i.Name.Substring(1), StringComparison.OrdinalIgnoreCase)));
        }
    }
}
