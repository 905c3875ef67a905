// Stand-in: namespaces the screens' files import from libraries and parts that are not among
// these files (the MVVM library and its commands, the deprecated SDK's resources, the DevMate
// group policies, the activation information windows, the infrastructure's settings). The files
// use no type from them, so only the names are declared.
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
