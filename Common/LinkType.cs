namespace Common
{
    /// <summary>
    /// The four link columns of DistributorLinks.LinksArray, in column order.
    /// </summary>
    public enum LinkType
    {
        Link1 = 0,
        Link2 = 1,
        Link3 = 2,
        Link4 = 3
    }
}
