// Stand-in for LitJson: JsonWriter, writing through System.Text.Json's Utf8JsonWriter.
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public class JsonWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly Utf8JsonWriter writer;

        public JsonWriter()
        {
            writer = new Utf8JsonWriter(stream);
        }

        public void WriteObjectStart() { writer.WriteStartObject(); }
        public void WriteObjectEnd() { writer.WriteEndObject(); }
        public void WriteArrayStart() { writer.WriteStartArray(); }
        public void WriteArrayEnd() { writer.WriteEndArray(); }
        public void WritePropertyName(string name) { writer.WritePropertyName(name); }
        public void Write(bool value) { writer.WriteBooleanValue(value); }
        public void Write(int value) { writer.WriteNumberValue(value); }

        internal void WriteRaw(string json)
        {
            writer.WriteRawValue(json);
        }

        public override string ToString()
        {
            writer.Flush();
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }
}
