// Stand-in for JsonFx.Json's JsonReader: reads JSON into an object's public fields and properties, over Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings);
        }
    }
}
