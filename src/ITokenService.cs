/*
 * Declares access to the FsConfig settings and an asynchronous tenant access token lookup, which
 * returns a ResultBaseModel.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface ITokenService
    {
        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns></returns>
        FsConfig ReadConfig();

        Task<ResultBaseModel> ShowTenantAccessTokenRedisAsync();
    }
}
