/*
 * Declares asynchronous group operations. A group is created or updated from a GroupRequest.
 * Members are added to or removed from a group by group_id through a GroupUserRequest, and a
 * group's members can be listed.
 */
using NormeLor.Frame.Core.Common.Model;
using NormeLor.Service.Plugin.FeiShu.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.FeiShu
{
    public interface IGroupService
    {
        Task<ResultBaseModel> CreateAsync(GroupRequest Group);

        Task<ResultBaseModel> UpdateAsync(GroupRequest Group);


        Task<ResultBaseTModel<GroupUserReqly>> CreateGroupUserListAsync(string group_id, GroupUserRequest Request);

        Task<ResultBaseTModel<GroupUserReqly>> RemoveGroupUserListAsync(string group_id, GroupUserRequest Request);

        Task<ResultBaseTModel<IList<GroupMember>>> ShowGroupUserListAsync(string group_id);
    }
}
