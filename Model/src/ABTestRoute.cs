/*
 * Serializable data contract based on ModelBase that declares no members of its own.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using Common;

namespace  Model
{
    [Serializable]
    [DataContract]
    public class ABTestRoute : ModelBase
    {
        public ABTestRoute() : base() { }
        
    }
}
