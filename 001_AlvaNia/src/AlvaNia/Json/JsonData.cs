// The game's JSON value: LitJson's JsonData (indexer, explicit casts such as (string), ToJson) with the game's names added.
namespace AlvaNia.Json
{
    public class JsonData : LitJson.JsonData
    {
        /// <summary>
        /// Parses json; null for the text "null".
        /// </summary>
        public static JsonData ToJsonObject(string json)
        {
            return (JsonData)LitJson.JsonMapper.ToWrapper(delegate { return new JsonData(); }, json);
        }

        /// <summary>
        /// false for anything that is not an object.
        /// </summary>
        public bool HasKey(string key)
        {
            return IsObject && ContainsKey(key);
        }
    }
}
