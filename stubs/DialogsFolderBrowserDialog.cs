// Stand-in for the newer-Windows folder picker of the outside dialogs library (Dialogs), which is
// not part of this checkout: a Windows Forms CommonDialog with SelectedPath, as the shredder uses
// it. It shows the framework's folder browser and hands back the folder chosen.
using System;
using System.Windows.Forms;

namespace Dialogs
{
    public class FolderBrowserDialog : CommonDialog
    {
        /// <summary>
        /// The folder shown first, and after OK the folder chosen.
        /// </summary>
        public string SelectedPath { get; set; }

        public override void Reset()
        {
            SelectedPath = null;
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = SelectedPath })
            {
                if (dialog.ShowDialog(NativeWindow.FromHandle(hwndOwner)) != DialogResult.OK)
                {
                    return false;
                }
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
