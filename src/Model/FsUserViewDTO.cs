using System.Collections.Generic;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// Body for creating an employee: the employee fields plus creation options.
    /// </summary>
    public class UserRequest
    {
        /// <summary>
        /// Employee fields to create.
        /// </summary>
        public Employee employee { get; set; }
        /// <summary>
        /// Place and subscription options applied at creation.
        /// </summary>
        public UserOptions options { get; set; }
    }
    /// <summary>
    /// Contact-style user body. It adds no fields to UserContact.
    /// </summary>
    public class UserContactRequest : UserContact
    {
    }
    /// <summary>
    /// Body for resigning an employee. It names who receives the leaver's resources.
    /// </summary>
    public class UserResignRequest
    {
        /// <summary>
        /// Receivers for the resigned employee's chats, documents and other resources.
        /// </summary>
        public EmployeeResign options { get; set; }
    }

    /// <summary>
    /// Body for reinstating a resigned employee.
    /// </summary>
    public class UserResurrectRequest
    {
        /// <summary>
        /// Departments the reinstated employee rejoins, with sort weights.
        /// </summary>
        public IList<UserEmployee_Order_In_Departments> employee_order_in_departments { get; set; }
        /// <summary>
        /// Place and subscription options applied on reinstatement.
        /// </summary>
        public UserOptions options { get; set; }
    }
    /// <summary>
    /// Reply payload that holds the affected employee's ID.
    /// </summary>
    public class UserReqly
    {
        /// <summary>
        /// ID of the employee the call acted on.
        /// </summary>
        public string employee_id { get; set; }
    }

    /// <summary>
    /// Employee fields for the directory API. Sort weights in the department list are sent as
    /// strings.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public UserName name { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 个人邮箱
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 企业邮箱
        /// </summary>
        public string enterprise_email { get; set; }
        /// <summary>
        /// 性别 0-未知|1-男|2-女|3-其他
        /// </summary>
        public int gender { get; set; }
        /// <summary>
        /// 自定义员工 ID
        /// </summary>
        public string custom_employee_id { get; set; }
        /// <summary>
        /// 所属部门
        /// </summary>
        public IList<UserEmployee_Order_In_Departments> employee_order_in_departments { get; set; }
        /// <summary>
        /// 直属上级员工ID
        /// </summary>
        public string leader_id { get; set; }
        /// <summary>
        /// 工作地点
        /// </summary>
        public string work_place_id { get; set; }
        /// <summary>
        /// 员工分机号
        /// </summary>
        public string extension_number { get; set; }
        /// <summary>
        /// 员工入职时间
        /// </summary>
        public string join_date { get; set; }
        /// <summary>
        /// 员工雇用类型
        /// </summary>
        public string employment_type { get; set; }
        /// <summary>
        /// 员工职务列表
        /// </summary>
        public string job_title_id { get; set; }
        /// <summary>
        /// 员工冻结状态
        /// </summary>
        public bool is_frozen { get; set; }
    }

    /// <summary>
    /// Wraps the employee's name. The default name sits one level down, under
    /// name.name.default_value.
    /// </summary>
    public class UserName
    {
        /// <summary>
        /// Holds the employee's default display name.
        /// </summary>
        public UserNameInfo name { get; set; }
        /// <summary>
        /// 员工别名：由于业务不同，某些租户需要记录员工的曾用名或综合其他维度识别员工，可以通过绑定员工别名来实现
        /// </summary>
        public string another_name { get; set; }
    }
    /// <summary>
    /// Holds the employee's default name value.
    /// </summary>
    public class UserNameInfo
    {
        /// <summary>
        /// 员工默认姓名：若已创建员工，则先通过「创建员工-国际化信息」接口维护该员工的姓名的国际化信息，再配置该字段，会展示为该员工在其对应语言下的姓名
        /// </summary>
        public string default_value { get; set; }
    }

    /// <summary>
    /// Holds the work station's display value.
    /// </summary>
    public class UserWork_Station
    {
        /// <summary>
        /// 工作地点
        /// </summary>
        public string default_value { get; set; }
    }

    /// <summary>
    /// One department membership. Both weights are strings from 0 to 2147483647. Exactly one entry
    /// should mark the main department.
    /// </summary>
    public class UserEmployee_Order_In_Departments
    {
        /// <summary>
        /// 部门
        /// </summary>
        public string department_id { get; set; }
        /// <summary>
        /// 员工在部门内的排序权重值：数值越小，排序越靠前，默认权重值为 0，值范围为 [0, 2147483647]
        /// </summary>
        public string order_weight_in_deparment { get; set; }
        /// <summary>
        /// 部门间的排序权重值：数值越小，排序越靠前，默认权重值为 0，值范围为 [0, 2147483647]
        /// </summary>
        public string order_weight_among_deparments { get; set; }
        /// <summary>
        /// 是否为主部门
        /// </summary>
        public bool is_main_department { get; set; }
    }
    /// <summary>
    /// One custom field value. Fill only the member that matches field_type.
    /// </summary>
    public class UserCustom_Field_Values
    {
        /// <summary>
        /// 属性类型 text文本类型 url链接 enum枚举类型 user用户
        /// </summary>
        public string field_type { get; set; }

        /// <summary>
        /// Used when field_type is text.
        /// </summary>
        public Text_Value text_value { get; set; }
        /// <summary>
        /// Used when field_type is url.
        /// </summary>
        public Url_Value url_value { get; set; }
        /// <summary>
        /// Used when field_type is enum.
        /// </summary>
        public Enum_Value enum_value { get; set; }
        /// <summary>
        /// Used when field_type is user.
        /// </summary>
        public User_Values[] user_values { get; set; }

        /// <summary>
        /// 属性标识
        /// </summary>
        public string field_key { get; set; }
    }
    /// <summary>
    /// Text custom field value. The i18n values win over default_value.
    /// </summary>
    public class Text_Value
    {
        /// <summary>
        /// 文本内容：字段类型为「文本」时传入
        /// </summary>
        public string default_value { get; set; }
        /// <summary>
        /// 文本国际化数据 与 default_value 同时传递时优先选择该字段内容
        /// </summary>
        public I18n_Value2 i18n_value { get; set; }
    }
    /// <summary>
    /// Localised text in Chinese, Japanese and English.
    /// </summary>
    public class I18n_Value2
    {
        /// <summary>
        /// 中文内容
        /// </summary>
        public string zh_cn { get; set; }
        /// <summary>
        /// 日语内容
        /// </summary>
        public string ja_jp { get; set; }
        /// <summary>
        /// 英语内容
        /// </summary>
        public string en_us { get; set; }
    }

    /// <summary>
    /// Link custom field value, with separate mobile and PC URLs.
    /// </summary>
    public class Url_Value
    {
        /// <summary>
        /// Text shown for the link.
        /// </summary>
        public Link_Text link_text { get; set; }
        /// <summary>
        /// 移动端 URL 链接：字段类型为「链接」时传入
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// PC 端 URL 链接：字段类型为「链接」时传入
        /// </summary>
        public string pcurl { get; set; }
    }
    /// <summary>
    /// Display text of a link. The i18n values win over default_value.
    /// </summary>
    public class Link_Text
    {
        /// <summary>
        /// 默认展示文本：字段类型为「URL 链接」时传入
        /// </summary>
        public string default_value { get; set; }
        /// <summary>
        /// 链接中英文展示文本 与 default_value 同时传递时优先选择该字段内容
        /// </summary>
        public I18n_Value3 i18n_value { get; set; }
    }
    /// <summary>
    /// Localised link text in Chinese, Japanese and English.
    /// </summary>
    public class I18n_Value3
    {
        /// <summary>
        /// 中文内容
        /// </summary>
        public string zh_cn { get; set; }
        /// <summary>
        /// 日语内容
        /// </summary>
        public string ja_jp { get; set; }
        /// <summary>
        /// 英语内容
        /// </summary>
        public string en_us { get; set; }
    }
    /// <summary>
    /// Enum custom field value: a list of option IDs.
    /// </summary>
    public class Enum_Value
    {
        /// <summary>
        /// 选项属性值 ID 列表
        /// </summary>
        public string[] enum_ids { get; set; }
        /// <summary>
        /// 属性标识
        /// </summary>
        public string enum_type { get; set; }
    }
    /// <summary>
    /// User custom field value: a list of user IDs and their user type.
    /// </summary>
    public class User_Values
    {
        /// <summary>
        /// 用户 ID 列表
        /// </summary>
        public string[] ids { get; set; }
        /// <summary>
        /// 用户类型:employee:员工|contact:通讯录用户
        /// </summary>
        public string user_type { get; set; }
    }
    /// <summary>
    /// Creation options. If the company has single-product subscriptions, give exactly one
    /// subscription ID.
    /// </summary>
    public class UserOptions
    {
        /// <summary>
        /// 员工添加到指定地点|地点ID：用于将员工归属某个地点，该地点需单独调用「批量创建地点」接口完成创建
        /// </summary>
        public string geo_name { get; set; }
        /// <summary>
        /// 企业开通「单品订阅」后，该字段用于配置订阅 ID 列表，当前企业仅有 1 个产品 ID，只需配置 1 个订阅 ID。通过「企业订阅-查询企业订阅列表」接口，可查询企业的订阅产品列表
        /// </summary>
        public IList<string> subscription_ids { get; set; }
    }

    /// <summary>
    /// 用户通讯录分组依据
    /// </summary>
    public class UserContact
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 昵称，最小长度 1 个字符，最大长度 16 个字符
        /// </summary>
        public string nickname { get; set; }
        /// <summary>
        /// 邮箱，在企业内必须唯一；非企业邮箱格式
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 用户手机号是否可见
        /// </summary>
        public bool mobile_visible { get; set; }
        /// <summary>
        /// 性别：0-未知 1-男 2-女 3-其他
        /// </summary>
        public int gender { get; set; }
        /// <summary>
        /// 用户所在部门 ID 列表
        /// </summary>
        public string[] department_ids { get; set; }
        /// <summary>
        /// =用户直接上级的离职状态不影响入职（但对标准版客户关系有限制，如果离职员工仍然是某些客户的直接对接人，则不能更改直接上级）；
        /// 如果将直接上级变更为「高管客户（不部署关系）」，那么离职状态不会生效，所以之前在职员工不会变成离职员工，反之亦然
        /// </summary>
        public string leader_user_id { get; set; }
        /// <summary>
        /// 入职时间 Unix 时间戳 1686571850
        /// </summary>
        public int join_time { get; set; }
        /// <summary>
        /// 雇佣类型：1-正式员工 2-实习生 3-外包 4-劳务 5-顾问
        /// </summary>
        public int employee_type { get; set; }
        /// <summary>
        /// 企业邮箱，用户在企业内必须唯一；企业邮箱格式
        /// </summary>
        public string enterprise_email { get; set; }
        /// <summary>
        /// 职务
        /// </summary>
        public string job_title { get; set; }
        /// <summary>
        /// 是否冻结
        /// </summary>
        public bool is_frozen { get; set; }
        /// <summary>
        /// 企业开通「单品订阅」后，该字段用于配置订阅 ID 列表，当前企业仅有 1 个产品 ID，只需配置 1 个订阅 ID。通过「企业订阅-查询企业订阅列表」接口，可查询企业的订阅产品列表
        /// </summary>
        public string[] subscription_ids { get; set; }
    }

    /// <summary>
    /// 部门排序信息
    /// </summary>
    public class Order
    {
        /// <summary>
        /// 部门 ID
        /// </summary>
        public string department_id { get; set; }
        /// <summary>
        /// 人员排序
        /// </summary>
        public int user_order { get; set; }
        /// <summary>
        /// 部门排序
        /// </summary>
        public int department_order { get; set; }
        /// <summary>
        /// 主部门标识
        /// </summary>
        public bool is_primary_dept { get; set; }
    }

    /// <summary>
    /// 自定义字段以及值
    /// </summary>
    public class Custom_Attrs
    {
        /// <summary>
        /// 自定义字段类型 HYPERLINK文本和超链接 SINGLE_SELECT单选 TEXT文本 WEB_URL超链接
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 自定义字段 ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 自定义字段的值
        /// </summary>
        public Value? value { get; set; }
    }

    /// <summary>
    /// 用户属性的值
    /// </summary>
    public class Value
    {
        /// <summary>
        /// 自定义文本
        /// </summary>
        public string? text { get; set; }
        /// <summary>
        /// 网址链接
        /// </summary>
        public string? url { get; set; }
        /// <summary>
        /// PC 端展示网址
        /// </summary>
        public string? pc_url { get; set; }
        /// <summary>
        /// 自定义选项 ID
        /// </summary>
        public string? option_id { get; set; }
        /// <summary>
        /// 人员
        /// </summary>
        public Generic_User generic_user { get; set; }
    }

    /// <summary>
    /// 自定义字段的值
    /// </summary>
    public class Generic_User
    {
        /// <summary>
        /// 用户 ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 用户类型 1
        /// </summary>
        public int type { get; set; }
    }

    /// <summary>
    /// Resignation options.
    /// </summary>
    public class EmployeeResign
    {
        /// <summary>
        /// Per-resource receivers of the leaver's data.
        /// </summary>
        public Resigned_Employee_Resource_Receiver resigned_employee_resource_receiver { get; set; }
    }

    /// <summary>
    /// Each field names the employee who takes over one kind of resource.
    /// </summary>
    public class Resigned_Employee_Resource_Receiver
    {

        /// <summary>
        /// 部门群接收者员工 ID
        /// </summary>
        public string department_chat_acceptor_employee_id { get; set; }
        /// <summary>
        /// 外部群接收者员工 ID
        /// </summary>
        public string external_chat_acceptor_employee_id { get; set; }
        /// <summary>
        /// 文档接收者员工 ID
        /// </summary>
        public string docs_acceptor_employee_id { get; set; }
        /// <summary>
        /// 日程接收者员工 ID
        /// </summary>
        public string calendar_acceptor_employee_id { get; set; }
        /// <summary>
        /// 应用接收者员工 ID
        /// </summary>
        public string application_acceptor_employee_id { get; set; }
        /// <summary>
        /// 服务台接收者员工 ID
        /// </summary>
        public string helpdesk_acceptor_employee_id { get; set; }
        /// <summary>
        /// 审批接收者员工 ID
        /// </summary>
        public string approval_acceptor_employee_id { get; set; }
        /// <summary>
        /// 邮件接收者员工 ID
        /// </summary>
        public string email_acceptor_employee_id { get; set; }
        /// <summary>
        /// 妙记接收者员工 ID
        /// </summary>
        public string minutes_acceptor_employee_id { get; set; }
        /// <summary>
        /// 问卷接收者员工 ID
        /// </summary>
        public string survey_acceptor_employee_id { get; set; }
        /// <summary>
        /// 集成流接收者员工 ID
        /// </summary>
        public string anycross_acceptor_employee_id { get; set; }
    }

    /// <summary>
    /// User info returned to a web sign-in. The field names match the JSON keys.
    /// </summary>
    public class WebUserInfoReqly
    {
        /// <summary>
        /// Only the listed keys are bound.
        /// </summary>
        public string name { get; set; }
        public string en_name { get; set; }
        public string avatar_url { get; set; }
        public string avatar_thumb { get; set; }
        public string avatar_middle { get; set; }
        public string avatar_big { get; set; }
        public string open_id { get; set; }
        public string union_id { get; set; }
        public string email { get; set; }
        public string enterprise_email { get; set; }
        public string user_id { get; set; }
        public string mobile { get; set; }
        public string tenant_key { get; set; }
        public string employee_no { get; set; }
    }
    /// <summary>
    /// Passport-style user info. It uses the OpenID sub claim alongside the suite's own IDs.
    /// </summary>
    public class WebPassportUserInfoReqly
    {
        /// <summary>
        /// Subject identifier.
        /// </summary>
        public string sub { get; set; }
        public string name { get; set; }
        public string picture { get; set; }
        public string open_id { get; set; }
        public string union_id { get; set; }
        public string en_name { get; set; }
        public string tenant_key { get; set; }
        public string avatar_url { get; set; }
        public string avatar_thumb { get; set; }
        public string avatar_middle { get; set; }
        public string avatar_big { get; set; }
        public string email { get; set; }
        public string user_id { get; set; }
        public string employee_no { get; set; }
        public string mobile { get; set; }
        public string message { get; set; }
    }
}
