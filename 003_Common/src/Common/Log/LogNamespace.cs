// The namespace the privacy guard screen imports; none of its types is used, so it stays empty
// (the log itself is Common.Logger).
namespace Common.Log
{
}
