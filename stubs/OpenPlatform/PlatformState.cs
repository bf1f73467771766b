// Stand-in for the FeiShu open platform: what its data file holds and what the calls create.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace OpenPlatform
{
    /// <summary>
    /// The data file beside the program.
    /// </summary>
    public class PlatformData
    {
        public string app_id { get; set; }
        public string app_secret { get; set; }
    }

    /// <summary>
    /// The platform's state; every read and write holds Gate.
    /// </summary>
    public class PlatformState
    {
        public readonly object Gate = new object();
        public PlatformData Data { get; }
        public HashSet<string> TenantTokens { get; } = new HashSet<string>();
        public Dictionary<string, JsonObject> Departments { get; } = new Dictionary<string, JsonObject>();

        public PlatformState(PlatformData data)
        {
            Data = data;
        }

        /// <summary>
        /// "0" is the root department, which always exists.
        /// </summary>
        public bool IsDepartment(string id) => id == "0" || (id != null && Departments.ContainsKey(id));

        public static string NewId(string prefix) => prefix + Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
    }
}
