namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// 配置
    /// </summary>
    public class FsConfig
    {
        /// <summary>
        /// 是否进行授权
        /// </summary>
        public bool IsAuthorize { get; set; }
        /// <summary>
        /// AppId
        /// </summary>
        public string AppID { get; set; }
        /// <summary>
        /// AppSecret
        /// </summary>
        public string AppSecret { get; set; }
        /// <summary>
        /// 域名
        /// </summary>
        public string WebSite { get; set; }
        /// <summary>
        /// 登录域名
        /// </summary>
        public string PassportSite { get; set; }
        /// <summary>
        /// 范围
        /// </summary>
        public string Scope { get; set; }
    }

    /// <summary>
    /// 获取企业自建应用的 tenant_access_token
    /// </summary>
    public class FsTokenReqlyInfo : FsBaseReqly
    {
        /// <summary>
        /// 企业自建应用访问凭证
        /// </summary>
        public string tenant_access_token { get; set; }
        /// <summary>
        /// 过期时间 单位 秒
        /// </summary>
        public int expire { get; set; }
    }
    /// <summary>
    /// 网页授权获取 user_access_token
    /// </summary>
    public class FsTokenUserReqly : FsBaseReqly
    {
        /// <summary>
        /// Token fields of the web-authorisation reply. Only the shown names are bound.
        /// </summary>
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
        public int refresh_token_expires_in { get; set; }
        public string scope { get; set; }
        public string token_type { get; set; }
    }
}
