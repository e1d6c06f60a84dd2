/*
 * Holds one queued push notification: its target token and platform, message content, account and
 * languages, plus created, scheduled and sent times and a processed flag. It is marked
 * Serializable but has no data-contract attributes.
 */
using System;
using Common;

namespace Model
{
    [Serializable]
    public class PushNotification : Common.ModelBase
    {
        /// <summary>
        /// ID64 uses long, and long.MinValue means unset.
        /// </summary>
        public long ID64 { get; set; } = long.MinValue;
        public int MessageTypeID { get; set; } = int.MinValue;
        public bool IsSchool { get; set; }
        public int DeviceTokenID { get; set; } = int.MinValue;
        public string MessageContent { get; set; } = "";
        public string Token { get; set; } = "";
        public int PlatformID { get; set; } = int.MinValue;
        public bool IsProcessed { get; set; } = false;
        public DateTime CreatedDT { get; set; } = DateTime.MinValue;
        public DateTime SentDT { get; set; } = DateTime.MinValue;
        /// <summary>
        /// All three dates start at DateTime.MinValue, meaning not yet created, scheduled or sent.
        /// </summary>
        public DateTime ScheduledDT { get; set; } = DateTime.MinValue;
        public int AccountID { get; set; } = int.MinValue;
        public int DeviceLanguageID { get; set; } = int.MinValue;
        public int InstructionLanguageID { get; set; } = int.MinValue;




    }
}
