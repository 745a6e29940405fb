using BrineNix.Material.Tools;

namespace MaterialClient.Net
{
    /// <summary>
    /// All is 0, the default value.
    /// </summary>
    public enum MemberMaterialFrom
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,

        /// <summary>
        /// 上传
        /// </summary>
        Upload = 1,

        /// <summary>
        /// 购买
        /// </summary>
        Purchased = 2
    }

    /// <summary>
    /// No member is 0, so default(ViolationType) matches no named reason; Other is -1.
    /// </summary>
    public enum ViolationType
    {
        /// <summary>
        /// 侵权
        /// </summary>
        [EnumDescription("侵权")]
        Infringement = 1,

        /// <summary>
        /// 色情
        /// </summary>
        [EnumDescription("色情")]
        Sexy = 2,

        /// <summary>
        /// 其他
        /// </summary>
        [EnumDescription("其他")]
        Other = -1
    }
}
