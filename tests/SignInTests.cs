using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.Caches;
using NormeLor.Service.Plugin.FeiShu.Model;
using Microsoft.Extensions.DependencyInjection;
using System.Net;
using System.Web;
using Xunit;

namespace NormeLor.Service.Plugin.FeiShu.Tests
{
    [Collection("platform")]
    public class SignInTests
    {
        private const string Callback = "http://localhost/signed-in";
        private readonly PlatformFixture platform;
        private readonly IWebSiteService webSite;
        private readonly FsConfig config;

        public SignInTests(PlatformFixture platform)
        {
            this.platform = platform;
            webSite = platform.Resolve<IWebSiteService>();
            config = platform.Resolve<ITokenService>().ReadConfig();
        }

        /// <summary>
        /// Sends WebAuthorizeUrl's path and query to the stand-in as the employee, and gives back
        /// the code from its redirect.
        /// </summary>
        private async Task<string> SignInAsync(string employeeId)
        {
            // The authorize step issues a code only for an active employee, so the employee is
            // created first.
            await platform.Resolve<IUserService>().CreateAsync(EmployeeTests.Employee(employeeId, "Name of " + employeeId));
            Uri link = new Uri(webSite.WebAuthorizeUrl(config, Callback, "after-sign-in"));
            using HttpClient browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            HttpResponseMessage reply = await browser.GetAsync(platform.WebSite + link.PathAndQuery.TrimStart('/') + "&user_id=" + employeeId);
            Assert.Equal(HttpStatusCode.Redirect, reply.StatusCode);
            Assert.StartsWith(Callback + "?", reply.Headers.Location.ToString());
            var query = HttpUtility.ParseQueryString(reply.Headers.Location.Query);
            // The state given to WebAuthorizeUrl must come back unchanged through the redirect.
            Assert.Equal("after-sign-in", query["state"]);
            return query["code"];
        }

        /// <summary>
        /// Single throws unless exactly one token was issued for the employee, which holds while
        /// each employee signs in once.
        /// </summary>
        private string TokenOf(string employeeId) => platform.State.UserTokens.Single(token => token.Value == employeeId).Key;

        [Fact]
        public async Task WebSignIn_GivesTheProfileAndCachesTheToken()
        {
            string code = await SignInAsync("e-web");

            var profile = await webSite.ShowUserInfoAsync(config, code, Callback);
            var cached = await webSite.ShowUserInfoRedisAsync("e-web");

            Assert.True(profile.Success, profile.Msg);
            Assert.Equal("e-web", profile.Value.user_id);
            Assert.Equal("Name of e-web", profile.Value.name);
            Assert.Equal("e-web@example.com", profile.Value.email);
            Assert.Equal(platform.State.Data.tenant_key, profile.Value.tenant_key);
            Assert.Equal(platform.State.Employees["e-web"].OpenId, profile.Value.open_id);
            Assert.True(cached.Success, cached.Msg);
            Assert.Equal(TokenOf("e-web"), cached.Code);
            Assert.Equal(platform.State.Data.user_token_expires_in, cached.Id);
        }

        [Fact]
        public async Task QrSignIn_GivesTheProfileAndCachesTheToken()
        {
            string code = await SignInAsync("e-qr");

            var profile = await webSite.ShowUserInfoQRAsync(config, code, Callback);
            var cached = await webSite.ShowUserInfoQRRedisAsync("e-qr");
            // QR sign-ins are cached apart from web ones, so the web lookup for this employee
            // finds nothing.
            var notWeb = await webSite.ShowUserInfoRedisAsync("e-qr");

            Assert.True(profile.Success, profile.Msg);
            Assert.Equal("e-qr", profile.Value.user_id);
            Assert.Equal(platform.State.Employees["e-qr"].OpenId, profile.Value.sub);
            Assert.Equal("Name of e-qr", profile.Value.name);
            Assert.Equal(platform.State.Employees["e-qr"].EmployeeNo, profile.Value.employee_no);
            Assert.True(cached.Success, cached.Msg);
            Assert.Equal(TokenOf("e-qr"), cached.Code);
            Assert.False(notWeb.Success);
        }

        [Fact]
        public async Task SignIn_CodeUsedTwiceIsRefusedWithThePlatformsText()
        {
            string code = await SignInAsync("e-twice");

            var first = await webSite.ShowUserInfoAsync(config, code, Callback);
            // Codes are removed when redeemed, so a second redemption fails on either endpoint.
            // The OAuth error comes back as Code and the platform's error_description as Msg.
            var again = await webSite.ShowUserInfoAsync(config, code, Callback);
            var againQr = await webSite.ShowUserInfoQRAsync(config, code, Callback);

            Assert.True(first.Success, first.Msg);
            Assert.False(again.Success);
            Assert.Equal("invalid_grant", again.Code);
            Assert.Equal($"code {code} is invalid or has been used", again.Msg);
            Assert.False(againQr.Success);
            Assert.Equal($"code {code} is invalid or has been used", againQr.Msg);
        }

        [Fact]
        public async Task CachedToken_MissingOrExpiredIsRefused()
        {
            // A cache of its own is handed to BuildServices so this test can write the entry the
            // service then reads.
            IRedisCachesService cache = new MemoryRedisCachesService();
            IWebSiteService service = platform.BuildServices(cache).GetRequiredService<IWebSiteService>();
            string past = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
            // The entry is written in the shape the service stores. The test expects it to count
            // as expired even with Id at 7200, so Msg, a moment a minute in the past, is read as
            // when the token runs out.
            await cache.HashAddAsync("FeiShuUserToken", "e-expired", new ResultBaseModel { Success = true, Code = "u-old", Id = 7200, Msg = past }, true);

            var missing = await service.ShowUserInfoRedisAsync("e-never");
            var expired = await service.ShowUserInfoRedisAsync("e-expired");

            Assert.False(missing.Success);
            // 缓存不存在 means the cache entry does not exist, and 缓存已过期 that it has expired.
            Assert.Equal("缓存不存在", missing.Msg);
            Assert.False(expired.Success);
            Assert.Equal("缓存已过期", expired.Msg);
        }
    }
}
