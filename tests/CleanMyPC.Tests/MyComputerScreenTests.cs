using System.Collections.Generic;
using Jeffijoe.MessageFormat;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The ICU texts of the My Computer screen's offer (PluralFormatConverter hands the arguments
    /// under their placeholders, the way JackDiscountTextConverter builds them).
    /// </summary>
    public class MyComputerScreenTests
    {
        private const string Offer =
            "{0, select, st {Save now} other {{1, plural, one {# day} few {# дня} many {# дней} other {# days}} with {2}}}";

        private static string Format(string locale, string mode, int days)
        {
            return MessageFormatter.Format(Offer, new Dictionary<string, object>
            {
                { "{0}", mode }, { "{1,number,integer}", days }, { "{2}", "1.5 GB" }
            }, locale);
        }

        [Fact]
        public void PluralAndSelectFollowTheInterfaceLanguage()
        {
            Assert.Equal("Save now", Format("en-US", "st", 3));
            Assert.Equal("1 day with 1.5 GB", Format("en-US", "Lt_1", 1));
            Assert.Equal("21 days with 1.5 GB", Format("en-US", "Lt_1", 21));
            Assert.Equal("21 day with 1.5 GB", Format("ru-RU", "Lt_0", 21));
            Assert.Equal("3 дня with 1.5 GB", Format("ru-RU", "Lt_0", 3));
            Assert.Equal("12 дней with 1.5 GB", Format("ru-RU", "Lt_0", 12));
            Assert.Equal("1,234", MessageFormatter.Format("{n, number, integer}", new Dictionary<string, object> { { "n", 1234.4 } }, "en-US"));
        }
    }
}
