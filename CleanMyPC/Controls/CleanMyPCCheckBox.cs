using System.Windows.Controls;
using Common;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The check box of a result list: its check state follows ResultInfo.Delete, where null
    /// (some children checked) is shown but is never set by a click.
    /// </summary>
    public class CleanMyPCCheckBox : CheckBox
    {
        public CleanMyPCCheckBox()
        {
            IsThreeState = true;
        }

        /// <summary>
        /// The item whose check state this box shows.
        /// </summary>
        public ResultInfo TargetResultInfo { get; set; }

        /// <summary>
        /// A click checks an unchecked or partly checked box and unchecks a checked one.
        /// </summary>
        protected override void OnToggle()
        {
            IsChecked = IsChecked != true;
        }
    }
}
