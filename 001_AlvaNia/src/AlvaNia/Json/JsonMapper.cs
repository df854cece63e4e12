// The game's JSON writer, handing on to LitJson.
namespace AlvaNia.Json
{
    public class JsonMapper
    {
        /// <summary>
        /// Dictionaries become objects and arrays become arrays, as LitJson writes them.
        /// </summary>
        public static string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }
}
