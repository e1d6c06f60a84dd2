using Common;
using System;
using System.Runtime.Serialization;

/// <summary>
/// ActiveDay class representing the ActiveDay database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class ActiveDay represents the database ActiveDay entity
    /// </summary>
    public  class ActiveDay : ModelBase
    {
        /// <summary>
        /// ActiveDay ID
        /// </summary>
        [DataMember(Name = "ID")]
        public Int32 ID { get; set; } = Int32.MinValue;


        /// <summary>
        /// ActiveDay UserID 
        /// </summary>
        [DataMember(Name = "UserID")]
        public Int32 UserID { get; set; } = Int32.MinValue;


        /// <summary>
        /// ActiveDay LanguageID 
        /// </summary>
        [DataMember(Name = "LanguageID")]
        public Int32 LanguageID { get; set; } = Int32.MinValue;


        /// <summary>
        /// ActiveDay LoginDay 
        /// </summary>
        [DataMember(Name = "LoginDay")]
        public DateTime LoginDay { get; set; } = DateTime.MinValue;


    }
}
