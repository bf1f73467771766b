using NormeLor.Service.Plugin.FeiShu.Model;
using Xunit;

namespace NormeLor.Service.Plugin.FeiShu.Tests
{
    [Collection("platform")]
    public class ContactTests
    {
        private readonly PlatformFixture platform;

        public ContactTests(PlatformFixture platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// Wraps employee ids as the members of a group request, in the order given, which is the
        /// order the per-member results are checked in below.
        /// </summary>
        private static GroupUserRequest Members(params string[] ids) => new GroupUserRequest
        {
            members = ids.Select(id => new GroupMember { member_id = id }).ToList()
        };

        [Fact]
        public async Task JobTitles_ComeBackWholeAcrossPages()
        {
            var result = await platform.Resolve<IJobService>().ShowListAsync();

            Assert.True(result.Success, result.Msg);
            Assert.True(platform.State.Data.job_titles.Count > 50);
            Assert.Equal(platform.State.Data.job_titles.Select(title => (string)title["job_title_id"]), result.Value.Select(title => title.job_title_id));
            Assert.Equal((string)platform.State.Data.job_titles[0]["name"], result.Value[0].name);
        }

        [Fact]
        public async Task Subscriptions_CountTheirActiveEmployees()
        {
            IEnterpriseService enterprise = platform.Resolve<IEnterpriseService>();
            IUserService users = platform.Resolve<IUserService>();

            var before = await enterprise.ShowListAsync();
            await users.CreateAsync(EmployeeTests.Employee("e-seat", "Seat", "0", "sub-enterprise"));
            var after = await enterprise.ShowListAsync();
            await users.DeleteAsync("e-seat", new UserResignRequest());
            var afterResign = await enterprise.ShowListAsync();

            Assert.True(before.Success, before.Msg);
            // assigned_seats comes back as text, so it is parsed before counts are compared: with
            // 3 seats before, after must read 4.
            string Seats(EnterpriseReqly list) => list.assign_info_list.Single(s => s.subscription_id == "sub-enterprise").assigned_seats;
            Assert.Equal(int.Parse(Seats(before.Value)) + 1, int.Parse(Seats(after.Value)));
            Assert.Equal(Seats(before.Value), Seats(afterResign.Value));
            Assert.Equal("Enterprise", after.Value.assign_info_list.Single(s => s.subscription_id == "sub-enterprise").product_name);
        }

        [Fact]
        public async Task Group_IsCreatedUpdatedAndItsMembersAddedRemovedAndListed()
        {
            IGroupService groups = platform.Resolve<IGroupService>();
            IUserService users = platform.Resolve<IUserService>();
            await users.CreateAsync(EmployeeTests.Employee("e-group-a", "A"));
            await users.CreateAsync(EmployeeTests.Employee("e-group-b", "B"));

            var created = await groups.CreateAsync(new GroupRequest { group_id = "g-team", name = "Team" });
            var updated = await groups.UpdateAsync(new GroupRequest { group_id = "g-team", name = "Team One", description = "first team" });
            var added = await groups.CreateGroupUserListAsync("g-team", Members("e-group-a", "e-unknown", "e-group-b"));
            var removed = await groups.RemoveGroupUserListAsync("g-team", Members("e-group-a"));
            var listed = await groups.ShowGroupUserListAsync("g-team");

            Assert.True(created.Success, created.Msg);
            Assert.Equal("g-team", created.Code);
            Assert.True(updated.Success, updated.Msg);
            Assert.Equal("Team One", (string)platform.State.Groups["g-team"].Fields["name"]);
            Assert.True(added.Success, added.Msg);
            Assert.Equal(new[] { "e-group-a", "e-unknown", "e-group-b" }, added.Value.results.Select(r => r.member_id));
            Assert.Equal(0, added.Value.results[0].code);
            Assert.NotEqual(0, added.Value.results[1].code);
            Assert.Equal(0, added.Value.results[2].code);
            Assert.True(removed.Success, removed.Msg);
            Assert.Equal(0, removed.Value.results.Single().code);
            Assert.True(listed.Success, listed.Msg);
            // e-group-a was removed, so only e-group-b remains.
            Assert.Equal(new[] { "e-group-b" }, listed.Value.Select(m => m.member_id));
        }

        [Fact]
        public async Task GroupMembers_ComeBackWholeAcrossPagesOrNotAtAll()
        {
            IGroupService groups = platform.Resolve<IGroupService>();
            IUserService users = platform.Resolve<IUserService>();
            // 53 members are more than one 50-item page, so listing needs a second page starting
            // at offset 50.
            string[] ids = Enumerable.Range(1, 53).Select(n => $"e-many-{n:00}").ToArray();
            foreach (string id in ids)
            {
                await users.CreateAsync(EmployeeTests.Employee(id, id));
            }
            await groups.CreateAsync(new GroupRequest { group_id = "g-many", name = "Many" });
            await groups.CreateGroupUserListAsync("g-many", Members(ids));

            var listed = await groups.ShowGroupUserListAsync("g-many");
            platform.BeforeRequest = context => { if (context.Request.Query["page_token"] == "50") platform.State.Groups.Remove("g-many"); };
            var secondPageFailed = await groups.ShowGroupUserListAsync("g-many");
            platform.BeforeRequest = null;

            Assert.True(listed.Success, listed.Msg);
            Assert.Equal(ids, listed.Value.Select(m => m.member_id));
            Assert.False(secondPageFailed.Success);
            Assert.Null(secondPageFailed.Value);
        }
    }
}
