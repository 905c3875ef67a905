// Stand-in of the System.Net.Json library (JSON objects for .NET 2.0), which no package registry
// serves. Only the types the program builds: an object of named string values, written out as
// JSON text by ToString (strings quoted by Newtonsoft.Json).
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
            text.Append(Newtonsoft.Json.JsonConvert.ToString(value ?? string.Empty));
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
