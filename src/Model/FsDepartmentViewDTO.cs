using NormeLor.Frame.Core.Common.Model;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// Body for creating or updating a department. It wraps the department under a "department"
    /// key.
    /// </summary>
    public class DepartmentRequest
    {
        /// <summary>
        ///  部门
        /// </summary>
        public Department department { get; set; }
    }
    /// <summary>
    /// Reply payload of a department create or update. It holds the department ID that the API
    /// assigned.
    /// </summary>
    public class DepartmentReqly
    {
        /// <summary>
        /// 部门ID
        /// </summary>
        public string department_id { get; set; }
    }
    /// <summary>
    /// Department fields sent to the directory API. UpdateAsync also takes custom_department_id to
    /// build the request path.
    /// </summary>
    public class Department
    {
        /// <summary>
        /// 自定义部门 ID：用于自定义标识部门
        /// </summary>
        public string custom_department_id { get; set; }
        /// <summary>
        /// 部门名称：用于配置该部门的名称
        /// </summary>
        public DepartmentName name { get; set; }
        /// <summary>
        /// 上级部门 ID：用于配置该部门的上级部门
        /// </summary>
        public string parent_department_id { get; set; }
        /// <summary>
        /// 部门负责人：用于配置该部门的负责人，当前只允许配置一个该字段，其他字段设置无效
        /// </summary>
        public DepartmentLeader[] leaders { get; set; }
        /// <summary>
        /// 排序权重：数值越小排序越靠前，默认权重值为 0，值范围为 0~2147483647
        /// </summary>
        public string order_weight { get; set; }
        /// <summary>
        /// 部门启用状态：用于开启或停用该部门。默认为 true 开启
        /// </summary>
        public bool enabled_status { get; set; }
    }

    /// <summary>
    /// Holds the department's display name.
    /// </summary>
    public class DepartmentName
    {
        /// <summary>
        /// 部门默认名称：若已创建部门，则先通过「新增部门-国际化信息」接口维护该部门的国际化信息，再配置该字段，会展示为该部门在其对应语言下的名称
        /// </summary>
        public string default_value { get; set; }
    }

    /// <summary>
    /// One department leader entry. Only one leader may be set.
    /// </summary>
    public class DepartmentLeader
    {
        /// <summary>
        /// 负责人类型：10-部门主管
        /// </summary>
        public int leader_type { get; set; }
        /// <summary>
        /// 负责人员工 ID
        /// </summary>
        public string leader_id { get; set; }
    }
}
