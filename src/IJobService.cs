/*
 * Declares one asynchronous call that returns a list of JobReqly entries wrapped in a
 * ResultBaseTModel.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IJobService
    {
        Task<ResultBaseTModel<IList<JobReqly>>> ShowListAsync();
    }
}
