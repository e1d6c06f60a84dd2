using Common;
using System;
using System.Runtime.Serialization;

/// <summary>
/// LevelChange class representing the LevelChange database table model
/// </summary>
namespace Model
{
    /// <summary>
    /// Class LevelChange represents the database LevelChange entity
    /// </summary>
    public  class LevelChange : ModelBase
    {

        /// <summary>
        /// LevelChange UserID 
        /// </summary>
        [DataMember(Name = "UserID")]
        public Int32 UserID { get; set; } = Int32.MinValue;


        /// <summary>
        /// LevelChange LanguageID 
        /// </summary>
        [DataMember(Name = "LanguageID")]
        public Int32 LanguageID { get; set; } = Int32.MinValue;


        /// <summary>
        /// LevelChange CurrentLevel 
        /// </summary>
        [DataMember(Name = "CurrentLevel")]
        public Int32 CurrentLevel { get; set; } = Int32.MinValue;


        /// <summary>
        /// LevelChange NewLevel 
        /// </summary>
        [DataMember(Name = "NewLevel")]
        public Int32 NewLevel { get; set; } = Int32.MinValue;


        /// <summary>
        /// LevelChange CreatedDT 
        /// </summary>
        [DataMember(Name = "CreatedDT")]
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;


        /// <summary>
        /// LevelChange EndDT 
        /// </summary>
        [DataMember(Name = "EndDT")]
        public DateTime EndDT { get; set; } = DateTime.MinValue;


    }
}
