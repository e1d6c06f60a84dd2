using Common;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The enumerator type is fixed to List&lt;IBelvedexUser&gt;.Enumerator, a struct, so foreach
    /// runs over it without boxing. Any implementation has to be backed by a
    /// List&lt;IBelvedexUser&gt;.
    /// </summary>
    public interface IMemberList 
    {
        void Add(IBelvedexUser member);
        void Remove(IBelvedexUser member);
        void RemoveAt(int index);
        /// <summary>
        /// The NeedsRefresh flag is paired with Refresh(), which lets callers defer reloading the
        /// list until it is next needed.
        /// </summary>
        bool NeedsRefresh { get; set; }
        void Clear();
        int Count { get; }
        List<IBelvedexUser>.Enumerator GetEnumerator();
        int IndexOf(IBelvedexUser item);
        void Refresh();
    }
    /// <summary>
    /// Keyed by int. Add takes the key separately from the user, so keeping the key consistent with
    /// the user is up to the caller.
    /// </summary>
    public interface IMemberDictionary
    {
        void Add(int k, IBelvedexUser v);
        void Remove(int key);
        Dictionary<int, IBelvedexUser>.ValueCollection Values { get; }
        bool ContainsKey(int key);
        Dictionary<int, IBelvedexUser>.KeyCollection Keys { get; }
        /// <summary>
        /// As with IMemberList, the concrete Dictionary enumerator type ties implementations to
        /// Dictionary&lt;int, IBelvedexUser&gt;.
        /// </summary>
        Dictionary<int, IBelvedexUser>.Enumerator GetEnumerator();
    }
}
