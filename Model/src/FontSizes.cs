/*
 * Stores user-chosen font sizes per book as a three-level map from book ID to Font to TextSetting
 * to size, and SetFontSize marks the object dirty on every write. The getters return -1 or null
 * for any missing level. When they meet a null entry at the book or font level, they replace it
 * with an empty one, so a read can change BooksSizeDict. IsDirty is set but never cleared in this
 * class.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.Enums;

namespace Model
{
    [Serializable]
    [DataContract]
    public class FontSizes : ModelBase
    {
        [DataMember(Name = "BooksSizeDict")]
        public Dictionary<int, BookFontSizesEntry> BooksSizeDict { get; set; } = new Dictionary<int, BookFontSizesEntry>();

        public bool IsDirty { get; set; }

        /// <summary>
        /// Returns the stored size, or -1 when the book, font or setting is absent. For example, a
        /// book whose Font maps {setting A: 18} returns 18 for A and -1 for any other setting.
        /// </summary>
        public float GetFontSize(int bookID, TextSetting setting, Font font)
        {
            if (BooksSizeDict.ContainsKey(bookID))
            {
                if (BooksSizeDict[bookID] == null)
                {
                    BooksSizeDict[bookID] = new BookFontSizesEntry();
                }
                if (BooksSizeDict[bookID].SizeDict.ContainsKey(font))
                {
                    if (BooksSizeDict[bookID].SizeDict[font] == null)
                    {
                        BooksSizeDict[bookID].SizeDict[font] = new Dictionary<TextSetting, float>();
                    }
                    if (BooksSizeDict[bookID].SizeDict[font].ContainsKey(setting))
                    {
                        return BooksSizeDict[bookID].SizeDict[font][setting];
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the live entry, or null when the book is absent.
        /// </summary>
        public BookFontSizesEntry GetBookFontSizesDict(int bookID)
        {
            if (BooksSizeDict.ContainsKey(bookID))
            {
                if (BooksSizeDict[bookID] == null)
                {
                    BooksSizeDict[bookID] = new BookFontSizesEntry();
                }
                return BooksSizeDict[bookID];
            }
            return null;
        }

        /// <summary>
        /// Returns the live inner dictionary, so writes made through it skip IsDirty.
        /// </summary>
        public Dictionary<TextSetting, float> GetFontSizes(int bookID, Font font)
        {
            if (BooksSizeDict.ContainsKey(bookID))
            {
                if (BooksSizeDict[bookID] == null)
                {
                    BooksSizeDict[bookID] = new BookFontSizesEntry() { BookID = bookID };
                }
                if (BooksSizeDict[bookID].SizeDict.ContainsKey(font))
                {
                    if (BooksSizeDict[bookID].SizeDict[font] == null)
                    {
                        BooksSizeDict[bookID].SizeDict[font] = new Dictionary<TextSetting, float>();
                    }
                    return BooksSizeDict[bookID].SizeDict[font];
                }
            }
            return null;
        }
        /// <summary>
        /// Creates any missing book or font level, then adds or overwrites the size. It always
        /// returns true.
        /// </summary>
        public bool SetFontSize(int bookID, TextSetting setting, Font font, float size)
        {
            if (!BooksSizeDict.ContainsKey(bookID))
            {
                BooksSizeDict.Add(bookID, new BookFontSizesEntry() { BookID = bookID });
            }
            if (!BooksSizeDict[bookID].SizeDict.ContainsKey(font))
            {
                BooksSizeDict[bookID].SizeDict.Add(font, new Dictionary<TextSetting, float>());
            }
            if (!BooksSizeDict[bookID].SizeDict[font].ContainsKey(setting))
            {
                BooksSizeDict[bookID].SizeDict[font].Add(setting, size);
            }
            else
            {
                BooksSizeDict[bookID].SizeDict[font][setting] = size;
            }
            IsDirty = true;
            return true;
        }
    }

    public class BookFontSizesEntry : ModelBase
    {
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = int.MinValue;
        [DataMember(Name = "SizeDict")]
        public Dictionary<Font, Dictionary<TextSetting, float>> SizeDict { get; set; } = new Dictionary<Font, Dictionary<TextSetting, float>>();
        /// <summary>
        /// Applies the same -1 rule as FontSizes.GetFontSize but without repairing null entries.
        /// </summary>
        public float GetFontSize(TextSetting setting, Font font)
        {
            if (SizeDict.ContainsKey(font) && SizeDict[font].ContainsKey(setting))
            {
                return SizeDict[font][setting];
            }
            return -1;
        }
    }
}
