/*
 * Holds one page of a book: its words, the text formatted from them and an image file. Edits swap
 * whole Word objects matched by ID: EditCaption saves the replaced word for Undo and clears redo
 * history, and Undo and Redo move words between the two stacks and Words. Reading IsListened may
 * report the page to ParentBook, so that must be set first. Lines splits FormattedText on a
 * literal backslash-n marker.
 */
using System;
using System.Collections.Generic;
using Common;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable]
    [DataContract]
    public class Page : ModelBase, IPage
    {
        [DataMember(Name = "BookID")]
        public int BookID { get; set;} = int.MinValue;
        [DataMember(Name = "PageNumber")]
        public int PageNumber { get; set; } = int.MinValue;
        private List<Word> _words;
        [DataMember(Name = "Words")]
        public List<Word> Words { get { if (_words == null) { _words = new List<Word>(); } return _words; } set { _words = value; } }
        [DataMember(Name = "FormattedText")]
        public string FormattedText { get; set; } = "";
        private string _privimagefile = "";
        [DataMember(Name = "ImageFile")]
        public string ImageFile { get => _privimagefile.Trim(); set => _privimagefile = value.Trim(); }

        public bool IsRead { get; set; } = false;
        public void ListenedWord(int id)
        {
            foreach (var word in Words)
            {
                if (word.ID == id)
                {
                    word.IsListened = true;
                    break;
                }
            }
        }

        public Book ParentBook { get; set; }
        bool _isListened = false;
        public bool IsListened
        {
            get
            {
                // Once true, the result is cached and ParentBook is not told again.
                if (!_isListened)
                {
                    int total = 0;
                    int inError = 0;


                    foreach (var word in Words)
                    {
                        total++;
                        // Words spelled as a dash count as if listened.
                        if ((word.IsListened) || (word.Spelling == "–"))
                        {
                            inError++;
                        }

                    }
                    // Page 0 always passes; otherwise more than three quarters must qualify, e.g.
                    // 7 of 8 gives 7 > 6 and passes, 6 of 8 does not.
                    _isListened = (this.PageNumber == 0) ? true : (inError > total * 0.75);
                    if (_isListened)
                    {
                        // Negative page numbers report the page's index in ParentBook.Pages
                        // instead.
                        if (PageNumber < 0)
                        {
                            ParentBook.PageListenedDone(ParentBook.Pages.IndexOf(this));
                        }
                        else
                        {
                            ParentBook.PageListenedDone(this.PageNumber);
                        }
                    }
                }
                return _isListened;
            }
            set
            {
                _isListened = value;
            }
        }
        private List<string> _lines;
        public List<string> Lines
        {
            get
            {
                // Built only on first read and kept, so later FormattedText changes, such as by
                // Reformat, do not reach Lines.
                if (_lines == null)
                {
                    _lines = new List<string>();
                    if (this.FormattedText.Trim() != "")
                    {
                        // Rewrites FormattedText itself, turning each mugwuffin marker into a
                        // backslash followed by n.
                        FormattedText = FormattedText.Replace("mugwuffin", "\\n");
                        // Splits on that two-character sequence, not on newline characters;
                        // StringSplitOptions.None keeps empty pieces, so two markers in a row give
                        // an empty line.
                        string[] linesObject = this.FormattedText.Split(new string[] { "\\n" }, StringSplitOptions.None);
                        foreach (var item in linesObject)
                        {
                            _lines.Add(item);
                        }
                    }
                }
                return _lines;

            }

        }
        public bool PublishFlag { get; set; } = false;
        /// <summary>
        /// Rebuilds FormattedText from each word's Spelling plus ExtraFormat; a missing ExtraFormat
        /// is set to one space on the word, so Hi (none) and there (".") give "Hi there.".
        /// </summary>
        public void Reformat()
        {
            this.FormattedText = "";
            foreach (var word in this.Words)
            {
                if ((word.ExtraFormat == null) || (word.ExtraFormat == ""))
                {
                    word.ExtraFormat = " ";
                }
                this.FormattedText = this.FormattedText + word.Spelling + word.ExtraFormat;
            }
        }
        private Stack<Word> _undos;
        public Stack<Word> Undos
        {
            get
            {
                if (_undos == null)
                {
                    _undos = new Stack<Word>();
                }
                return _undos;
            }
        }
        private Stack<Word> _redos;
        public Stack<Word> Redos
        {
            get
            {
                if (_redos == null)
                {
                    _redos = new Stack<Word>();
                }
                return _redos;
            }
        }
        /// <summary>
        /// Pops the last saved word and puts it in place of the word with the same ID, pushing the
        /// displaced word onto Redos; if no ID matches, the popped entry is dropped and null
        /// returned.
        /// </summary>
        public Word? Undo()
        {
            if (Undos.Count > 0)
            {
                int target = -1;
                Word word = Undos.Pop();
                foreach (var item in Words)
                {
                    if (item.ID == word.ID)
                    {
                        target = Words.IndexOf(item);
                        break;
                    }
                }
                if (target >= 0)
                {
                    Word currentWord = this.Words[target];
                    Redos.Push(currentWord);
                    Words[target] = word;
                    return word;
                }


            }
            return null;

        }
        /// <summary>
        /// Mirror of Undo, restoring from Redos and pushing the displaced word onto Undos.
        /// </summary>
        public Word? Redo()
        {
            if (Redos.Count > 0)
            {
                int target = -1;
                Word word = Redos.Pop();
                foreach (var item in Words)
                {
                    if (item.ID == word.ID)
                    {
                        target = Words.IndexOf(item);
                        break;
                    }
                }
                if (target >= 0)
                {
                    Word currentWord = this.Words[target];
                    Undos.Push(currentWord);
                    Words[target] = word;
                    return word;
                }

            }

            return null;
        }
        public Page()
        { }
        public Page(Book book, string text)
        {
            this.FormattedText = text;
            this.Words = new List<Word>();
            this.BookID = book.ID;

        }
        /// <summary>
        /// Replaces the word with the same ID and saves the old one for Undo; the redo history is
        /// cleared, and an unknown ID changes nothing.
        /// </summary>
        public bool EditCaption(Word word)
        {
            int target = -1;
            foreach (var item in Words)
            {
                if (item.ID == word.ID)
                {
                    target = Words.IndexOf(item);
                    break;
                }
            }
            if (target > -1)
            {
                this.Undos.Push(this.Words[target]);
                this.Words[target] = word;
                Redos.Clear();
            }
            return false;
        }
    }
}
