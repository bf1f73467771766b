// Stand-in for the FeiShu open platform: departments and employees under open-apis/directory/v1.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Builder;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace OpenPlatform
{
    public static partial class OpenPlatformServer
    {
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

        static void MapEmployees(RouteGroupBuilder api, PlatformState state)
        {
            api.MapPost("directory/v1/employees", async (HttpRequest request) =>
            {
                JsonNode body = await ReadBodyAsync(request);
                JsonObject employee = At(body, "employee") as JsonObject;
                lock (state.Gate)
                {
                    if (employee == null)
                    {
                        return Fail(InvalidRequest, "employee is required");
                    }
                    if (string.IsNullOrWhiteSpace(Text(At(employee, "name", "name", "default_value"))))
                    {
                        return Fail(FieldRequired, "employee name is required");
                    }
                    IResult refused = RefuseUnknownDepartments(state, employee["employee_order_in_departments"]);
                    if (refused != null)
                    {
                        return refused;
                    }
                    string id = Text(employee["custom_employee_id"]);
                    if (string.IsNullOrEmpty(id))
                    {
                        id = PlatformState.NewId("e-");
                    }
                    if (state.Employees.ContainsKey(id))
                    {
                        return Fail(IdTaken, $"employee_id {id} is taken");
                    }
                    state.Employees[id] = new StaffMember
                    {
                        Fields = (JsonObject)employee.DeepClone(),
                        Subscriptions = Texts(At(body, "options", "subscription_ids")),
                        EmployeeNo = (state.Employees.Count + 1).ToString(),
                        OpenId = PlatformState.NewId("ou-"),
                        UnionId = PlatformState.NewId("on-")
                    };
                    return Ok(new { employee_id = id });
                }
            });

            // The fields come wrapped under employee, or flat as contact fields.
            api.MapPatch("directory/v1/employees/{id}", async (string id, HttpRequest request) =>
            {
                JsonObject body = await ReadBodyAsync(request) as JsonObject;
                lock (state.Gate)
                {
                    if (!state.Employees.TryGetValue(id, out StaffMember member))
                    {
                        return Fail(NotFound, $"employee {id} not found");
                    }
                    if (body == null)
                    {
                        return Fail(InvalidRequest, "employee is required");
                    }
                    JsonObject employee = body["employee"] as JsonObject;
                    JsonObject fields = employee ?? ContactFields(body);
                    if (fields["name"] != null && string.IsNullOrWhiteSpace(Text(At(fields, "name", "name", "default_value"))))
                    {
                        return Fail(FieldRequired, "employee name is required");
                    }
                    IResult refused = RefuseUnknownDepartments(state, fields["employee_order_in_departments"]);
                    if (refused != null)
                    {
                        return refused;
                    }
                    Merge(member.Fields, fields, "custom_employee_id");
                    JsonNode subscriptions = employee != null ? At(body, "options", "subscription_ids") : body["subscription_ids"];
                    if (subscriptions != null)
                    {
                        member.Subscriptions = Texts(subscriptions);
                    }
                    return Ok(new { employee_id = id });
                }
            });

            api.MapDelete("directory/v1/employees/{id}", async (string id, HttpRequest request) =>
            {
                JsonObject receivers = At(await ReadBodyAsync(request), "options", "resigned_employee_resource_receiver") as JsonObject;
                lock (state.Gate)
                {
                    if (!state.Employees.TryGetValue(id, out StaffMember member))
                    {
                        return Fail(NotFound, $"employee {id} not found");
                    }
                    if (!member.Active)
                    {
                        return Fail(WrongState, $"employee {id} has resigned already");
                    }
                    foreach (var (resource, value) in receivers ?? new JsonObject())
                    {
                        string receiver = Text(value);
                        if (receiver != null && (receiver == id || !state.IsActiveEmployee(receiver)))
                        {
                            return Fail(NotActiveEmployee, $"{resource} {receiver} is not an active employee");
                        }
                    }
                    member.Active = false;
                    return Ok();
                }
            });

            api.MapPost("directory/v1/employees/{id}/resurrect", async (string id, HttpRequest request) =>
            {
                JsonNode body = await ReadBodyAsync(request);
                JsonNode departments = At(body, "employee_order_in_departments");
                JsonNode subscriptions = At(body, "options", "subscription_ids");
                lock (state.Gate)
                {
                    if (!state.Employees.TryGetValue(id, out StaffMember member))
                    {
                        return Fail(NotFound, $"employee {id} not found");
                    }
                    if (member.Active)
                    {
                        return Fail(WrongState, $"employee {id} has not resigned");
                    }
                    IResult refused = RefuseUnknownDepartments(state, departments);
                    if (refused != null)
                    {
                        return refused;
                    }
                    if (departments != null)
                    {
                        member.Fields["employee_order_in_departments"] = departments.DeepClone();
                    }
                    if (subscriptions != null)
                    {
                        member.Subscriptions = Texts(subscriptions);
                    }
                    member.Active = true;
                    return Ok();
                }
            });
        }

        /// <summary>
        /// A refusal naming the departments of the list that don't exist; null when all do.
        /// </summary>
        static IResult RefuseUnknownDepartments(PlatformState state, JsonNode departments)
        {
            List<string> unknown = (departments as JsonArray ?? new JsonArray())
                .Select(entry => Text(At(entry, "department_id")))
                .Where(id => !state.IsDepartment(id))
                .ToList();
            return unknown.Count == 0 ? null : Fail(NotFound, $"department {string.Join(", ", unknown)} not found");
        }

        /// <summary>
        /// Contact fields in the employee's shape: name under name.name.default_value, the
        /// department_ids as employee_order_in_departments.
        /// </summary>
        static JsonObject ContactFields(JsonObject contact)
        {
            JsonObject fields = (JsonObject)contact.DeepClone();
            fields.Remove("subscription_ids");
            if (fields["name"] is JsonNode name)
            {
                fields["name"] = new JsonObject { ["name"] = new JsonObject { ["default_value"] = name.DeepClone() } };
            }
            if (fields["department_ids"] is JsonArray departmentIds)
            {
                fields.Remove("department_ids");
                fields["employee_order_in_departments"] = new JsonArray(departmentIds.Select(department => (JsonNode)new JsonObject { ["department_id"] = department?.DeepClone() }).ToArray());
            }
            return fields;
        }
    }
}
