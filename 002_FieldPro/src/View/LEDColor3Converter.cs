using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FieldPro.View
{
    /// <summary>
    /// Maps a boolean lamp state to a colour: true gives dark red, false gives black. A null or
    /// non-bool value throws on the cast.
    /// </summary>
    public class LEDColor3Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Colors.DarkRed : Colors.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
