using NormeLor.Frame.Core.Common.Model;
using System.Collections.Generic;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// Body for creating a user group. type defaults to 1, which is private.
    /// </summary>
    public class GroupRequest
    {
        /// <summary>
        /// 1:私有|2:公开
        /// </summary>
        public int type { get; set; } = 1;
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 外部标识
        /// </summary>
        public string group_id { get; set; }
    }
    /// <summary>
    /// Payload of a group create. It holds the ID of the new group.
    /// </summary>
    public class GroupReqly
    {
        /// <summary>
        /// 新创建的用户组 ID
        /// </summary>
        public string group_id { get; set; }
    }

    /// <summary>
    /// Result of a batch member add. Each member has its own code, so the batch can partly succeed.
    /// </summary>
    public class GroupUserReqly
    {
        /// <summary>
        /// 批量添加成员任务的执行结果
        /// </summary>
        public IList<MemberReqly> results { get; set; }
    }
    /// <summary>
    /// Body of a batch member add to a group.
    /// </summary>
    public class GroupUserRequest
    {
        public IList<GroupMember> members { get; set; }
    }
    /// <summary>
    /// One member to add. It defaults to a user identified by user_id.
    /// </summary>
    public class GroupMember
    {
        /// <summary>
        /// 填写对应的成员类型 :user:用户 open_id
        /// </summary>
        public string member_type { get; set; } = "user";

        /// <summary>
        /// 成员 ID 类型
        /// </summary>
        public string member_id_type { get; set; } = "user_id";

        /// <summary>
        /// 填写对应类型的 ID
        /// </summary>
        public string member_id { get; set; }
    }

    /// <summary>
    /// 批量添加成员任务的执行结果
    /// </summary>
    public class MemberReqly
    {
        /// <summary>
        /// 成员 ID
        /// </summary>
        public string member_id { get; set; }
        /// <summary>
        /// 添加成员的结果 0为成功 其他为错误码
        /// </summary>
        public int code { get; set; }
    }
}
