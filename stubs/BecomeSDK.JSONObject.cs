// Stand-in for the JSONObject reader that ships in the "Become" SDK (BecomeSDK.JSONObject), not the
// real library: a small JSON tree whose parsing is done by System.Text.Json. Objects and arrays keep
// their values in `list` (objects also their names in `keys`), strings in `str`, numbers in `n`.
// Text that is not JSON gives an empty object; a missing key gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace BecomeSDK
{
    public class JSONObject
    {
        public List<JSONObject> list;
        public List<string> keys;
        public string str;
        public float n;

        /// <summary>
        /// Parses str. maxDepth and storeExcessLevels are not used (System.Text.Json's depth limit
        /// applies); unless strict, comments and trailing commas are allowed.
        /// </summary>
        public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
        {
            if (string.IsNullOrEmpty(str)) return;
            JsonDocumentOptions options = new JsonDocumentOptions();
            if (!strict)
            {
                options.AllowTrailingCommas = true;
                options.CommentHandling = JsonCommentHandling.Skip;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(str, options))
                {
                    Fill(doc.RootElement);
                }
            }
            catch (JsonException)
            {
            }
        }

        JSONObject(JsonElement element)
        {
            Fill(element);
        }

        /// <summary>The value named index in an object, or null.</summary>
        public JSONObject this[string index]
        {
            get
            {
                if (keys == null) return null;
                int i = keys.IndexOf(index);
                return i < 0 ? null : list[i];
            }
        }

        void Fill(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    list = new List<JSONObject>();
                    keys = new List<string>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        keys.Add(p.Name);
                        list.Add(new JSONObject(p.Value));
                    }
                    break;
                case JsonValueKind.Array:
                    list = new List<JSONObject>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(new JSONObject(item));
                    }
                    break;
                case JsonValueKind.String:
                    str = e.GetString();
                    break;
                case JsonValueKind.Number:
                    n = (float)e.GetDouble();
                    break;
            }
        }
    }
}
