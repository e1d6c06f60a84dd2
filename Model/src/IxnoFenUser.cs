using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class IxnoFenUser : Common.ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;

        [DataMember(Name = "PartnerID")]
        public int PartnerID { get; set; } = int.MinValue;

        /// <summary>
        /// SubPartnerID has a private setter, so this field keeps int.MinValue unless changed inside the
        /// class or by deserialization.
        /// </summary>
        private int _privsubpartnerid = int.MinValue;

        [DataMember(Name = "SubPartnerID")]
        public int SubPartnerID
        {
            get
            {
                return _privsubpartnerid;
            }
            private set
            {
                _privsubpartnerid = value;
            }
        }

        [DataMember(Name = "DummySchoolID")]
        public int DummySchoolID { get; set; } = int.MinValue;

        [DataMember(Name = "IsEncryptedLoginUpdated")]
        public bool IsEncryptedLoginUpdated { get; set; }

        public string Role { get; set; } = "";
        public string IxnoFenName { get; set; } = "";
        public string EncryptedLoginPassword { get; set; } = "";
        public DateTime TokenExpiryDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Each instance gets its own BelveDexUser already flagged as a partner user.
        /// </summary>
        public BelveDexUser BelveDexUser { get; set; } = new BelveDexUser() { IsPartnerUser = true };
    }
}
