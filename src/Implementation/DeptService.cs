/*
 * Creates, updates and deletes directory departments by building endpoint paths and handing each
 * call to the shared HTTP service. Every method flattens the reply in two steps: a transport
 * failure copies the HTTP result's Msg and Code, while a delivered reply counts as success only
 * when its code is 0. All three send department_id_type=department_id in the query string.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.FeiShu.Model;
using System;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    public class DeptService : ServiceBase, IDeptService
    {
        private readonly IBaseService baseService;
        private readonly ILogger _logger;
        public DeptService(ILoggerFactory loggerFactory, IBaseService _baseService)
        {
            _logger = loggerFactory.CreateLogger<DeptService>();
            baseService = _baseService;
        }
        /// <summary>
        /// 创建部门
        /// </summary>
        /// <param name="department">部门对象</param>
        /// <returns></returns>
        public async Task<ResultBaseModel> CreateAsync(DepartmentRequest department)
        {
            //https://open.feishu.cn/document/ukTMukTMukTM/uEDO1UjLxgTN14SM4UTN#99d119a9
            ResultBaseModel result = new ResultBaseModel();
            string Url = "open-apis/directory/v1/departments?department_id_type=department_id";
            // POSTs the whole request object; on code 0 the new department's ID from data becomes
            // result.Code.
            ResultBaseTModel<FsBaseReqly<DepartmentReqly>> res = await baseService.HttpAsync<FsBaseReqly<DepartmentReqly>>(HttpMethodStatus.Post, Url, department);
            if (res.Success)
            {
                // A null reply body makes this comparison false, so a delivered but empty reply
                // ends as a failure with null Code and Msg.
                if (res.Value?.code == 0)
                {
                    result.Code = res.Value.data.department_id;
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    // The numeric API error is returned as text, so a code of 5 becomes "5",
                    // alongside the API's own message.
                    result.Code = res.Value?.code.ToString();
                    result.Msg = res.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                // The HTTP layer failed or caught an exception, so its message and code are passed
                // through unchanged.
                result.Msg = res.Msg;
                result.Code = res.Code;
            }
            return result;
        }
        /// <summary>
        /// 更新部门信息
        /// </summary>
        /// <param name="department">部门对象  需要 custom_department_id id</param>
        /// <returns></returns>
        public async Task<ResultBaseModel> UpdateAsync(DepartmentRequest department)
        {
            //https://open.feishu.cn/document/ukTMukTMukTM/uYjM4YjL2ITO24iNykjN#b70cedd2
            ResultBaseModel result = new ResultBaseModel();
            // The custom_department_id from the nested department object goes into the path, so it
            // must be set before calling; a null department throws here.
            string Url = "open-apis/directory/v1/departments/" + department.department.custom_department_id + "?department_id_type=department_id";
            // PATCH sends the full request body; a successful reply again yields the department ID
            // in Code.
            ResultBaseTModel<FsBaseReqly<DepartmentReqly>> res = await baseService.HttpAsync<FsBaseReqly<DepartmentReqly>>(HttpMethodStatus.Patch, Url, department);
            if (res.Success)
            {
                if (res.Value?.code == 0)
                {
                    result.Code = res.Value.data.department_id;
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = res.Value?.code.ToString();
                    result.Msg = res.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = res.Msg;
                result.Code = res.Code;
            }
            return result;
        }
        /// <summary>
        /// 删除部门信息
        /// </summary>
        /// <param name="department_id">部门ID，可为系统唯一标识也可为自定义标识（custom_department_id）</param>
        /// <returns></returns>
        public async Task<ResultBaseModel> DeleteAsync(string department_id)
        {
            //https://open.feishu.cn/document/ukTMukTMukTM/uQjM4YjL0ITO24CNykjN#21befd49
            ResultBaseModel result = new ResultBaseModel();
            // The ID is concatenated into the path as given, without escaping.
            string Url = "open-apis/directory/v1/departments/" + department_id + "?department_id_type=department_id";
            // DELETE sends a null payload and reads only the base envelope because no data is
            // mapped; on success Code stays unset.
            ResultBaseTModel<FsBaseReqly> res = await baseService.HttpAsync<FsBaseReqly>(HttpMethodStatus.Delete, Url, null);
            if (res.Success)
            {
                if (res.Value?.code == 0)
                {
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = res.Value?.code.ToString();
                    result.Msg = res.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = res.Msg;
                result.Code = res.Code;
            }
            return result;
        }
    }
}
