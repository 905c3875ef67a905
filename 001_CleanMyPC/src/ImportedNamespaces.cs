// Namespaces the files import without using any of their members here: declared so the imports
// resolve.
namespace AlvarioToWPF
{
}

namespace Alvario.Common.Text
{
}

namespace Common.DM
{
}

namespace CleanMyPC.ADepricatedSDK.Resources
{
}
