/*
 * Models a class within a school: settings that are normalised on set, and the people in it. All
 * people live in one MemberDictionary keyed by user ID. Students, Teachers and Parents are
 * MemberList views that rebuild themselves from that dictionary on their first read after being
 * flagged. Adding or removing through the dictionary flags the view for the affected type. Add and
 * Remove on a view write to the dictionary rather than to the list, so the dictionary stays the
 * single store and the views catch up lazily.
 */
using Common;
using Common.Enums;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class SchoolClass : ModelBase, ISchoolClass
    {
        #region Private Objects

        /// <summary>
        /// Each view starts null and is created by its property on first read.
        /// </summary>
        private IMemberList _students = null;
        private IMemberList _teachers = null;
        private IMemberList _parents = null;

        #endregion

        #region Public Interface
        [System.Runtime.Serialization.DataMember(Name = "ID")]
        public int ID { get; set; } = Int32.MinValue;

        public int CreatedBy { get; set; } = Int32.MinValue;

        [DataMember(Name = "SchoolID")]
        public int SchoolID { get; set; } = Int32.MinValue;
        /// <summary>
        /// Backing field for LanguageID. It keeps Int32.MinValue until the setter runs, so the
        /// below-1 rule applies only to assigned values.
        /// </summary>
        private int _privlanguageid = Int32.MinValue;
        public int UserID { get; set; } = Int32.MinValue;
        public int ModifiedBy { get; set; } = Int32.MinValue;
        private string _privclassname = string.Empty;

        [DataMember(Name = "SyllablesColorTypeID")]
        public int SyllablesColorTypeID { get; set; } = Int32.MinValue;

        /// <summary>
        /// Backing field for Grade, starting at Int32.MinValue; the getter reports that value as 0.
        /// </summary>
        private int _privgrade = Int32.MinValue;

        [DataMember(Name = "FontID")]
        public int FontID { get; set; } = Int32.MinValue;
        #endregion

        #region Public Properties

        /// <summary>
        /// Members must exist before any view is read, because Refresh enumerates it. Passing this
        /// lets the dictionary flag this class's views when it changes.
        /// </summary>
        public SchoolClass()
        {
            Members = new MemberDictionary(this);
        }

        #region Serialized Properties
        [DataMember(Name = "LanguageID")]
        public int LanguageID
        {
            get
            {
                return _privlanguageid;
            }
            // Any value below 1 is stored as 2: 0 and -5 both become 2, while 3 stays 3.
            set
            {
                _privlanguageid = (value < 1) ? 2 : value;
            }
        }

        [DataMember(Name = "IsCapitalizedText")]
        public bool IsCapitalizedText { get; set; } = false;

        [DataMember(Name = "IsDeleted")]
        public bool IsDeleted { get; set; } = false;

        /// <summary>
        /// Forwards to ModelBase.ModifiedDate so the inherited value is written as data member
        /// "ModifiedDate".
        /// </summary>
        [DataMember(Name = "ModifiedDate")]
        public DateTime ModifiedDate
        {
            get { return base.ModifiedDate; }
            set { base.ModifiedDate = value; }
        }
        [DataMember(Name = "ClassName")]
        public string ClassName
        {
            get
            {
                return _privclassname;
            }
            // Trims leading and trailing white space, so "  3B " is stored as "3B". A null value
            // throws from Trim.
            set
            {
                _privclassname = value.Trim();
            }
        }
        [DataMember(Name = "Grade")]
        public int Grade
        {
            // Negative stored values read as 0, which covers the initial Int32.MinValue. With the
            // setter also clamping, Grade never reads below 0.
            get
            {
                if (_privgrade < 0)
                {
                    return 0;
                }
                return _privgrade;
            }
            set
            {
                _privgrade = (value < 0) ? 0 : value;
            }
        }
        #endregion

        #region Class Members
        /// <summary>
        /// Creates the view on first read and rebuilds it from Members whenever it has been
        /// flagged. After such a flag, the next read costs a full scan of Members.
        /// </summary>
        public IMemberList Students
        {
            get
            {
                if (_students == null)
                {
                    _students = new MemberList(this, UserType.Student);
                }
                if (_students.NeedsRefresh)
                {
                    _students.Refresh();
                }
                return _students;
            }
        }
        /// <summary>
        /// Same lazy create-and-refresh pattern as Students, for teacher entries.
        /// </summary>
        public IMemberList Teachers
        {
            get
            {
                if (_teachers == null)
                {
                    _teachers = new MemberList(this, UserType.Teacher);
                }
                if (_teachers.NeedsRefresh)
                {
                    _teachers.Refresh();
                }
                return _teachers;
            }
        }
        /// <summary>
        /// Same lazy create-and-refresh pattern, for parent entries.
        /// </summary>
        public IMemberList Parents
        {
            get
            {
                if (_parents == null)
                {
                    _parents = new MemberList(this, UserType.Parent);
                }
                if (_parents.NeedsRefresh)
                {
                    _parents.Refresh();
                }
                return _parents;
            }
        }
        /// <summary>
        /// The single store of all people, keyed by user ID. Assigning a new dictionary does not
        /// flag the views, which read Members only when they refresh.
        /// </summary>
        [DataMember(Name = "Members")]
        public IMemberDictionary Members { get; set; }
        #endregion
        #endregion
        /// <summary>
        /// A view of one user type over the class's Members. The new Add and Remove write through
        /// to Members, and the list itself is refreshed on its next read. These are hidden members,
        /// so a call made through a List&lt;IBelvedexUser&gt; reference goes to the base list
        /// instead.
        /// </summary>
        public class MemberList : List<IBelvedexUser>, IMemberList
        {
            /// <summary>
            /// The owning class, whose Members this view filters. It is null after the
            /// parameterless constructor, and Refresh and Add both need it.
            /// </summary>
            private ISchoolClass _class;
            /// <summary>
            /// Starts true so that the first read through the class property builds the list.
            /// </summary>
            public bool NeedsRefresh { get; set; } = true;
            private UserType ListType;

            public MemberList()
            {
            }
            public MemberList(ISchoolClass c, UserType listtype) // constructor
            {
                this._class = c;
                this.ListType = listtype;
            }
            /// <summary>
            /// Clears the list and refills it, in dictionary order, with the non-null members whose
            /// UserEnumType equals ListType. base.Add is used because this type's own Add writes to
            /// Members instead of the list.
            /// </summary>
            public void Refresh()
            {
                this.Clear();
                foreach (var mem in this._class.Members.Values)
                {
                    // sort users into separate lists based on type
                    if (mem != null)
                    {
                        if (mem.UserEnumType == this.ListType)
                        {
                            base.Add(mem);
                        }
                    }
                }
                this.NeedsRefresh = false;
            }
            /// <summary>
            /// Writes to the class's Members under the member's ID, replacing any entry with that
            /// ID. The list itself changes only on its next refresh, and a null member throws when
            /// its ID is read.
            /// </summary>
            public new void Add(IBelvedexUser member)
            {
                this._class.Members.Add(member.ID, member);
            }
            /// <summary>
            /// Acts only when the item is in this list as it currently stands, then removes its ID
            /// from Members. A stale list can therefore miss an item that Members holds.
            /// </summary>
            public new void Remove(IBelvedexUser item)
            {
                if (this.Contains(item) == true)
                {
                    this._class.Members.Remove(item.ID);
                }
            }
            /// <summary>
            /// Unlike Add and Remove, this changes only the list. Members keeps the entry, so the
            /// next refresh puts it back.
            /// </summary>
            public new void RemoveAt(int index)
            {
                base.RemoveAt(index);
            }
            /// <summary>
            /// Count, GetEnumerator and IndexOf forward unchanged to the base List.
            /// </summary>
            public new int Count
            {
                get
                {
                    return base.Count;
                }
            }
            public new Enumerator GetEnumerator()
            {
                return base.GetEnumerator();
            }
            public new int IndexOf(IBelvedexUser item)
            {
                return base.IndexOf(item);
            }
        }
        public class MemberDictionary : Dictionary<int, IBelvedexUser>, IMemberDictionary
        {
            private ISchoolClass _class;

            public MemberDictionary()
            {
            }
            /// <summary>
            /// Only this constructor sets _class, which Add and Remove need before they can flag a
            /// view.
            /// </summary>
            public MemberDictionary(ISchoolClass c)
            {
                _class = c;
            }
            public new ValueCollection Values
            {
                get
                {
                    return base.Values;
                }
            }
            public new Enumerator GetEnumerator()
            {
                return base.GetEnumerator();
            }
            /// <summary>
            /// Unlike Dictionary.Add, a duplicate key overwrites instead of throwing. Only the view
            /// for the new value's type is flagged: if key 5 holds a teacher and is overwritten
            /// with a student, Students is flagged but Teachers is not. A null value is stored and
            /// flags nothing.
            /// </summary>
            public new void Add(int k, IBelvedexUser v)
            {
                if (base.ContainsKey(k) == false)
                {
                    base.Add(k, v);
                }
                else
                {
                    base[k] = v;
                }
                if (v != null)
                {
                    switch (v.UserEnumType)
                    {
                        case UserType.Student:
                            // Reading the view through its property may first rebuild it if it is
                            // already stale. The flag is then set again, so the next read
                            // rebuilds.
                            _class.Students.NeedsRefresh = true;
                            break;
                        case UserType.Teacher:
                            _class.Teachers.NeedsRefresh = true;
                            break;
                        case UserType.Parent:
                            _class.Parents.NeedsRefresh = true;
                            break;
                        default:
                            break;
                    }

                }

            }
            /// <summary>
            /// A missing key does nothing. The entry is read before removal so that its type picks
            /// the view to flag. For a null entry the type is unknown, so all three views are
            /// flagged.
            /// </summary>
            public new void Remove(int key)
            {
                if (this.ContainsKey(key) == true)
                {
                    if (this[key] == null)
                    {
                        _class.Students.NeedsRefresh = true;
                        _class.Teachers.NeedsRefresh = true;
                        _class.Parents.NeedsRefresh = true;
                    }
                    else
                    {
                        switch (this[key].UserEnumType)
                        {
                            case UserType.Student:
                                _class.Students.NeedsRefresh = true;
                                break;
                            case UserType.Teacher:
                                _class.Teachers.NeedsRefresh = true;
                                break;
                            case UserType.Parent:
                                _class.Parents.NeedsRefresh = true;
                                break;
                            default:
                                break;
                        }
                    }
                    base.Remove(key);
                }
            }
            public new bool ContainsKey(int key)
            {
                return base.ContainsKey(key);
            }
        }
    }
}
