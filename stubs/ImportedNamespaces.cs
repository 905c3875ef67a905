// Stand-in: namespaces the program's files import but take no type from: libraries and parts that
// are not among these files (the MVVM library and its commands, the deprecated SDK's resources, the
// DevMate group policies, the activation information windows, the infrastructure's settings, the
// maker's Alvario.InfoSender, Alvario.UI.Delegates, Alvario.Common.Text and AlvarioToWPF libraries)
// and the program's own empty ones (the shredder's StringViewModel, the privacy guard's Common.Log;
// the log itself is Common.Logger). Only the names are declared.
namespace Alvario.Mvvm.Commands
{
}

namespace Alvario.Infrastructure.Settings
{
}

namespace CleanMyPC.ADepricatedSDK.Resources
{
}

namespace Common.DM.GroupPolicies
{
}

namespace CleanMyPC.Windows.Activation.InformationWindows
{
}

namespace Alvario.InfoSender
{
}

namespace Alvario.UI.Delegates
{
}

namespace Alvario.Common.Text
{
}

namespace AlvarioToWPF
{
}

namespace CleanMyPC.ViewModel.StringViewModel
{
}

namespace Common.Log
{
}
