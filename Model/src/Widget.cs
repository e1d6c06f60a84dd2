/*
 * Data-contract holder with one serialized slot for each of int, 64-bit int, double, string, bool
 * and DateTime. None has an initializer, so each starts at its CLR default, and StringVal starts
 * as null.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [DataContract, Serializable]
    public class Widget :
        Common.ModelBase, Common.IWidget
    {
        [DataMember(Name = "IntVal")]
        public int IntVal { get; set; }
        [DataMember(Name = "Int64Val")]
        public Int64 Int64Val { get; set; }
        [DataMember(Name = "DoubleVal")]
        public double DoubleVal { get; set; }
        [DataMember(Name = "StringVal")]
        public string StringVal { get; set; }
        [DataMember(Name = "BoolVal")]
        public bool BoolVal { get; set; }
        [DataMember(Name = "DateTimeVal")]
        public DateTime DateTimeVal { get; set; }
    }
}
