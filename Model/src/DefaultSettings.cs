/*
 * Extends UserSettings with default values: four lookup tables of font sizes, a volume and a font
 * name. Each table maps the integer keys 1 through 9 to a size, one table each for phone text,
 * tablet text, phone titles and tablet titles. Each table is filled on its first read and the same
 * instance is returned after that. None of the four has a setter, so sizes are changed by editing
 * the returned dictionary. Volume starts at 1, and Font stays null until it is set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class DefaultSettings : UserSettings
    {
        /// <summary>
        /// These fields stay null until their property is first read, and that first read fills
        /// them.
        /// </summary>
        private Dictionary<int, double> _phoneFontSize;
        private Dictionary<int, double> _tabletFontSize;
        private Dictionary<int,double> _phoneTitleFontSize;
        private Dictionary<int, double> _tabletTitleFontSize;

        [DataMember(Name = "PhoneFontSize")]
        public Dictionary<int, double> PhoneFontSize
        {
            get
            {
                // Filling happens only once. Later reads return the same dictionary, so edits made
                // through the reference it returns are kept.
                if (_phoneFontSize == null)
                {
                    _phoneFontSize = new Dictionary<int, double>();
                    // Key 1 maps to 36 and keys 2 to 4 map to 24, so PhoneFontSize[5] is 12.
                    // Reading a key outside 1 to 9 through the indexer throws
                    // KeyNotFoundException.
                    _phoneFontSize.Add(1, 36);
                    _phoneFontSize.Add(2, 24);
                    _phoneFontSize.Add(3, 24);
                    _phoneFontSize.Add(4, 24);
                    _phoneFontSize.Add(5, 12);
                    _phoneFontSize.Add(6, 12);
                    _phoneFontSize.Add(7, 12);
                    _phoneFontSize.Add(8, 12);
                    _phoneFontSize.Add(9, 12);
                }
                return _phoneFontSize;
            }
        }

        [DataMember(Name = "TabletFontSize")]
        public Dictionary<int, double> TabletFontSize
        {
            get
            {
                if (_tabletFontSize == null)
                {
                    _tabletFontSize = new Dictionary<int, double>();
                    // Tablet text sizes fall from 36 for keys 1 to 4, through 30 and 28, to 18 for
                    // keys 7 to 9.
                    _tabletFontSize.Add(1, 36);
                    _tabletFontSize.Add(2, 36);
                    _tabletFontSize.Add(3, 36);
                    _tabletFontSize.Add(4, 36);
                    _tabletFontSize.Add(5, 30);
                    _tabletFontSize.Add(6, 28);
                    _tabletFontSize.Add(7, 18);
                    _tabletFontSize.Add(8, 18);
                    _tabletFontSize.Add(9, 18);
                }
                return _tabletFontSize;
            }
        }

        [DataMember(Name = "PhoneTitleFontSize")]
        public Dictionary<int, double> PhoneTitleFontSize
        {
            get
            {
                if (_phoneTitleFontSize == null)
                {
                    _phoneTitleFontSize = new Dictionary<int, double>();
                    // Phone title sizes step down in groups of three keys: 36, then 18, then 12.
                    _phoneTitleFontSize.Add(1, 36);
                    _phoneTitleFontSize.Add(2, 36);
                    _phoneTitleFontSize.Add(3, 36);
                    _phoneTitleFontSize.Add(4, 18);
                    _phoneTitleFontSize.Add(5, 18);
                    _phoneTitleFontSize.Add(6, 18);
                    _phoneTitleFontSize.Add(7, 12);
                    _phoneTitleFontSize.Add(8, 12);
                    _phoneTitleFontSize.Add(9, 12);                  
                }
                return _phoneTitleFontSize;
            }
        }

        [DataMember(Name = "TabletTitleFontSize")]
        public Dictionary<int, double> TabletTitleFontSize
        {
            get
            {
                if (_tabletTitleFontSize == null)
                {
                    _tabletTitleFontSize = new Dictionary<int, double>();
                    // Every key from 1 to 9 maps to the same tablet title size, 48.
                    _tabletTitleFontSize.Add(1, 48);
                    _tabletTitleFontSize.Add(2, 48);
                    _tabletTitleFontSize.Add(3, 48);
                    _tabletTitleFontSize.Add(4, 48);
                    _tabletTitleFontSize.Add(5, 48);
                    _tabletTitleFontSize.Add(6, 48);
                    _tabletTitleFontSize.Add(7, 48);
                    _tabletTitleFontSize.Add(8, 48);
                    _tabletTitleFontSize.Add(9, 48);
                }
                return _tabletTitleFontSize;
            }
        }

        /// <summary>
        /// Volume starts at 1, and its setter stores any value without a range check.
        /// </summary>
        private double _volume = 1;

        [DataMember(Name = "Volume")]
        public double Volume 
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
            }
        }

        /// <summary>
        /// The font picked on the settings screen, by its name.
        /// </summary>
        [DataMember(Name = "Font")]
        public string Font { get; set; }
    }
}
