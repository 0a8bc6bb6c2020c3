// Stand-in for LitJson: JsonData, a read-only view of a parsed System.Text.Json node.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace LitJson
{
    public class JsonData
    {
        private readonly JsonNode node;

        internal JsonData(JsonNode node)
        {
            this.node = node;
        }

        /// <summary>
        /// Read-only here: LitJson's string and int indexers can also set values, and these have no
        /// setter.
        /// </summary>
        public JsonData this[string key]
        {
            get
            {
                JsonNode value;
                if (!(node is JsonObject obj))
                    throw new InvalidOperationException("JsonData is not an object");
                if (!obj.TryGetPropertyValue(key, out value))
                    throw new KeyNotFoundException("The key '" + key + "' is not in the JsonData");
                return new JsonData(value);
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (!(node is JsonArray array))
                    throw new InvalidOperationException("JsonData is not an array");
                return new JsonData(array[index]);
            }
        }

        /// <summary>
        /// Throws for an object, unlike LitJson, whose Count also gives the number of properties of
        /// an object.
        /// </summary>
        public int Count
        {
            get
            {
                if (!(node is JsonArray array))
                    throw new InvalidOperationException("JsonData is not an array");
                return array.Count;
            }
        }

        public string ToJson()
        {
            return node == null ? "null" : node.ToJsonString();
        }

        public static explicit operator bool(JsonData data)
        {
            return Value(data).GetValue<bool>();
        }

        public static explicit operator int(JsonData data)
        {
            return Value(data).GetValue<int>();
        }

        private static JsonValue Value(JsonData data)
        {
            if (!(data.node is JsonValue value))
                throw new InvalidCastException("JsonData does not hold a single value");
            return value;
        }
    }
}
