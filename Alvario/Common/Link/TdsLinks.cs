/*
 * Builds tracking URLs by appending an action name and the shared default parameters to one base
 * address, with the parameters written as key=value pairs joined by '&'. It also encodes string
 * maps as JSON, optionally Base64. A single TdsHelper is created on first use and reused for every
 * link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Alvario.Common.Link
{
    public static class TdsLinks
    {
        private static TdsHelper _helper;
        private static String _tdsLink = "http://tds.example/";

        private static TdsHelper Helper
        {
            get
            {
                if (_helper == null)
                {
                    _helper = new TdsHelper();
                }
                
                return _helper;
            }
        }

        public static string GetLink(string strAction)
        {
          

            // For action "buy" this gives the base address + "buy?CID=.NET&VERSION=..." with each
            // default pair in dictionary enumeration order.
            return _tdsLink + strAction + '?' + string.Join(
                "&",
                Helper.DefaultParameters.Select(x => x.Key + '=' + x.Value).ToArray());
        }

        public static string GetLink(string strAction, string param, string values)
        {           

            // The extra pair goes after the defaults, e.g. "&type=value", and is added exactly as
            // given.
            return _tdsLink + strAction + '?' + string.Join(
                "&",
                Helper.DefaultParameters.Select(x => x.Key + '=' + x.Value).ToArray()) 
                + '&' + param + '=' + values;
        }

        public static string GetBuyLink()
        {
            return GetLink("buy");
        }

        public static string GetBuySaleLink()
        {
            return GetLink("buy_sale");
        }

        public static string GetBuySpecialOfferLink()
        {
          

            return GetLink("buy_special_offer_",
                "type", "jackoffer");
        }

        /// <summary>
        /// The campaign name itself becomes the action path.
        /// </summary>
        public static string GetBuySpecialOfferForJackLink(string campaignName)
        {
            return GetLink(campaignName);
        }

        public static string ConvertToJson(Dictionary<string, string> values, bool convertToBase64 = true)
        {
            var jsCollection = new System.Net.Json.JsonObjectCollection();

            foreach (var val in values)
            {
                jsCollection.Add(new System.Net.Json.JsonStringValue(val.Key, val.Value));
            }

            var jsonStr = string.Empty;

            try
            {
                jsonStr = jsCollection.ToString();
            }
            catch { }

            // A failed serialization leaves the string empty, and that empty string is returned
            // without Base64 encoding.
            if (jsonStr == string.Empty)
                return jsonStr;

            if (!convertToBase64)
                return jsonStr;

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonStr));
        }
    }
}
