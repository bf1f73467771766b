using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Implementation;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Reflection;
using Xunit;

namespace NormeLor.Service.Plugin.FeiShu.Tests
{
    /// <summary>
    /// Tests in this collection share one PlatformFixture instance, so the departments they create
    /// stay in State for later tests; each test uses its own department IDs.
    /// </summary>
    [Collection("platform")]
    public class TokenAndDepartmentTests
    {
        private readonly PlatformFixture platform;

        public TokenAndDepartmentTests(PlatformFixture platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// Parent "0" and enabled status are fixed; only the custom ID and default name vary, and
        /// later assertions look the department up by that custom ID.
        /// </summary>
        private static DepartmentRequest Department(string id, string name) => new DepartmentRequest
        {
            department = new Department { custom_department_id = id, name = new DepartmentName { default_value = name }, parent_department_id = "0", enabled_status = true }
        };

        [Fact]
        public async Task TenantToken_IsFetchedThenServedFromCache()
        {
            ITokenService tokens = platform.Resolve<ITokenService>();

            var first = await tokens.ShowTenantAccessTokenRedisAsync();
            var second = await tokens.ShowTenantAccessTokenRedisAsync();

            Assert.True(first.Success, first.Msg);
            // Id carries the token lifetime in seconds and Msg its expiry time, so Msg must lie
            // within 100 seconds below now plus 7200.
            Assert.Equal(7200, first.Id);
            Assert.Contains(first.Code, platform.State.TenantTokens);
            Assert.InRange(DateTime.Parse(first.Msg), DateTime.Now.AddSeconds(7100), DateTime.Now.AddSeconds(7200));
            // An equal token on the second call shows it came from the cache rather than a new
            // fetch.
            Assert.Equal(first.Code, second.Code);
        }

        [Fact]
        public async Task TenantToken_FailsWhileTheConfigCannotBeReadAndIsFetchedOnceItCan()
        {
            // The loaded config is kept in a private static field, so it is cleared through
            // reflection to force the service to read the file again.
            FieldInfo config = typeof(TokenService).GetField("Config", BindingFlags.NonPublic | BindingFlags.Static);
            object loaded = config.GetValue(null);
            string file = Path.Combine(AppContext.BaseDirectory, "config", "FeiShu.json");
            File.Move(file, file + ".moved");
            ResultBaseModel missing;
            try
            {
                config.SetValue(null, null);
                missing = await platform.Resolve<ITokenService>().ShowTenantAccessTokenRedisAsync();
            }
            finally
            {
                // Restoring the file in finally keeps FeiShu.json in place for the other tests
                // even if the call throws.
                File.Move(file + ".moved", file);
            }
            var readAgain = await platform.Resolve<ITokenService>().ShowTenantAccessTokenRedisAsync();
            // The original value is put back only after the second call, so that call has to read
            // the file itself rather than reuse the cached config.
            config.SetValue(null, loaded);

            Assert.False(missing.Success);
            Assert.True(readAgain.Success, readAgain.Msg);
        }

        [Fact]
        public async Task Department_IsCreatedUpdatedAndDeleted()
        {
            IDeptService departments = platform.Resolve<IDeptService>();

            var created = await departments.CreateAsync(Department("d-sales", "Sales"));
            string createdName = (string)platform.State.Departments["d-sales"]["name"]["default_value"];
            var updated = await departments.UpdateAsync(Department("d-sales", "Sales and Marketing"));
            string updatedName = (string)platform.State.Departments["d-sales"]["name"]["default_value"];
            var deleted = await departments.DeleteAsync("d-sales");

            Assert.True(created.Success, created.Msg);
            Assert.Equal("d-sales", created.Code);
            Assert.Equal("Sales", createdName);
            Assert.True(updated.Success, updated.Msg);
            Assert.Equal("d-sales", updated.Code);
            Assert.Equal("Sales and Marketing", updatedName);
            Assert.True(deleted.Success, deleted.Msg);
            Assert.False(platform.State.IsDepartment("d-sales"));
        }

        [Fact]
        public void Http_BlockingCallUsesTheCachedTenantTokenOrTheOneGiven()
        {
            IBaseService baseService = platform.Resolve<IBaseService>();
            string url = "open-apis/directory/v1/departments?department_id_type=department_id";

            // Without a token argument the call uses the cached tenant token; with one, that token
            // is sent instead.
            var sent = baseService.Http<FsBaseReqly<DepartmentReqly>>(HttpMethodStatus.Post, url, Department("d-blocking", "Blocking"));
            var wrongToken = baseService.Http<FsBaseReqly<DepartmentReqly>>(HttpMethodStatus.Post, url, Department("d-other", "Other"), "not-a-token");

            Assert.True(sent.Success, sent.Msg);
            Assert.Equal(0, sent.Value.code);
            Assert.Equal("d-blocking", sent.Value.data.department_id);
            // Success reflects only the transport; a rejected token shows up as a nonzero code in
            // the reply body, and no department is created.
            Assert.True(wrongToken.Success, wrongToken.Msg);
            Assert.NotEqual(0, wrongToken.Value.code);
            Assert.False(platform.State.IsDepartment("d-other"));
        }

        [Fact]
        public async Task Department_PlatformErrorGivesItsCodeAndText()
        {
            var result = await platform.Resolve<IDeptService>().UpdateAsync(Department("d-unknown", "Nobody"));

            Assert.False(result.Success);
            // A platform-level error puts its numeric code, as a string, in Code and its message
            // text in Msg.
            Assert.Equal("20002", result.Code);
            Assert.Equal("department d-unknown not found", result.Msg);
        }

        [Fact]
        public async Task Department_TransportFailureGivesSuccessFalseWithMsg()
        {
            // An ID with a slash leaves the platform's paths: the reply is a 404.
            var result = await platform.Resolve<IDeptService>().DeleteAsync("a/b");

            Assert.False(result.Success);
            // Here Code holds the HTTP status rather than a platform error code.
            Assert.Equal("404", result.Code);
            Assert.Contains("404", result.Msg);
        }
    }
}
