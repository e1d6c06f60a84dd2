/*
 * Holds one annotation on a creative page as a data-contract record. The annotation is linked to
 * the page and its group by long ids and has a revision number. The Comments and JSON setters turn
 * null into an empty string and trim the value. CreatedDt has no DataMember, so it is not
 * serialized.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class CreativePageAnnotation : ModelBase, IPage
    {
        [DataMember(Name = "ID64")]
        public long ID64 { get; set; } = long.MinValue;

        [DataMember(Name = "CreativePageID")] 
        public long CreativePageID { get; set; } = long.MinValue;
        [DataMember(Name = "CreativeGroupID")] 
        public long CreativeGroupID { get; set; } = long.MinValue;
        [DataMember(Name = "RevisionNumber")] 
        public int RevisionNumber { get; set; } = int.MinValue;

        private string _privcomments = "";
        [DataMember(Name = "Comments")]
        public string Comments { get { return _privcomments; } set { _privcomments = (value ?? "").Trim(); } }

        private string _privjson = "";
        /// <summary>
        /// The text is only trimmed and stored as it is; it is not parsed or checked here.
        /// </summary>
        [DataMember(Name = "JSON")]
        public string JSON { get { return _privjson; } set { _privjson = (value ?? "").Trim(); } }

        /// <summary>
        /// This is the only property here without a DataMember, so it keeps DateTime.MinValue
        /// unless it is set in code.
        /// </summary>
        public DateTime CreatedDt { get; set; } = DateTime.MinValue;

        [DataMember(Name = "AnnotationType")] 
        public int AnnotationType { get; set; } = int.MinValue;
        [DataMember(Name = "UserID")] 
        public int UserID { get; set; } = int.MinValue;
        [DataMember(Name = "RobotID")] 
        public int RobotID { get; set; } = int.MinValue;

        [DataMember(Name = "TeachersMark")] 
        public int TeachersMark { get; set; } = int.MinValue;
    }
}
