// Stand-in for LitJson: JsonMapper, handing on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LitJson
{
    public static class JsonMapper
    {
        // public fields are what the game's data types hold; enums stay numbers, as LitJson writes them
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static void ToJson(object obj, JsonWriter writer)
        {
            writer.WriteRaw(obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType(), Options));
        }

        public static JsonData ToObject(string json)
        {
            return new JsonData(JsonNode.Parse(json));
        }

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
