/*
 * Declares blocking and asynchronous generic HTTP calls that take a method, URL, request body and
 * optional token, and return the reply as ResultBaseTModel<T>.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IBaseService
    {
        ResultBaseTModel<T> Http<T>(HttpMethodStatus httpMethod, string Url, object Post, string token = "");

        Task<ResultBaseTModel<T>> HttpAsync<T>(HttpMethodStatus httpMethod, string Url, object Post = null,
            string token = "");
    }
}
