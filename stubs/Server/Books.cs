// The belveDex server stand-in: the book catalogue with its word JSON, book downloads, timestamps,
// answers, activities, awards and creative books.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Common;
using Model;
using Newtonsoft.Json;
using Enums = Common.Enums;

namespace Server
{
    public static class Books
    {
        private static Dictionary<int, byte[]> _zips;
        private static Dictionary<int, DictionaryJSON> _words;

        /// <summary>
        /// Makes each seeded book's words from its page texts (half a second each), its download
        /// zip, and each language's dictionary, syllable and book word JSON.
        /// </summary>
        internal static void Prepare()
        {
            _zips = new Dictionary<int, byte[]>();
            foreach (var book in Store.Books.Values)
            {
                double time = 0;
                for (int i = 0; i < book.Pages.Count; i++)
                {
                    var page = book.Pages[i];
                    page.BookID = book.ID;
                    page.PageNumber = i;
                    if (page.Words.Count == 0)
                    {
                        page.Words = page.FormattedText.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                            .Select((spelling, n) => new Word(book.ID * 1000 + i * 100 + n, i, time, time += 0.5, spelling) { BookID = book.ID, WordNumber = n }).ToList();
                    }
                }
                book.PageCount = book.Pages.Count;
                Zip(book);
            }
            _words = Store.Books.Values.GroupBy(b => b.LanguageID).ToDictionary(g => g.Key, g => WordJson(g.Key, g.ToList()));
        }

        /// <summary>
        /// The zip the app unpacks into books/&lt;language&gt;/&lt;id&gt;/: the book's JSON, its
        /// narration, its cover and a picture per page.
        /// </summary>
        private static void Zip(Book book)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                void Add(string name, byte[] data)
                {
                    using var entry = zip.CreateEntry(name).Open();
                    entry.Write(data);
                }
                Add(book.ID + ".txt", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(book)));
                Add(book.ID + ".mp3", Narration(book));
                Add("book" + book.ID + ".svg", Encoding.UTF8.GetBytes(Store.Svg));
                zip.CreateEntry("SVG/");
                foreach (string image in book.Pages.Select(p => p.ImageFile).Where(f => f != "").Distinct())
                {
                    Add("SVG/" + image, Encoding.UTF8.GetBytes(Store.Svg));
                }
            }
            _zips[book.ID] = stream.ToArray();
            book.ZipFileSizeInBytes = _zips[book.ID].Length;
        }

        /// <summary>
        /// The book's narration, silent and as long as its word timings: blank.mp3, whose frames are
        /// at 128 kbit/s (16000 bytes a second, as a player reckons its length), repeated until it
        /// outlasts the last word.
        /// </summary>
        private static byte[] Narration(Book book)
        {
            double end = book.Pages.SelectMany(p => p.Words).Select(w => w.End).DefaultIfEmpty(0).Max();
            return Enumerable.Repeat(Store.Mp3, (int)(end * 16000 / Store.Mp3.Length) + 1).SelectMany(b => b).ToArray();
        }

        private static string Clean(string spelling) => new string(spelling.Where(char.IsLetter).ToArray()).ToLower();

        /// <summary>
        /// A language's word JSON: a dictionary entry per distinct word (one syllable map each, the
        /// whole word) and, per book, its words' links into it.
        /// </summary>
        private static DictionaryJSON WordJson(int languageID, List<Book> books)
        {
            var words = books.SelectMany(b => b.Pages).SelectMany(p => p.Words).ToList();
            var dictionary = words.Select(w => Clean(w.Spelling)).Where(s => s != "").Distinct()
                .Select((s, i) => new WordDictionary { ID = i + 1, Spelling = s, IDXa = 0, IDXz = s.Length - 1 }).ToDictionary(d => d.Spelling);
            var maps = dictionary.Values.ToDictionary(d => d.ID, d => new List<WordAtomMap> { new WordAtomMap { ID64 = d.ID, MapOrder = 0,
                Mappings = new List<WordAtomMapping> { new WordAtomMapping { Spelling = d.Spelling, IDXa = 0, IDXz = d.Spelling.Length - 1, MappingOrder = 0 } } } });
            DateTime date = books.Max(b => b.ModifiedDate);
            return new DictionaryJSON
            {
                LanguageID = languageID,
                AtomTypeID = (int)Enums.WordAtomType.xWord,
                BookJSONDT = date,
                DictionaryJSONDT = date,
                MappingsJSONDT = date,
                WordDictionaryJSON = new WordDictionaryJSON { LanguageID = languageID, JSON = JsonConvert.SerializeObject(dictionary.Values.ToDictionary(d => d.ID)), CreatedDT = date },
                WordAtomMapJSONs = new List<WordAtomMapJSON> { new WordAtomMapJSON { AtomTypeID = (int)Enums.WordAtomType.xWord, LanguageID = languageID, JSON = JsonConvert.SerializeObject(maps), CreatedDT = date } },
                BooksJSON = books.Select(b => new xWordsJSON { BookID = b.ID, CreatedDT = date, JSON = JsonConvert.SerializeObject(b.Pages.SelectMany(p => p.Words).Where(w => Clean(w.Spelling) != "")
                    .ToDictionary(w => w.ID, w => new xWord { WordDefinitionID = dictionary[Clean(w.Spelling)].ID, WordDictionaryID = dictionary[Clean(w.Spelling)].ID, BWID = w.ID, DictionaryID = 1 })) }).ToList()
            };
        }

        private static BookChoice Choice(Book book) => new BookChoice
        {
            ID = book.ID, Title = book.Title, DirectoryName = book.DirectoryName, LanguageID = book.LanguageID, BookTypeID = book.BookTypeID, ReadingLevel = book.ReadingLevel,
            Level = book.ReadingLevel, BookNumber = book.BookNumber, BookOrder = book.BookOrder, ModifiedDate = book.ModifiedDate, ModifiedRecordDate = book.ModifiedDate,
            WritingTask = book.WritingTask, WritingTaskStart = book.WritingTaskStart, WritingTaskEnd = book.WritingTaskEnd, ZipFileSizeInBytes = book.ZipFileSizeInBytes
        };

        private static Book Find(int bookID, string language = null)
        {
            return Store.Books.TryGetValue(bookID, out var book) && !book.IsDeleted && (language == null || Store.Same(((Enums.Language)book.LanguageID).ToString(), language)) ? book : null;
        }

        /// <summary>
        /// The books of the user's current language, every level; "dictionaryJson" is this
        /// language's word JSON when it is newer than the app's, else nothing.
        /// </summary>
        public static List<BookChoice> GetBookChoicesWithTokens(BelveDexUser user, DictionaryJSON dictionaryJson)
        {
            var words = _words.GetValueOrDefault(user.CurrentLanguageID);
            bool newer = words != null && (dictionaryJson == null || words.BookJSONDT > dictionaryJson.BookJSONDT || words.DictionaryJSONDT > dictionaryJson.DictionaryJSONDT || words.MappingsJSONDT > dictionaryJson.MappingsJSONDT);
            Store.Put("dictionaryJson", newer ? words : null);
            return Store.Books.Values.Where(b => b.LanguageID == user.CurrentLanguageID && !b.IsDeleted).OrderBy(b => b.ReadingLevel).ThenBy(b => b.BookOrder).Select(Choice).ToList();
        }

        public static byte[] GetBookZip(string language, BookChoice book, string deviceId, int platformID) => Find(book.ID, language) != null ? _zips[book.ID] : Store.Fail<byte[]>("unknown book");

        /// <summary>
        /// The book's JSON with its pictures inline (SVGDict), for the download file by file.
        /// </summary>
        public static Book GetBookData(int readingLevel, BelveDexUser user, BelveDexUser surrogate, string language, int bookID, string directory)
        {
            var book = Find(bookID, language);
            if (book == null)
            {
                return Store.Fail<Book>("unknown book");
            }
            var data = Store.Clone(book);
            data.SVGDict = book.Pages.Select(p => p.ImageFile).Where(f => f != "").Distinct().ToDictionary(f => f, f => Store.Svg);
            return data;
        }

        public static byte[] GetBookMP3(BelveDexUser user, BelveDexUser surrogate, string language, int bookID, string directory) => Find(bookID, language) is Book book ? Narration(book) : Store.Fail<byte[]>("unknown book");

        public static string GetBookSVGWithTokens(BelveDexUser user, string language, int bookID, string directory) => Find(bookID, language) != null ? Store.Svg : Store.Fail<string>("unknown book");

        /// <summary>
        /// An adult saves a book's word timings (the book's JSON as edited); the answer is the
        /// book's new modification date.
        /// </summary>
        public static DateTime? SaveTS(BelveDexUser user, string json)
        {
            var edited = JsonConvert.DeserializeObject<Book>(json);
            var book = Find(edited?.ID ?? -1);
            if (book == null || Store.Caller.UserEnumType == Enums.UserType.Child)
            {
                return Store.Fail<DateTime?>("unknown book");
            }
            book.Pages = edited.Pages;
            book.ModifiedDate = DateTime.UtcNow;
            Zip(book);
            return book.ModifiedDate;
        }

        public static List<UserAnswer> GetUserAnswers(BelveDexUser user, int bookID) => Store.Answers.Where(a => a.UserID == user.ID && a.BookID == bookID).ToList();

        /// <summary>
        /// Keeps the answers under server IDs; after a book's last question the book counts as
        /// answered, well or not as the app graded it, and the app is asked for a store review.
        /// </summary>
        public static List<UserAnswer> SaveUserAnswer(BelveDexUser user, List<UserAnswer> answers, bool isLastQuestion)
        {
            foreach (var answer in answers)
            {
                answer.ID = answer.ID > 0 ? answer.ID : Store.NewID();
                answer.UserID = answer.UserID > 0 ? answer.UserID : user.ID;
                Store.Answers.RemoveAll(a => a.ID == answer.ID);
                Store.Answers.Add(answer);
            }
            if (isLastQuestion && answers.Count > 0)
            {
                var progress = Store.ProgressFor(answers[0].UserID, answers[0].BookID);
                if (progress != null)
                {
                    progress.QuestionsStatus = answers[answers.Count - 1].QuestionsStatus;
                }
                Store.Put("StoreReviewAction", new Widget { DateTimeVal = DateTime.UtcNow });
            }
            return answers;
        }

        /// <summary>
        /// Keeps the activities and marks the pages they read, listened to or recorded.
        /// </summary>
        public static bool SaveActivity(BelveDexUser user, BelveDexUser surrogate, List<UserActivity> activities)
        {
            foreach (var activity in activities)
            {
                activity.BigID = Store.NewID();
                Store.Activities.Add(activity);
                var progress = activity.BookID > 0 ? Store.ProgressFor(activity.UserID, activity.BookID) : null;
                if (progress != null)
                {
                    if (activity.ReadPageNumber >= 0) progress.ReadPage(activity.ReadPageNumber);
                    if (activity.ListenedPageNumber >= 0) progress.ListenPage(activity.ListenedPageNumber);
                    if (activity.RecordedPageNumber >= 0) progress.RecordedPage(activity.RecordedPageNumber);
                }
            }
            return true;
        }

        /// <summary>
        /// A mentor's award for a recording, kept with the recording and the reader's progress.
        /// </summary>
        public static bool SaveUserAward(BelveDexUser user, RecordingAward award)
        {
            if (!Store.Recordings.TryGetValue(award.RecordingID, out var recording))
            {
                return false;
            }
            award.ID64 = award.ID64 > 0 ? award.ID64 : Store.NewID();
            award.MentorID = Store.Caller.ID;
            award.CreatedDT = award.ModifiedDT = DateTime.UtcNow;
            recording.Awards = (recording.Awards ?? new List<RecordingAward>()).Where(a => a.ID64 != award.ID64).Append(award).ToList();
            Store.ProgressFor(recording.UserID, recording.BookID)?.UserAwards.Add(award);
            return true;
        }

        public static CreativeBook GetCreativeBook(BelveDexUser user, int bookID)
        {
            return Store.CreativeBooks.Values.FirstOrDefault(b => b.UserID == user.ID && b.BookID == bookID && !b.IsDeleted) ?? Store.Fail<CreativeBook>("no such book");
        }

        public static List<CreativeBook> GetCreativeBooksForUser(BelveDexUser user) => Store.CreativeBooks.Values.Where(b => b.UserID == user.ID && !b.IsDeleted).ToList();

        public static CreativeBook SaveCreativeBook(BelveDexUser user, CreativeBook book)
        {
            book.ID64 = book.ID64 > 0 ? book.ID64 : Store.NewID();
            book.UserID = book.UserID > 0 ? book.UserID : user.ID;
            book.ModifiedDT = DateTime.UtcNow;
            Store.CreativeBooks[book.ID64] = book;
            return book;
        }

        public static bool DeleteCreativeBook(BelveDexUser user, CreativeBook book)
        {
            if (!Store.CreativeBooks.TryGetValue(book.ID64, out var stored))
            {
                return false;
            }
            stored.IsDeleted = true;
            stored.ModifiedDT = DateTime.UtcNow;
            return true;
        }

        /// <summary>
        /// Takes the app's books that are newer than the server's and answers all of the user's,
        /// deleted ones included.
        /// </summary>
        public static List<CreativeBook> SyncCreativeBooks(BelveDexUser user, List<CreativeBook> books)
        {
            foreach (var book in books.Where(b => !Store.CreativeBooks.TryGetValue(b.ID64, out var stored) || b.ModifiedDT > stored.ModifiedDT))
            {
                book.ID64 = book.ID64 > 0 ? book.ID64 : Store.NewID();
                book.UserID = book.UserID > 0 ? book.UserID : user.ID;
                Store.CreativeBooks[book.ID64] = book;
            }
            return Store.CreativeBooks.Values.Where(b => b.UserID == user.ID).ToList();
        }
    }
}
