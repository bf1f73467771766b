/*
 * Sends authenticated HTTP requests to the remote open API for the other services in this module
 * and returns their deserialized replies. Http and HttpAsync follow the same path: choose a bearer
 * token, serialize the payload, prefix the configured site, call the matching verb helper, and on
 * exception log the details and return a result carrying the message. The token service supplies
 * both the default tenant token and the configuration, which is read once when the instance is
 * built.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Helper;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.Caches;
using NormeLor.Service.Plugin.FeiShu.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    public class BaseService : ServiceBase, IBaseService
    {
        /// <summary>
        /// Source of the tenant access token used when callers pass none, and of the configuration
        /// read in the constructor.
        /// </summary>
        private readonly ITokenService _FsTokenService;
        private readonly IRedisCachesService redisCachesService;
        private readonly ILogger _logger;
        /// <summary>
        /// Configuration snapshot taken at construction; later changes are not seen by this
        /// instance.
        /// </summary>
        private readonly FsConfig FsConfig;
        public BaseService(ILoggerFactory loggerFactory, ITokenService FsTokenService, IRedisCachesService _redisCachesService)
        {
            redisCachesService = _redisCachesService;
            _logger = loggerFactory.CreateLogger<BaseService>();
            _FsTokenService = FsTokenService;
            FsConfig = _FsTokenService.ReadConfig();
        }

        public ResultBaseTModel<T> Http<T>(HttpMethodStatus httpMethod, string Url, object Post, string token = "")
        {
            ResultBaseTModel<T> result = new ResultBaseTModel<T>();
            try
            {
                string _token = token;
                // An empty or null token means the tenant token is fetched; any other token is
                // sent as given.
                if (string.IsNullOrEmpty(token))
                {
                    // Waits on the asynchronous token lookup so the synchronous method can use it;
                    // only the Code field of its result is taken as the token.
                    _token = _FsTokenService.ShowTenantAccessTokenRedisAsync().Result.Code;
                }
                string body = StringHelper.Serialize(Post);
                // This is plain concatenation with no separator, so for relative paths like the
                // ones the services here pass, WebSite must supply the trailing slash.
                string url = FsConfig.WebSite + Url;
                IDictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "Bearer " + _token);
                // A HttpMethodStatus value with no case here matches nothing, so the freshly built
                // result is returned unchanged.
                switch (httpMethod)
                {
                    case HttpMethodStatus.Post: { result = WebBaseTHelper.HttpClientPost<T>(url, body, _headers, "application/json"); break; }
                    // GET sends no body, so the serialized payload is not used for this verb.
                    case HttpMethodStatus.Get: { result = WebBaseTHelper.HttpClientGet<T>(url, _headers, "application/json"); break; }
                    case HttpMethodStatus.Patch: { result = WebBaseTHelper.HttpClientPatch<T>(url, body, _headers, "application/json"); break; }
                    case HttpMethodStatus.Delete: { result = WebBaseTHelper.HttpClientDelete<T>(url, body, _headers, "application/json"); break; }
                }
            }
            catch (Exception ex)
            {
                // The message records the time, relative URL, verb, serialized payload and
                // exception text; it is logged and returned on the result instead of the exception
                // being rethrown.
                result.Msg = $"HttpPost:{DateTime.Now} Url:{Url} HttpMethod:{httpMethod}  Post:{StringHelper.Serialize(Post)}  {ex.Message}";
                _logger.LogError(result.Msg);
                return result;
            }
            return result;
        }

        public async Task<ResultBaseTModel<T>> HttpAsync<T>(HttpMethodStatus httpMethod, string Url, object Post, string token = "")
        {
            ResultBaseTModel<T> result = new ResultBaseTModel<T>();
            try
            {
                string _token = token;
                if (string.IsNullOrEmpty(token)) { _token = (await _FsTokenService.ShowTenantAccessTokenRedisAsync()).Code; }
                string body = StringHelper.Serialize(Post);
                string url = FsConfig.WebSite + Url;
                IDictionary<string, string> _headers = new Dictionary<string, string>();
                _headers.Add("Authorization", "Bearer " + _token);
                switch (httpMethod)
                {
                    case HttpMethodStatus.Post: { result = await WebBaseTHelper.HttpClientPostAsync<T>(url, body, _headers, "application/json"); break; }
                    case HttpMethodStatus.Get: { result = await WebBaseTHelper.HttpClientGetAsync<T>(url, _headers, "application/json"); break; }
                    case HttpMethodStatus.Patch: { result = await WebBaseTHelper.HttpClientPatchAsync<T>(url, body, _headers, "application/json"); break; }
                    case HttpMethodStatus.Delete: { result = await WebBaseTHelper.HttpClientDeleteAsync<T>(url, body, _headers, "application/json"); break; }
                }
            }
            catch (Exception ex)
            {
                result.Msg = $"HttpAsync:{DateTime.Now} Url:{Url} HttpMethod:{httpMethod}  Post:{StringHelper.Serialize(Post)}  {ex.Message}";
                _logger.LogError(result.Msg);
                return result;
            }
            return result;
        }
    }
}
