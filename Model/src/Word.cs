/*
 * One word on a book page, with its spelling, formatting flags and up to three start/end timing
 * pairs, each rounded to two decimals on both set and get. Atom maps added through AddWordAtomMap
 * are grouped by atom type, and Syllables exposes the mappings of the first syllable map.
 * GetDisplaySyllables walks those syllables through the spelling plus ExtraFormat and splits the
 * text into syllable pieces and in-between formatting pieces.
 */
using Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Model
{
    [DataContract, Serializable]
    public class Word : Common.ModelBase,
    Common.IWord, Common.ICaption
    {

        //property 'words' in BI
        [DataMember(Name = "ID")]
        new public int ID { get; set; } = Int32.MinValue;
        [DataMember(Name = "ContextID")]
        public int ContextID { get; set; } = Int32.MinValue; //'contextID' in BI
        [DataMember(Name = "PageNumber")]
        public int PageNumber { get; set; } = Int32.MinValue;
        [DataMember(Name = "WordNumber")]
        public int WordNumber { get; set; } = Int32.MinValue; //'WordInPage'
        [DataMember(Name = "Spelling")]
        public string Spelling { get; set; } = ""; //'word' in BI
        [DataMember(Name = "ExtraFormat")]
        public string ExtraFormat { get; set; } = "";
        [DataMember(Name = "IsItalic")]
        public bool IsItalic { get; set; } = false;
        [DataMember(Name = "IsBold")]
        public bool IsBold { get; set; } = false;
        [DataMember(Name = "IsUnderlined")]
        public bool IsUnderlined { get; set; } = false;
        [DataMember(Name = "Start")]
        public double Start
        {
            // Rounding happens on both set and get; for example, assigning 1.23456 stores and
            // returns 1.23.
            get
            {
                return Math.Round(_privstart, 2);
            }
            set
            {
                _privstart = Math.Round(value, 2);
            }
        }
        [DataMember(Name = "End")]
        public double End
        {
            get
            {
                return Math.Round(_privend, 2);
            }
            set
            {
                _privend = Math.Round(value, 2);
            }
        }
        /// <summary>
        /// Start2 through End3 round in the same way; nothing in this class reads them.
        /// </summary>
        [DataMember(Name = "Start2")]
        public double Start2
        {
            get
            {
                return Math.Round(_privstart2, 2);
            }
            set
            {
                _privstart2 = Math.Round(value, 2);
            }
        }
        [DataMember(Name = "End2")]
        public double End2
        {
            get
            {
                return Math.Round(_privend2, 2);
            }
            set
            {
                _privend2 = Math.Round(value, 2);
            }
        }
        [DataMember(Name = "Start3")]
        public double Start3
        {
            get
            {
                return Math.Round(_privstart3, 2);
            }
            set
            {
                _privstart3 = Math.Round(value, 2);
            }
        }
        [DataMember(Name = "End3")]
        public double End3
        {
            get
            {
                return Math.Round(_privend3, 2);
            }
            set
            {
                _privend3 = Math.Round(value, 2);
            }
        }
        public bool IsListened { get; set; }
        [DataMember(Name = "BookID")]
        public int BookID { get; set; } = Int32.MinValue;

        private string originalSpelling;
        public string OriginalSpelling
        {
            get
            {
                return originalSpelling;
            }
            // The value is written only once: it is set only while empty or null, so setting "Cat"
            // and then "Dog" keeps "Cat", but an initial "" leaves it open.
            set 
            {
                if (originalSpelling == null || originalSpelling == "")
                    originalSpelling = value;                
            }
        }
        /// <summary>
        /// The result uses the already-rounded End and Start values.
        /// </summary>
        public double PlayTime
        {
            get
            {
                return End - Start;
            }
        }

        double _privstart = Double.MinValue;
        double _privend = Double.MinValue;
        double _privstart2 = Double.MinValue;
        double _privend2 = Double.MinValue;
        double _privstart3 = Double.MinValue;
        double _privend3 = Double.MinValue;

        /// <summary>
        /// Filled only by AddWordAtomMap; each list keeps its maps in insertion order.
        /// </summary>
        private Dictionary<WordAtomType, List<WordAtomMap>> AtomMappings { get; set; } = new Dictionary<WordAtomType, List<WordAtomMap>>();
        public int DictionarySpellingOffset { get; set; } = -1; //here page numbers will be -1 but word # intact. 
        #region Constructors

        public Word() { }
        /// <summary>
        /// Values go through the rounding setters; start and end default to -1.
        /// </summary>
        public Word(int iD, int pageNumber, double start = -1, double end = -1, string spelling = "")
        {
            ID = iD;
            PageNumber = pageNumber;
            Start = start;
            End = end;
            Spelling = spelling;
        }

        /// <summary>
        /// Matches either a real newline character or the two characters backslash and n; ToLower
        /// also lets backslash and N match. The length guards mean a Spelling of exactly "\n" (one
        /// character) or the literal backslash-n alone (two characters) returns false.
        /// </summary>
        public bool StartsWithNewline()
        {
            if(this.Spelling.Length>1 && this.Spelling.Substring(0,1).ToLower() == "\n")
            {
                return true;
            }
            else if(this.Spelling.Length>2 && this.Spelling.Substring(0,2).ToLower() == @"\n")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of StartsWithNewline, applied to the end of Spelling with the same length guards.
        /// </summary>
        public bool EndsWithNewline()
        {
            if (this.Spelling.Length > 1 && this.Spelling.Substring(this.Spelling.Length - 1, 1).ToLower() == "\n")
            {
                return true;
            }
            else if (this.Spelling.Length > 2 && this.Spelling.Substring(this.Spelling.Length - 2, 2).ToLower() == @"\n")
            {
                return true;
            }
            return false;
        }

        public List<WordAtomMapping> Syllables
        {
            get
            {
                // Returns null when there is no syllable entry or its list is empty; maps after
                // the first are ignored.
                if (AtomMappings.ContainsKey(WordAtomType.Syllable) == false)
                    return null;
                else if (AtomMappings[WordAtomType.Syllable].Count == 0)
                    return null;
                return AtomMappings[WordAtomType.Syllable][0].Mappings;
            }
        }

        /// <summary>
        /// The type ID is cast to WordAtomType, and the list is created the first time that type
        /// appears; duplicate maps are kept.
        /// </summary>
        public void AddWordAtomMap(WordAtomMap map)
        {
            if (!AtomMappings.ContainsKey((WordAtomType)map.WordAtomTypeID))
            {
                AtomMappings[(WordAtomType)map.WordAtomTypeID] = new List<WordAtomMap>();
            }
            AtomMappings[(WordAtomType)map.WordAtomTypeID].Add(map);
        }
#nullable enable

        /// <summary>
        /// Gets the syllables as tuples, where the string is the syllable, and the bool is whether the syllable is from a matched pair of parenthesis
        /// Currently includes the user formattin to create the tuples and output.
        /// </summary>
        /// <returns></returns>
        public List<Tuple<string, bool>>? GetDisplaySyllables()
        {
            // Returns null when no syllables are mapped.
            if (Syllables == null || Syllables.Count == 0)
                return null;

            // Literal "\n", real newlines and literal "\N" are removed from both parts before the
            // search; pieces are cut from AllFormatting, so they keep their original case.
            string p = this.Spelling.Replace("\\n", "").Replace("\n", "").Replace("\\N", "");
            string e = this.ExtraFormat.Replace("\\n", "").Replace("\n", "");
            e = e.Replace("\\N", "");
            string AllFormatting = p + e;
            AllFormatting = AllFormatting.Normalize();

            List<Tuple<string, bool>> DisplaySyllables = new List<Tuple<string, bool>>();
            string spellingLower = AllFormatting.ToLower();

            var syllables = this.Syllables;

            // endpos is the cursor marking how much of the combined text has already been emitted.
            int endpos = 0;
            // For example, Spelling "(hello)" with syllables "hel" and "lo" gives ("(",false),
            // ("hel",true), ("lo",true) and (")",false).
            for (int i = 0; i < syllables.Count; i++)
            {
                string syllable = syllables[i].Spelling.ToLower().Normalize();
                int prevend = endpos;
                // This first search uses the culture-sensitive IndexOf. If it misses, a nonempty
                // syllable is searched again with an ordinal comparison, and if that also misses,
                // the loop stops and returns the pieces collected so far.
                int foundpos = spellingLower.IndexOf(syllable, endpos);
                if (foundpos >= 0)
                {
                    endpos = foundpos;
                }
                else if (syllable.Length > 0)
                {
                    foundpos = endpos;
                }

                if (foundpos >= 0)
                    endpos = spellingLower.IndexOf(syllable, endpos, StringComparison.Ordinal);
                if (endpos < 0)
                    break;

                // then add the syllable
                if (endpos > 0 && i == 0) //have to deal with leading parentheses
                {
                    var formatting = AllFormatting.Substring(0, endpos);
                    DisplaySyllables.Add(new Tuple<string, bool>(formatting, false));
                    var sylstr = AllFormatting.Substring(endpos, syllable.Length);
                    DisplaySyllables.Add(new Tuple<string, bool>(sylstr, true));
                    endpos += sylstr.Length;
                }
                else // because of typos, and wonky parentheses, just pass through
                {
                    // Any text skipped between the previous syllable and this one is emitted as a
                    // formatting piece before the syllable.
                    if (endpos > prevend)
                        DisplaySyllables.Add(new Tuple<string, bool>(AllFormatting.Substring(prevend, endpos - prevend), false));
                    var sylstr = AllFormatting.Substring(endpos, syllable.Length);
                    DisplaySyllables.Add(new Tuple<string, bool>(sylstr, true));
                    endpos += sylstr.Length;
                }

                //still things left in ExtraFormat, assume parens cruft unless it's the last syllable of the word and some text is furthering the word
                if (i == syllables.Count - 1 && endpos < AllFormatting.Length)
                {
                    var formatting = AllFormatting.Substring(endpos);
                    DisplaySyllables.Add(new Tuple<string, bool>(formatting, false));
                    endpos += formatting.Length;//unused, but for completeness
                }
            }
            return DisplaySyllables;
        }
        #endregion
    }
}
