/*
 * Describes one recipient of a push message: user, language, country, timezone offset, device
 * token and platform. It also holds the related account, institution, class and child IDs, the
 * message type, and when the last message was scheduled and whether it was sent. Unset numbers are
 * int.MinValue and the unset date is DateTime.MinValue.
 */
using System;
using Common;
using System.Data.Common;

namespace Model
{
    [Serializable]
    public class PushTarget : Common.ModelBase
    {
        public int UserID { get; set; } = int.MinValue;
        public int LanguageID { get; set; } = int.MinValue;
        public int CountryID { get; set; } = int.MinValue;
        public int TimeZoneOffsetMinutes { get; set; } = int.MinValue;
        public int DeviceTokenID { get; set; } = int.MinValue;
        /// <summary>
        /// This string property has the same name as the DeviceToken class, but it holds only the
        /// token text.
        /// </summary>
        public string DeviceToken { get; set; } = "";
        public string Firstname { get; set; } = "";
        public string Lastname { get; set; } = "";
        public int PrivateAccountID { get; set; } = int.MinValue;
        public int InstitutionID { get; set; } = int.MinValue;
        public int ClassID { get; set; } = int.MinValue;
        public int ChildID { get; set; } = int.MinValue;
        public int PlatformID { get; set; } = int.MinValue;
        public int MessageTypeID { get; set; } = int.MinValue;
        public DateTime LastScheduledDT { get; set; } = DateTime.MinValue;

        public bool LastScheduledSent { get; set; }
    }
}
