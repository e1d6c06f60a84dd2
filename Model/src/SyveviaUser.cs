/*
 * Two bare types: ObvobexUser adds a PartnerID, defaulting to int.MinValue, to ModelBase, and
 * SyveviaUser has only an empty constructor.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class ObvobexUser:ModelBase
    {
        public int PartnerID { get; set;} = int.MinValue;

        public ObvobexUser()
        {

        }
    }
    public class SyveviaUser
    {
        public SyveviaUser()
        {

        }
    }
}
