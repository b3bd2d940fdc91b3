// Stand-in for the LannoLin.JSON library (JSONObject/JSONArray over System.Text.Json).
using System.Text.Json;

namespace LannoLin.JSON
{
    // A parsed JSON value; ToString() gives its JSON text.
    public class JSONValue
    {
        protected JsonElement element;

        public JSONValue(JsonElement element)
        {
            this.element = element;
        }

        public override string ToString()
        {
            return element.GetRawText();
        }
    }

    public class JSONObject : JSONValue
    {
        JSONObject(JsonElement element) : base(element)
        {
        }

        public static JSONObject Parse(string json)
        {
            return new JSONObject(JsonDocument.Parse(json).RootElement);
        }

        public JSONValue GetValue(string key)
        {
            JsonElement value;
            if (element.TryGetProperty(key, out value))
                return new JSONValue(value);
            return null;
        }
    }

    public class JSONArray : JSONValue
    {
        JSONArray(JsonElement element) : base(element)
        {
        }

        public static JSONArray Parse(string json)
        {
            return new JSONArray(JsonDocument.Parse(json).RootElement);
        }

        public JSONValue this[int index]
        {
            get { return new JSONValue(element[index]); }
        }
    }
}
