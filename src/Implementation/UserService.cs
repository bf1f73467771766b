/*
 * Wraps the remote employee-directory endpoints: create, patch, delete with resignation details,
 * resurrect, and patch contact data. Each method builds a relative URL whose query names
 * employee_id as the employee id type, adding department_id for departments on every call except
 * delete. It sends the request through IBaseService.HttpAsync and maps the outcome in three ways:
 * a transport failure passes through the wrapper's Msg and Code, a non-zero code becomes Code as
 * text along with msg, and code 0 means success. Create and the two patch calls put the reply's
 * employee_id into Code, while delete and resurrect read only the bare envelope and set nothing
 * but Success.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    /// <summary>
    /// 飞书用户
    /// </summary>
    public class UserService : ServiceBase, IUserService
    {

        readonly IBaseService baseService;
        private readonly ILogger _logger;
        public UserService(ILoggerFactory loggerFactory, IBaseService _baseService)
        {
            _logger = loggerFactory.CreateLogger<UserService>();
            baseService = _baseService;

        }

        public async Task<ResultBaseModel> CreateAsync(UserRequest user)
        {
            ResultBaseModel result = new ResultBaseModel();
            // There is no id in the path; the employee is built from the body and its id comes
            // back in the reply.
            string url = "open-apis/directory/v1/employees" + "?employee_id_type=employee_id&department_id_type=department_id";

            var jsons = await baseService.HttpAsync<FsBaseReqly<UserReqly>>(HttpMethodStatus.Post, url, user);
            if (jsons.Success)
            {
                // A null Value makes this false, so an empty reply falls into the error branch
                // with null Code and Msg.
                if (jsons.Value?.code == 0)
                {
                    // On success Code holds the employee id from the reply, not a status code.
                    result.Code = jsons.Value.data.employee_id;
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = jsons.Value?.code.ToString();
                    result.Msg = jsons.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = jsons.Msg;
                result.Code = jsons.Code;
            }
            return result;
        }

        public async Task<ResultBaseModel> UpdateAsync(UserRequest user)
        {
            ResultBaseModel result = new ResultBaseModel();
            // The path id is read from user.employee.custom_employee_id, so a null user.employee
            // makes this line throw NullReferenceException.
            string url = "open-apis/directory/v1/employees/" + user.employee.custom_employee_id + "?employee_id_type=employee_id&department_id_type=department_id";

            // PATCH with the full UserRequest as the body; the reply is parsed like the create
            // call's.
            var jsons = await baseService.HttpAsync<FsBaseReqly<UserReqly>>(HttpMethodStatus.Patch, url, user);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    result.Code = jsons.Value.data.employee_id;
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = jsons.Value?.code.ToString();
                    result.Msg = jsons.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = jsons.Msg;
                result.Code = jsons.Code;
            }
            return result;
        }
        public async Task<ResultBaseModel> DeleteAsync(string employee_id, UserResignRequest resign)
        {
            ResultBaseModel result = new ResultBaseModel();
            // The target employee goes in the path, and the resignation details travel as the body
            // of the DELETE.
            string url = "open-apis/directory/v1/employees/" + employee_id + "?employee_id_type=employee_id";

            // Parsed as the non-generic envelope, since only code and msg are read here.
            var jsons = await baseService.HttpAsync<FsBaseReqly>(HttpMethodStatus.Delete, url, resign);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    // Only Success is set, so Code and Msg keep whatever values a new
                    // ResultBaseModel starts with.
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = jsons.Value?.code.ToString();
                    result.Msg = jsons.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = jsons.Msg;
                result.Code = jsons.Code;
            }
            return result;
        }
        /// <summary>
        /// 身份复活
        /// </summary>
        /// <param name="employee_id"></param>
        /// <param name="resurrect"></param>
        /// <returns></returns>
        public async Task<ResultBaseModel> ResurrectAsync(string employee_id, UserResurrectRequest resurrect)
        {
            ResultBaseModel result = new ResultBaseModel();
            // Uses the same employee path as delete with a /resurrect segment, sent as a POST with
            // the details in the body.
            string url = "open-apis/directory/v1/employees/" + employee_id + "/resurrect?employee_id_type=employee_id&department_id_type=department_id";

            var jsons = await baseService.HttpAsync<FsBaseReqly>(HttpMethodStatus.Post, url, resurrect);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = jsons.Value?.code.ToString();
                    result.Msg = jsons.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = jsons.Msg;
                result.Code = jsons.Code;
            }
            return result;
        }
        /// <summary>
        /// 更新联系人
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        public async Task<ResultBaseModel> UpdateContactAsync(UserContactRequest contact)
        {
            ResultBaseModel result = new ResultBaseModel();
            // The path segment is taken from contact.name, and the reply's employee_id is returned
            // in Code, as in UpdateAsync.
            string url = "open-apis/directory/v1/employees/" + contact.name + "?employee_id_type=employee_id&department_id_type=department_id";

            // Sends the UserContactRequest as a PATCH body but parses the same UserReqly envelope
            // as the other update.
            var jsons = await baseService.HttpAsync<FsBaseReqly<UserReqly>>(HttpMethodStatus.Patch, url, contact);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    result.Code = jsons.Value.data.employee_id;
                    result.Success = true;
                }
                else
                {
                    result.Success = false;
                    result.Code = jsons.Value?.code.ToString();
                    result.Msg = jsons.Value?.msg;
                }
            }
            else
            {
                result.Success = false;
                result.Msg = jsons.Msg;
                result.Code = jsons.Code;
            }
            return result;
        }
    }
}
