/*
 * Builds an icon image from two bound values, an icon source and a large-size flag, by asking the
 * icon converter for a 16 or 32 pixel bitmap and falling back to a bundled default picture of the
 * same size.
 */
using Common.Converters;
using CleanMyPC.Converters;
using CleanMyPC.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CleanMyPC.MainControls
{
	public class UninstallIconToBitmapSourceConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			int size;
			try
			{
				// A false or null flag gives 16 and true gives 32, so with true the fallback loads
				// defsoft32.png.
				if (!global::System.Convert.ToBoolean(values[1]))
				{
					size = 16;
				}
				else
				{
					size = 32;
				}
				BitmapSource bitmapSource = new IconToBitmapSourceConverter().Convert(values[0], typeof(BitmapSource), size, CultureInfo.CurrentCulture) as BitmapSource;
				if (bitmapSource == null)
				{
					bitmapSource = new BitmapImage(new Uri("/" + CultureConstants.DefaultApplicationName +
                        ";component/Images/AppIcons/defsoft" + size + ".png", UriKind.RelativeOrAbsolute));
				}
				return bitmapSource;
			}
			catch
			{
				// Too few values, or any error from conversion or image loading, yields null
				// instead of an exception.
				return null;
			}
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
