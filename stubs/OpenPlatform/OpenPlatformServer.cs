// Stand-in for the FeiShu open platform: the {code, msg, data} envelope, the tenant access token
// and the token check on every other open-apis call.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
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
        internal const int WrongState = 20005;
        internal const int NotActiveEmployee = 20006;
        internal const int NotMember = 20007;
        internal const int InvalidClient = 20301;
        internal const int InvalidGrant = 20302;
        internal const int InvalidUserToken = 20310;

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

            MapSignIn(app, state);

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
            MapEmployees(api, state);
            MapContact(api, state);
            return app;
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

        /// <summary>
        /// One page of items: page_token is the offset of the page, page_size (50 when not given)
        /// its length.
        /// </summary>
        internal static IResult Page(IReadOnlyList<JsonNode> items, HttpRequest request)
        {
            int size = int.TryParse(request.Query["page_size"], out int given) && given > 0 ? given : 50;
            string token = request.Query["page_token"];
            int start = 0;
            if (!string.IsNullOrEmpty(token) && (!int.TryParse(token, out start) || start < 0 || start > items.Count))
            {
                return Fail(InvalidRequest, $"page_token {token} is invalid");
            }
            JsonNode[] page = items.Skip(start).Take(size).ToArray();
            bool hasMore = start + page.Length < items.Count;
            return Ok(new { items = page, has_more = hasMore, page_token = hasMore ? (start + page.Length).ToString() : string.Empty });
        }

        internal static List<string> Texts(JsonNode node) => (node as JsonArray ?? new JsonArray()).Select(Text).ToList();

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
