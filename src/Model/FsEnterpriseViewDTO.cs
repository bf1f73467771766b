using NormeLor.Frame.Core.Common.Model;
using System.Collections.Generic;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// Payload of the subscription query: the list of the company's subscriptions.
    /// </summary>
    public class EnterpriseReqly
    {
        /// <summary>
        /// 订阅信息
        /// </summary>
        public IList<Assign_Info_List> assign_info_list { get; set; }
    }

    /// <summary>
    /// One subscription entry. Seat counts and times are kept as strings, exactly as received.
    /// </summary>
    public class Assign_Info_List
    {
        /// <summary>
        /// 订阅 ID
        /// </summary>
        public string subscription_id { get; set; }
        /// <summary>
        /// 订阅套餐 ID
        /// </summary>
        public string license_plan_key { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string product_name { get; set; }
        /// <summary>
        /// 总人数
        /// </summary>
        public string total_seats { get; set; }
        /// <summary>
        /// 已分配人数
        /// </summary>
        public string assigned_seats { get; set; }
        /// <summary>
        /// 生效时间格式
        /// </summary>
        public string start_time { get; set; }
        /// <summary>
        /// 到期时间
        /// </summary>
        public string end_time { get; set; }
    }
}
