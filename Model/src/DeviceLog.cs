/*
 * Holds one device crash record as a data-contract record, with its id, crash time and text. ID
 * hides the base property only to attach a DataMember. Text is trimmed and lowercased both when it
 * is set and when it is read.
 */
using System;
using System.Runtime.Serialization;
using Common;

namespace Model
{
    [Serializable]
    [DataContract]
    public class DeviceLog : ModelBase, IDeviceLog
    {
        /// <summary>
        /// Storage for the id stays in the base class; this property only adds the DataMember
        /// attribute.
        /// </summary>
        [DataMember(Name = "ID")]
        new public int ID { get { return base.ID; } set { base.ID = value; } }
        [DataMember(Name = "CrashDT")]
        public DateTime CrashDT { get; set; } = DateTime.MinValue;
        private string _privtext = "";
        /// <summary>
        /// The setter calls Trim on value directly, so assigning null throws a
        /// NullReferenceException. Text " Disk Full " is stored and read back as "disk full".
        /// </summary>
        [DataMember(Name = "Text")]
        public string Text { get { return _privtext.Trim().ToLower(); } set { _privtext = value.Trim().ToLower(); } }
    }
}
