namespace Alvario.Infrastructure.SpecialOffer
{
    /// <summary>
    /// The special-offer ("Jack" discount) banner's view model the shell registers; nothing asks
    /// it for anything yet, so it names no members.
    /// </summary>
    public interface ISpecialOfferForJackViewModel
    {
    }
}
