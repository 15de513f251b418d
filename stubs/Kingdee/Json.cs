// Stand-in for the Kingdee client's JSON helpers (Kingdee.BOS.JsonUtils, Kingdee.BOS.JSON.JSONObject) and its Base64
// extensions; the work is handed on to Newtonsoft.Json and System.Convert.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Kingdee.BOS
{
    public static class JsonUtils
    {
        public static T GetValue<T>(JObject obj, string name, T defaultValue)
        {
            JToken token = obj == null ? null : obj[name];
            return token == null || token.Type == JTokenType.Null ? defaultValue : token.ToObject<T>();
        }

        public static string ToJsonString(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static JToken ToJToken(object value)
        {
            return value == null ? null : JToken.FromObject(value);
        }
    }

    public static class Base64Extensions
    {
        public static string ToBase64(this byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public static byte[] Base64ToBytes(this string base64)
        {
            return Convert.FromBase64String(base64);
        }
    }
}

namespace Kingdee.BOS.JSON
{
    /// <summary>A control's settings from the server, by name.</summary>
    public class JSONObject : Dictionary<string, object>
    {
        public T GetValue<T>(string name, T defaultValue)
        {
            object value;
            if (!TryGetValue(name, out value) || value == null)
            {
                return defaultValue;
            }
            return value is T ? (T)value : JToken.FromObject(value).ToObject<T>();
        }
    }
}
