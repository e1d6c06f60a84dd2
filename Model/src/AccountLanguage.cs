/*
 * Links an account to a language; only LanguageID is a DataMember, so AccountID and
 * IsSchoolAccount are left out of the data contract.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Common;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class AccountLanguage : ModelBase
    {
        public AccountLanguage() : base() { }
        public int AccountID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        public bool IsSchoolAccount { get; set; }
    }
}
