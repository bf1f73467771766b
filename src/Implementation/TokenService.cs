/*
 * Obtains the tenant access token for the app configured in config/FeiShu.json and caches it in
 * Redis. The constructor loads the config into a static field that all instances share.
 * ShowTenantAccessTokenRedisAsync first looks up the token under a key built from the AppID. On a
 * miss it calls TenantAccessToken, which POSTs the app id and secret to the internal token
 * endpoint. Only a successful token is stored. When IsAuthorize is set in the config, no request
 * is made and a fixed success result is used instead.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Helper;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.Caches;
using NormeLor.Service.Plugin.FeiShu.Model;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    /// <summary>
    /// 飞书身份验证
    /// </summary>
    public class TokenService : ServiceBase, ITokenService
    {

        private readonly IRedisCachesService redisCachesService;
        private readonly ILogger _logger;
        /// <summary>
        /// 飞书配置参数
        /// </summary>
        static FsConfig Config;
        /// <summary>
        ///  飞书身份验证
        /// </summary>
        /// <param name="loggerFactory"></param>
        /// <param name="_redisCachesService"></param>
        public TokenService(ILoggerFactory loggerFactory, IRedisCachesService _redisCachesService)
        {
            redisCachesService = _redisCachesService;
            _logger = loggerFactory.CreateLogger<TokenService>();
            ReadConfig();
        }

        /// <summary>
        /// Loads the config file once into a static field shared by every instance; a read error is
        /// logged and leaves Config null, so it is tried again on the next call.
        /// </summary>
        public FsConfig ReadConfig()
        {
            if (Config == null)
            {
                string filecon = "config/FeiShu.json";
                ConfigHelper configHelper = new ConfigHelper();
                try
                {
                    Config = configHelper.Reader<FsConfig>(filecon);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex.Message);
                }
            }
            return Config;
        }

        public async Task<ResultBaseModel> ShowTenantAccessTokenRedisAsync()
        {
            // A null config yields a result carrying only a message, returned before a cache key
            // is built from AppID.
            if (ReadConfig() == null)
            {
                return new ResultBaseModel { Msg = "config/FeiShu.json could not be read" };
            }
            // The key embeds AppID, so entries for different app ids stay separate in Redis.
            string key = "ShowFsAccessToken-" + Config.AppID;
            // A null result from the lookup is treated as a cache miss and triggers a fresh fetch.
            var result = await redisCachesService.StringGetAsync(key, (ResultBaseModel)null);
            if (result == null)
            {
                result = TenantAccessToken(Config);
                if (result.Success)
                {
                    // Only successful results are cached, so a failed fetch is retried on the next
                    // call. The lifetime argument is Id, the token's expire in seconds, minus 5;
                    // for example, 7200 gives 7195.
                    await redisCachesService.StringAddAsync(key, result, result.Id - 5, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Fetches a token synchronously. On success, Code holds the token, Id its lifetime in
        /// seconds, and Msg the local expiry time formatted as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        ResultBaseModel TenantAccessToken(FsConfig FsConfig)
        {
            ResultBaseModel result = new ResultBaseModel();
            // When IsAuthorize is set, the else branch reports success without any HTTP call.
            if (!Config.IsAuthorize)
            {
                string url = FsConfig.WebSite + "open-apis/auth/v3/tenant_access_token/internal";



                FsTokenReqlyInfo token = new FsTokenReqlyInfo();
                try
                {
                    // The body is the JSON of app_id and app_secret, serialized through
                    // StringHelper.
                    var resdic = new { app_id = FsConfig.AppID, app_secret = FsConfig.AppSecret };
                    var reqstr = StringHelper.Serialize(resdic);
                  
                    var jsons = WebBaseTHelper.HttpClientPost<FsTokenReqlyInfo>(url, reqstr);
                    if (jsons.Success)
                    {

                        token = jsons.Value;
                        if (token.code == 0)
                        {
                            result.Code = token.tenant_access_token;
                            var expsecond = DateTime.Now.AddSeconds(token.expire);
                            result.Id = token.expire;
                            result.Msg = expsecond.ToString("yyyy-MM-dd HH:mm:ss");
                            result.Success = true;
                        }
                        else
                        {
                            result.Msg = token.msg;
                        }
                    }
                    else
                    {
                        result.Msg = jsons.Msg;
                    }



                }
                catch (Exception ex)
                {
                    _logger.LogError(ex.Message);
                    // The exception is only logged; the returned result holds whatever fields were
                    // set before it was thrown.
                    return result;
                }
            }
            else
            {
                result.Success = true;
                result.Id = 7200;
                // Code holds a marker string instead of a real token, and Id 7200 makes the caller
                // pass 7195 to the cache.
                result.Code = "IsAuthorize==True";
            }


            return result;
        }
    }
}
