using NormeLor.Service.Plugin.FeiShu.Model;
using System.Text.Json.Nodes;
using Xunit;

namespace NormeLor.Service.Plugin.FeiShu.Tests
{
    [Collection("platform")]
    public class EmployeeTests
    {
        private readonly PlatformFixture platform;

        public EmployeeTests(PlatformFixture platform)
        {
            this.platform = platform;
        }

        internal static UserRequest Employee(string id, string name, string department = "0", params string[] subscriptions) => new UserRequest
        {
            employee = new Employee
            {
                custom_employee_id = id,
                name = new UserName { name = new UserNameInfo { default_value = name } },
                email = id + "@example.com",
                mobile = "+86 100 0000 0000",
                employee_order_in_departments = new List<UserEmployee_Order_In_Departments>
                {
                    new UserEmployee_Order_In_Departments { department_id = department, is_main_department = true }
                }
            },
            options = new UserOptions { subscription_ids = subscriptions }
        };

        private JsonObject Stored(string id) => platform.State.Employees[id].Fields;

        [Fact]
        public async Task Employee_IsCreatedUpdatedResignedAndReinstated()
        {
            IUserService users = platform.Resolve<IUserService>();
            // d-staff is created first so e-li can be placed in it, and e-receiver is created to
            // take e-li's documents when e-li resigns.
            await platform.Resolve<IDeptService>().CreateAsync(new DepartmentRequest
            {
                department = new Department { custom_department_id = "d-staff", name = new DepartmentName { default_value = "Staff" }, parent_department_id = "0" }
            });
            await users.CreateAsync(Employee("e-receiver", "Receiver"));

            var created = await users.CreateAsync(Employee("e-li", "Li Lei", "d-staff"));
            var updated = await users.UpdateAsync(Employee("e-li", "Li Lei Senior", "d-staff"));
            // Read here, before the resign and reinstate calls change the stored fields.
            string updatedName = (string)Stored("e-li")["name"]["name"]["default_value"];
            var resigned = await users.DeleteAsync("e-li", new UserResignRequest
            {
                options = new EmployeeResign { resigned_employee_resource_receiver = new Resigned_Employee_Resource_Receiver { docs_acceptor_employee_id = "e-receiver" } }
            });
            // Captured now, because reinstating makes e-li active again before the asserts run.
            bool activeAfterResign = platform.State.IsActiveEmployee("e-li");
            var reinstated = await users.ResurrectAsync("e-li", new UserResurrectRequest
            {
                employee_order_in_departments = new List<UserEmployee_Order_In_Departments> { new UserEmployee_Order_In_Departments { department_id = "0" } }
            });

            Assert.True(created.Success, created.Msg);
            // Code carries the custom employee id the call was for.
            Assert.Equal("e-li", created.Code);
            Assert.True(updated.Success, updated.Msg);
            Assert.Equal("e-li", updated.Code);
            Assert.Equal("Li Lei Senior", updatedName);
            Assert.True(resigned.Success, resigned.Msg);
            Assert.False(activeAfterResign);
            Assert.True(reinstated.Success, reinstated.Msg);
            Assert.True(platform.State.IsActiveEmployee("e-li"));
            // Reinstating with department 0 replaces the d-staff placement, so the employee ends
            // up in the root.
            Assert.Equal("0", (string)Stored("e-li")["employee_order_in_departments"][0]["department_id"]);
        }

        [Fact]
        public async Task Employee_ContactUpdateSendsTheContactFields()
        {
            IUserService users = platform.Resolve<IUserService>();
            await users.CreateAsync(Employee("e-contact", "Contact"));

            // UpdateContactAsync names the employee in the path by the contact's name.
            var updated = await users.UpdateContactAsync(new UserContactRequest { name = "e-contact", mobile = "+86 111 2222 3333", email = "new@example.com" });

            Assert.True(updated.Success, updated.Msg);
            Assert.Equal("e-contact", updated.Code);
            Assert.Equal("+86 111 2222 3333", (string)Stored("e-contact")["mobile"]);
            Assert.Equal("new@example.com", (string)Stored("e-contact")["email"]);
        }

        [Fact]
        public async Task Employee_ResigningAnUnknownEmployeeGivesThePlatformsCode()
        {
            var result = await platform.Resolve<IUserService>().DeleteAsync("e-nobody", new UserResignRequest());

            Assert.False(result.Success);
            Assert.Equal("20002", result.Code);
            Assert.Equal("employee e-nobody not found", result.Msg);
        }
    }
}
