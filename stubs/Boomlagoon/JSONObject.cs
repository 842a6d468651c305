// 대역(stand-in): Boomlagoon.JSON의 JSONObject, System.Text.Json 위에서.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JsonElement root;

        JSONObject(JsonElement root) { this.root = root; }

        public static JSONObject Parse(string text) { return new JSONObject(JsonDocument.Parse(text).RootElement); }

        public string GetString(string key) { return root.TryGetProperty(key, out JsonElement v) ? v.GetString() : null; }
    }
}
