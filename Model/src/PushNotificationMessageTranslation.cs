/*
 * Holds one language's row for a push message type: title, two message texts, URL and a navigation
 * ID. PushNotificationMessage.AddTranslation copies these into its maps keyed by LanguageID.
 */
using System;
using Common;
using System.Data.Common;

namespace Model
{
    [Serializable]
    public class PushNotificationMessageTranslation : Common.ModelBase
    {
        public int MessageTypeID { get; set; } = int.MinValue;
        public int LanguageID { get; set; } = int.MinValue;
        public string Title { get; set; } = "";
        public string Message1 { get; set; } = "";
        public string Message2 { get; set; } = "";
        public string URL { get; set; } = "";
        /// <summary>
        /// NavigationID1 is not copied by AddTranslation.
        /// </summary>
        public int NavigationID1 { get; set; } = int.MinValue;
    }
}
