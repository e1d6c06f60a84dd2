/*
 * Binary-serializable token model that ties together user, school and private account IDs; ID
 * overrides the base property and forwards to it.
 */
using System;

#nullable enable
namespace Model
{
    [Serializable]
    public class Token : Common.ModelBase
    {
        public override int ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = value;
            }
        }
        public int UserID { get; set; } = Int32.MinValue;
        public int SchoolID { get; set; } = Int32.MinValue;
        public int PrivateAccountID { get; set; } = Int32.MinValue;
        /// <summary>
        /// The backing field is excluded from binary serialization, so a deserialized token has
        /// null here, not "".
        /// </summary>
        [field: NonSerialized]
        public string SecurityToken { get; set; } = "";
    }
}
