/*
 * Defines the reply envelope shared by the API models: a base with code and message fields, a
 * generic form carrying data, and a paged form whose data holds items plus a continuation token.
 */
using NormeLor.Frame.Core.Common.Model;
using System.Collections.Generic;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    public class FsBaseReqly
    {
        /// <summary>
        /// The services here treat 0 as success and any other value as an error code to return to
        /// the caller.
        /// </summary>
        public int code { get; set; }
        public string msg { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }
    }
    public class FsBaseReqly<T> : FsBaseReqly
    {
        public T data { get; set; }
    }
    /// <summary>
    /// Derives from the non-generic base, not FsBaseReqly&lt;T&gt;, so its data property is the
    /// paged wrapper.
    /// </summary>
    public class PageBaseReqly<T> : FsBaseReqly
    {
        public PageBaseDate<T> data { get; set; }
    }
    /// <summary>
    /// 分页对象
    /// </summary>
    public class PageBaseDate<T>
    {
        /// <summary>
        /// 分页数据
        /// </summary>
        public IList<T> items { get; set; }

        /// <summary>
        /// 下一页标记
        /// </summary>
        public string page_token { get; set; }

        /// <summary>
        /// 是否有更多
        /// </summary>
        public bool has_more { get; set; }
    }
    /// <summary>
    /// 基本请参数
    /// </summary>
    public class PageBaseRequest
    {
        /// <summary>
        /// 分頁大小
        /// </summary>
        public int page_size { get; set; } = 50;
        /// <summary>
        /// 分頁數
        /// </summary>
        public string page_token { get; set; } = string.Empty;
    }
}
