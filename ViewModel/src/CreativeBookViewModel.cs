/*
 * Edits one user's creative writing for a book. The constructor loads the locally stored copy from
 * SQLite, or builds a fresh one-page book, and CurrentPage and CurrentPageText read and write the
 * page at CurrentPageIndex, creating that page on first access. SaveCreativeBook writes the book
 * locally and marks it not updated on the server; when online it also pushes the book to the
 * server and may adopt the server's copy. SaveAndSendCreativeBook does the same after setting the
 * status to Submitted. PreviousSavedPageText and PreviousSendText hold the text as of load, save
 * and send, and the two "changed" flags compare against them. Static helpers upload books the
 * server lacks and pull a user's books down, deleting local copies the server marks deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using MobileDAL;
using Common;
using Common.Enums;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ViewModel
{
    public class CreativeBookViewModel : BaseViewModel,IPostInitViewModel
    {
        #region Static Properties
        /// <summary>
        /// Working copy of the book; InitData, InitDataAsync, SaveCreativeBook and
        /// DeleteCurrentCreativeBook each replace it.
        /// </summary>
        Model.CreativeBook _currentCreativeBook;
        Model.Book _currentBook;
        IReachability _reachability;
        public BelveDexUser User;
        #endregion
        public CreativeBookViewModel(
            Model.Book currentBook,
             IBelvedexUser user,
            IReachability reachability)
        {
            _currentBook = currentBook;
            _reachability = reachability;
            // An explicit cast, so a user object that is not a Model.BelveDexUser throws
            // InvalidCastException here.
            User = (Model.BelveDexUser)user;
            // InitData must run before any property is read, because CurrentPage and BookStatus
            // dereference _currentCreativeBook.
            InitData();
        }
        #region Properties
        public Model.CreativePage CurrentPage
        {
            // Reading this getter adds a missing page to Pages, so a plain read can change
            // PageCount; with a one-page book and CurrentPageIndex 3, the read adds page 3 and the
            // count becomes 2.
            get { if (!_currentCreativeBook.Pages.ContainsKey(CurrentPageIndex)) {_currentCreativeBook.Pages.Add(CurrentPageIndex, NewPage(CurrentPageIndex));} return  _currentCreativeBook.Pages[CurrentPageIndex]; }
        }

        private Model.CreativePage NewPage(int currentPageIndex)
        {
            // The page is linked through the current book's ID64; NewCreativeBook overwrites this
            // link with its own book's ID.
            Model.CreativePage res = new Model.CreativePage() { CreativeGroupID = _currentCreativeBook.ID64, PageIndex = currentPageIndex, UserID = User.ID };
            res.ModifiedDate = DateTime.Now; res.ModifiedByID = User.ID;
            return res;
        }

        public string CurrentPageText
        {
            get { return this.CurrentPage.FormattedText; }
            // The setter writes into the page object held in Pages, so the text travels with
            // _currentCreativeBook on the next save.
            set { this.CurrentPage.FormattedText = value; }
        }

        public string TextPlaceholder { get; } = BaseViewModel.LocalizedString("bookVM_Writing_AddText");
        public string StrDeleteBook { get; } = BaseViewModel.LocalizedString("bookVM_Writing_DeleteDraft");

        public string StrDataLose { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_DeleteDraft");

        public string StrSaveChanges { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_SaveChanges");

        public string StrDeleteDraft { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_DataLoss");

        public string StrSendSchool { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_ReadyToSend");

        public string StrSendMentor { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_ReadyToSendToMentor");

        public string StrExitSendToTeacher { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_SendToTeacher");

        public string StrExitSendToMentor { get; set; } = BaseViewModel.LocalizedString("bookVM_Writing_SendToMentor");

        /// <summary>
        /// this is an index in the CreativeBook object. it doesn't mean much outside of this CLass
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// this is controlled from the sidebar, and used to know where to save current data. Static, accessible from anywhere
        /// </summary>
        static Common.Enums.BookViewState _bookStateView;
        /// <summary>
        /// Keeps the value BookViewState held before its last set; both fields are static and
        /// shared by every instance.
        /// </summary>
        static Common.Enums.BookViewState _oldBookStateView;
        public static Common.Enums.BookViewState BookViewState 
        {
            get { return _bookStateView; }
            // The old value is shifted before the new one is stored, so setting the same state
            // twice leaves both fields equal.
            set { _oldBookStateView = _bookStateView; _bookStateView = value; }
        }
        public Common.Enums.BookStatus BookStatus
        {
            get { return _currentCreativeBook.BookStatus; }
            set { _currentCreativeBook.BookStatus = value; }
        }

		public string PreviousSavedPageText;
        public string PreviousSendText;

        public bool IsCurrentPageTextChanged { 
            // Null or empty text never counts as changed, so clearing a page that had saved text
            // still reports false.
            get {return !string.IsNullOrEmpty(CurrentPageText) && this.CurrentPageText != this.PreviousSavedPageText; }
        }
        public bool IsSendTextChanged { 
            // PreviousSendText stays null until a Submitted book is loaded or the book is sent, so
            // any non-empty text counts as changed before then.
            get {return !string.IsNullOrEmpty(CurrentPageText) && this.CurrentPageText != this.PreviousSendText; }
        }
        #endregion
        #region Methods
        public void InitData()
        {
            _currentCreativeBook = SQLiteDAC.ReadCreativeBook(_currentBook.ID, User.ID);
            // ReadCreativeBook reports "nothing stored" with ID equal to int.MinValue and a
            // negative ID64; only when both hold is a new book built.
            if (_currentCreativeBook.ID == int.MinValue && _currentCreativeBook.ID64 < 0) { _currentCreativeBook = NewCreativeBook(); }
            // The baseline is taken after the book is chosen; this read may itself add the page at
            // CurrentPageIndex.
            this.PreviousSavedPageText = this.CurrentPageText;
            if (_currentCreativeBook.BookStatus == Common.Enums.BookStatus.Submitted)
            {
                // Only a Submitted book resets the send baseline; for other books PreviousSendText
                // keeps its previous value, which CancelEdit also leaves in place.
                this.PreviousSendText = this.CurrentPageText;
            }
        }

        /// <summary>
        /// Counts pages present in the dictionary, including any added by reading CurrentPage.
        /// </summary>
        public int PageCount() { return _currentCreativeBook.Pages.Count; }
        
        async private Task< Model.CreativeBook> GetServersCreativeBook()
        {
            // When _currentBook is null the server is asked for book id -1.
            return new EvdeLixClient().GetCreativeBook(User, _currentBook?.ID ?? -1);
        }

        public  async Task<bool> SaveCreativeBook() 
        {
            // This UTC stamp is what InitDataAsync compares against the server copy's ModifiedDT.
            this._currentCreativeBook.ModifiedDT = DateTime.UtcNow;
            // The flag stays false unless SaveCurrentCurrentBookOnServer gets back a book with a
            // positive ID64.
            this._currentCreativeBook.IsUpdatedOnServer = false;
            // The local write result is what is returned when offline or when the server copy is
            // not adopted.
            bool res = SQLiteDAC.WriteCreativeBook(_currentCreativeBook);
            // The baseline is set before the server call so the comparison after it can tell
            // whether the text changed during the upload.
            this.PreviousSavedPageText = this.CurrentPageText;
            if (Reachability.IsOnline())
            {
                // The server save runs in the background and is awaited: the value returned
                // includes the write of the server copy, which replaces _currentCreativeBook only
                // when the page text has not changed since this save.
                Model.CreativeBook creativeBook = await Task.Run(() => SaveCurrentCurrentBookOnServer()).ConfigureAwait(false);
                // A null result or one with a non-positive ID64 leaves the local book as it is.
                if (creativeBook != null && creativeBook.ID64 > 0 && this.CurrentPageText == this.PreviousSavedPageText)
                {
                    _currentCreativeBook = creativeBook;
                    res = SQLiteDAC.WriteCreativeBook(_currentCreativeBook);
                }
                else if (creativeBook != null && creativeBook.ID64 > 0)
                {
                    // The newer text stays; it keeps the server's id, so its next save updates that copy.
                    _currentCreativeBook.ID64 = creativeBook.ID64;
                }
            }
            return  res;
        }

        public async Task<bool> SaveAndSendCreativeBook() 
        {
            // The status is set before saving so Submitted is both written locally and sent to the
            // server.
            this.BookStatus = Common.Enums.BookStatus.Submitted;
            bool ret = await SaveCreativeBook().ConfigureAwait(false);
            // After the save both baselines match the text, so both "changed" flags report false
            // until the text is edited again.
            this.PreviousSavedPageText = this.CurrentPageText;
            this.PreviousSendText = this.CurrentPageText;
            return ret;
        }

        public Model.CreativeBook NewCreativeBook()
        {
            // The local id is the absolute hash of the current local time; ID64 is not set here.
            int id = Math.Abs(DateTime.Now.GetHashCode());
            Model.CreativeBook creativeBook = new Model.CreativeBook() { ID = id, UserID = User.ID, BookStatus = Common.Enums.BookStatus.Unassigned, BookID = _currentBook.ID, LanguageID = _currentBook.LanguageID };
            creativeBook.ModifiedByID = User.ID;
            creativeBook.ModifiedDT=DateTime.UtcNow;
            creativeBook.Pages = new Dictionary<int, CreativePage>();
            // The loop runs once, so a new book has only page 0.
            for (int i = 0; i < 1; i++) //one page per book at the moment
            {
                Model.CreativePage creativePage = NewPage(i);
                // NewPage linked the page to the book held in _currentCreativeBook, which is not
                // this new one, so the link is reset to the new book's ID.
                creativePage.CreativeGroupID = creativeBook.ID;
                creativeBook.Pages.Add(i, creativePage);
            }
            return creativeBook;
        }

        public static List<Model.CreativeBook> GetNotUploadedCreativeBooks(BelveDexUser user = null)
        {
            List<Model.CreativeBook> res = new List<Model.CreativeBook>();
            // A null user is passed to the data layer as id -1.
            if (user == null) { res = SQLiteDAC.ReadNotUploadedCreativeBooks(-1); }
            else { res = SQLiteDAC.ReadNotUploadedCreativeBooks(user.ID); }
            return res;
        }
        
        public static void SyncCreativeBooks(IBelvedexUser user = null)
        {
            // When offline nothing is queued; when online the work runs on a background task that
            // the caller does not wait for.
            if (BaseViewModel.Reachability.IsOnline())
            {
                Task.Run(() => { 
                    // A null user stays null through the cast; any other IBelvedexUser type throws
                    // inside the task.
                    List<Model.CreativeBook> creativeBooks = GetNotUploadedCreativeBooks((BelveDexUser)user);
                    if (creativeBooks.Count > 0)
                    {
                        EvdeLixClient client = new EvdeLixClient();
                        IBelvedexUser activeUser = CurrentUser;
                        // A current user with a negative ID is swapped for SurrogateUser.
                        if (activeUser != null && ((BelveDexUser)activeUser).ID < 0) { activeUser = SurrogateUser; }
                        // The server call uses the passed user first, then the active user, then
                        // SurrogateUser.
                        List<Model.CreativeBook> syncedBooks = client.SyncCreativeBooks(user ?? activeUser ?? SurrogateUser, creativeBooks);
                        if (syncedBooks != null && syncedBooks.Count > 0)
                        {
                            foreach (var creativeBook in syncedBooks)
                            {
                                // Only entries with a positive ID64 are applied; others leave the
                                // local rows untouched.
                                if (creativeBook.ID64 > 0)
                                {
                                    // Books the server marks deleted are removed locally; the rest
                                    // are stored as updated on the server.
                                    if (creativeBook.IsDeleted) { SQLiteDAC.DeleteCreativeBook(creativeBook); }
                                    else
                                    {
                                        creativeBook.IsUpdatedOnServer = true;
                                        SQLiteDAC.WriteCreativeBook(creativeBook);
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        public async Task<bool> InitDataAsync()
        {   //if we come from dashboard with older local creative book, force data from server...
            // Returns true only when the server copy replaced the working copy; offline, a missing
            // server copy or an older one all return false.
            if (BaseViewModel.Reachability.IsOnline())
            {
                Model.CreativeBook serverCreativeBook = await Task.Run(() => { return GetServersCreativeBook(); });
                if (serverCreativeBook != null && serverCreativeBook.ID64 != long.MinValue)
                {
                    // The server copy wins when it is newer, for example a local save at 10:00 UTC
                    // against a server stamp of 10:05, or when the local book has no server id.
                    if (serverCreativeBook.ModifiedDT > _currentCreativeBook.ModifiedDT || _currentCreativeBook.ID64 == long.MinValue)
                    {
                        _currentCreativeBook = serverCreativeBook; _currentCreativeBook.IsUpdatedOnServer = true;
                        SQLiteDAC.WriteCreativeBook(_currentCreativeBook);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reloads the book from SQLite, dropping unsaved text; CurrentPageIndex and
        /// PreviousSendText are kept.
        /// </summary>
        public void CancelEdit() { InitData(); }
        #endregion

        #region DB related
        private Model.CreativeBook SaveCurrentCurrentBookOnServer() 
        {
            Model.CreativeBook result = new EvdeLixClient().SaveCreativeBook(User, _currentCreativeBook); 
            // The flag is set on the working copy in place; SaveCreativeBook then decides whether
            // to take the returned copy.
            if (result != null && result.ID64 > 0) { _currentCreativeBook.IsUpdatedOnServer = true; }
            return result;
        }

        public async void DeleteCurrentCreativeBook() 
        {
            _currentCreativeBook.IsDeleted = true;
            bool deleted = false;
            // Online, the local row is removed only after the server delete succeeds.
            if (BaseViewModel.Reachability.IsOnline()) { deleted = DeleteServersCreativeBook(_currentCreativeBook); if (deleted) { deleted = SQLiteDAC.DeleteCreativeBook(_currentCreativeBook); } }
            if (!deleted) { _currentCreativeBook.IsDeleted = true; deleted = SQLiteDAC.WriteCreativeBook(_currentCreativeBook); } //will be synced later
            // Whatever the outcome, the view model continues with a new empty book.
            _currentCreativeBook = NewCreativeBook();
            
        }
        private bool DeleteServersCreativeBook(Model.CreativeBook creativeBook) { return new EvdeLixClient().DeleteCreativeBook(User, creativeBook); }

        public static List<Model.CreativeBook> UpdateCreativeBooksFromServer(IBelvedexUser user)
        {
            List<Model.CreativeBook> res = null;
            List<Model.CreativeBook> serverCreativebooks = new EvdeLixClient().GetCreativeBooksForUser(user);
            // A null or empty server list returns null rather than an empty list.
            if (serverCreativebooks != null && serverCreativebooks.Count > 0)
            {
                res = serverCreativebooks;
                //serverCreativebooks should not contain any uploaded ones that are not matching
                foreach (var creativeBook in serverCreativebooks) 
                {
                    // Each server book is deleted locally when flagged deleted, otherwise stored
                    // as updated on the server.
                    if (creativeBook.IsDeleted) { SQLiteDAC.DeleteCreativeBook(creativeBook);  }
                    else { creativeBook.IsUpdatedOnServer = true; SQLiteDAC.WriteCreativeBook(creativeBook); }
                }
            }
            return res;
        }
        #endregion
    }
}
