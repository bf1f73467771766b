// Stand-in for the FeiShu sign-in: the browser authorize step, the code redemption for a user
// access token, and the signed-in employee's profile, in the web and the passport (QR) forms.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace OpenPlatform
{
    public static partial class OpenPlatformServer
    {
        static void MapSignIn(WebApplication app, PlatformState state)
        {
            // user_id, naming who signs in, is the stand-in's own addition to the query.
            app.MapGet("open-apis/authen/v1/authorize", (HttpRequest request) =>
            {
                string clientId = request.Query["client_id"];
                string redirectUri = request.Query["redirect_uri"];
                string userId = request.Query["user_id"];
                lock (state.Gate)
                {
                    if (clientId != state.Data.app_id)
                    {
                        return Fail(InvalidClient, $"client_id {clientId} is unknown");
                    }
                    if (string.IsNullOrEmpty(redirectUri))
                    {
                        return Fail(InvalidRequest, "redirect_uri is required");
                    }
                    if (!state.IsActiveEmployee(userId))
                    {
                        return Fail(NotActiveEmployee, $"user_id {userId} is not an active employee");
                    }
                    string code = PlatformState.NewId("c-");
                    state.SignInCodes[code] = new SignInCode { EmployeeId = userId, RedirectUri = redirectUri, Scope = request.Query["scope"] };
                    string separator = redirectUri.Contains('?') ? "&" : "?";
                    return Results.Redirect($"{redirectUri}{separator}code={code}&state={Uri.EscapeDataString(request.Query["state"].ToString())}");
                }
            });

            app.MapPost("open-apis/authen/v2/oauth/token", (HttpRequest request) => RedeemAsync(state, request));
            app.MapPost("suite/passport/oauth/token", (HttpRequest request) => RedeemAsync(state, request));

            app.MapGet("open-apis/authen/v1/user_info", (HttpRequest request) =>
            {
                lock (state.Gate)
                {
                    JsonObject profile = Profile(state, Bearer(request));
                    return profile != null ? Ok(profile) : Results.Json(new { code = InvalidUserToken, msg = "user access token is invalid", error = "user access token is invalid" });
                }
            });

            app.MapGet("suite/passport/oauth/userinfo", (HttpRequest request) =>
            {
                lock (state.Gate)
                {
                    JsonObject profile = Profile(state, Bearer(request));
                    if (profile == null)
                    {
                        return Results.Json(new { message = "user access token is invalid" });
                    }
                    profile["sub"] = profile["open_id"].DeepClone();
                    return Results.Json(profile);
                }
            });
        }

        /// <summary>
        /// Redeems a sign-in code, once, for a user access token.
        /// </summary>
        static async Task<IResult> RedeemAsync(PlatformState state, HttpRequest request)
        {
            JsonNode body = await ReadBodyAsync(request);
            string code = Text(At(body, "code"));
            lock (state.Gate)
            {
                if (Text(At(body, "client_id")) != state.Data.app_id || Text(At(body, "client_secret")) != state.Data.app_secret)
                {
                    return SignInError(InvalidClient, "invalid_client", "client_id or client_secret is invalid");
                }
                // grant_type in the body is never read in this stub, whereas the FeiShu token
                // endpoint requires authorization_code for this exchange.
                if (code == null || !state.SignInCodes.Remove(code, out SignInCode issued))
                {
                    return SignInError(InvalidGrant, "invalid_grant", $"code {code} is invalid or has been used");
                }
                if (Text(At(body, "redirect_uri")) != issued.RedirectUri)
                {
                    return SignInError(InvalidGrant, "invalid_grant", "redirect_uri is not the one the code was issued for");
                }
                string token = PlatformState.NewId("u-");
                // The token is kept with no expiry, so Profile accepts it for as long as the stub
                // runs, whatever expires_in says; FeiShu's user access tokens stop working once
                // they expire. The refresh_token is not stored either, so this stub cannot redeem
                // it.
                state.UserTokens[token] = issued.EmployeeId;
                return Results.Json(new
                {
                    code = 0,
                    access_token = token,
                    expires_in = state.Data.user_token_expires_in,
                    refresh_token = PlatformState.NewId("ur-"),
                    scope = issued.Scope,
                    token_type = "Bearer"
                });
            }
        }

        static IResult SignInError(int code, string error, string description) => Results.Json(new { code, error, error_description = description });

        /// <summary>
        /// The profile of the employee the user access token signs in; null for an unknown token.
        /// </summary>
        static JsonObject Profile(PlatformState state, string token)
        {
            if (token == null || !state.UserTokens.TryGetValue(token, out string id) || !state.Employees.TryGetValue(id, out StaffMember member))
            {
                return null;
            }
            return new JsonObject
            {
                ["name"] = Text(At(member.Fields, "name", "name", "default_value")),
                ["email"] = Text(member.Fields["email"]),
                ["mobile"] = Text(member.Fields["mobile"]),
                ["user_id"] = id,
                ["open_id"] = member.OpenId,
                ["union_id"] = member.UnionId,
                ["tenant_key"] = state.Data.tenant_key,
                ["employee_no"] = member.EmployeeNo
            };
        }
    }
}
