/*
 * Record pairing an ID, forwarded to ModelBase.ID through a new property, with a text description.
 */
using System;
using Common;
namespace Model
{
    using System;

    [Serializable]
    public class AtomType : ModelBase
    {

        public new int ID { get => base.ID; set => base.ID = value; }
        public string Description { get; set; } = "";
    }

}
