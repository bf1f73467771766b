/*
 * Lists the four HTTP methods a request can use. Each member carries Description and Display
 * attributes that hold the same name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace NormeLor.Service.Plugin.FeiShu.Model
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member.
    /// </summary>
    public enum HttpMethodStatus
    {
        /// <summary>
        /// Post
        /// </summary>
        [Description("Post")]
        [Display(Name = "Post", Description = "Post")]
        Post = 1,

        /// <summary>
        /// Get
        /// </summary>
        [Description("Get")]
        [Display(Name = "Get", Description = "Get")]
        Get = 2,

        /// <summary>
        /// Patch
        /// </summary>
        [Description("Patch")]
        [Display(Name = "Patch", Description = "Patch")]
        Patch = 3,

        /// <summary>
        /// Delete
        /// </summary>
        [Description("Delete")]
        [Display(Name = "Delete", Description = "Delete")]
        Delete = 4
    }
}
