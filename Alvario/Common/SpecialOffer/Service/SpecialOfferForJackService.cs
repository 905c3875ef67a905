using Alvario.Infrastructure.SpecialOffer;

namespace Alvario.Common.SpecialOffer.Service
{
    /// <summary>
    /// The special-offer ("Jack" discount) service the shell registers.
    /// </summary>
    public class SpecialOfferForJackService : ISpecialOfferForJackService
    {
    }
}
