// The namespace the shredder screen imports; none of its types is used, so it stays empty.
namespace CleanMyPC.ViewModel.StringViewModel
{
}
