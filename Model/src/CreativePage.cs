/*
 * Holds one page's data for the data contract, with each unset number marked by its type's minimum
 * value and text trimmed as it is set.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// One page of a pupil's book; CreativeGroupID holds a 64-bit link to its group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CreativePage : ModelBase, IPage
    {
        [DataMember(Name = "ID64")]
        public long ID64 { get; set; } = long.MinValue;

        /// <summary>
        /// Has no DataMember attribute, so InstitutionID stays local and does not travel in the
        /// data contract.
        /// </summary>
        public int InstitutionID { get; set; } = int.MinValue;        
        [DataMember(Name = "CreativeGroupID")]
        public long CreativeGroupID { get; set; } = long.MinValue;
        [DataMember(Name = "PageIndex")] 
        public int PageIndex { get; set; } = int.MinValue;

        /// <summary>
        /// Has no initialiser, so ImageFile stays null until set, unlike the sentinel defaults on
        /// the number fields.
        /// </summary>
        [DataMember(Name = "ImageFile")]
        public byte[] ImageFile { get; set; }
        /// <summary>
        /// The setter turns null into an empty string before trimming, so FormattedText never
        /// returns null.
        /// </summary>
        private string _privformattedtext = "";
        [DataMember(Name = "FormattedText")]
        public string FormattedText { get { return _privformattedtext; } set { _privformattedtext = (value ?? "").Trim(); } }

        [DataMember(Name = "UserID")] 
        public int UserID { get; set; } = int.MinValue;
        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }

        private string _privincorrectwords = "";
        [DataMember(Name = "IncorrectWords")] 
        public string IncorrectWords { get { return _privincorrectwords; } set { _privincorrectwords = (value ?? "").Trim(); } }

        [DataMember(Name = "ImageSize")]
        public int ImageSize { get; set; } = int.MinValue;
    }
}
