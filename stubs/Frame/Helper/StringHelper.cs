// Stand-in for the host framework's string helper (NormeLor.Frame.Core.Common.Helper).
using System.Security.Cryptography;
using System.Text.Json;

namespace NormeLor.Frame.Core.Common.Helper
{
    public static class StringHelper
    {
        private const string CodeCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>
        /// Serializes a value to JSON with System.Text.Json.
        /// </summary>
        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        /// <summary>
        /// A random code of letters and digits of the given length.
        /// </summary>
        public static string GenerateRandomCode(int length)
        {
            return RandomNumberGenerator.GetString(CodeCharacters, length);
        }
    }
}
