/*
 * Persists a user's login choices, a user ID and two flags, as JSON in LoginSettings.txt under a
 * documents folder through an injected IFile. Construct with a path and file system before calling
 * ReadFromJSON, SaveToJSON or DeleteJSON; the parameterless constructor serves JSON
 * deserialization.
 */
using Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class LoginSettings:ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; }
        [DataMember(Name = "IsHALogin")]
        public bool? IsHALogin { get; set; }
        [DataMember(Name = "IsKeepInLogin")]
        public bool IsKeepInLogin { get; set; }
        public LoginSettings()
        {

        }
        private string _documentsPath;
        private IFile _fileSystem;
        public LoginSettings(string documentsPath, IFile fileSystem)
        {
            _documentsPath= documentsPath;
            _fileSystem= fileSystem;
        }
        /// <summary>
        /// Copies the three settings from the file when it exists; otherwise writes the current
        /// values, so the file exists afterwards.
        /// </summary>
        public void ReadFromJSON()
        {
            string filename = _documentsPath + "/LoginSettings.txt";
            if (_fileSystem.FileExists(filename))
            {
                string json = _fileSystem.ReadAllText(filename);
                // The temporary copy comes from the parameterless constructor and has no path or
                // file system; only its three values are used.
                var temp = JsonConvert.DeserializeObject<LoginSettings>(json);
                this.UserID = temp.UserID;
                this.IsHALogin = temp.IsHALogin;
                this.IsKeepInLogin = temp.IsKeepInLogin;
            }
            else
            {
                SaveToJSON();
            }
        }
        public void SaveToJSON()
        {
            string filename = _documentsPath + "/LoginSettings.txt";
            // Being a DataContract, only DataMember properties are written, so the path and
            // file-system fields stay out of the file.
            string json = JsonConvert.SerializeObject(this);
            _fileSystem.WriteAllText(filename, json);

        }
        public void DeleteJSON()
        {
            string filename = _documentsPath + "/LoginSettings.txt";
            if (_fileSystem.FileExists(filename))
            {
                _fileSystem.DeleteFile(filename);
            }
        }
    }
}
