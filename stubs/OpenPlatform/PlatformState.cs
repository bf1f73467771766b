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
        public string tenant_key { get; set; }
        public int user_token_expires_in { get; set; }
        public List<JsonNode> job_titles { get; set; } = new List<JsonNode>();
        /// <summary>
        /// The subscriptions, but for assigned_seats, which is counted from the employees.
        /// </summary>
        public List<JsonObject> subscriptions { get; set; } = new List<JsonObject>();
    }

    /// <summary>
    /// An employee: the fields as sent and updated, and what the platform keeps beside them.
    /// </summary>
    public class StaffMember
    {
        public JsonObject Fields { get; set; }
        public bool Active { get; set; } = true;
        public List<string> Subscriptions { get; set; }
        public string EmployeeNo { get; set; }
        public string OpenId { get; set; }
        public string UnionId { get; set; }
    }

    /// <summary>
    /// A one-time sign-in code: who signed in, and where the code was sent.
    /// </summary>
    public class SignInCode
    {
        public string EmployeeId { get; set; }
        public string RedirectUri { get; set; }
        public string Scope { get; set; }
    }

    /// <summary>
    /// A user group and its members' employee IDs, in the order they were added.
    /// </summary>
    public class UserGroup
    {
        public JsonObject Fields { get; set; }
        public List<string> Members { get; } = new List<string>();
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
        public Dictionary<string, StaffMember> Employees { get; } = new Dictionary<string, StaffMember>();
        public Dictionary<string, UserGroup> Groups { get; } = new Dictionary<string, UserGroup>();
        public Dictionary<string, SignInCode> SignInCodes { get; } = new Dictionary<string, SignInCode>();
        /// <summary>
        /// Each user access token and the employee_id it signs in.
        /// </summary>
        public Dictionary<string, string> UserTokens { get; } = new Dictionary<string, string>();

        public PlatformState(PlatformData data)
        {
            Data = data;
        }

        /// <summary>
        /// "0" is the root department, which always exists.
        /// </summary>
        public bool IsDepartment(string id) => id == "0" || (id != null && Departments.ContainsKey(id));

        public bool IsActiveEmployee(string id) => id != null && Employees.TryGetValue(id, out StaffMember member) && member.Active;

        public static string NewId(string prefix) => prefix + Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
    }
}
