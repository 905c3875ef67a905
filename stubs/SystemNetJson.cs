// Stand-in of the System.Net.Json library (JSON objects for .NET 2.0), which no package registry
// serves. Only the types the program builds: an object of named string values, written out as
// JSON text by ToString.
using System.Collections.Generic;
using System.Text;

namespace System.Net.Json
{
    public abstract class JsonObject
    {
        protected JsonObject(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        internal abstract void Write(StringBuilder text);

        internal static void WriteString(StringBuilder text, string value)
        {
            text.Append('"');
            foreach (char c in value ?? string.Empty)
            {
                switch (c)
                {
                    case '"': text.Append("\\\""); break;
                    case '\\': text.Append("\\\\"); break;
                    case '\n': text.Append("\\n"); break;
                    case '\r': text.Append("\\r"); break;
                    case '\t': text.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            text.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            text.Append(c);
                        break;
                }
            }
            text.Append('"');
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            Write(text);
            return text.ToString();
        }
    }

    public class JsonStringValue : JsonObject
    {
        public JsonStringValue(string name, string value) : base(name)
        {
            Value = value;
        }

        public string Value { get; set; }

        internal override void Write(StringBuilder text)
        {
            WriteString(text, Value);
        }
    }

    public class JsonObjectCollection : JsonObject
    {
        private readonly List<JsonObject> _items = new List<JsonObject>();

        public JsonObjectCollection() : base(null)
        {
        }

        public void Add(JsonObject item)
        {
            _items.Add(item);
        }

        internal override void Write(StringBuilder text)
        {
            text.Append('{');
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0)
                    text.Append(',');
                WriteString(text, _items[i].Name);
                text.Append(':');
                _items[i].Write(text);
            }
            text.Append('}');
        }
    }
}
