/*
 * Holds one book offered to a user as a serializable data-contract record. String setters turn
 * null into an empty string and trim whitespace. Most numbers start at their type's MinValue.
 * DirectoryName falls back to a form built from Title when none is stored. BookType and the
 * IsTestBook checks read the raw BookTypeID. Properties without DataMember, such as the font
 * sizes, UserID and the download and block flags, are left out of data-contract serialization.
 */
using Common;
using Common.Enums;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class BookChoice : ModelBase
    {
        [DataMember(Name = "Title")]
        public string Title { get { return _privtitle; } set { _privtitle = (value ?? "").Trim(); } }        
        [DataMember(Name = "WritingTask")]
        public string WritingTask { get { return _privwritingtask; } set { _privwritingtask = (value ?? "").Trim(); } }
        [DataMember(Name = "WritingTaskStart")]
        public double WritingTaskStart { get; set; } = double.MinValue;
        [DataMember(Name = "WritingTaskEnd")]
        public double WritingTaskEnd { get; set; } = double.MinValue;
        [DataMember(Name = "DirectoryName")]
        public string DirectoryName { get { 
                // When the stored name is empty after trimming, the name is built from Title: it
                // is trimmed, lowercased and has its spaces removed, so "The Big Cat" gives
                // "thebigcat". Only the space character is removed, so tabs and other whitespace
                // inside the title remain.
                return ( (_privdirectoryname ?? "").Trim() == "" ? (Title ?? "").Trim().ToLower().Replace(" ","") : _privdirectoryname.Trim() );
            }
            set { _privdirectoryname = (value ?? "").Trim(); }
        }

        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;

        [DataMember(Name = "BookTypeID")]
        public int BookTypeID { get; set; } = int.MinValue;

        /// <summary>
        /// Casts BookTypeID without any range check, so the default int.MinValue or any unknown
        /// number still yields a BookType value; the two Is… properties below compare against that
        /// cast.
        /// </summary>
        public BookType BookType { get { return (BookType)BookTypeID; } set { BookTypeID = (int)value; } }
        public bool IsTestBook { get { return (BookType == BookType.Test); } }
        public bool IsAssessmentTestBook { get { return (BookType == BookType.AssessmentTest); } }

        [DataMember(Name = "ReadingLevel")] 
        public int ReadingLevel { get; set; } = int.MinValue;

        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }

        [DataMember(Name = "ModifiedDate")]
        new public DateTime ModifiedDate { get { return base.ModifiedDate; } set { base.ModifiedDate = value; } }

        [DataMember(Name = "ModifiedRecordDate")] 
        public DateTime ModifiedRecordDate { get; set; } = DateTime.MinValue;

        public bool IsFirstInList { get; set; } = false;
        public bool IsBlocked { get; set; } = false;
        public bool IsDownloaded { get; set; } = false;
        /// <summary>
        /// Gives the download flag as the integer 1 or 0 for storage that has no boolean type.
        /// </summary>
        public int IsDownloadedSQLite { get { return IsDownloaded ? 1 : 0; } }

        [DataMember(Name = "Level")]
        public int Level { get; set; }

        [DataMember(Name = "BookNumber")]
        public int BookNumber { get; set; }

        /// <summary>
        /// None of these size or big-size properties has a DataMember, so their float.MinValue and
        /// false starting values are not filled from serialized data.
        /// </summary>
        public float LandscapeFontSize { get; set; } = float.MinValue;
        public float PortraitFontSize{ get; set; } = float.MinValue;
        public float TitleLandscapeFontSize { get; set; } = float.MinValue;
        public float TitlePortraitFontSize { get; set; } = float.MinValue;
        public float LandscapeFontSizeTextOnly { get; set; } = float.MinValue;
        public float PortraitFontSizeTextOnly { get; set; } = float.MinValue;

        public bool LandscapeIsSetBigSize { get; set; } = false;
        public bool PortraitIsSetBigSize { get; set; } = false;

        [DataMember(Name = "ID")]
        public int ID { get; set; } = int.MinValue;
        /// <summary>
        /// Unlike ID and TimestamperID, UserID has no DataMember and is not part of the serialized
        /// contract.
        /// </summary>
        public int UserID { get; set; } = int.MinValue;
        [DataMember(Name = "TimestamperID")]
        public int TimestamperID { get; set; } = int.MinValue;

        [DataMember(Name = "BookOrder")] 
        public int BookOrder { get; set; } = int.MinValue;

        /// <summary>
        /// The download progress handler will be used for giving progress feedback for users when downloading
        /// the book, to inform them what percentage progress the downloading has reached.
        /// </summary>
        public delegate void DownloadProgressChangedHandler();
      
        /// <summary>
        /// When the download progress changes, say 10%-20%-30%... this would fire the related events so that
        /// the event that catches this can respond accordingly to this event. 
        /// </summary>
        public static event DownloadProgressChangedHandler DownloadProgressChanged; // Create Event.

        private string _privtitle = "";
        private string _privwritingtask = "";
        private string _privdirectoryname = "";

        [DataMember(Name = "ZipFileSizeInBytes")]
        public int ZipFileSizeInBytes { get; set; } = int.MinValue;

    }
}
