/*
 * Holds one push message type in several languages, with four Dictionary maps keyed by language
 * ID: titles, two message texts and a URL. AddTranslation fills the maps from translation rows.
 * Setting Language then chooses which entry the Title, Message1, Message2 and Url1 getters return.
 * GetDuplicate copies a message and can substitute the [student] and [class] tags. ReplaceTags
 * rewrites any substring in place.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Runtime.Serialization;
using Common.Enums;

namespace Model
{
    [Serializable]
    [DataContract]
    public class PushNotificationMessage : ModelBase
    {
        [DataMember(Name = "MessageTypeID")]
        public int MessageTypeID { get; set; }

        [DataMember(Name = "Url1Dict")]
        public Dictionary<int, string> Url1Dict { get; set; } = new Dictionary<int, string>();

        [DataMember(Name = "TitleDict")]
        public Dictionary<int, string> TitleDict { get; set; } = new Dictionary<int, string>();

        [DataMember(Name = "Message1Dict")]
        public Dictionary<int, string> Message1Dict { get; set; } = new Dictionary<int, string>();

        [DataMember(Name = "Message2Dict")]
        public Dictionary<int, string> Message2Dict { get; set; } = new Dictionary<int, string>();

        [DataMember(Name = "SubjectDeviceTokenID")]
        public int SubjectDeviceTokenID { get; set; }

        /// <summary>
        /// Language is not serialized and defaults to German. The getters cast it to int to use it
        /// as the map key.
        /// </summary>
        public Common.Enums.Language Language { get; set; } = Common.Enums.Language.German;

        public string Url1
        {
            get
            {
                // A language with no entry gives "" instead of throwing, and each getter below
                // does the same.
                if (Url1Dict.ContainsKey((int)Language))
                {
                    return Url1Dict[(int)Language];
                }
                return "";
            }
        }

        public string Title
        {
            get
            {
                if (TitleDict.ContainsKey((int)Language))
                {
                    return TitleDict[(int)Language];
                }
                return "";
            }
        }

        public string Message1
        {
            get
            {
                if (Message1Dict.ContainsKey((int)Language))
                {
                    return Message1Dict[(int)Language];
                }
                return "";
            }
        }

        public string Message2
        {
            get
            {
                if (Message2Dict.ContainsKey((int)Language))
                {
                    return Message2Dict[(int)Language];
                }
                return "";
            }
        }

        /// <summary>
        /// Each map is checked on its own and the first value added for a language is kept, so
        /// adding a second translation with the same LanguageID changes nothing. NavigationID1 and
        /// MessageTypeID from the translation are not used.
        /// </summary>
        public void AddTranslation(PushNotificationMessageTranslation t)
        {
            if (!TitleDict.ContainsKey(t.LanguageID))
            {
                TitleDict.Add(t.LanguageID, t.Title);

            }
            if (!Message1Dict.ContainsKey(t.LanguageID))
            {
                Message1Dict.Add(t.LanguageID, t.Message1);

            }
            if (!Message2Dict.ContainsKey(t.LanguageID))
            {
                Message2Dict.Add(t.LanguageID, t.Message2);

            }
            if (!Url1Dict.ContainsKey(t.LanguageID))
            {
                Url1Dict.Add(t.LanguageID, t.URL);

            }
        }

        /// <summary>
        /// Copies the map references, not their contents, so the copy and the original share the
        /// same maps: ReplaceTags on either changes both. Language and SubjectDeviceTokenID are not
        /// copied, so the copy's Language is German. A call with no arguments resolves to this
        /// overload, not the one with defaults.
        /// </summary>
        public PushNotificationMessage GetDuplicate()
        {
            return new PushNotificationMessage()
            {
                MessageTypeID = this.MessageTypeID,
                TitleDict = this.TitleDict,
                Message1Dict = this.Message1Dict,
                Message2Dict = this.Message2Dict,
                Url1Dict = this.Url1Dict
            };
        }

        /// <summary>
        /// Builds new maps, so the result does not share them with this message. In every value,
        /// [student] is replaced by the trimmed first name plus the trimmed last name, if any, and
        /// [class] by the trimmed class name. The adult and school parameters are not used. For
        /// example, Firstname " Anna ", Lastname "" and ClassName "3b" turn "[student] joined
        /// [class]" into "Anna joined 3b".
        /// </summary>
        public PushNotificationMessage GetDuplicate(BelveDexUser adult = null, BelveDexUser student = null, SchoolClass schoolClass = null, School school = null)
        {
            // A null student gives "", so the tags are removed rather than left in place; a
            // student whose Firstname or Lastname is null throws NullReferenceException.
            string studentName = student == null ? "" : student.Firstname.Trim() + (student.Lastname.Trim() == "" ? "" : " " + student.Lastname.Trim());
            string className = schoolClass == null ? "" : schoolClass.ClassName.Trim();

            PushNotificationMessage p = new PushNotificationMessage();
            p.MessageTypeID = this.MessageTypeID;
            p.TitleDict = new Dictionary<int, string>();
            foreach (KeyValuePair<int, String> k in TitleDict)
            {
                p.TitleDict.Add(k.Key, k.Value.Replace("[student]", studentName).Replace("[class]", className));
            }
            p.Message1Dict = new Dictionary<int, string>();
            foreach (KeyValuePair<int, String> k in Message1Dict)
            {
                p.Message1Dict.Add(k.Key, k.Value.Replace("[student]", studentName).Replace("[class]", className));
            }
            p.Message2Dict = new Dictionary<int, string>();
            foreach (KeyValuePair<int, String> k in Message2Dict)
            {
                p.Message2Dict.Add(k.Key, k.Value.Replace("[student]", studentName).Replace("[class]", className));
            }
            p.Url1Dict = new Dictionary<int, string>();
            foreach (KeyValuePair<int, String> k in Url1Dict)
            {
                p.Url1Dict.Add(k.Key, k.Value.Replace("[student]", studentName).Replace("[class]", className));
            }
            return p;
        }

        /// <summary>
        /// Changes the values of all four maps in place, so a copy made with the parameterless
        /// GetDuplicate changes too.
        /// </summary>
        public void ReplaceTags(string target, string replacementStr)
        {
            foreach (KeyValuePair<int, String> k in TitleDict)
            {
                TitleDict[k.Key] = TitleDict[k.Key].Replace(target, replacementStr);
            }
            foreach (KeyValuePair<int, String> k in Message1Dict)
            {
                Message1Dict[k.Key] = Message1Dict[k.Key].Replace(target, replacementStr);
            }
            foreach (KeyValuePair<int, String> k in Message2Dict)
            {
                Message2Dict[k.Key] = Message2Dict[k.Key].Replace(target, replacementStr);
            }
            foreach (KeyValuePair<int, String> k in Url1Dict)
            {
                Url1Dict[k.Key] = Url1Dict[k.Key].Replace(target, replacementStr);
            }
        }
    }
}
