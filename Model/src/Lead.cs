/*
 * Flat record for a lead: personal and school contact strings, role flags, language, site-language
 * and country IDs, subscription fields, and timestamps for confirmation, trial, unsubscribe and
 * event steps. Nullable strings start empty, ints at int.MinValue and DateTimes at
 * DateTime.MinValue, so an untouched field holds those values rather than null or zero.
 */
using System;
using Common;
namespace Model
{
    [Serializable]
    public class Lead : ModelBase
    {
        public string? Name { get; set; } = "";
        public string? Lastname { get; set; } = "";
        public string? Schoolname { get; set; } = "";
        public bool IsClassesNumber { get; set; }
        public bool IsTeacher { get; set; }
        public bool IsSchoolForm { get; set; }
        public bool IsParent { get; set; }
        public string? Place { get; set; } = "";
        public int NumberOfClassesOrStudents { get; set; } = int.MinValue;
        public string? Role { get; set; } = "";
        public string? Phone { get; set; } = "";
        public string? Email { get; set; } = "";
        public string? Language { get; set; } = "";
        public string? Institution { get; set; } = "";
        public string? Comments { get; set; } = "";
        public int LanguageID { get; set; } = int.MinValue;
        public int SiteLanguageID { get; set; } = int.MinValue;
        public int CountryId { get; set; } = int.MinValue;
        public bool IsRequestForProposal { get; set; }
        /// <summary>
        /// Despite the Is prefix, these two are DateTime values, starting at DateTime.MinValue.
        /// </summary>
        public DateTime IsNewsletter { get; set; } = DateTime.MinValue;
        public DateTime IsFreeResources { get; set; } = DateTime.MinValue;
        public string? ConfirmationCode { get; set; } = "";
        public DateTime ConfirmationEmailSentDT { get; set; } = DateTime.MinValue;
        public DateTime FreeTrialDT { get; set; } = DateTime.MinValue;
        public DateTime ConfirmedDT { get; set; } = DateTime.MinValue;
        public DateTime EntryDT { get; set; } = DateTime.MinValue;
        public DateTime UnsubscribedDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// SubscriptionStatus and UnsubscribeAnswer are plain ints with int.MinValue defaults; this
        /// class applies no enum to them.
        /// </summary>
        public int SubscriptionStatus { get; set; } = int.MinValue;
        public string? IpAddress { get; set; } = "";
        public int UnsubscribeAnswer { get; set; } = int.MinValue;
        public string? TrialRequestorEmail { get; set; } = "";
        public DateTime TrialRequestDT { get; set; } = DateTime.MinValue;
        public DateTime SchoolTrialDT { get; set; } = DateTime.MinValue;
        public DateTime EventDate { get; set; } = DateTime.MinValue;
    }

}
