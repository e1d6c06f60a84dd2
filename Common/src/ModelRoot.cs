/*
 * Abstract serializable root for IModel models, holding a name, an update flag, child Items and
 * audit fields. ID, ID64 and ModifiedByID start at their type's minimum value and both dates at
 * DateTime.MinValue, not zero; Items starts null.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    [Serializable]
    public abstract class ModelRoot : IModel
    {
        public string Name { get; set; }

        public bool IsUpdatedOnServer { get; set; }

        public DateTime ModifiedDate { get; set; } = DateTime.MinValue;

        public List<IModel> Items { get; set; }

        public virtual int ID { get; set; } = int.MinValue;

        public virtual long ID64 { get; set; } = long.MinValue;

        public int ModifiedByID { get; set; } = int.MinValue;

        public DateTime LastUpdatedDT { get; set; } = DateTime.MinValue;
        protected ModelRoot() { }
    }
}
