// Stand-in: namespaces of the maker's outside libraries (Alvario.InfoSender, Alvario.UI.Delegates)
// that the shredder screen imports but takes no type from. Only the names are declared here.
namespace Alvario.InfoSender
{
}

namespace Alvario.UI.Delegates
{
}
