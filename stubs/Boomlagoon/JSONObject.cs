// 대역(stand-in): Boomlagoon.JSON의 JSONObject, System.Text.Json 위에서.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JsonElement root;

        JSONObject(JsonElement root) { this.root = root; }

        // 원래 라이브러리처럼 JSON이 아닌 글에는 null을 준다.
        public static JSONObject Parse(string text)
        {
            try { return new JSONObject(JsonDocument.Parse(text).RootElement); }
            catch (JsonException) { return null; }
        }

        public string GetString(string key) { return root.TryGetProperty(key, out JsonElement v) ? v.GetString() : null; }
    }
}
