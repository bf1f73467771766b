// Stand-in for the host framework's string conversion extension (NormeLor.Frame.Core.Common.Extensions).
using System;
using System.ComponentModel;
using System.Globalization;

namespace NormeLor.Frame.Core.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Converts the text to T; gives defaultValue when the text is empty or doesn't convert.
        /// </summary>
        public static T To<T>(this string value, T defaultValue)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value.Trim());
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
