// Stands in for the JSONParse script the game called as JSONParse.JSONParse(text): parses JSON (System.Text.Json) into
// UnityScript.Lang.Array (arrays), Hashtable (objects), string, int or double, bool and null; null for what is not JSON.
// C# forbids a member named like its class, so class JSONParse inherits its static JSONParse from JSONParseBase.
using System.Collections;
using System.Text.Json;

public class JSONParseBase
{
    public static object JSONParse(string json)
    {
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json ?? string.Empty))
                return Value(document.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Value(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Array:
                UnityScript.Lang.Array array = new UnityScript.Lang.Array(e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                    array[i++] = Value(item);
                return array;
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Value(p.Value);
                return table;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: int n; return e.TryGetInt32(out n) ? (object)n : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}

public class JSONParse : JSONParseBase
{
}
