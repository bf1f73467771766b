/*
 * Queries the tenant's subscription assignment list through the shared HTTP service and unwraps
 * the reply envelope into a typed result.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.FeiShu.Model;
using System;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    public class EnterpriseService : ServiceBase, IEnterpriseService
    {
        private readonly IBaseService baseService;
        private readonly ILogger _logger;
        public EnterpriseService(ILoggerFactory loggerFactory, IBaseService _baseService)
        {
            _logger = loggerFactory.CreateLogger<EnterpriseService>();
            baseService = _baseService;
        }
        /// <summary>
        /// 查询企业订阅列表
        /// </summary>
        /// <returns>返回值说明:https://open.larkoffice.com/document/server-docs/tenant_v2_tenant/assign_info_list_query</returns>
        public async Task<ResultBaseTModel<EnterpriseReqly>> ShowListAsync()
        {
            ResultBaseTModel<EnterpriseReqly> result = new ResultBaseTModel<EnterpriseReqly>();
            string Url = "open-apis/tenant/v2/tenant/assign_info_list/query";
            // GET with no payload; because no token is passed, the shared service supplies the
            // tenant token.
            ResultBaseTModel<FsBaseReqly<EnterpriseReqly>> res = await baseService.HttpAsync<FsBaseReqly<EnterpriseReqly>>(HttpMethodStatus.Get, Url, null);
            if (res.Success)
            {
                // Code 0 exposes the envelope's data as Value; a null reply body fails this test
                // and returns failure with null Code and Msg.
                if (res.Value?.code == 0)
                {
                    result.Value = res.Value.data;
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    // A non-zero API code is returned as text in Code, with the API message in
                    // Msg.
                    result.Code = res.Value?.code.ToString();
                    result.Msg = res.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                // Transport failures pass the HTTP layer's Msg and Code through, leaving Value
                // unset.
                result.Msg = res.Msg;
                result.Code = res.Code;
            }
            return result;
        }
    }
}
