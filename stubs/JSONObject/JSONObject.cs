// Working replacement for the JSONObject library: parses with System.Text.Json, writes JSON itself; integers are kept as long.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public string str;
    public long i;
    public bool b;
    List<string> keys = new List<string>();
    double n;
    bool isInt;

    public JSONObject() { }

    public JSONObject(Type t) { type = t; }

    public JSONObject(string str) : this(str, -2, false, false) { }

    /// <summary>
    /// maxDepth, storeExcessLevels and strict are ignored here; in the JSONObject library they
    /// limit how deep parsing goes and switch on strict parsing.
    /// </summary>
    public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
    {
        if (string.IsNullOrWhiteSpace(str)) return;
        try
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(str, options)) Read(doc.RootElement);
        }
        catch (Exception)
        {
            type = Type.NULL; list.Clear(); keys.Clear(); str = null;
        }
    }

    public static JSONObject Create(string val) { return new JSONObject(val); }

    public bool IsArray { get { return type == Type.ARRAY; } }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (var p in e.EnumerateObject())
                {
                    var child = new JSONObject();
                    child.Read(p.Value);
                    keys.Add(p.Name);
                    list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (var item in e.EnumerateArray())
                {
                    var child = new JSONObject();
                    child.Read(item);
                    list.Add(child);
                }
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                if (e.TryGetInt64(out i)) { n = i; isInt = true; }
                else { n = e.GetDouble(); i = (long)n; }
                break;
            case JsonValueKind.True:
            case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
        }
    }

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int k = keys.IndexOf(name);
        return k < 0 ? null : list[k];
    }

    public JSONObject this[string name] { get { return GetField(name); } }

    public bool HasField(string name) { return type == Type.OBJECT && keys.Contains(name); }

    public void Add(JSONObject obj)
    {
        if (type == Type.NULL) type = Type.ARRAY;
        list.Add(obj ?? new JSONObject());
    }

    public void AddField(string name, JSONObject obj)
    {
        if (type == Type.NULL) type = Type.OBJECT;
        keys.Add(name);
        list.Add(obj ?? new JSONObject());
    }

    public void AddField(string name, string val)
    {
        AddField(name, val == null ? new JSONObject() : new JSONObject(Type.STRING) { str = val });
    }

    public void AddField(string name, long val)
    {
        AddField(name, new JSONObject(Type.NUMBER) { i = val, n = val, isInt = true });
    }

    public void AddField(string name, int val) { AddField(name, (long)val); }

    public void AddField(string name, bool val) { AddField(name, new JSONObject(Type.BOOL) { b = val }); }

    public void SetField(string name, JSONObject obj)
    {
        int k = type == Type.OBJECT ? keys.IndexOf(name) : -1;
        if (k < 0) AddField(name, obj);
        else list[k] = obj ?? new JSONObject();
    }

    public void SetField(string name, string val)
    {
        SetField(name, val == null ? new JSONObject() : new JSONObject(Type.STRING) { str = val });
    }

    public void SetField(string name, int val) { SetField(name, new JSONObject(Type.NUMBER) { i = val, n = val, isInt = true }); }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    WriteString(sb, keys[k]);
                    sb.Append(':');
                    list[k].Write(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    list[k].Write(sb);
                }
                sb.Append(']');
                break;
            case Type.STRING: WriteString(sb, str); break;
            case Type.NUMBER:
                if (isInt) sb.Append(i.ToString(CultureInfo.InvariantCulture));
                else if (double.IsNaN(n) || double.IsInfinity(n)) sb.Append("null");
                else sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            default: sb.Append("null"); break;
        }
    }

    static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s ?? string.Empty)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}
