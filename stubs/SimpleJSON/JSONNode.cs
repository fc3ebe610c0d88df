// Replacement for SimpleJSON, which no registry serves: JSON.Parse and the JSONNode members the scripts
// call, handing the parsing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        public JSONNode this[int index]
        {
            get { return new JSONNode(element[index]); }
        }

        /// <summary>A missing key gives null.</summary>
        public JSONNode this[string key]
        {
            get { return element.TryGetProperty(key, out JsonElement value) ? new JSONNode(value) : null; }
        }

        public static implicit operator string(JSONNode node)
        {
            if (node == null)
            {
                return null;
            }
            return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return new JSONNode(JsonDocument.Parse(json).RootElement);
        }
    }
}
