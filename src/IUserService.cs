/*
 * Declares asynchronous user account operations. Users are created and updated from a UserRequest,
 * deleted and resurrected by employee_id with their own request bodies, and their contact data can
 * be updated.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IUserService
    {
        Task<ResultBaseModel> CreateAsync(UserRequest user);

        Task<ResultBaseModel> UpdateAsync(UserRequest user);

        Task<ResultBaseModel> DeleteAsync(string employee_id, UserResignRequest resign);

        Task<ResultBaseModel> ResurrectAsync(string employee_id, UserResurrectRequest resurrect);

        Task<ResultBaseModel> UpdateContactAsync(UserContactRequest contact);
    }
}
