/*
 * Declares asynchronous create, update and delete for departments. Create and update take a
 * DepartmentRequest, and delete takes only the department_id.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IDeptService
    {
        Task<ResultBaseModel> CreateAsync(DepartmentRequest department);

        Task<ResultBaseModel> UpdateAsync(DepartmentRequest department);

        Task<ResultBaseModel> DeleteAsync(string department_id);

    }
}
