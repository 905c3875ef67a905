/*
 * Lets WPF bindings show an icon as an image: the binding-facing Convert forwards to the
 * two-argument Convert, which code can also call through the shared Instance. Converting back
 * always throws.
 */
namespace Common.Converters
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Turns a System.Drawing.Icon into a WPF BitmapSource; a number parameter gives the pixel
    /// size. Anything that is not an icon gives null.
    /// </summary>
    public class IconToBitmapSourceConverter : IValueConverter
    {
        public static readonly IconToBitmapSourceConverter Instance = new IconToBitmapSourceConverter();

        public object Convert(object value, object parameter)
        {
            var icon = value as Icon;
            if (icon == null)
                return null;

            // An int parameter such as 16 gives a 16 by 16 bitmap; any other parameter, including
            // the string "16" from XAML, keeps the icon's own size.
            BitmapSizeOptions sizeOptions = parameter is int
                ? BitmapSizeOptions.FromWidthAndHeight((int)parameter, (int)parameter)
                : BitmapSizeOptions.FromEmptyOptions();
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, sizeOptions);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
