using NormeLor.Frame.Core.Common.Model;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// One job title entry. It holds the ID, the name and whether it is in effect.
    /// </summary>
    public class JobReqly
    {
        /// <summary>
        /// 职务 ID：职务的唯一标识
        /// </summary>
        public string job_title_id { get; set; }
        /// <summary>
        /// 职务名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 生效状态
        /// </summary>
        public bool status { get; set; }
    }
}
