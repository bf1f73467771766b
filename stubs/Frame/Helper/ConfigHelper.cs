// Stand-in for the host framework's settings reader (NormeLor.Frame.Core.Common.Helper).
using System;
using System.IO;
using System.Text.Json;

namespace NormeLor.Frame.Core.Common.Helper
{
    public class ConfigHelper
    {
        /// <summary>
        /// Reads the JSON file at path, relative to the application's base directory, into T.
        /// </summary>
        public T Reader<T>(string path)
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path));
            return JsonSerializer.Deserialize<T>(json);
        }
    }
}
