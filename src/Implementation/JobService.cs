/*
 * Lists every job title from the remote contact API by following page tokens. ShowListAsync
 * requests the first page through IBaseService.HttpAsync, using a URL template with page size and
 * token placeholders. It then passes the reply and the template to a private loop that keeps
 * fetching until has_more is false. Transport failures and non-zero response codes end up in the
 * result's Success, Code and Msg, and a failure partway through yields no items at all.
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
    public class JobService : ServiceBase,IJobService
    {
        readonly IBaseService baseService;
        private readonly ILogger _logger;
        public JobService(ILoggerFactory loggerFactory, IBaseService _baseService)
        {
            _logger = loggerFactory.CreateLogger<JobService>();
            baseService = _baseService;
        }
        public async Task<ResultBaseTModel<IList<JobReqly>>> ShowListAsync()
        {
            ResultBaseTModel<IList<JobReqly>> result = new ResultBaseTModel<IList<JobReqly>>();
            PageBaseRequest Request = new PageBaseRequest();

            // {0} and {1} are filled with page size and page token; the unformatted template is
            // kept for later pages.
            string url = "open-apis/contact/v3/job_titles?page_size={0}&page_token={1}";
            var urlget = string.Format(url, Request.page_size, Request.page_token);
            var jsons = await baseService.HttpAsync<PageBaseReqly<JobReqly>>(HttpMethodStatus.Get, urlget);
            if (jsons.Success)
            {
                // A null Value fails this test, so an empty reply is reported as an error with
                // null Code and Msg.
                if (jsons.Value?.code == 0)
                {
                    result = await ShowJobListAsync(jsons.Value, url);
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

        async Task<ResultBaseTModel<IList<JobReqly>>> ShowJobListAsync(PageBaseReqly<JobReqly> request, string url)
        {
            ResultBaseTModel<IList<JobReqly>> result = new ResultBaseTModel<IList<JobReqly>>() { Success = true };
            PageBaseRequest pagebase = new PageBaseRequest();
            List<JobReqly> resultitem = new List<JobReqly>();
            // Starts from the first page's items and token; AddRange throws if items is null.
            resultitem.AddRange(request.data.items);
            var hasmore = request.data.has_more;
            pagebase.page_token = request.data.page_token;
            while (hasmore)
            {
                var urlget = string.Format(url, pagebase.page_size, pagebase.page_token);
                var jsons = await baseService.HttpAsync<PageBaseReqly<JobReqly>>(HttpMethodStatus.Get, urlget);
                if (jsons.Success)
                {
                    if (jsons.Value?.code == 0)
                    {
                        resultitem.AddRange(jsons.Value.data.items);
                        // Each reply's has_more and page_token drive the next pass. For example,
                        // two further pages answering has_more true and then false cost exactly
                        // two more requests.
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
            // Value is set only when every page succeeded, so partial results are discarded.
            if (result.Success)
            {
                result.Value = resultitem;
            }
            return result;
        }
    }
}
