/*
 * Wraps the remote contact-group endpoints: creating and patching a group, adding and removing
 * members in batch, and listing every member of a group. Each call sends a relative URL through
 * the injected IBaseService.HttpAsync and maps the outcome into a result model in one of three
 * ways. A transport failure copies the wrapper's Msg and Code. A reply whose code is not 0 copies
 * that code as text along with msg. Code 0 copies the payload. Member listing fetches the first
 * page, then passes the same URL template to a private loop that follows page tokens until
 * has_more is false.
 */
using Microsoft.Extensions.Logging;
using NormeLor.Frame.Core.Common.Helper;
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Frame.Core.Services;
using NormeLor.Service.Plugin.FeiShu.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu.Implementation
{
    /// <summary>
    /// 飞书用户组
    /// </summary>
    public class GroupService : ServiceBase, IGroupService
    {
        /// <summary>
        /// Every request goes through this service; apart from the logger, the class holds no other
        /// state.
        /// </summary>
        readonly IBaseService baseService;
        private readonly ILogger _logger;
        public GroupService(ILoggerFactory loggerFactory, IBaseService _baseService)
        {
            _logger = loggerFactory.CreateLogger<GroupService>();
            baseService = _baseService;

        }

        public async Task<ResultBaseModel> CreateAsync(GroupRequest Group)
        {
            ResultBaseModel result = new ResultBaseModel();
            string url = "open-apis/contact/v3/group";

            // POSTs the GroupRequest as the body and reads a code/msg/data envelope whose data is
            // a GroupReqly.
            var jsons = await baseService.HttpAsync<FsBaseReqly<GroupReqly>>(HttpMethodStatus.Post, url, Group);
            if (jsons.Success)
            {
                // A null Value makes this comparison false, so an empty reply lands in the error
                // branch with Code and Msg left null.
                if (jsons.Value?.code == 0)
                {
                    // On success Code carries the new group's id rather than a status code.
                    result.Code = jsons.Value.data.group_id;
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
                // The transport call itself failed, so there is no envelope to read and the
                // wrapper's own message and code are passed through.
                result.Success = false;
                result.Msg = jsons.Msg;
                result.Code = jsons.Code;
            }
            return result;
        }

        public async Task<ResultBaseModel> UpdateAsync(GroupRequest Group)
        {
            ResultBaseModel result = new ResultBaseModel();
            // The group is addressed by Group.group_id in the path; a null id leaves the path
            // ending in a slash.
            string url = "open-apis/contact/v3/group/" + Group.group_id;

            var jsons = await baseService.HttpAsync<FsBaseReqly<GroupReqly>>(HttpMethodStatus.Patch, url, Group);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    result.Code = jsons.Value.data.group_id;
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

        public async Task<ResultBaseTModel<GroupUserReqly>> CreateGroupUserListAsync(string group_id, GroupUserRequest Request)
        {
            ResultBaseTModel<GroupUserReqly> result = new ResultBaseTModel<GroupUserReqly>();
            // group_id goes in the path and the members to add travel in Request, so the whole
            // batch is one call.
            string url = "open-apis/contact/v3/group/" + group_id + "/member/batch_add";

            var jsons = await baseService.HttpAsync<FsBaseReqly<GroupUserReqly>>(HttpMethodStatus.Post, url, Request);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    // Unlike create, the whole GroupUserReqly payload is returned rather than a
                    // single id.
                    result.Value = jsons.Value.data;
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
        public async Task<ResultBaseTModel<GroupUserReqly>> RemoveGroupUserListAsync(string group_id, GroupUserRequest Request)
        {
            ResultBaseTModel<GroupUserReqly> result = new ResultBaseTModel<GroupUserReqly>();
            // Same shape as the batch add above, but POSTs to the remove endpoint.
            string url = "open-apis/contact/v3/group/" + group_id + "/member/remove";

            var jsons = await baseService.HttpAsync<FsBaseReqly<GroupUserReqly>>(HttpMethodStatus.Post, url, Request);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    result.Value = jsons.Value.data;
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

        public async Task<ResultBaseTModel<IList<GroupMember>>> ShowGroupUserListAsync(string group_id)
        {
            ResultBaseTModel<IList<GroupMember>> result = new ResultBaseTModel<IList<GroupMember>>();
            // A fresh PageBaseRequest supplies the page size and starting token for the first
            // request.
            PageBaseRequest Request = new PageBaseRequest();
            string baseurl = "open-apis/contact/v3/group/" + group_id + "/member/simplelist";

            // Kept as a template with {0} for page size and {1} for page token, so the paging loop
            // can refill it for each later page.
            string url = baseurl + "?page_size={0}&page_token={1}";
            var urlget = string.Format(url, Request.page_size, Request.page_token);
            var jsons = await baseService.HttpAsync<PageBaseReqly<GroupMember>>(HttpMethodStatus.Get, urlget);
            if (jsons.Success)
            {
                if (jsons.Value?.code == 0)
                {
                    // The first page's reply seeds the loop, which returns either the complete
                    // list or the failure it hit.
                    result = await ShowGroupUserPageListAsync(jsons.Value, url);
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
        /// Merges pages into one list: it starts from the first reply's items and token, then keeps
        /// requesting with the latest page_token while has_more is true. For example, a first page
        /// of 3 items with has_more true, followed by a page of 2 with has_more false, gives 5
        /// items after one extra request.
        /// </summary>
        async Task<ResultBaseTModel<IList<GroupMember>>> ShowGroupUserPageListAsync(PageBaseReqly<GroupMember> request, string url)
        {
            // Success starts true and is cleared only by a failed page, which also ends the loop.
            ResultBaseTModel<IList<GroupMember>> result = new ResultBaseTModel<IList<GroupMember>>() { Success = true };
            PageBaseRequest pagebase = new PageBaseRequest();
            List<GroupMember> resultitem = new List<GroupMember>();
            // AddRange throws on a null list, so every successful page is expected to carry items.
            resultitem.AddRange(request.data.items);
            var hasmore = request.data.has_more;
            pagebase.page_token = request.data.page_token;
            while (hasmore)
            {
                // page_size stays at the PageBaseRequest default; only the token changes between
                // requests.
                var urlget = string.Format(url, pagebase.page_size, pagebase.page_token);
                var jsons = await baseService.HttpAsync<PageBaseReqly<GroupMember>>(HttpMethodStatus.Get, urlget);
                if (jsons.Success)
                {
                    if (jsons.Value?.code == 0)
                    {
                        resultitem.AddRange(jsons.Value.data.items);
                        hasmore = jsons.Value.data.has_more;
                        pagebase.page_token = jsons.Value.data.page_token;
                    }
                    else
                    {
                        result.Success = false;
                        result.Msg = jsons.Msg;
                        result.Code = jsons.Code;
                        hasmore = false;
                    }
                }
                else
                {
                    result.Success = false;
                    result.Msg = jsons.Msg;
                    result.Code = jsons.Code;
                    hasmore = false;
                }
            }
            // After any failure Value stays unset, so items gathered from earlier pages are
            // dropped rather than returned in part.
            if (result.Success)
            {
                result.Value = resultitem;
            }
            return result;
        }
    }
}
