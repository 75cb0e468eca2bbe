using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FieldPro.View
{
    /// <summary>
    /// Maps a boolean lamp state to a colour: true gives red, false gives light grey. A null or
    /// non-bool value throws on the cast.
    /// </summary>
    public class LEDColor1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Colors.Red : Colors.LightGray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
