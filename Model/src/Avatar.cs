/*
 * Holds an avatar record for data contract serialization: five title strings, an ID and a user
 * type. Each title setter trims its input before storing it in a private field, and each getter
 * returns that field unchanged. ID and UserType start at int.MinValue, which marks them as not yet
 * set. IsDownloaded is a local flag outside the contract.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class Avatar : Common.ModelBase, Common.IAvatar
    {
        [DataMember(Name = "TitleCircle")]
        public string TitleCircle
        {
            get
            {
                return _privtitlecircle;
            }
            set
            {
                // The title setters trim their input, so assigning null throws.
                _privtitlecircle = value.Trim();
            }
        }
        [DataMember(Name = "TitleSquare")]
        public string TitleSquare
        {
            get
            {
                return _privtitlesquare;
            }
            set
            {
                // Trimming happens on every assignment, so " Sun " is stored and returned as
                // "Sun".
                _privtitlesquare = value.Trim();
            }
        }
        [DataMember(Name = "TitleSleep")]
        public string TitleSleep
        {
            get
            {
                return _privtitlesleep;
            }
            set
            {
                _privtitlesleep = value.Trim();
            }
        }
        [DataMember(Name = "TitleRunning")]
        public string TitleRunning
        {
            get
            {
                return _privtitlerunning;
            }
            set
            {
                _privtitlerunning = value.Trim();
            }
        }
        [DataMember(Name = "TitleEx1")]
        public string TitleEx1
        {
            get
            {
                return _privtitleex1;
            }
            set
            {
                _privtitleex1 = value.Trim();
            }
        }
        /// <summary>
        /// int.MinValue marks an ID that has not been set, so any real ID, including zero or
        /// negatives, can be told apart from it.
        /// </summary>
        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;
        [DataMember(Name = "UserType")]
        public int UserType { get; set; } = int.MinValue;
        /// <summary>
        /// Without a DataMember this flag is left out of the data contract and deserializes as
        /// false.
        /// </summary>
        public bool IsDownloaded { get; set; }
        /// <summary>
        /// Title fields start empty rather than null, so the getters never return null unless
        /// deserialization bypasses the setters.
        /// </summary>
        private string _privtitlecircle = "";
        private string _privtitlesquare = "";
        private string _privtitlesleep = "";
        private string _privtitlerunning = "";
        private string _privtitleex1 = "";
    }
}
