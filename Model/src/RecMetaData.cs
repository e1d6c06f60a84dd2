/*
 * Describes one user recording file: its owner, book and page progress, audio format, encryption,
 * upload progress and awards. Integer codes such as FileContextID, CompressionType and EncType are
 * the stored values, and the enum-typed properties cast to and from them. Upload progress is kept
 * in UpChunks, a comma-separated string of chunk indexes, which is mirrored by a lazily built set;
 * AddChunk keeps the two in step. Most fields start at their type's MinValue. The getters for
 * PagesComplete, StartedDT and EndDT replace low stored values when they are read.
 */
using System;
using Common.AV;
using Common.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class RecMetaData : ModelBase, IRecMetaData
    {
        public RecMetaData()
        {
            // Property initializers run before this body, so FileType starts as the Recording file
            // type code instead of int.MinValue; callers can still overwrite it.
            this.FileType = (int)Enums.FileType.Recording;
        }

        /// <summary>
        /// Cache of the chunk indexes parsed from UpChunks; it stays null until UpChunksDict is
        /// first read, and AddChunk then updates it in place.
        /// </summary>
        protected HashSet<int> _upChunksDict;


        public Common.Enums.UserFileContext FileContext
        {
            get
            {
                // The cast is unchecked, so any stored FileContextID, including the int.MinValue
                // default, comes back as an enum value whether or not the enum names it.
                return (Common.Enums.UserFileContext)FileContextID;
            }
            set
            {
                FileContextID = (int)value;
            }
        }

        #region IRecMetaData Members

        [DataMember(Name = "ID64")]
        public Int64 ID64 { get; set; } = long.MinValue;
        [DataMember(Name = "Title")]
        public string Title { get; set; } = "";
        [DataMember(Name = "TargetText")]
        public string TargetText { get; set; } = "";
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = int.MinValue;
        /// <summary>
        /// InstitutionID, like LastAccessedDT and the IsLocal flags below, has no DataMember
        /// attribute, so data contract serialization skips it.
        /// </summary>
        public int InstitutionID { get; set; } = int.MinValue;
        [DataMember(Name = "EncryptionKey")]
        public string EncryptionKey { get; set; } = "";
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "LanguageID")]
        public int LanguageID { get; set; } = int.MinValue;
        [DataMember(Name = "PageCount")]
        public int PageCount { get; set; } = int.MinValue;
        [DataMember(Name = "PagesComplete")]
        public int PagesComplete
        {
            get
            {
                // Negative stored values, including the int.MinValue default, read as 0, so
                // progress calculations never see the unset value.
                if (_privpagescomplete >= 0)
                {
                    return _privpagescomplete;
                }
                return 0;
            }
            set
            {
                _privpagescomplete = value;
            }
        }
        private int _privpagescomplete = int.MinValue;
        [DataMember(Name = "PageIndex")]
        public int PageIndex { get; set; } = int.MinValue;
        [DataMember(Name = "SampleRate")]
        public double SampleRate { get; set; } = -1.7976931348623157E+308;
        [DataMember(Name = "BitDepth")]
        public int BitDepth { get; set; } = int.MinValue;
        [DataMember(Name = "BitRatekps")]
        public int BitRatekps { get; set; } = int.MinValue;
        [DataMember(Name = "Channels")]
        public int Channels { get; set; } = int.MinValue;
        [DataMember(Name = "FileType")]
        public int FileType { get; set; } = int.MinValue;
        [DataMember(Name = "FileContextID")]
        public int FileContextID { get; set; } = int.MinValue;
        [DataMember(Name = "GroupID")]
        public Int64 GroupID { get; set; } = long.MinValue;
        [DataMember(Name = "Grade")]
        public int Grade { get; set; } = int.MinValue;
        public int PercentComplete
        {
            get
            {
                // A PageCount below 1, including its int.MinValue default, returns 0 and avoids
                // dividing by zero.
                if (this.PageCount < 1)
                {
                    return 0;
                }
                // Dividing by PageCount times 0.01 gives a percentage: for 3 of 8 pages, 3 / 0.08
                // = 37.5, which Math.Round rounds to the even value 38. Results above 100 pass
                // through if PagesComplete exceeds PageCount.
                return Convert.ToInt32(Math.Round((double)this.PagesComplete / (this.PageCount * 0.01)));
            }
        }
        
        /// <summary>
        /// CompressionType is not currently used - see FileType for different formats used
        /// </summary>
        public Common.Enums.CompressionType CompressionTypeEnum
        {
            get
            {
                return (Common.Enums.CompressionType)CompressionType;
            }
            set
            {
                CompressionType = (int)value;
            }
        }
        [DataMember(Name = "CompressionType")]
        public int CompressionType { get; set; } = int.MinValue;
        private DateTime _privstarteddt = DateTime.MinValue;
        public DateTime LastAccessedDT { get; set; } = DateTime.MinValue;
        [DataMember(Name = "StartedDT")]
        public DateTime StartedDT
        {
            get
            {
                // Any stored year at or below the cutoff, including DateTime.MinValue, reads back
                // as the fixed floor date, so a value that is set and then read may differ.
                if (_privstarteddt.Year <= 2022)
                {
                    return new DateTime(2023, 1, 1);
                }
                return _privstarteddt;
            }
            set
            {
                _privstarteddt = value;
            }
        }
        private DateTime _privenddt = DateTime.MinValue;
        [DataMember(Name = "EndDT")]
        public DateTime EndDT
        {
            get
            {
                // Uses the same floor as StartedDT, so an unset EndDT and an unset StartedDT read
                // back as equal.
                if (_privenddt.Year <= 2022)
                {
                    return new DateTime(2023, 1, 1);
                }
                return _privenddt;
            }
            set
            {
                _privenddt = value;
            }
        }
        /// <summary>
        /// Stores the duration of the recording from start to end - NOT the duration of the actual audio portion of the recording
        /// </summary>
        [DataMember(Name = "DurationMS")]
        public int DurationMS { get; set; } = int.MinValue;
        [DataMember(Name = "IsComplete")]
        public bool IsComplete { get; set; }
        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; }
        /// <summary>
        /// This value is the size of the Chunk portion of the recording - it does not include the start or end of DARE xml portions of the recording text file
        /// </summary>
        [DataMember(Name = "ChunkSize")]
        public int ChunkSize { get; set; } = int.MinValue;
        [DataMember(Name = "ByteSize")]
        public Int64 ByteSize { get; set; } = long.MinValue;
        [DataMember(Name = "UploadedFilePosition")]
        public Int64 UploadedFilePosition { get; set; } = long.MinValue;
        [DataMember(Name = "UpChunks")]
        public string UpChunks { get; set; } = "";
        
        [DataMember(Name = "ChunkCount")]
        public int ChunkCount { get; set; } = int.MinValue;
        [DataMember(Name = "ChildLevel")]
        public int ChildLevel { get; set; } = int.MinValue;
        [DataMember(Name = "ServerID")]
        public int ServerID { get; set; } = int.MinValue;
        [DataMember(Name = "ProcessedState")]
        public int ProcessedState { get; set; } = int.MinValue;
        [DataMember(Name = "EncType")]
        public int EncType { get; set; } = int.MinValue;
        public Common.Enums.RecordingEncryption EncTypeEnum
        {
            get
            {
                return (Common.Enums.RecordingEncryption)this.EncType;
            }
            set
            {
                this.EncType = (int)value;
            }
        }
        [DataMember(Name = "ClassID")]
        public int ClassID { get; set; } = int.MinValue;

        [DataMember(Name = "Awards")]
        public List<RecordingAward> Awards { get; set; }
        public List<IRecordingAward> IAwards
        {
            get
            {
                // A new list is built on each read, so adding to it or removing from it leaves
                // Awards unchanged; a null Awards gives an empty list.
                List<IRecordingAward> returnValue = new List<IRecordingAward>();
                if (this.Awards != null)
                {
                    foreach (RecordingAward ra in Awards)
                    {
                        returnValue.Add(ra);
                    }
                }
                return returnValue;
            }
        }

        public bool IsLocal { get; set; }
        public bool IsLocalUpdated { get; set; }
        public bool IsUploading { get; set; }

        public HashSet<int> UpChunksDict
        {
            get
            {
                
                // Parsing happens only while the cache is null, so the set reflects UpChunks as it
                // was on first read, plus any later AddChunk calls.
                if (this._upChunksDict == null)
                {
                    this._upChunksDict = new HashSet<int>();
                    string[] tmpStr = this.UpChunks.Split(',');
                    foreach (string s in tmpStr)
                    {
                        // Empty pieces are skipped, so an empty UpChunks or stray commas such as
                        // "1,,2" produce no entries; Convert.ToInt32 throws on non-numeric text.
                        if (s != "")
                        {
                            this._upChunksDict.Add(Convert.ToInt32(s));
                        }
                    }
                }
                return this._upChunksDict;
            }
        }

        public void AddChunk(int idx)
        {
            // Reading UpChunksDict here also builds the cache, so the direct _upChunksDict.Add
            // below never sees null; a duplicate index leaves both UpChunks and the set unchanged.
            if (!this.UpChunksDict.Contains(idx))
            {
                // A comma is added only after existing content: adding 5 to "" gives "5", and then
                // adding 7 gives "5,7".
                if (this.UpChunks.Trim().Length > 0)
                {
                    this.UpChunks = this.UpChunks + ",";
                }
                this.UpChunks = this.UpChunks + idx.ToString();
                this._upChunksDict.Add(idx);
            }
        }

        /// <summary>
        /// Returns zero whatever the recording's state.
        /// </summary>
        public Int64 CurrentPosition { get { return ((Int64)0); } }

        #endregion
    }
}
