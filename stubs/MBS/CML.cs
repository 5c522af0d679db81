// Stands in for MBS's CML data library: cmlData (a keyed record of strings), CML (a list of typed
// nodes kept as text in PlayerPrefs), CMLGameKeys (the save's key store) and Encoder.
// Text format (this stand-in's own): one node per "[Type]" line, then one "key=value" line per field,
// in order. Types, keys and values are escaped: \\ for \, \n and \r for line breaks, \e for '=',
// \o for '['. So any string survives ToString -> ParseFile unchanged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace MBS
{
    public class cmlData
    {
        internal string type = string.Empty;
        public OrderedDictionary<string, string> defined = new OrderedDictionary<string, string>();

        // Every node carries its "id" as its first field.
        public cmlData(int id = 0) { Seti("id", id); }
        internal cmlData(string type) { this.type = type; }

        public string[] Keys => defined.Keys.ToArray();
        // The values of the fields other than "id", in the order they were defined.
        public string[] data => defined.Where(p => p.Key != "id").Select(p => p.Value).ToArray();

        public string String(string key) => defined.TryGetValue(key, out string v) ? v : string.Empty;
        public int Int(string key) => ToInt(String(key));
        public float Float(string key) => ToFloat(String(key));
        public bool Bool(string key)
        {
            string v = String(key).Trim();
            return v.Equals("true", StringComparison.OrdinalIgnoreCase) || ToFloat(v) != 0f;
        }

        public void Set(string key, string value) { defined[key] = value ?? string.Empty; }
        public void Seti(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public void Remove(string key) { defined.Remove(key); }

        // Removes every field but the id.
        public void Clear()
        {
            foreach (string k in Keys) if (k != "id") defined.Remove(k);
        }

        // Adds "a=1;b=2" style fields (spaces around names and values are ignored).
        internal void SetFields(string fields)
        {
            foreach (string part in (fields ?? string.Empty).Split(';'))
            {
                if (part.Trim().Length == 0) continue;
                int eq = part.IndexOf('=');
                if (eq < 0) Set(part.Trim(), string.Empty);
                else Set(part.Substring(0, eq).Trim(), part.Substring(eq + 1).Trim());
            }
        }

        // With include_type the "[Type]" line comes first, as in a CML file.
        public string ToString(bool include_type)
        {
            StringBuilder sb = new StringBuilder();
            if (include_type) sb.Append('[').Append(Escape(type)).Append("]\n");
            foreach (var p in defined) sb.Append(Escape(p.Key)).Append('=').Append(Escape(p.Value)).Append('\n');
            return sb.ToString();
        }
        public override string ToString() => ToString(true);

        internal static int ToInt(string s)
        {
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            return (int)ToDouble(s);
        }
        internal static long ToLong(string s)
        {
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
            return (long)ToDouble(s);
        }
        internal static float ToFloat(string s) => (float)ToDouble(s);
        static double ToDouble(string s) =>
            double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0.0;

        internal static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '=': sb.Append("\\e"); break;
                    case '[': sb.Append("\\o"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        internal static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c == 'o' ? '[' : c);
            }
            return sb.ToString();
        }
    }

    public class CML : List<cmlData>
    {
        int cursor = -1;

        // A non-empty name loads that saved file.
        public CML(string filename)
        {
            if (!string.IsNullOrEmpty(filename)) Load(filename);
        }

        // The node the cursor is on (set by AddNode and PositionAtFirstNodeOfType).
        public cmlData Node => cursor >= 0 && cursor < Count ? this[cursor] : null;

        // Adds the file's header node, "CMLData".
        public void ImbedCMLData() { AddNode("CMLData", string.Empty); }

        public bool AddNode(string type, string fields)
        {
            cmlData node = new cmlData(Count);
            node.type = type;
            node.SetFields(fields);
            Add(node);
            cursor = Count - 1;
            return true;
        }

        public cmlData GetFirstNodeOfType(string type) => Find(n => n.type == type);

        public bool PositionAtFirstNodeOfType(string type)
        {
            int i = FindIndex(n => n.type == type);
            if (i < 0) return false;
            cursor = i;
            return true;
        }

        // Removes every node; with imbed_header the empty list gets a new header node.
        public void Clear(bool imbed_header)
        {
            Clear();
            cursor = -1;
            if (imbed_header) ImbedCMLData();
        }

        // Replaces the nodes with those written in text (see the format at the top of the file).
        public bool ParseFile(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            Clear(false);
            cmlData node = null;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Length == 0) continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    node = new cmlData(cmlData.Unescape(line.Substring(1, line.Length - 2)));
                    Add(node);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (node == null || eq < 0) continue;
                node.Set(cmlData.Unescape(line.Substring(0, eq)), cmlData.Unescape(line.Substring(eq + 1)));
            }
            if (Count > 0) cursor = 0;
            return node != null;
        }

        // Replaces the nodes with those saved under filename (PlayerPrefs key); false if none.
        public bool Load(string filename)
        {
            Clear(false);
            return PlayerPrefs.HasKey(filename) && ParseFile(PlayerPrefs.GetString(filename));
        }

        // Stores the text under filename; flush also writes PlayerPrefs to disk.
        public void Save(string filename, bool flush)
        {
            PlayerPrefs.SetString(filename, ToString(true));
            if (flush) PlayerPrefs.Save();
        }

        public string ToString(bool include_types) => string.Concat(this.Select(n => n.ToString(include_types)));
        public override string ToString() => ToString(true);
    }

    // The save's key store: each name is a node type, each field a key of that node ("value" by
    // default). Setting on a missing node adds it; reading a missing one gives empty or 0.
    public class CMLGameKeys : CML
    {
        const string VALUE = "value";

        public CMLGameKeys() : base(string.Empty) { }

        cmlData NodeFor(string name, bool create)
        {
            cmlData n = GetFirstNodeOfType(name);
            if (n == null && create)
            {
                AddNode(name, string.Empty);
                n = this[Count - 1];
            }
            return n;
        }

        public string Value(string name, string field = VALUE) => NodeFor(name, false)?.String(field) ?? string.Empty;
        public int Valuei(string name, string field = VALUE) => cmlData.ToInt(Value(name, field));
        public long Valuel(string name, string field = VALUE) => cmlData.ToLong(Value(name, field));
        public float Valuef(string name, string field = VALUE) => cmlData.ToFloat(Value(name, field));

        public void Set(string name, string value, string field = VALUE) { NodeFor(name, true).Set(field, value); }
        public void Seti(string name, int value, string field = VALUE) { Set(name, value.ToString(CultureInfo.InvariantCulture), field); }
        public void Setl(string name, long value, string field = VALUE) { Set(name, value.ToString(CultureInfo.InvariantCulture), field); }
        public void Setf(string name, float value, string field = VALUE) { Set(name, value.ToString("R", CultureInfo.InvariantCulture), field); }

        // Adds amount to the field; returns whether the field already existed.
        public bool Add(string name, float amount, string field = VALUE)
        {
            cmlData n = NodeFor(name, false);
            bool existed = n != null && n.defined.ContainsKey(field);
            Setf(name, Valuef(name, field) + amount, field);
            return existed;
        }

        public bool DoesHave(string name, float amount, string field = VALUE) => Valuef(name, field) >= amount;

        // Removes every node of that type.
        public void Remove(string name) { RemoveAll(n => n.type == name); }
    }

    public static class Encoder
    {
        public static string Base64Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        // Throws FormatException on text that is not base64 (callers retry with added padding).
        public static string Base64Decode(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text));
        public static string MD5(string text) =>
            Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
