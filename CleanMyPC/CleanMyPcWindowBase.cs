/*
 * Base window that logs when each window loads and closes, brings itself to the front on
 * activation, holds an index that defaults to -1, and appends XAML-formatted text to a TextBlock
 * as inlines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Common;
using System.Windows.Documents;

namespace CleanMyPC
{
    public class CleanMyPcWindowBase : Window
    {
        public CleanMyPcWindowBase()
        {
            // -1 means no index has been assigned yet.
            this.applicationWindowIndex = -1;

            this.Loaded += (s, e) => Logger.Log("Running in " + this.GetType().Name);
            this.Closed += (s, e) => Logger.Log("Shutting down " + this.GetType().Name + "...");
        }

        /// <summary>
        /// Because this hides rather than overrides Window.Activate, the Topmost toggle runs only
        /// when called through this type.
        /// </summary>
        public void Activate()
        {
            bool success = base.Activate();

            bool topmost = this.Topmost;
            // Setting Topmost and then restoring it raises the window above the others without
            // leaving it pinned there.
            this.Topmost = true;
            this.Topmost = topmost;
        }

        /// <summary>
        /// Subclasses override this to report ongoing work.
        /// </summary>
        public virtual bool IsInProgress
        {
            get
            {
                return false;
            }
        }

        public int ApplicationWindowIndex
        {
            get
            {
                return applicationWindowIndex;
            }
            set
            {
                applicationWindowIndex = value;
            }
        }

        public static void AssignFormattedText(TextBlock textBlock, string text)
        {
            ParserContext parserContext = new ParserContext();
            parserContext.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");

            // The text must be well-formed XAML inline markup; otherwise XamlReader.Load throws.
            text = string.Format("<TextBlock xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" >{0}</TextBlock>", text);
            MemoryStream memoryStream = new MemoryStream();
            using (StreamWriter streamWriter = new StreamWriter(memoryStream))
            {
                streamWriter.Write(text);
                streamWriter.Flush();
                // Rewinds the stream so the reader starts at the beginning.
                memoryStream.Seek(0, SeekOrigin.Begin);

                TextBlock result = XamlReader.Load(memoryStream, parserContext) as TextBlock;

                if (result != null)
                {
                    Inline[] inlines = new Inline[result.Inlines.Count];
                    result.Inlines.CopyTo(inlines, 0);
                    // Existing inlines of textBlock are kept; the parsed ones are appended after
                    // them.
                    textBlock.Inlines.AddRange(inlines);
                }
            }


        }

        int applicationWindowIndex;
    }
}
