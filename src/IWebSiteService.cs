/*
 * Declares the web sign-in contract. It builds an authorize URL, turns a callback code into user
 * info through two flows, and reads each flow's cached token by user id.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IWebSiteService
    {
        Task<ResultBaseTModel<WebUserInfoReqly>> ShowUserInfoAsync(FsConfig FsConfig, string Code, string redirect_uri, string Scope = "");

        string WebAuthorizeUrl(FsConfig FsConfig, string redirectUrl, string redirectParameter, string Scope = "");

        Task<ResultBaseModel> ShowUserInfoRedisAsync(string user_id);

        Task<ResultBaseTModel<WebPassportUserInfoReqly>> ShowUserInfoQRAsync(FsConfig FsConfig, string Code, string redirect_uri);

        Task<ResultBaseModel> ShowUserInfoQRRedisAsync(string user_id);
    }
}
