/*
 * Links a partner ID to a library ID and a state, and is marked for serialization; the numbers
 * start at int.MinValue until set.
 */
using Common;
using System;

[Serializable]
[System.Runtime.Serialization.DataContract]
public class SolmevikPartner : ModelBase, ISolmevikPartner
{
    public int PartnerID { get; set; } = int.MinValue;
    public string LibraryID { get; set; } = "";
    public int StateID { get; set; } = int.MinValue;

    public SolmevikPartner()
    {
    }
}
