using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The screens' check box (a list header's "check all").
    /// </summary>
    public class CleanMyPCCheckBox : CheckBox
    {
    }
}
