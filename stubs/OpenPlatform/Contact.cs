// Stand-in for the FeiShu open platform: job titles and user groups under open-apis/contact/v3, and
// the subscriptions under open-apis/tenant/v2. A member's user_id is read as its employee_id.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace OpenPlatform
{
    public static partial class OpenPlatformServer
    {
        static void MapContact(RouteGroupBuilder api, PlatformState state)
        {
            api.MapGet("contact/v3/job_titles", (HttpRequest request) => Page(state.Data.job_titles, request));

            api.MapGet("tenant/v2/tenant/assign_info_list/query", () =>
            {
                lock (state.Gate)
                {
                    JsonObject[] subscriptions = state.Data.subscriptions.Select(subscription =>
                    {
                        string id = Text(subscription["subscription_id"]);
                        JsonObject entry = (JsonObject)subscription.DeepClone();
                        entry["assigned_seats"] = state.Employees.Values.Count(member => member.Active && member.Subscriptions.Contains(id)).ToString();
                        return entry;
                    }).ToArray();
                    return Ok(new { assign_info_list = subscriptions });
                }
            });

            api.MapPost("contact/v3/group", async (HttpRequest request) =>
            {
                JsonObject group = await ReadBodyAsync(request) as JsonObject;
                lock (state.Gate)
                {
                    if (group == null)
                    {
                        return Fail(InvalidRequest, "group is required");
                    }
                    if (string.IsNullOrWhiteSpace(Text(group["name"])))
                    {
                        return Fail(FieldRequired, "group name is required");
                    }
                    string id = Text(group["group_id"]);
                    if (string.IsNullOrEmpty(id))
                    {
                        id = PlatformState.NewId("g-");
                    }
                    if (state.Groups.ContainsKey(id))
                    {
                        return Fail(IdTaken, $"group_id {id} is taken");
                    }
                    JsonObject stored = (JsonObject)group.DeepClone();
                    stored["group_id"] = id;
                    state.Groups[id] = new UserGroup { Fields = stored };
                    return Ok(new { group_id = id });
                }
            });

            api.MapPatch("contact/v3/group/{group_id}", async (string group_id, HttpRequest request) =>
            {
                JsonObject fields = await ReadBodyAsync(request) as JsonObject;
                lock (state.Gate)
                {
                    if (!state.Groups.TryGetValue(group_id, out UserGroup group))
                    {
                        return Fail(NotFound, $"group {group_id} not found");
                    }
                    if (fields == null)
                    {
                        return Fail(InvalidRequest, "group is required");
                    }
                    if (fields["name"] != null && string.IsNullOrWhiteSpace(Text(fields["name"])))
                    {
                        return Fail(FieldRequired, "group name is required");
                    }
                    Merge(group.Fields, fields, "group_id");
                    return Ok(new { group_id });
                }
            });

            MapMembers(api, state, "batch_add", (group, member) =>
            {
                if (!state.IsActiveEmployee(member))
                {
                    return NotActiveEmployee;
                }
                if (!group.Members.Contains(member))
                {
                    group.Members.Add(member);
                }
                return 0;
            });
            MapMembers(api, state, "remove", (group, member) => group.Members.Remove(member) ? 0 : NotMember);

            api.MapGet("contact/v3/group/{group_id}/member/simplelist", (string group_id, HttpRequest request) =>
            {
                lock (state.Gate)
                {
                    if (!state.Groups.TryGetValue(group_id, out UserGroup group))
                    {
                        return Fail(NotFound, $"group {group_id} not found");
                    }
                    List<JsonNode> members = group.Members
                        .Select(member => (JsonNode)new JsonObject { ["member_type"] = "user", ["member_id_type"] = "user_id", ["member_id"] = member })
                        .ToList();
                    return Page(members, request);
                }
            });
        }

        /// <summary>
        /// A member call on group_id: change answers each member's code, 0 when it was done.
        /// </summary>
        static void MapMembers(RouteGroupBuilder api, PlatformState state, string action, Func<UserGroup, string, int> change)
        {
            api.MapPost("contact/v3/group/{group_id}/member/" + action, async (string group_id, HttpRequest request) =>
            {
                JsonArray members = At(await ReadBodyAsync(request), "members") as JsonArray ?? new JsonArray();
                lock (state.Gate)
                {
                    if (!state.Groups.TryGetValue(group_id, out UserGroup group))
                    {
                        return Fail(NotFound, $"group {group_id} not found");
                    }
                    var results = members.Select(entry => Text(At(entry, "member_id")))
                        .Select(member => new { member_id = member, code = change(group, member) })
                        .ToList();
                    return Ok(new { results });
                }
            });
        }
    }
}
