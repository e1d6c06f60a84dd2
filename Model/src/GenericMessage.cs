/*
 * Message envelope that carries an optional error, a version status and a keyed Content dictionary
 * backed by a lockable dictionary. Values enter through the Add overloads, which first read
 * CannotHandleUkr, a flag derived once from RemoteInstallation's version, and switch Ukrainian
 * instruction language to English on the users being added when that version is below the
 * threshold. Because the flag and RemoteVersion are cached on first read, RemoteInstallation must
 * be set before the first Add. Values come back out through GetJson and GetObject, which
 * round-trip them through JSON.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class GenericMessage : ModelBase
    {
        /// <summary>
        /// Fills VersionStatus with the given release string and platform; CanHandleWordJSON later
        /// parses that release.
        /// </summary>
        public GenericMessage(string version, int platform)
        {
            VersionStatus = new VersionMessage
            {
                Release = version,
                PlatdformID = platform
            };
        }

        /// <summary>
        /// Leaves VersionStatus null, so CanHandleWordJSON reports true until one is assigned.
        /// </summary>
        public GenericMessage() { }

        private string _remoteVersion = null;
        /// <summary>
        /// Computed once: the trimmed RemoteInstallation.Version, or an empty string when the
        /// installation or its version is null. Later changes to RemoteInstallation are not picked
        /// up, because _remoteVersion is no longer null after the first read.
        /// </summary>
        public string RemoteVersion
        {
            get
            {
                if (_remoteVersion == null)
                {
                    _remoteVersion = "";
                    if (RemoteInstallation != null && RemoteInstallation.Version != null)
                    {
                        _remoteVersion = RemoteInstallation.Version.Trim();
                    }
                }
                return _remoteVersion;
            }
        }

        public Installation RemoteInstallation { get; set; }

        protected bool? _cannotHandleUkr = null;
        protected bool CannotHandleUkr
        {
            get
            {
                if (!_cannotHandleUkr.HasValue)
                {
                    // Set before parsing, so a version that Convert.ToInt32 rejects throws out of
                    // this first read but leaves the cached false for every later read.
                    _cannotHandleUkr = false;
                    if (RemoteVersion != null && RemoteVersion != "")
                    {
                        if (Convert.ToInt32(RemoteVersion.Replace(".", "")) < 3439 && Convert.ToInt32(RemoteVersion.Replace(".", "")).ToString().Length > 3)
                        {
                            _cannotHandleUkr = true;
                        }
                    }
                }
                if (_cannotHandleUkr == true)
                {
                    return true;
                }
                return false;
            }
        }

        protected bool? _canHandleWordJSON = null;
        public bool CanHandleWordJSON
        {
            get
            {
                if (!_canHandleWordJSON.HasValue)
                {
                    // Cached before parsing, so a non-numeric release throws on the first read and
                    // reads true afterwards.
                    _canHandleWordJSON = true;
                    if (VersionStatus != null && VersionStatus.Release != null && VersionStatus.Release != "")
                    {
                        //ipad: 3434, iphone: 3444
                        //If a version is 3 numbers long, we don't need to validate
                        int version = Convert.ToInt32(VersionStatus.Release.Replace(".", ""));
                        if (version < 3464 && version.ToString().Length > 3)
                        {
                            _canHandleWordJSON = false;
                        }
                    }
                }
                if (_canHandleWordJSON == false)
                {
                    return false;
                }
                return true;
            }
        }

        [DataMember(Name = "Error")]
        public GenericError Error { get; set; }

        [DataMember(Name = "VersionStatus")]
        public VersionMessage VersionStatus { get; set; }

        [Serializable]
        [DataContract]
        public class GenericError
        {
            [DataMember(Name = "ID")]
            public int ID { get; set; }
            [DataMember(Name = "IsDisplayedToUser")]
            public bool IsDisplayedToUser { get; set; }
            [DataMember(Name = "UserMessage")]
            public string UserMessage { get; set; }
            [DataMember(Name = "VerboseMessage")]
            public string VerboseMessage { get; set; }
            [DataMember(Name = "IssueDT")]
            public DateTime IssueDT { get; set; }
            [DataMember(Name = "IsSurrogateRejected")]
            public bool IsSurrogateRejected { get; set; }
        }

        [Serializable]
        [DataContract]
        public class VersionMessage : IVersionMessage
        {
            [DataMember(Name = "PlatdformID")]
            public int PlatdformID { get; set; }
            [DataMember(Name = "IsMandatory")]
            public bool IsMandatory { get; set; }
            [DataMember(Name = "IsWarning")]
            public bool IsWarning { get; set; }
            [DataMember(Name = "UserMessage")]
            public string UserMessage { get; set; }
            [DataMember(Name = "Release")]
            public string Release { get; set; }
            [DataMember(Name = "Url")]
            public string Url { get; set; }
            [DataMember(Name = "UpdateButtonText")]
            public string UpdateButtonText { get; set; }
            [DataMember(Name = "PostponeButtonText")]
            public string PostponeButtonText { get; set; }
        }

        /// <summary>
        /// Getter-only view of the live dictionary inside LockableDict, so serialization reads the
        /// same entries Add wrote, and writes made directly through it bypass the lock.
        /// </summary>
        [DataMember(Name = "Content")]
        public Dictionary<string, object> Content
        {
            get { return LockableDict.Content; }
        }

        private LockableDictionary _ldict = null;
        /// <summary>
        /// Created on first access; assigning null makes the next read create a fresh, empty
        /// dictionary.
        /// </summary>
        public LockableDictionary LockableDict
        {
            get
            {
                if (_ldict == null)
                {
                    _ldict = new LockableDictionary();
                }
                return _ldict;
            }
            set
            {
                _ldict = value;
            }
        }

        /// <summary>
        /// When the remote version is flagged, the passed user is changed in place before storing.
        /// If the version check throws, the catch stores the value as given.
        /// </summary>
        public void Add(string key, IBelvedexUser value)
        {
            try
            {
                if (CannotHandleUkr)
                {
                    if(value != null && value.InstructionLanguageID == (int)Common.Enums.Language.Ukrainian)
                    {
                        value.InstructionLanguageID = (int)Common.Enums.Language.English;
                    }
                }
                LockableDict.Add(key, value);
            }
            catch(Exception ex)
            {
                LockableDict.Add(key, value);
            }
        }

        /// <summary>
        /// Builds a new list holding the same user objects, so the caller's users are changed in
        /// place while the stored list is a separate one. A null list or a failing version check
        /// lands in the catch, which stores the value as passed; users already switched before an
        /// exception stay switched.
        /// </summary>
        public void Add(string key, List<IBelvedexUser> value)
        {
            try
            {
                if (CannotHandleUkr)
                {
                    List<IBelvedexUser> value2 = new List<IBelvedexUser>();
                    foreach (IBelvedexUser item in value)
                    {
                        if (item != null && item.InstructionLanguageID == (int)Common.Enums.Language.Ukrainian)
                        {
                            item.InstructionLanguageID = (int)Common.Enums.Language.English;
                        }
                        value2.Add(item);
                    }
                    value = value2;
                }
                LockableDict.Add(key, value);
            }
            catch (Exception ex)
            {
                LockableDict.Add(key, value);
            }

        }

        /// <summary>
        /// Same as the IBelvedexUser list overload, for concrete BelveDexUser lists.
        /// </summary>
        public void Add(string key, List<BelveDexUser> value)
        {
            try
            {
                if (CannotHandleUkr)
                {
                    List<BelveDexUser> value2 = new List<BelveDexUser>();
                    foreach(BelveDexUser item in value)
                    {
                        if (item != null && item.InstructionLanguageID == (int)Common.Enums.Language.Ukrainian)
                        {
                            item.InstructionLanguageID = (int)Common.Enums.Language.English;
                        }
                        value2.Add(item);
                    }
                    value = value2;
                }
                LockableDict.Add(key, value);
            }
            catch (Exception ex)
            {
                LockableDict.Add(key, value);
            }
        }

        /// <summary>
        /// Copies keys and user references into a new dictionary, switching Ukrainian to English on
        /// the shared user objects; a failure stores the original dictionary instead.
        /// </summary>
        public void Add(string key, Dictionary<int, BelveDexUser> value)
        {
            try
            {
                if (CannotHandleUkr)
                {
                    Dictionary<int, BelveDexUser> value2 = new Dictionary<int, BelveDexUser>();
                    foreach(KeyValuePair<int, BelveDexUser> item in value)
                    {
                        if (item.Value != null && item.Value.InstructionLanguageID == (int)Common.Enums.Language.Ukrainian)
                        {
                            item.Value.InstructionLanguageID = (int)Common.Enums.Language.English;
                        }
                        value2.Add(item.Key, item.Value);
                    }
                    value = value2;
                }
                LockableDict.Add(key, value);
            }
            catch (Exception ex)
            {
                LockableDict.Add(key, value);
            }
        }

        /// <summary>
        /// The named content as JSON, or null when there is none. Content read from the wire holds
        /// JSON tokens, which GetObject turns into the type the caller asks for.
        /// </summary>
        public string GetJson(string name)
        {
            object value = LockableDict.GetValue(name);
            return value == null ? null : JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Serializes the stored value and deserializes it as T, so the result is a new object
        /// rather than the stored instance, and the value is serialized twice. A missing key or a
        /// null entry yields null; callers cast the returned object.
        /// </summary>
        public object GetObject<T>(string name)
        {
            if (GetJson(name) != null)
            {
                return JsonConvert.DeserializeObject<T>(GetJson(name));
            }
            if (LockableDict.ContainsKey(name))
            {
                return Content[name];
            }
            return null;
        }

        /// <summary>
        /// Wraps a string-keyed dictionary whose Add and Clear do nothing while locked; reads still
        /// work when locked. Add uses the indexer, so a repeated key overwrites the earlier value.
        /// </summary>
        public class LockableDictionary
        {
            private Dictionary<string, object> _content;
            private bool _isLocked;

            public LockableDictionary()
            {
                Init();
            }

            /// <summary>
            /// Replaces the dictionary with an empty one, dropping entries even while locked.
            /// </summary>
            public void Init()
            {
                _content = new Dictionary<string, object>();
            }

            /// <summary>
            /// Shares, rather than copies, the other instance's dictionary and starts unlocked, so
            /// entries added here also appear in the other instance.
            /// </summary>
            public LockableDictionary(LockableDictionary ld)
            {
                _content = ld.Content;
            }

            public void Lock()
            {
                _isLocked = true;
            }

            public void Unlock()
            {
                _isLocked = false;
            }

            /// <summary>
            /// Silently ignored while locked; recreates the dictionary if it is null.
            /// </summary>
            public void Add(string s, object o)
            {
                if (_isLocked == false)
                {
                    if (_content == null)
                    {
                        Init();
                    }
                    _content[s] = o;
                }
            }

            public void Clear()
            {
                if (_isLocked == false && _content != null)
                {
                    _content.Clear();
                }
            }

            public object GetValue(string key)
            {
                if (_content != null)
                {
                    if (_content.ContainsKey(key))
                    {
                        return _content[key];
                    }
                }
                return null;
            }

            public Dictionary<string, object> Content
            {
                get
                {
                    if (_content != null)
                    {
                        return _content;
                    }
                    return null;
                }
            }

            public bool ContainsKey(string key)
            {
                
                if (_content != null)
                {
                    return _content.ContainsKey(key);
                }
                return false;
            }
        }
    }
}
