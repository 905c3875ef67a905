/*
 * Holds a CmmXMLEnclosure and a file path as a plain mutable pair with no checks or logic; both
 * start null until a caller sets them.
 */
using CleanMyPC.Common.UpdateCore;
using System.Windows;

namespace CleanMyPC.Windows
{
    public class DSAStructure
    {
        private CmmXMLEnclosure enclosure;

        private string filePath;

        public DSAStructure()
            : base()
        {
        }

        /// <summary>
        /// Reads and writes the field directly; nothing here links it to FilePath.
        /// </summary>
        public CmmXMLEnclosure Ecnlosure
        {
            get
            {
                return this.enclosure;
            }
            set
            {
                this.enclosure = value;
            }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
            }
        }
    }
}
