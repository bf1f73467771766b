/*
 * Handles browser sign-in against the open platform. WebAuthorizeUrl builds the consent link.
 * After the redirect, a ShowUserInfo method trades the returned code for a user access token,
 * fetches the profile with that token as a Bearer header, and stores the token result in a Redis
 * hash under the user's id. Two flows run side by side, the open-apis one and the passport QR one,
 * and each has its own token endpoint and hash key. The Redis read methods find an entry only
 * after the matching ShowUserInfo call has succeeded, and they treat it as valid until the expiry
 * time stored in its Msg.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Extensions;
using NormeLor.Frame.Core.Common.Helper;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.Caches;
using NormeLor.Service.Plugin.FeiShu.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    public class WebSiteService : ServiceBase, IWebSiteService
    {
        private readonly IBaseService baseService;
        private readonly IRedisCachesService redisCachesService;
        private readonly ITokenService tokenService;
        private readonly ILogger _logger;
        /// <summary>
        /// Space-separated scope list that WebAuthorizeUrl falls back to. The token exchange in
        /// UserAccessTokenAsync defaults to FsConfig.Scope instead, so the two can differ.
        /// </summary>
        private readonly string DefaultScope = "contact:user.employee_id:readonly contact:user.base:readonly";
        /// <summary>
        /// Hash name for tokens cached by ShowUserInfoAsync. RedisQRKey holds the QR flow's tokens,
        /// so a user id seen in both flows keeps two separate entries.
        /// </summary>
        private readonly string RedisKey = "FeiShuUserToken";
        private readonly string RedisQRKey = "FeiShuUserQRToken";

        public WebSiteService(ILoggerFactory loggerFactory, IBaseService _baseService, ITokenService _tokenService,
            IRedisCachesService _redisCachesService)
        {
            _logger = loggerFactory.CreateLogger<WebSiteService>();
            baseService = _baseService;
            tokenService = _tokenService;
            redisCachesService = _redisCachesService;
        }

        #region 获取用户授权信息
        /// <summary>
        /// Stops early if the code exchange fails and passes its Msg and Code, which then hold the
        /// remote error, back to the caller. Exceptions are only logged, and the result is returned
        /// as filled so far.
        /// </summary>
        public async Task<ResultBaseTModel<WebUserInfoReqly>> ShowUserInfoAsync(FsConfig FsConfig, string Code, string redirect_uri, string Scope = "")
        {
            ResultBaseTModel<WebUserInfoReqly> result = new ResultBaseTModel<WebUserInfoReqly>();

            // FsConfig.WebSite is joined without a separator, so it must end with a slash.
            string url = FsConfig.WebSite + "open-apis/authen/v1/user_info";

            FsBaseReqly<WebUserInfoReqly> Ticket = new FsBaseReqly<WebUserInfoReqly>();

            try
            {
                ResultBaseModel token = await UserAccessTokenAsync(FsConfig, Code, redirect_uri, Scope);
                if (token.Success == false)
                {
                    _logger.LogError($"Date:{DateTime.Now} ShowUserInfo UserAccessTokenAsync Error:{StringHelper.Serialize(token)}");
                    result.Msg = token.Msg;
                    result.Code = token.Code;
                    return result;
                }
                var header = new Dictionary<string, string>();
                // On success, UserAccessTokenAsync puts the access token in Code.
                header.Add("Authorization", "Bearer " + token.Code);
                var res = await WebBaseTHelper.HttpClientGetAsync<FsBaseReqly<WebUserInfoReqly>>(url, header, "application/json", SerializeJson.CamelCase);

                if (res.Success)
                {
                    Ticket = res.Value;
                    // A body code of 0 marks success. Any other value leaves Success false and
                    // puts the remote error text in Msg.
                    if (Ticket.code == 0)
                    {
                        result.Value = Ticket.data;
                        result.Success = true;
                    }
                    else
                    {
                        result.Msg = Ticket.error;
                    }
                }
                else
                {
                    result.Msg = res.Msg;
                }

                if (result.Success)
                {
                    // Caches the whole token result under the returned user_id. Code holds the
                    // token, Id its lifetime in seconds, and Msg its local expiry time, which
                    // ShowUserInfoRedisAsync later reads back.
                    await redisCachesService.HashAddAsync(RedisKey, Ticket.data.user_id, token, true);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return result;
            }

            return result;
        }

        /// <summary>
        /// HttpUtility.UrlEncode turns spaces into plus signs and colons into %3a, so DefaultScope
        /// becomes contact%3auser.employee_id%3areadonly+contact%3auser.base%3areadonly.
        /// redirectParameter goes into state without encoding, so it must already be URL-safe.
        /// </summary>
        public string WebAuthorizeUrl(FsConfig FsConfig, string redirectUrl, string redirectParameter, string Scope = "")
        {
            // The host is fixed here rather than taken from FsConfig.WebSite.
            string url = "https://accounts.feishu.cn/open-apis/authen/v1/authorize";
            if (string.IsNullOrEmpty(Scope))
            {
                Scope = DefaultScope;
            }
            var redirect_uri = HttpUtility.UrlEncode(redirectUrl);
            var scope = HttpUtility.UrlEncode(Scope);
            return $"{url}?client_id={FsConfig.AppID}&redirect_uri={redirect_uri}&scope={scope}&state={redirectParameter}";
        }

        /// <summary>
        /// Has the same shape as ShowUserInfoAsync but uses the PassportSite endpoints. The profile
        /// reply carries no status code, so a non-empty sub marks success. The token is cached
        /// under RedisQRKey, keyed by the reply's user_id.
        /// </summary>
        public async Task<ResultBaseTModel<WebPassportUserInfoReqly>> ShowUserInfoQRAsync(FsConfig FsConfig, string Code, string redirect_uri)
        {
            ResultBaseTModel<WebPassportUserInfoReqly> result = new ResultBaseTModel<WebPassportUserInfoReqly>();

            string url = FsConfig.PassportSite + "suite/passport/oauth/userinfo";

            WebPassportUserInfoReqly Ticket = new WebPassportUserInfoReqly();

            try
            {
                ResultBaseModel token = await AccessTokenAsync(FsConfig, Code, redirect_uri);
                if (token.Success == false)
                {
                    _logger.LogError($"Date:{DateTime.Now} ShowUserInfo UserAccessTokenAsync Error:{StringHelper.Serialize(token)}");
                    result.Msg = token.Msg;
                    result.Code = token.Code;
                    return result;
                }
                var header = new Dictionary<string, string>();
                header.Add("Authorization", "Bearer " + token.Code);
                var res = await WebBaseTHelper.HttpClientGetAsync<WebPassportUserInfoReqly>(url, header, "application/json", SerializeJson.CamelCase);

                if (res.Success)
                {
                    Ticket = res.Value;
                    if (!string.IsNullOrEmpty(Ticket.sub))
                    {
                        result.Value = Ticket;
                        result.Success = true;
                    }
                    else
                    {
                        result.Msg = Ticket?.message;
                    }
                }
                else
                {
                    result.Msg = res.Msg;
                }

                if (result.Success)
                {
                    await redisCachesService.HashAddAsync(RedisQRKey, Ticket.user_id, token, true);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return result;
            }

            return result;
        }
        #endregion

        #region 获取用户访问凭证
        /// <summary>
        /// Exchanges the code at the passport token endpoint with an authorization_code grant, and
        /// fills the same result fields as UserAccessTokenAsync.
        /// </summary>
        private async Task<ResultBaseModel> AccessTokenAsync(FsConfig FsConfig, string Code, string redirect_uri)
        {
            ResultBaseModel result = new ResultBaseModel();
            if (FsConfig.IsAuthorize == false)
            {
                string url = FsConfig.PassportSite + "suite/passport/oauth/token";

                FsTokenUserReqly Ticket = new FsTokenUserReqly();
                try
                {
                    var body = StringHelper.Serialize(new
                    {
                        grant_type = "authorization_code",
                        client_id = FsConfig.AppID,
                        client_secret = FsConfig.AppSecret,
                        code = Code,
                        redirect_uri = redirect_uri
                    });
                    var Res = await WebBaseTHelper.HttpClientPostAsync<FsTokenUserReqly>(url, body, null, "application/json", SerializeJson.CamelCase);

                    if (Res.Success)
                    {
                        Ticket = Res.Value;
                        if (Ticket.code == 0)
                        {
                            result.Code = Ticket.access_token;
                            // Expiry is in local time. With expires_in 7200 at 10:00:00, the
                            // result gets Id 7200 and a Msg ending in 12:00:00, the string the
                            // Redis read converts back with To.
                            var time = DateTime.Now.AddSeconds(Ticket.expires_in);
                            result.Id = Ticket.expires_in;
                            result.Msg = time.ToString("yyyy-MM-dd HH:mm:ss");
                            result.Success = true;
                        }
                        else
                        {
                            // On a remote error, Code holds the error identifier rather than a
                            // token, so callers must check Success before using Code as a token.
                            result.Msg = Ticket.error_description;
                            result.Code = Ticket.error;
                        }
                    }
                    else
                    {
                        result.Msg = Res.Msg;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex.Message);
                    return result;
                }
            }
            else
            {
                // When IsAuthorize is set, no request is made. The result reports success with a
                // 7200-second lifetime and a placeholder in Code, and Msg stays unset.
                result.Success = true;
                result.Id = 7200;
                result.Code = "IsAuthorize==True";
            }
            return result;
        }


        /// <summary>
        /// Exchanges the code at the v2 open-apis token endpoint. It also sends a code_verifier
        /// from StringHelper.GenerateRandomCode(128), created on each call, and a scope that falls
        /// back to FsConfig.Scope. The result fields follow the same layout as in AccessTokenAsync.
        /// </summary>
        private async Task<ResultBaseModel> UserAccessTokenAsync(FsConfig FsConfig, string Code, string redirect_uri, string Scope = "")
        {
            ResultBaseModel result = new ResultBaseModel();

            if (FsConfig.IsAuthorize == false)
            {
                string url = FsConfig.WebSite + "open-apis/authen/v2/oauth/token";

                FsTokenUserReqly Ticket = new FsTokenUserReqly();
                try
                {
                    if (string.IsNullOrEmpty(Scope))
                    {
                        Scope = FsConfig.Scope;
                    }

                    var body = StringHelper.Serialize(new
                    {
                        grant_type = "authorization_code",
                        client_id = FsConfig.AppID,
                        client_secret = FsConfig.AppSecret,
                        code = Code,
                        redirect_uri = redirect_uri,
                        code_verifier = StringHelper.GenerateRandomCode(128),
                        scope = Scope
                    });
                    var Res = await WebBaseTHelper.HttpClientPostAsync<FsTokenUserReqly>(url, body, null, "application/json", SerializeJson.CamelCase);

                    if (Res.Success)
                    {
                        Ticket = Res.Value;
                        if (Ticket.code == 0)
                        {
                            result.Code = Ticket.access_token;
                            var time = DateTime.Now.AddSeconds(Ticket.expires_in);
                            result.Id = Ticket.expires_in;
                            result.Msg = time.ToString("yyyy-MM-dd HH:mm:ss");
                            result.Success = true;
                        }
                        else
                        {
                            result.Msg = Ticket.error_description;
                            result.Code = Ticket.error;
                        }
                    }
                    else
                    {
                        result.Msg = Res.Msg;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex.Message);
                    return result;
                }
            }
            else
            {
                // Returns the same placeholder result as the IsAuthorize branch of
                // AccessTokenAsync.
                result.Success = true;
                result.Id = 7200;
                result.Code = "IsAuthorize==True";
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Reads tokens cached by ShowUserInfoAsync. The QR counterpart below reads the RedisQRKey
        /// hash instead.
        /// </summary>
        public async Task<ResultBaseModel> ShowUserInfoRedisAsync(string user_id)
        {
            return await ShowUserInfoRedisAsync(RedisKey, user_id); 
        }

        public async Task<ResultBaseModel> ShowUserInfoQRRedisAsync(string user_id)
        {
            return await ShowUserInfoRedisAsync(RedisQRKey,user_id);
        }


        /// <summary>
        /// Looks up user_id in the given hash. A miss returns Success false with the cache-missing
        /// text in Msg. A hit returns the cached result, which is switched to Success false with
        /// the cache-expired text once its stored expiry time has passed.
        /// </summary>
        private async Task<ResultBaseModel> ShowUserInfoRedisAsync(string redisKey, string user_id)
        {
            ResultBaseModel result = new ResultBaseModel();
            ResultBaseModel res = await redisCachesService.HashGetAsync(redisKey, user_id, default(ResultBaseModel));
            if (res == null)
            {
                result.Msg = "缓存不存在";
                return result;
            }
            result = res;
            // Msg is converted to a DateTime with To, given a time one day in the past as its
            // argument. An expiry earlier than now marks the entry stale.
            if (result.Msg.To(DateTime.Now.AddDays(-1)) < DateTime.Now)
            {
                result.Msg = "缓存已过期";
                result.Success = false;
            }
            return result;
        }
    }
}
