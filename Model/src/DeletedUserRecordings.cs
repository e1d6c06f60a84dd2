using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// Stores the list of server IDs of the user's recording that have been deleted locally but not yet uploaded to the server to delete
    /// </summary>
    [Serializable()]
    [System.Runtime.Serialization.DataContract]
    public class DeletedUserRecordings : Common.ModelBase
    {
        /// <summary>
        /// Backing store for the pending IDs; HashSet is the serialized member, so this set is the
        /// single source of truth and duplicates are never kept.
        /// </summary>
        private HashSet<long> _hashSet;
        private List<long> _hashList;

        /// <summary>
        /// Snapshot copy of HashSet built on first read; it is not kept in step with later AddValue
        /// or RemoveValue calls unless the HashSet setter is used, which clears the cache.
        /// </summary>
        public System.Collections.Generic.List<long> HashList
        {
            get
            {
                if (_hashList == null)
                {
                    _hashList = new System.Collections.Generic.List<long>();
                    if (HashSet != null)
                    {
                        foreach (long item in HashSet)
                        {
                            _hashList.Add(item);
                        }
                    }
                }
                return _hashList;
            }
            // Rebuilds the set from the given list and drops duplicates, and clears the cached
            // list so the next get rebuilds it from the new set. A null list throws.
            set
            {
                _hashSet = new HashSet<long>();
                _hashList = null;
                foreach (long v in value)
                {
                    if (! _hashSet.Contains(v))
                    {
                        _hashSet.Add(v);
                    }
                }
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "HashSet")]
        public System.Collections.Generic.HashSet<long> HashSet
        {
            get
            {
                if (_hashSet == null)
                {
                    _hashSet = new System.Collections.Generic.HashSet<long>();
                }
                return _hashSet;
            }
            // Assigning the set clears the cached list so the next HashList read rebuilds it from
            // the new set.
            set
            {
                _hashSet = value;
                _hashList = null;
            }
        }


        /// <summary>
        /// Adds a deleted user recording ID to the list of deleted user recordings
        /// </summary>
        public void AddValue(long val)
        {
            if (! HashSet.Contains(val))
            {
                HashSet.Add(val);
            }
        }

        /// <summary>
        /// Tries to remove a deleted user recording ID from the list of deleted user recordings
        /// </summary>
        public void RemoveValue(long val)
        {
            if (HashSet.Contains(val))
            {
                HashSet.Remove(val);
            }
        }

        /// <summary>
        /// IDs of zero or below are skipped, so non-positive entries can only leave the set through
        /// RemoveValue.
        /// </summary>
        public void RemoveValues(HashSet<long> val)
        {
            if (val != null)
            {
                foreach (long item in val)
                {
                    if (item > 0)
                    {
                        if (HashSet.Contains(item))
                            HashSet.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the HashSet overload: null input does nothing and IDs of zero or below are
        /// ignored.
        /// </summary>
        public void RemoveValues(List<long> val)
        {
            if (val != null)
            {
                foreach (long item in val)
                {
                    if (item > 0)
                    {
                        if (HashSet.Contains(item))
                            HashSet.Remove(item);
                    }
                }
            }
        }
    }
}
