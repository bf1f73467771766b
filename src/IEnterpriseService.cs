/*
 * Declares a single asynchronous call that returns enterprise data as an EnterpriseReqly inside a
 * ResultBaseTModel.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IEnterpriseService
    {
        Task<ResultBaseTModel<EnterpriseReqly>> ShowListAsync();
    }
}
