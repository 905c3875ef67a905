using System;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Carries a text, e.g. the key a key text box holds without its watermark.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
