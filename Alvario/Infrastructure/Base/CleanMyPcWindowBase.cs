#region [Using Directives]

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Markup;

#endregion

namespace Alvario.Infrastructure.Base
{
    /// <summary>
    /// Base window class.
    /// </summary>
    public class CleanMyPcWindowBase : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Index of Application Window.
        /// </summary>
        private int applicationWindowIndex = -1;

        public CleanMyPcWindowBase()
        {
            this.Loaded += (s, e) => global::Common.Logger.Log("Running in " + this.GetType().Name);
            this.Closed += (s, e) => global::Common.Logger.Log("Shutting down " + this.GetType().Name + "...");
        }

        #region Methods
        /// <summary>
        /// Brings the window to the top.
        /// </summary>
        public new void Activate()
        {
            // This hides Window.Activate with new, so a call made through a Window-typed reference
            // runs the base method and skips the Topmost toggle below.
            bool res = base.Activate();
            bool value = Topmost;
            // Setting Topmost to true and then back raises the window above the others even when
            // activation alone leaves it behind. Restoring the saved value keeps an
            // already-topmost window topmost.
            Topmost = true;
            Topmost = value;
            
        }
        #endregion
        #region Properties

        /// <summary>
        /// Returns true if module operation is in progress.
        /// </summary>
        public virtual bool IsInProgress
        {
            get
            {
                // The base window never reports work in progress; subclasses override this.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the index of Application Window.
        /// </summary>
        public int ApplicationWindowIndex
        {
            get
            {
                // Stays -1 until something assigns an index.
                return this.applicationWindowIndex;
            }
            set
            {
                this.applicationWindowIndex = value;
            }
        }

        #endregion

        #region Assign formated message

        /// <summary>
        /// Assigns the formatted text to text block.<br/>
        /// </summary>
        /// <param name="textBlock">The TextBlock instance.</param>
        /// <param name="text">The text.</param>
        public static void AssignFormattedText(TextBlock textBlock, string text)
        {
            // The text is wrapped in a TextBlock and parsed as XAML, so it may carry inline markup. A
            // '<' or '&' that is not meant as markup must be escaped, or XamlReader.Load throws
            // XamlParseException.
            var parserContext = new ParserContext();
            parserContext.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            text = string.Format("<TextBlock xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>{0}</TextBlock>", text);
            MemoryStream stream = new MemoryStream();
            // Disposing the writer also closes the memory stream.
            using (StreamWriter writer = new StreamWriter(stream))
            {
                writer.Write(text);
                writer.Flush();
                // Rewind after writing, or the reader would start at the end and find no content.
                stream.Seek(0, SeekOrigin.Begin);

                var head = XamlReader.Load(stream, parserContext) as TextBlock;
                if (head != null)
                {
                    // Copying to an array first adds the inlines from a snapshot rather than from
                    // the live collection. They are appended after any content textBlock already
                    // has, so repeated calls accumulate.
                    var temp = new Inline[head.Inlines.Count];
                    head.Inlines.CopyTo(temp, 0);
                    textBlock.Inlines.AddRange(temp);
                }
            }
        }

        #endregion

        #region Property notify

        /// <summary>
        /// Raise event that property changed
        /// </summary>
        /// <param name="propName"></param>
        protected virtual void RaisePropertyChanged(string propName)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Register property change event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }

}
