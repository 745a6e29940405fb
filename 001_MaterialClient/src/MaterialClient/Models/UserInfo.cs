using System;
using Newtonsoft.Json;

namespace MaterialClient.Models
{
    /// <summary>
    /// The key is marked only for the BrineNix.Material.Tools mapping, not with SQLite.PrimaryKey
    /// as the other records are.
    /// </summary>
    [BrineNix.Material.Tools.Table("UserInfo")]
    public class UserInfo
    {
        public UserInfo()
        {
            this.Id = Guid.NewGuid();
        }
        [BrineNix.Material.Tools.PrimaryKey]
        public Guid Id{ get; set; }

        public string Name { get; set; }

        public string Nick { get; set; }

        public string Compellation { get; set; }

        public string Email { get; set; }

        public DateTime RegisterTime
        {
            get 
            { 
                // Values earlier than 1900-01-01 read back as 1900-01-01. An unset RegisterTime
                // therefore reads as 1900-01-01.
                var mindate=new DateTime(1900,1,1);

                if (_RegisterTime < mindate)
                {
                    return mindate;
                }
                return _RegisterTime; 
            }
            set { _RegisterTime = value; }
        }

        public bool Active { get; set; }
        
        /// <summary>
        /// 身份证
        /// </summary>
        public string IdentityCard { get; set; }

        /// <summary>
        /// 银行卡号
        /// </summary>
        public string BankCard { get; set; }

        /// <summary>
        /// 家庭住址
        /// </summary>
        public string HomeAddress { get; set; }

        /// <summary>
        /// 毕业学校
        /// </summary>
        public string School { get; set; }
      
        /// <summary>
        /// 学历
        /// </summary>
        public string Edu { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        public string CoLtd { get; set; }

        public string QQ { get; set; }

        public string WeChat { get; set; }

        public string WeiBo { get; set; }

        public string PhoneNumber { get; set; }

        public string AvatarUrl { get; set; }

        /// <summary>
        /// Password, RememberPW, AutoLogin and AvatarPath are skipped by Newtonsoft. They are
        /// absent from serialized output and are not filled when a reply is deserialized.
        /// </summary>
        [JsonIgnore]
        public string Password { get; set; }

        [JsonIgnore]
        public bool RememberPW { get; set; }

        [JsonIgnore]
        public bool AutoLogin { get; set; }

        [JsonIgnore]
        public string AvatarPath { get; set; }

        public int Sex { get; set; }

        public string RegisterSite { get; set; }

        public MemberType MemberType { get; set; }

        public Guid EnterpriseId { get; set; }

        /// <summary>
        /// LoginTime is a string, so the 1900 floor does not apply to it.
        /// </summary>
        public string LoginTime { get; set; }

        /// <summary>
        /// The member's author id and code: the uploads' author and the upload cache folder's name.
        /// </summary>
        public Guid AutherUserId { get; set; }

        public string UserCode { get; set; }
        #region customize field
        /// <summary>
        /// Backing field for RegisterTime. It holds whatever was set, including dates before 1900.
        /// </summary>
        private DateTime _RegisterTime;
        #endregion
    }
}
