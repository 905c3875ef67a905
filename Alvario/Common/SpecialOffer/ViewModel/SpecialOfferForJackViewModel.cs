using Alvario.Infrastructure;
using Alvario.Infrastructure.SpecialOffer;

namespace Alvario.Common.SpecialOffer.ViewModel
{
    /// <summary>
    /// The special-offer ("Jack" discount) banner's view model the shell registers.
    /// </summary>
    public class SpecialOfferForJackViewModel : ViewModelBase, ISpecialOfferForJackViewModel
    {
    }
}
