using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// values: IsSelected, IsMultiSelected, the count of child items and the path of a result
    /// row. A single selected row whose path is an existing folder or file can be opened. With
    /// parameter true the answer is what to open (WhatToOpen, or null); otherwise whether the
    /// row's open link shows.
    /// </summary>
    public class TreeViewNameContentVisibilityConverterWithPath : IMultiValueConverter
    {
        public enum WhatToOpen
        {
            Folder,
            File
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            WhatToOpen? what = null;
            string path = values[3] as string;
            if (values[0] is bool && (bool)values[0] && !(values[1] is bool && (bool)values[1]) && !string.IsNullOrEmpty(path))
            {
                if (Directory.Exists(path))
                    what = WhatToOpen.Folder;
                else if (File.Exists(path))
                    what = WhatToOpen.File;
            }
            if (parameter is bool && (bool)parameter)
                return what;
            return what != null ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
