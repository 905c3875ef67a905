using System;

namespace Alvario.Common.ApplicationConstants
{
    /// <summary>
    /// Dates of the sales campaigns the purchase texts follow.
    /// </summary>
    public static class DateConstants
    {
        public static readonly DateTime Christmas2017CampaignStart = new DateTime(2017, 12, 18);

        public static readonly DateTime Christmas2017CampaignEnd = new DateTime(2018, 1, 8);

        /// <summary>
        /// True from the campaign's first day up to (not including) its end day.
        /// </summary>
        public static bool IsInChristmas2017Campaign()
        {
            DateTime today = DateTime.Now.Date;
            return today >= Christmas2017CampaignStart && today < Christmas2017CampaignEnd;
        }
    }
}
