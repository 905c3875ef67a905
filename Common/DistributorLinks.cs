/*
 * Picks a row of a fixed 5-by-4 table of link strings from a distributor name, then returns the
 * entry in the column given by the numeric value of a LinkType.
 */
namespace Common
{
    public class DistributorLinks
    {
        /// <summary>
        /// Row num is constatnt and equal 5 (think that we have only 5 distributors)
        /// Column num is constatnt and equal 4. Means we keep only 4 links for each distributor.
        /// </summary>
        public static string[,] LinksArray = new string[,] { { "http://links.example/default/link1", "http://links.example/default/link2", "http://links.example/shared/link3", "http://links.example/shared/link4" }, { "http://links.example/enterprise/link1", "http://links.example/enterprise/link2", "http://links.example/shared/link3", "http://links.example/shared/link4" }, { "http://links.example/oem/link1", "http://links.example/oem/link2", "http://links.example/shared/link3", "http://links.example/shared/link4" }, { "http://links.example/demo/link1", "http://links.example/demo/link2", "http://links.example/demo/link3", "http://links.example/shared/link4" }, { "http://links.example/partner/link1", "http://links.example/partner/link2", "http://links.example/shared/link3", "http://links.example/partner/link4" } };
        public static string GetLink(string distributor, LinkType linkType)
        {
            // Row 0 is the fallback, so any name not matched below stays on row 0. This includes
            // null and names that differ only in letter case, such as "oem".
            int rowIndex = 0;
            switch (distributor)
            {
                case "KEnterprise":
                    rowIndex = 1;
                    break;
                case "OEM":
                    rowIndex = 2;
                    break;
                case "B2CDemo":
                    rowIndex = 3;
                    break;
                case "SOLVEREN":
                    rowIndex = 4;
                    break;
            }

            // The LinkType value must lie from 0 to 3, or the array access throws
            // IndexOutOfRangeException. For example, "OEM" with a LinkType of value 1 reads row 2,
            // column 1.
            return LinksArray[rowIndex, (int)linkType];
        }
    }
}
