using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// A date as the texts say how long ago it was: Never for none, Yesterday, TwoDaysAgo, the
    /// NumberDaysAgo list for 3 to 6 days, WeekAgo, the NumberWeeksAgo list for 2 to 4 weeks,
    /// OneMonthAgo, MoreThenOneMonthAgo, MoreThenYearAgo; today, and any step without its text,
    /// as the date itself.
    /// </summary>
    public class DateTimeToFrendlyStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Locale locale = Locale.Current;
            if (!(value is DateTime) || (DateTime)value == DateTime.MinValue)
            {
                return locale.Never;
            }
            var date = (DateTime)value;
            int days = (DateTime.Today - date.Date).Days;
            string text = null;
            if (days == 1)
            {
                text = locale.Yesterday;
            }
            else if (days == 2)
            {
                text = locale.TwoDaysAgo;
            }
            else if (days > 2 && days < 7)
            {
                text = Item(locale.NumberDaysAgo, days - 3);
            }
            else if (days >= 7 && days < 14)
            {
                text = locale.WeekAgo;
            }
            else if (days >= 14 && days < 30)
            {
                text = Item(locale.NumberWeeksAgo, days / 7 - 2);
            }
            else if (days >= 30 && days < 60)
            {
                text = locale.OneMonthAgo;
            }
            else if (days >= 60 && days < 365)
            {
                text = locale.MoreThenOneMonthAgo;
            }
            else if (days >= 365)
            {
                text = locale.MoreThenYearAgo;
            }
            return text ?? date.ToString("d", culture ?? CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static string Item(List<string> texts, int index)
        {
            return texts != null && index < texts.Count ? texts[index] : null;
        }
    }
}
