// Stand-in for the FeiShu open platform: the {code, msg, data} envelope, the tenant access token
// and the token check on every other open-apis call.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace OpenPlatform
{
    public static partial class OpenPlatformServer
    {
        internal const int InvalidRequest = 10001;
        internal const int InvalidApp = 10003;
        internal const int InvalidTenantToken = 10004;
        internal const int FieldRequired = 20001;
        internal const int NotFound = 20002;
        internal const int IdTaken = 20003;
        internal const int HasSubDepartments = 20004;

        /// <summary>
        /// Builds the stand-in on the URLs that args give (--urls), with its data file's content.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            string dataFile = Path.Combine(AppContext.BaseDirectory, "OpenPlatformData.json");
            PlatformState state = new PlatformState(JsonSerializer.Deserialize<PlatformData>(File.ReadAllText(dataFile)));
            builder.Services.AddSingleton(state);
            WebApplication app = builder.Build();

            app.MapPost("open-apis/auth/v3/tenant_access_token/internal", async (HttpRequest request) =>
            {
                JsonNode body = await ReadBodyAsync(request);
                if (Text(At(body, "app_id")) != state.Data.app_id || Text(At(body, "app_secret")) != state.Data.app_secret)
                {
                    return Fail(InvalidApp, "app_id or app_secret is invalid");
                }
                string token = PlatformState.NewId("t-");
                lock (state.Gate)
                {
                    state.TenantTokens.Add(token);
                }
                return Results.Json(new { code = 0, msg = "success", tenant_access_token = token, expire = 7200 });
            });

            RouteGroupBuilder api = app.MapGroup("open-apis");
            api.AddEndpointFilter(async (context, next) =>
            {
                string token = Bearer(context.HttpContext.Request);
                bool issued;
                lock (state.Gate)
                {
                    issued = token != null && state.TenantTokens.Contains(token);
                }
                return issued ? await next(context) : Fail(InvalidTenantToken, "tenant access token is missing or invalid");
            });
            MapDepartments(api, state);
            return app;
        }

        static void MapDepartments(RouteGroupBuilder api, PlatformState state)
        {
            api.MapPost("directory/v1/departments", async (HttpRequest request) =>
            {
                JsonObject department = At(await ReadBodyAsync(request), "department") as JsonObject;
                lock (state.Gate)
                {
                    if (department == null)
                    {
                        return Fail(InvalidRequest, "department is required");
                    }
                    if (string.IsNullOrWhiteSpace(Text(At(department, "name", "default_value"))))
                    {
                        return Fail(FieldRequired, "department name is required");
                    }
                    string parent = Text(department["parent_department_id"]);
                    if (!state.IsDepartment(parent))
                    {
                        return Fail(NotFound, $"parent department {parent} not found");
                    }
                    string id = Text(department["custom_department_id"]);
                    if (string.IsNullOrEmpty(id))
                    {
                        id = PlatformState.NewId("od-");
                    }
                    if (state.IsDepartment(id))
                    {
                        return Fail(IdTaken, $"department_id {id} is taken");
                    }
                    JsonObject stored = (JsonObject)department.DeepClone();
                    stored["department_id"] = id;
                    state.Departments[id] = stored;
                    return Ok(new { department_id = id });
                }
            });

            api.MapPatch("directory/v1/departments/{id}", async (string id, HttpRequest request) =>
            {
                JsonObject fields = At(await ReadBodyAsync(request), "department") as JsonObject;
                lock (state.Gate)
                {
                    if (!state.Departments.TryGetValue(id, out JsonObject stored))
                    {
                        return Fail(NotFound, $"department {id} not found");
                    }
                    if (fields == null)
                    {
                        return Fail(InvalidRequest, "department is required");
                    }
                    if (fields["name"] != null && string.IsNullOrWhiteSpace(Text(At(fields, "name", "default_value"))))
                    {
                        return Fail(FieldRequired, "department name is required");
                    }
                    string parent = Text(fields["parent_department_id"]);
                    if (parent != null && (parent == id || !state.IsDepartment(parent)))
                    {
                        return Fail(NotFound, $"parent department {parent} not found");
                    }
                    Merge(stored, fields, "department_id", "custom_department_id");
                    return Ok(new { department_id = id });
                }
            });

            api.MapDelete("directory/v1/departments/{id}", (string id) =>
            {
                lock (state.Gate)
                {
                    if (!state.Departments.ContainsKey(id))
                    {
                        return Fail(NotFound, $"department {id} not found");
                    }
                    if (state.Departments.Values.Any(d => Text(d["parent_department_id"]) == id))
                    {
                        return Fail(HasSubDepartments, $"department {id} has sub-departments");
                    }
                    state.Departments.Remove(id);
                    return Ok();
                }
            });
        }

        internal static IResult Ok(object data = null) => Results.Json(new { code = 0, msg = "success", data });

        /// <summary>
        /// An API error: HTTP 200 with a non-zero code and its text.
        /// </summary>
        internal static IResult Fail(int code, string msg) => Results.Json(new { code, msg });

        /// <summary>
        /// The request body as JSON; null when it is empty or not JSON.
        /// </summary>
        internal static async Task<JsonNode> ReadBodyAsync(HttpRequest request)
        {
            using StreamReader reader = new StreamReader(request.Body);
            string text = await reader.ReadToEndAsync();
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// The node down the path of member names; null where a step is missing or not an object.
        /// </summary>
        internal static JsonNode At(JsonNode node, params string[] path)
        {
            foreach (string name in path)
            {
                node = (node as JsonObject)?[name];
            }
            return node;
        }

        internal static string Text(JsonNode node) => node is JsonValue value && value.TryGetValue(out string text) ? text : null;

        internal static string Bearer(HttpRequest request)
        {
            string header = request.Headers.Authorization;
            return header != null && header.StartsWith("Bearer ", StringComparison.Ordinal) ? header.Substring(7) : null;
        }

        /// <summary>
        /// Copies each field sent with a value onto target, but for the names skipped.
        /// </summary>
        internal static void Merge(JsonObject target, JsonObject fields, params string[] skip)
        {
            foreach (var (name, value) in fields)
            {
                if (value != null && !skip.Contains(name))
                {
                    target[name] = value.DeepClone();
                }
            }
        }
    }
}
