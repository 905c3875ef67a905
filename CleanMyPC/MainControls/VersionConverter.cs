/*
 * Shows a version string unchanged, or the app's localized unknown text when the bound value is
 * null, empty or not a string; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.MainControls
{
	internal sealed class VersionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = value as string;
			return string.IsNullOrEmpty(text) ? (global::System.Windows.Application.Current as App).Locale.UnknownFemale : text;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
