/*
 * Stand-in for Telerik UI for WPF: themes are values only. StyleManager keeps the application's
 * theme and styles nothing. A Theme converts to and from its name (the class name without
 * "Theme", such as "Office2019"), so a setting of type Theme is stored and loaded as text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Telerik.Windows.Controls
{
    public static class StyleManager
    {
        public static Theme ApplicationTheme { get; set; }
    }

    [TypeConverter(typeof(ThemeConverter))]
    public abstract class Theme
    {
        public override string ToString()
        {
            string name = GetType().Name;
            return name.Substring(0, name.Length - "Theme".Length);
        }
    }

    public class ThemeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string name = value as string;
            if (name == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            Type themeType = typeof(Theme).Assembly.GetTypes()
                .FirstOrDefault(type => type.IsSubclassOf(typeof(Theme)) && type.Name == name.Trim() + "Theme");
            if (themeType == null)
            {
                throw new FormatException("Unknown theme: " + name);
            }
            return Activator.CreateInstance(themeType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Theme)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class Windows8Theme : Theme { }
    public class Windows7Theme : Theme { }
    public class VistaTheme : Theme { }
    public class Office2019Theme : Theme { }
    public class Office2016Theme : Theme { }
    public class Office2013Theme : Theme { }
    public class Office_SilverTheme : Theme { }
    public class Office_BlueTheme : Theme { }
    public class Office_BlackTheme : Theme { }
    public class CrystalTheme : Theme { }
    public class FluentTheme : Theme { }
    public class GreenTheme : Theme { }
    public class Expression_DarkTheme : Theme { }
    public class TransparentTheme : Theme { }
    public class SummerTheme : Theme { }
}
