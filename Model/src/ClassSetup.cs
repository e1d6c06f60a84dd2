/*
 * Serializable setup of one class: level, birth year, instruction language, head counts,
 * requirement flags and avatar choices. Unset integers default to int.MinValue and flags to false.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class ClassSetup : ModelBase
    {
        public ClassSetup() : base() { }

        [DataMember(Name = "ClassID")]
        public int ClassID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageLevelID")]
        public int LanguageLevelID { get; set; } = int.MinValue;
        [DataMember(Name = "BirthYear")]
        public int BirthYear { get; set; } = int.MinValue;
        [DataMember(Name = "InstructionLanguageID")]
        public int InstructionLanguageID { get; set; } = int.MinValue;
        /// <summary>
        /// BoyCount and GirlCount start at int.MinValue rather than zero, so an unset count differs
        /// from an empty one.
        /// </summary>
        [DataMember(Name = "BoyCount")]
        public int BoyCount { get; set; } = int.MinValue;
        [DataMember(Name = "GirlCount")]
        public int GirlCount { get; set; } = int.MinValue;
        [DataMember(Name = "IsCapitalized")]
        public bool IsCapitalized { get; set; } = false;
        [DataMember(Name = "IsLevelUp")]
        public bool IsLevelUp { get; set; } = false;
        [DataMember(Name = "IsListeningRequired")]
        public bool IsListeningRequired { get; set; } = false;
        [DataMember(Name = "IsReadingRequired")]
        public bool IsReadingRequired { get; set; } = false;
        [DataMember(Name = "IsRecordingRequired")]
        public bool IsRecordingRequired { get; set; } = false;
        /// <summary>
        /// Travels in the data contract under the key FirstName, while the C# property is Name.
        /// </summary>
        [DataMember(Name = "FirstName")]
        public string Name { get; set; } = "";
        [DataMember(Name = "LastName")]
        public int LastName { get; set; } = int.MinValue;
        /// <summary>
        /// Starts as an empty list, so code building a setup can add IDs without a null check.
        /// </summary>
        [DataMember(Name = "AvatarIDs")]
        public List<int> AvatarIDs { get; set; } = new List<int>();
        /// <summary>
        /// Without a DataMember attribute, InstitutionID is left out of the data contract.
        /// </summary>
        public int InstitutionID { get; set; } = int.MinValue;
    }
}
