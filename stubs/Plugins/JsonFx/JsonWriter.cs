// Stand-in for JsonFx.Json's JsonWriter: writes an object as JsonFx does, over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    /// <summary>
    /// As JsonFx writes: compact, public properties that can be read and written first, then public
    /// fields; read-only properties are left out; null members are written as null; enums by name.
    /// </summary>
    public class JsonWriter
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicMembersResolver(),
            Converters = { new StringEnumConverter() },
            Formatting = Formatting.None,
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        private class PublicMembersResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                foreach (PropertyInfo property in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                        members.Add(property);
                }
                foreach (FieldInfo field in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    members.Add(field);
                }
                return members;
            }
        }
    }
}
