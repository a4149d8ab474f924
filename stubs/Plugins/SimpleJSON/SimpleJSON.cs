// Stands in for the SimpleJSON library: a small JSON parser/writer written from what the game's scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
    }

    // A value node: string, number, true/false or null (Kind), or the "missing" node a lookup of an absent key returns.
    public class JSONNode
    {
        internal enum Kind { Missing, Null, String, Number, Bool, Container }
        internal Kind kind;
        internal string text = "";

        internal JSONNode(Kind k, string t) { kind = k; text = t; }

        public virtual JSONNode this[string key] { get { return new JSONNode(Kind.Missing, ""); } }
        public virtual JSONNode this[int index] { get { return new JSONNode(Kind.Missing, ""); } }
        public virtual int Count { get { return 0; } }
        public virtual string Value { get { return text; } }
        public int AsInt { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }
        public bool AsBool { get { bool b; return bool.TryParse(Value, out b) ? b : AsInt != 0; } }
        public JSONClass AsObject { get { return this as JSONClass; } }

        bool IsNothing { get { return kind == Kind.Missing || kind == Kind.Null; } }
        public static bool operator ==(JSONNode a, object b)
        {
            if (b is null) return a is null || a.IsNothing;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        internal virtual void Write(StringBuilder sb)
        {
            if (kind == Kind.String) Quote(sb, text);
            else sb.Append(IsNothing ? "null" : text);
        }
        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            sb.Append('"');
        }

        // Empty or null text gives the missing node (== null); a bare word a string node; other malformed text throws FormatException.
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new JSONNode(Kind.Missing, "");
            int i = 0;
            JSONNode n = ReadValue(text, ref i);
            SkipSpace(text, ref i);
            if (i != text.Length) throw Bad(text, i);
            return n;
        }

        static System.FormatException Bad(string s, int i) { return new System.FormatException("bad JSON at " + i + ": " + s.Substring(i, System.Math.Min(20, s.Length - i))); }
        static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static JSONNode ReadValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw Bad(s, i);
            char c = s[i];
            if (c == '{')
            {
                var o = new JSONClass(); i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return o; }
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length || s[i] != '"') throw Bad(s, i);
                    string key = ReadString(s, ref i);
                    SkipSpace(s, ref i);
                    if (i >= s.Length || s[i++] != ':') throw Bad(s, i - 1);
                    o.items[key] = ReadValue(s, ref i);
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    if (i < s.Length && s[i] == '}') { i++; return o; }
                    throw Bad(s, i);
                }
            }
            if (c == '[')
            {
                var a = new JSONArray(); i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return a; }
                while (true)
                {
                    a.items.Add(ReadValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    if (i < s.Length && s[i] == ']') { i++; return a; }
                    throw Bad(s, i);
                }
            }
            if (c == '"') return new JSONNode(Kind.String, ReadString(s, ref i));
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
            string word = s.Substring(start, i - start);
            double d;
            if (word == "true" || word == "false") return new JSONNode(Kind.Bool, word);
            if (word == "null") return new JSONNode(Kind.Null, "");
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return new JSONNode(Kind.Number, word);
            if (word.Length > 0) return new JSONNode(Kind.String, word); // a bare word, as the server's plain answers ("notvalid")
            throw Bad(s, start);
        }

        static string ReadString(string s, ref int i)
        {
            var sb = new StringBuilder(); i++;
            while (i < s.Length && s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) break;
                char e = s[i++];
                if (e == 'n') sb.Append('\n');
                else if (e == 'r') sb.Append('\r');
                else if (e == 't') sb.Append('\t');
                else if (e == 'b') sb.Append('\b');
                else if (e == 'f') sb.Append('\f');
                else if (e == 'u' && i + 4 <= s.Length) { sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; }
                else sb.Append(e);
            }
            if (i >= s.Length) throw Bad(s, s.Length);
            i++;
            return sb.ToString();
        }
    }

    public class JSONClass : JSONNode
    {
        internal Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
        public JSONClass() : base(Kind.Container, "") { }
        public override JSONNode this[string key] { get { JSONNode n; return items.TryGetValue(key, out n) ? n : base[key]; } }
        public override JSONNode this[int index] { get { int k = 0; foreach (var n in items.Values) if (k++ == index) return n; return base[index]; } }
        public override int Count { get { return items.Count; } }
        public override string Value { get { return ""; } }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var kv in items) { if (!first) sb.Append(','); first = false; Quote(sb, kv.Key); sb.Append(':'); kv.Value.Write(sb); }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> items = new List<JSONNode>();
        public JSONArray() : base(Kind.Container, "") { }
        public override JSONNode this[int index] { get { return index >= 0 && index < items.Count ? items[index] : base[index]; } }
        public override int Count { get { return items.Count; } }
        public override string Value { get { return ""; } }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int k = 0; k < items.Count; k++) { if (k > 0) sb.Append(','); items[k].Write(sb); }
            sb.Append(']');
        }
    }
}
