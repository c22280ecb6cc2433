/*
 * A Json.NET converter that accepts every type. It reads each value with a fresh default
 * serializer, and writes it with a new serializer that camel-cases property names and adds no
 * indentation.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ALDEFEN.SecureDataSpace.Client.Helpers
{
    public class CamelCasePropertyConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The serializer passed in is ignored, so none of its settings or converters apply
            // when reading.
            return JsonSerializer.Create().Deserialize(reader, objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                Formatting = Formatting.None,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
            JsonSerializer.Create(settings).Serialize(writer, value);
        }
    }
}
