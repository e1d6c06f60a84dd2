/*
 * Wraps one BookChoice record for the book chooser screen. It derives access rules, status icons
 * and progress percentages from the current user's per-book progress and language settings. It
 * also loads the book's SVG cover, either from a cached file under the documents folder or, when
 * online, from EvdeLixClient, writing the downloaded text to that cache path. LoadImage and
 * BooksChanged raise ImageLoaded after they store SVG text, so listeners know when to redraw.
 * ResizeSVG and ResizeSVGForIE rewrite the first svg element's geometry attributes through
 * XmlDocument and return the rewritten text. The status methods return null for users who are not
 * teachers or when no progress entry exists, and the icon properties map that null to a plain
 * icon.
 */
using Common;
using Common.AV;
using Common.Enums;
using MobileDAL;
using Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace ViewModel
{
    /// <summary>
	/// BookChoiceViewModel.
	/// </summary>
	public class BookChoiceViewModel : BaseViewModel
    {
        private BookChooserViewModel _chooserVM;
        /// <summary>
        /// Source model for this view model; nearly every property reads straight from it, so it
        /// must be non-null (the constructor already dereferences it).
        /// </summary>
        private BookChoice _bookChoice;

        /// <summary>
        /// Root folder that prefixes every book path built here, as in
        /// "&lt;documentsPath&gt;/books/&lt;language&gt;/&lt;id&gt;/book&lt;id&gt;.svg".
        /// </summary>
        private string _documentsPath;
        /// <summary>
        /// File abstraction used for every existence check, read, directory creation and write, and
        /// for turning an XmlDocument back into text.
        /// </summary>
        private IFile _fileSystem;

        /// <summary>
        /// The image loaded handler.
        /// </summary>
        public delegate void ImageLoadedHandler();

        /// <summary>
        /// Raised by LoadImage (unless shouldNotify is false) and by BooksChanged once SVG content
        /// may have changed.
        /// </summary>
        public event ImageLoadedHandler ImageLoaded;

        /// <summary>
        /// These three static getters return constant strings, so every book and every call yields
        /// the same value.
        /// </summary>
        public static string Color_Item
        {
            get { return "78A7FF"; }
        }

        public static string Color_ItemActive
        {
            get { return "EB3D00"; }
        }

        public static string Color_ItemDone
        {
            get { return "4BC400"; }
        }

        /// <summary>
        /// Starts empty, so SVGContent reads as an empty string until LoadImage or BooksChanged
        /// stores something.
        /// </summary>
        private string _svgContent = "";
        private IEnumerable<IRecMetaData> _recordings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModel.BookChoiceViewModel"/> class.
        /// </summary>
        /// <param name="bc">Bc.</param>
        /// <param name="documentsPath">Documents path.</param>
        public BookChoiceViewModel(BookChoice bc, string documentsPath, BookChooserViewModel chooserVM, IFile file)
        {
            _fileSystem = file;
            _bookChoice = bc;
            _documentsPath = documentsPath;
            _chooserVM = chooserVM;
            // Copied once from the model; later changes to bc.IsDownloaded are not seen unless the
            // setter is used.
            IsDownloaded = bc.IsDownloaded;
        }

        /// <summary>
        /// Makes sure an entry exists before indexing, so the indexer cannot throw for an unknown
        /// book. TryAdd simply fails if another thread added the key between the check and the add.
        /// Example: the first call for book 7 adds 0.0 and returns 0.0, and later calls return
        /// whatever the download client has written.
        /// </summary>
        public static double GetDownloadProgress(int bookID)
        {
            if (!DownloadProgress.ContainsKey(bookID))
            {
                DownloadProgress.TryAdd(bookID, 0.0);
            }
            return DownloadProgress[bookID];
        }

        /// <summary>
        /// Shared static dictionary owned by EvdeLixClient, so every BookChoiceViewModel instance
        /// reads the same download figures keyed by book ID.
        /// </summary>
        public static ConcurrentDictionary<int, double> DownloadProgress
        {
            get
            {
                return EvdeLixClient.DownloadProgress;
            }
        }

        /// <summary>
        /// Decision order: users without a subscription only get the first book in the list.
        /// Subscribed users who are not teachers get every book. Teachers may be blocked from a
        /// test book, and are otherwise limited by reading level.
        /// </summary>
        public bool IsAccessible
        {
            get
            {
                bool teacher = CurrentUser.UserEnumType == UserType.Teacher;
                if (IsUserSubscribed)
                {
                    if (teacher)
                    {
                        if (IsTestBook)
                        {
                            // If the user has no entry for this book's language, FirstOrDefault
                            // gives null and the test-book gate is skipped.
                            IUserLanguage userLanguage = CurrentUser.GetLanguages().FirstOrDefault((IUserLanguage x) => x.LanguageID == _bookChoice.LanguageID);
                            // IsRecordingStarted can return null, false or true; only an explicit
                            // true counts as started, so a test book stays locked while recording
                            // has not begun and test books are disabled for the language.
                            if (userLanguage != null && !userLanguage.IsTestBookEnabled && IsRecordingStarted() != true)
                            {
                                return false;
                            }
                        }
                        // Example: with display level 3 and the user's reading level 2, the book
                        // is inaccessible; at level 2 or lower it is accessible.
                        return BookChooserViewModel.CurrentDisplayLevel <= CurrentUser.ReadingLevelForCurrentLanguage;
                    }
                    return true;
                }
                return _bookChoice.IsFirstInList;
            }
        }

        public static event NoSubscriptionHandler NoSubscriptionAlert;

        public bool IsDownloaded { get; set; }

        public bool ShouldShowSubs
        {
            get
            {
                // Subscription prompts appear only for inaccessible books, for users who are not
                // teachers and when no school is set. Example: a non-subscribed user without a
                // school sees the prompt on every book except the first in the list.
                return !this.IsAccessible && CurrentUser.UserEnumType != UserType.Teacher && CurrentSchool == null;
            }
        }

        /// <summary>
        /// Book ID mapped to the UTC time of the last accepted change; it belongs to this instance,
        /// so throttling is per view model.
        /// </summary>
        ConcurrentDictionary<int, DateTime> _changedStamps = new ConcurrentDictionary<int, DateTime>();

        /// <summary>
        /// Throttles change handling to once per three seconds per ID. Example: a call at t=0 is
        /// accepted and stamped, a call at t=2 is rejected without refreshing the stamp, and a call
        /// at t=4 is accepted because the t=0 stamp is older than the cutoff at t=1.
        /// </summary>
        private bool IsChangedAllowed(int id)
        {
            try
            {
                // only allow handling 1x per 3 second or less
                DateTime cutoff = DateTime.UtcNow.AddSeconds(-3);
                if (_changedStamps.ContainsKey(id) && _changedStamps[id] > cutoff)
                    return false;

                if (_changedStamps.ContainsKey(id))
                    _changedStamps[id] = DateTime.UtcNow;
                else
                    _changedStamps.TryAdd(id, DateTime.UtcNow);

                return true;
            }
            catch (Exception ex)
            {
                LogMessage("BookChoiceViewModel.IsChangeAllowed err: "
                           + ex.Message);
                // On any exception the change is let through, so a failure in the throttle never
                // blocks an image refresh.
                return true;
            }
        }

        /// <summary>
        /// Called when [books changed].
        /// </summary>
        /// <param name="id">Identifier.</param>
        private void BooksChanged(int id = -1)
        {
            try
            {
                // Calls with the default id of -1 all share one throttle slot under key -1.
                if (IsChangedAllowed(id))
                {
                    // An ID below 1 means "any book", so every instance reacts; otherwise only the
                    // instance whose ID matches reloads.
                    if (id < 1 || id == ID)
                    {
                        // The file is only re-read when content was already loaded; with empty
                        // content the read is skipped, but ImageLoaded is still raised below.
                        if (SVGContent != null && SVGContent.Trim() != "")
                        {
                            string path = _documentsPath + "/books/" + BookLanguageName + "/" +
                                          _bookChoice.ID + "/book" + _bookChoice.ID + ".svg";

                            if (!_fileSystem.FileExists(path))
                                path = _documentsPath + "/books/" + BookLanguageName + "/" +
                                       _bookChoice.ID + "/book" + _bookChoice.ID + ".svg";

                            // If no file exists at the path, SVGContent keeps its previous value.
                            if (_fileSystem.FileExists(path))
                                SVGContent =
                                    _fileSystem.ReadAllText(path)
                                               .Replace("\r\n", " ")
                                               .Replace("\r", " ")
                                               .Replace("\n", " ")
                                               .Replace("\t", " ");
                        }
                        // Raised whenever the ID matched, whether or not the file was re-read.
                        ImageLoaded?.Invoke();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so listeners receive no ImageLoaded event when reading
                // throws.
                LogMessage("BooksChanged error: " + ex.Message);
                LogMessage("BooksChanged error: " + ex.StackTrace);
            }
        }

        public int TimestamperID
        {
            get
            {
                // Int32.MinValue is returned as a sentinel when no model is attached, instead of
                // throwing.
                if (_bookChoice == null)
                    return Int32.MinValue;
                return _bookChoice.TimestamperID;
            }
        }

        public VMRectangle BookCoverRect { get; set; }

        /// <summary>
        /// Gets the book language.
        /// </summary>
        /// <value>The book language.</value>
        public string BookLanguageName
        {
            // The lower-cased enum name is the language folder segment; for example
            // Language.English gives "english".
            get { return BookLanguage.ToString().ToLower(); }
        }

        /// <summary>
        /// Gets the book language.
        /// </summary>
        /// <value>The book language.</value>
        public Language BookLanguage
        {
            // The model's integer LanguageID is cast directly; a value with no matching enum
            // member has a numeric ToString, which then becomes the folder name.
            get { return (Language)_bookChoice.LanguageID; }
        }

        /// <summary>
        /// Gets the reading level.
        /// </summary>
        /// <value>The reading level.</value>
        public int ReadingLevel
        {
            get { return _bookChoice.ReadingLevel; }
        }

        /// <summary>
        /// Gets the name of the directory.
        /// </summary>
        /// <value>The name of the directory.</value>
        public string DirectoryName
        {
            get { return _bookChoice.DirectoryName; }
        }

        public string WritingTask
        {
            get { return _bookChoice.WritingTask; }
        }

        public double WritingTaskStart
        {
            get { return _bookChoice.WritingTaskStart; }
        }

        public double WritingTaskEnd
        {
            get { return _bookChoice.WritingTaskEnd; }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int ID
        {
            get { return _bookChoice.ID; }
        }

        /// <summary>
        /// Gets the current path.
        /// </summary>
        /// <value>The current path.</value>
        public string CurrentPath
        {
            // Same folder that LoadImage writes into, without the file name. Example:
            // documentsPath "/docs", English and ID 12 give "/docs/books/english/12".
            get { return _documentsPath + "/books/" + BookLanguage.ToString().ToLower() + "/" + _bookChoice.ID; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            // Title is upper-cased when the current user prefers capitalized text; the model's own
            // title is not changed.
            get { return CurrentUser.IsCapitalizedText ? _bookChoice.Title.ToUpper() : _bookChoice.Title; }
        }

        /// <summary>
        /// Gets the SVG content.
        /// </summary>
        /// <value>The SVG content.</value>

        public string SVGContent
        {
            // The getter removes every backslash and turns a null backing field into an empty
            // string, so callers never receive null.
            get { return _svgContent?.Replace("\\", "") ?? ""; }
            set
            {
                // A null assignment is ignored and keeps the previous content. Other values have
                // line breaks and tabs flattened to single spaces, so stored SVG is always one
                // line.
                if (value != null)
                    _svgContent = value
                                  .Replace("\r\n", " ")
                                  .Replace("\r", " ")
                                  .Replace("\n", " ")
                                  .Replace("\t", " ");
            }
        }

        /// <summary>
        /// LoadImage clears this flag after reading the cached file.
        /// </summary>
        public bool IsSVGContentUpdated { get; set; }

        public BookChoice BookChoice
        {
            get
            {
                return this._bookChoice;
            }
        }

        /// <summary>
        /// Variant that gives the svg element fixed pixel width and height and a fixed 1000 by 1000
        /// viewBox, instead of the percentage sizing used by ResizeSVG.
        /// </summary>
        public string ResizeSVGForIE(string SVGContent, double width, double height)
        {
            // Input that is null or lacks "svg" in any letter case is returned untouched, without
            // parsing.
            if (SVGContent == null || !SVGContent.ToLower().Contains("svg"))
                return SVGContent;

            bool viewBoxFoundAndSet = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                // Malformed XML makes LoadXml throw; the catch below then returns null, unlike the
                // untouched return for non-SVG input.
                xmlDoc.LoadXml(SVGContent);

                // Only the first matching element is rewritten; any nested svg elements are left
                // as they are.
                XmlNodeList svgNode = xmlDoc.GetElementsByTagName("svg");
                
                if (svgNode != null && svgNode.Count > 0)
                {
                    XmlNode svgAttrib = svgNode[0];
                    // Removing an attribute that is absent is harmless; the call just finds
                    // nothing to remove.
                    svgAttrib.Attributes.RemoveNamedItem("image-rendering");
                    // The loop changes attribute values only, not the attribute collection, so
                    // enumeration stays valid.
                    foreach (XmlAttribute attrib in svgAttrib.Attributes)
                    {
                        if (attrib.Name == "x")
                        {
                            attrib.Value = "0px";
                        }
                        if (attrib.Name == "y")
                        {
                            attrib.Value = "0px";
                        }
                        if (attrib.Name == "width")
                        {
                            // Invariant culture keeps a dot as the decimal separator, so 320.5 is
                            // written as "320.5" in any locale.
                            attrib.Value = width.ToString(CultureInfo.InvariantCulture);
                        }
                        if (attrib.Name == "height")
                        {
                            attrib.Value = height.ToString(CultureInfo.InvariantCulture);
                        }
                        // viewBox and viewport are matched case-insensitively, and finding either
                        // one suppresses the fallback attribute added below.
                        if (attrib.Name.ToLower() == "viewbox")
                        {
                            attrib.Value = "0 0 1000 1000";
                            viewBoxFoundAndSet = true;
                        }
                        if (attrib.Name.ToLower() == "viewport")
                        {
                            attrib.Value = "0 0 1000 1000";
                            viewBoxFoundAndSet = true;
                        }
                        // Both the standalone enable-background attribute and an inline style
                        // containing it are reset to the same value; the inline style is replaced
                        // as a whole, dropping any other declarations in it.
                        if (attrib.Name.ToLower() == "enable-background")
                        {
                            attrib.Value = "new 0 0 100 80";
                        }
                        if (attrib.Name.ToLower() == "style")
                        {
                            if (attrib.Value.ToLower().Contains("enable-background"))
                            {
                                attrib.Value = "enable-background:new 0 0 100 80";
                            }
                        }
                    }

                    // When neither attribute exists, one named in lowercase "viewbox" is appended
                    // with the fixed 1000 by 1000 box.
                    if (!viewBoxFoundAndSet)
                    {
                        XmlAttribute viewbox = xmlDoc.CreateAttribute("viewbox");
                        viewbox.Value = "0 0 1000 1000";
                        svgAttrib.Attributes.Append(viewbox);
                    }
                }
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("rect");
                
                if (svgNode != null && svgNode.Count > 0)
                {
                    foreach (XmlAttribute attrib in svgNode[0].Attributes)
                    {
                        if (attrib.Name == "width")
                        {
                            attrib.Value = width.ToString(CultureInfo.InvariantCulture);
                        }
                        if (attrib.Name == "height")
                        {
                            attrib.Value = height.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }

                // Inside this method the parameter named SVGContent hides the property, so this
                // assigns the parameter; the view model's stored content is unchanged, and the
                // caller gets the text only through the return value.
                SVGContent = this._fileSystem.XMLDocumentToString(xmlDoc);

                return SVGContent;
            }
            catch (Exception svgEx)
            {
                // Any parse or serialization error is logged and reported as null.
                LogMessage("ResizeSVG Error: " + svgEx.Message);
                return null;
            }
        }

        /// <summary>
        /// Makes the first svg element fill its container (width and height 100%) while setting the
        /// coordinate box to the given size, with the same parameter shadowing of the SVGContent
        /// property as ResizeSVGForIE.
        /// </summary>
        public string ResizeSVG(string SVGContent, double width, double height)
        {
            if (SVGContent == null || !SVGContent.ToLower().Contains("svg"))
                return SVGContent;
            

            bool viewBoxFoundAndSet = false;
            
            try
            {

                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.LoadXml(SVGContent);

                XmlNodeList svgNode = xmlDoc.GetElementsByTagName("svg");
                if (svgNode != null && svgNode.Count > 0)
                {
                    XmlNode svgAttrib = svgNode[0];
                    svgAttrib.Attributes.RemoveNamedItem("image-rendering");
                    foreach (XmlAttribute attrib in svgAttrib.Attributes)
                    {
                        if (attrib.Name == "x")
                        {
                            attrib.Value = "0px";
                        }
                        if (attrib.Name == "y")
                        {
                            attrib.Value = "0px";
                        }
                        if (attrib.Name == "width")
                        {
                            attrib.Value = "100%";
                        }
                        if (attrib.Name == "height")
                        {
                            attrib.Value = "100%";
                        }
                        if (attrib.Name.ToLower() == "viewbox")
                        {
                            // Math.Round rounds halves to even, and the results are whole numbers,
                            // so no decimal separator appears. Example: width 799.6 and height
                            // 600.4 give "0 0 800 600", and 2.5 would round to 2.
                            attrib.Value = "0 0 " + (Math.Round(width)) + " " + (Math.Round(height));
                            viewBoxFoundAndSet = true;
                        }
                        if (attrib.Name.ToLower() == "viewport")
                        {
                            attrib.Value = "0 0 " + (Math.Round(width)) + " " + (Math.Round(height));
                            viewBoxFoundAndSet = true;
                        }
                        if (attrib.Name.ToLower() == "enable-background")
                        {
                            // Uses the same rounded size as the viewBox, so the background box and
                            // the coordinate box agree.
                            attrib.Value = "new 0 0 " + (Math.Round(width)) + " " + (Math.Round(height));
                        }
                        if (attrib.Name.ToLower() == "style")
                        {
                            if (attrib.Value.ToLower().Contains("enable-background"))
                            {
                                attrib.Value = "enable-background:new 0 0 " + (Math.Round(width)) + " " + (Math.Round(height));
                            }
                        }
                    }

                    if (!viewBoxFoundAndSet)
                    {
                        // The fallback attribute is again named in lowercase "viewbox" and uses
                        // the rounded size.
                        XmlAttribute viewbox = xmlDoc.CreateAttribute("viewbox");
                        viewbox.Value = "0 0 " + (Math.Round(width)) + " " + (Math.Round(height));
                        svgAttrib.Attributes.Append(viewbox);
                    }
                }
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("rect");
                if (svgNode != null && svgNode.Count > 0)
                {
                    foreach (XmlAttribute attrib in svgNode[0].Attributes)
                    {
                        if (attrib.Name == "width")
                        {
                            attrib.Value = "100%";
                        }
                        if (attrib.Name == "height")
                        {
                            attrib.Value = "100%";
                        }
                    }
                }

                // Assigns the shadowing parameter, not the property; only the return value carries
                // the result.
                SVGContent = this._fileSystem.XMLDocumentToString(xmlDoc);

                return SVGContent;
            }
            catch (Exception svgEx)
            {
                // Errors are logged under the same message prefix as ResizeSVGForIE and give null.
                LogMessage("ResizeSVG Error: " + svgEx.Message);
                return null;
            }
        }


        /// <summary>
        /// Loads the image.
        /// </summary>
        public void LoadImage(bool shouldNotify = true)
        {
            // Tries the cached file first; only when it is missing and the device is online does
            // it download, clean and cache the SVG. Offline with no cache, nothing is loaded and
            // no event fires.
            try
            {
                // Must stay identical to the path that WriteAllText uses below; otherwise the
                // cache would never be found on the next call.
                string path = _documentsPath + "/books/" + BookLanguageName + "/" + _bookChoice.ID + "/book" +
                              _bookChoice.ID + ".svg";

                if (_fileSystem.FileExists(path))
                {
                    // The setter flattens line breaks, so cached text is stored as one line.
                    SVGContent = _fileSystem.ReadAllText(path);
                    IsSVGContentUpdated = false;
                    if (shouldNotify)
                        this.ImageLoaded?.Invoke();
                }
                else if (Reachability.IsOnline())
                {
                    LogMessage("get svg for book");

                    // A new client is created on each download; the request carries the user's
                    // tokens, the language name and the book's directory.
                    EvdeLixClient mc = new EvdeLixClient();
                    SVGContent = mc.GetBookSVGWithTokens(CurrentUserViewModel.User as BelveDexUser, BookLanguage.ToString(),
                                                         _bookChoice.ID, this._bookChoice.DirectoryName);
                    if (SVGContent == "")
                        return;

                    // clean up svg a little...
                    SVGContent = SVGContent
                                 .Replace("\r\n", " ")
                                 .Replace("\r", " ")
                                 .Replace("\n", " ")
                                 .Replace("\t", " ")
                                 .Replace("\\", " ")
                                 .Trim();

                    // don't cache book if it's not an actual SVG
                    if (!SVGContent.ToLower().Contains("<svg") ||
                        SVGContent.ToLower().Contains("error occured"))
                        return;

                    // Each level (books, language, book ID) is created in turn from the outside
                    // in, so WriteAllText finds every parent folder present.
                    if (!this._fileSystem.DirectoryExists(_documentsPath + "/books"))
                        this._fileSystem.CreateDirectory(_documentsPath + "/books");

                    if (!this._fileSystem.DirectoryExists(_documentsPath + "/books/" + BookLanguageName))
                        this._fileSystem.CreateDirectory(_documentsPath + "/books/" + BookLanguageName);

                    if (!this._fileSystem.DirectoryExists(_documentsPath + "/books/" + BookLanguageName + "/" +
                                                          _bookChoice.ID))
                        this._fileSystem.CreateDirectory(_documentsPath + "/books/" + BookLanguageName + "/" +
                                                         _bookChoice.ID);

                    // Writes the cleaned text, so the next call reads it from the cache instead of
                    // downloading again.
                    this._fileSystem.WriteAllText(path, SVGContent);

                    if (shouldNotify)
                        this.ImageLoaded?.Invoke();
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged; SVGContent keeps whatever was assigned before the
                // exception, and no ImageLoaded event is raised.
                LogMessage("LoadImage() error: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a progress entry for a book opened for the first time, then, if SaveState is
        /// true, records the book, language, class and per-language level in the user's state and
        /// saves it.
        /// </summary>
        public void BookChosen(Book book, bool SaveState = true)
        {
            // A new entry is added only when the progress dictionary exists and has no entry for
            // this book; when the dictionary is null, no progress is created.
            if ((Progress == null) && (((BelveDexUser)CurrentUser).BooksProgress != null) && (((BelveDexUser)CurrentUser).BooksProgress.ContainsKey(_bookChoice.ID) == false))
            {
                ((BelveDexUser)CurrentUser).BooksProgress.Add(_bookChoice.ID, new UserBookProgress(CurrentUser.ID, book));
            }
            if (SaveState == true)
            {
                CurrentUser.State.BookID = book.ID;
                CurrentUser.State.LanguageID = (int)CurrentLanguage;
                // int.MinValue is stored as the class ID when no class is selected.
                if ((CurrentClassViewModel == null) || (CurrentClassViewModel.Class == null))
                {
                    CurrentUser.State.ClassID = int.MinValue;
                }
                else
                {
                    CurrentUser.State.ClassID = CurrentClassViewModel.Class.ID;
                }
                // Only the five listed languages store a level; for any other language every level
                // field is left unchanged.
                switch (CurrentLanguage)
                {
                    case Language.English:
                        {
                            CurrentUser.State.EnglishLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        }
                    case Language.Spanish:
                        {
                            CurrentUser.State.SpanishLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        }
                    case Language.Deutch:
                        {
                            CurrentUser.State.GermanLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        }
                    case Language.Ukrainian:
                        {
                            CurrentUser.State.UkrainianLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        }
                    case Language.Russian:
                        {
                            CurrentUser.State.RussianLevelID = BookChooserViewModel.CurrentDisplayLevel;
                            break;
                        }
                }
                CurrentUser.State.ModifiedDT = DateTime.UtcNow;
                // Every choice resets the saved page number to 0 and stamps the modification time
                // in UTC before SaveState runs.
                CurrentUser.State.PageNum = 0;
                CurrentUserViewModel.SaveState();
            }
        }

        /// <summary>
        /// Looked up again on every access, so it reflects the user's dictionary at that moment; it
        /// is null when the dictionary is null or has no entry for this book.
        /// </summary>
        public UserBookProgress Progress
        {
            get
            {
                if ((((BelveDexUser)CurrentUser).BooksProgress != null) && (((BelveDexUser)CurrentUser).BooksProgress.ContainsKey(_bookChoice.ID) == true))
                {
                    return ((BelveDexUser)CurrentUser).BooksProgress[_bookChoice.ID];
                }
                return null;
            }
        }


        /// <summary>
        /// The three states map to three icons: null (not a teacher or no progress) gives the plain
        /// icon, false gives the active icon and true gives the done icon.
        /// </summary>
        public string ListenIconPath
        {
            get
            {
                if (this.IsListenDone() == null)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_Headphones, "V1");
				}
				else if (this.IsListenDone() == false)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_HeadphonesActive, "V1");
				}
				else
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_HeadphonesDone, "V1");
				}
            }
        }
       
        
        /// <summary>
        /// Same three-state mapping as ListenIconPath, driven by IsReadDone.
        /// </summary>
        public string ReadIconPath
        {
            get
            {
                if (this.IsReadDone() == null)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_Book, "V1");
				}
				else if (this.IsReadDone() == false)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_BookActive, "V1");
				}
				else
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_BookDone, "V1");
				}
            }
        }
        public string RecordIconPath
        {
            get
            {
				if (this.IsRecordDone() == false)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_Mic, "V1");
				}
                else
                {
					return GetIcon(Common.ThemesKeys.BookChoiceView_Mic, "V1");
                }
            }
        }
        /// <summary>
        /// Same three-state mapping, driven by IsQuestionsDone, whose null means the required
        /// activities are not finished yet.
        /// </summary>
        public string QuestionsIconPath
        {
            get
            {
                if (this.IsQuestionsDone() == null)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_QuestionsInactive, "V1");
				}
				else if (this.IsQuestionsDone() == false)
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_QuestionsActive, "V1");
				}
				else
				{
					return GetIcon(Common.ThemesKeys.BookChoiceView_QuestionsDone, "V1");
				}
            }
        }

        public bool? IsListenDone()
        {
            // A negative ListenedCurrentPage counts as not started and gives null rather than
            // false.
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null) && (Progress.ListenedCurrentPage >= 0))
            {
                if (Progress.IsBookListened == true)
                    return true;
                else
                    return false;
            }
            else
            {
                return null;
            }
        }
        public bool? IsReadDone()
        {
            // As with listening, a negative ReadCurrentPage gives null rather than false.
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null) && (Progress.ReadCurrentPage >= 0))
            {
                if (Progress.IsBookRead == true)
                    return true;
                else
                    return false;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Recording awards stored in SQLite take priority; if there are none, it falls back to the
        /// progress entry's count, provided its award list exists. Example: 0 database rows and a
        /// progress count of 2 return 2.
        /// </summary>
        public int AwardsCount()
        {
            var recs = SQLiteDAC.GetRecordingAwards(CurrentUser.ID, _bookChoice.ID);
            if (recs.Count > 0)
                return recs.Count;

            if (Progress != null && Progress.UserAwards != null)
                return Progress.AwardsCount;

            return 0;
        }
        public int? RecordedPages()
        {
            // The page count is returned only for teachers with a progress entry; everyone else
            // gets null.
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null))
            {
                return Progress.RecordedBookPages;
            }
            else
            {
                return null;
            }
        }
        public bool? IsRecordDone()
        {
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null))
            {
                if (Progress.IsBookRecorded == true)
                    return true;
                else
                    return false;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Reads Progress directly, so it needs a progress entry. A test book leaves one page out
        /// of the total. Example: a test book with 11 pages and 5 recorded gives 5 / (10 × 0.01) =
        /// 50. A normal 8-page book with 3 recorded gives 37.5, which rounds to even as 38.
        /// </summary>
        public int RecordsPercentComplete()
        {
            if (Progress.RecordedBookPages >= 1)
            {
                int numberOfPages = this.IsTestBook ? Progress.NumberOfPages - 1 : Progress.NumberOfPages;
                return Convert.ToInt32(Math.Round((Progress.RecordedBookPages) / (numberOfPages * 0.01)));
            }
            else
            {
                return 0;
            }
        }
        public bool? IsRecordingStarted()
        {
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null))
            {
                if (Progress.IsBookRecordingStarted == true)
                    return true;
                else
                    return false;
            }
            else
            {
                return null;
            }
        }
        public bool? IsTaskRecorded()
        {
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null))
            {
                if (Progress.IsTaskRecorded == true)
                    return true;
                else
                    return false;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns true when every required activity is done and questions have a nonzero status.
        /// It returns false when those activities are done but questions are still at 0, and null
        /// otherwise. All three requirements default to true when the user has no setting for this
        /// language.
        /// </summary>
        public bool? IsQuestionsDone()
        {
            bool isReadingRequired = true;
            bool isListeningRequired = true;
            bool isRecordingRequired = true;
            if (CurrentUser.UserEnumType == UserType.Teacher)
            {
                // An empty language list is filled once from SQLite and stored on the user, so
                // later calls reuse it.
                if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                    ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;

                foreach (UserLanguage userLanguage in ((BelveDexUser)CurrentUser).Languages)
                {
                    if (userLanguage.LanguageID == BookChoice.LanguageID)
                    {
                        isReadingRequired = userLanguage.IsReadingRequired;
                        isListeningRequired = userLanguage.IsListeningRequired;
                        isRecordingRequired = userLanguage.IsRecordingRequired;
                        // The first entry for this book's language wins.
                        break;
                    }
                }
                if (IsTestBook == true)
                {
                    // For test books the language setting for recording is overridden.
                    isRecordingRequired = true; // Test books always require recording
                    if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null))
                    {
                        if ((IsRecordDone() != null) && (IsRecordDone() == true))
                        {
                            // For a recorded test book the answer depends only on QuestionsStatus;
                            // reading and listening are not checked in this branch.
                            if (Progress.QuestionsStatus != 0)
                                return true;
                            else if ((IsRecordDone() != null) && (IsRecordDone() == true))
                                return false;
                        }
                    }
                }
            }
            if ((CurrentUser.UserEnumType == UserType.Teacher) && (Progress != null))
            {
                // Example: reading not required, the book listened to and recorded,
                // QuestionsStatus 0 gives false, so the active questions icon is shown.
                if ((Progress.IsBookRead == true || isReadingRequired == false) &&
                    (Progress.IsBookListened == true || isListeningRequired == false) &&
                    (((IsRecordDone() != null) && (IsRecordDone() == true)) || isRecordingRequired == false))
                {
                    if (Progress.QuestionsStatus != 0)
                        return true;
                    else if ((Progress.IsBookRead == true || isReadingRequired == false) &&
                    (Progress.IsBookListened == true || isListeningRequired == false) &&
                    (((IsRecordDone() != null) && (IsRecordDone() == true)) || isRecordingRequired == false))
                        return false;
                }
            }
            // Users who are not teachers, and teachers whose required activities are not all done,
            // end here with null.
            return null;
        }

        public bool IsBookViewedRequired
        {
            get
            {
                // Unlike IsQuestionsDone, the default here is false, so a missing language setting
                // makes reading not required for the percentage.
                bool isBookViewedRequired = false;
                if (CurrentUser.UserEnumType == UserType.Teacher)
                {
                    if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                        ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;

                    foreach (UserLanguage userLanguage in ((BelveDexUser)CurrentUser).Languages)
                    {
                        if (userLanguage.LanguageID == BookChoice.LanguageID)
                        {
                            return userLanguage.IsReadingRequired;
                        }
                    }
                }
                return isBookViewedRequired;
            }
        }

        public bool IsBookListenRequired
        {
            get
            {
                bool isBookListenRequired = false;
                if (CurrentUser.UserEnumType == UserType.Teacher)
                {
                    if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                        ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;

                    foreach (UserLanguage userLanguage in ((BelveDexUser)CurrentUser).Languages)
                    {
                        if (userLanguage.LanguageID == BookChoice.LanguageID)
                        {
                            return userLanguage.IsListeningRequired;
                        }
                    }
                }
                return isBookListenRequired;
            }
        }

        public bool IsBookRecordingRequired
        {
            get
            {
                bool isBookRecordingRequired = false;
                if (CurrentUser.UserEnumType == UserType.Teacher)
                {
                    // Test books need recording even before the language settings are consulted.
                    if (this.IsTestBook == true)
                        return true;

                    if (((BelveDexUser)CurrentUser).Languages.Count == 0)
                        ((BelveDexUser)CurrentUser).Languages = SQLiteDAC.ReadUserLanguages((BelveDexUser)CurrentUser).Languages;

                    foreach (UserLanguage userLanguage in ((BelveDexUser)CurrentUser).Languages)
                    {
                        if (userLanguage.LanguageID == BookChoice.LanguageID)
                        {
                            return userLanguage.IsRecordingRequired;
                        }
                    }
                }
                return isBookRecordingRequired;
            }
        }

        public float ProgressPercent
        {
            get
            {
                UserBookProgress progress = this.Progress;
                // Users who are not teachers and books with no progress entry always show 0.
                if (progress == null || CurrentUser.UserEnumType != UserType.Teacher)
                    return 0;

                // An answered book shows 100 whatever its per-activity metrics are.
                if (progress.IsAnswered == true)
                    return 100;
                else
                    return PercentProgress;
            }
        }

        /// <summary>
        /// Averages one percentage per required activity plus one for questions. Each value is
        /// divided by the count and truncated separately before summing. Example: 5 of 10 pages
        /// read (50), listening not required, recording 38 and questions 0 give 16 + 12 + 0 = 28.
        /// </summary>
        public int PercentProgress
        {
            get
            {
                if (Progress != null)
                {
                    // Guards the page-based divisions below against a zero page count.
                    if (Progress.NumberOfPages == 0)
                        return 0;
                    List<double> metricsList = new List<double>();
                    if (IsBookViewedRequired)
                    {
                        int pagesCnt = Progress.ReadPagesDict.Keys.Count;
                        // Page percentages come from the number of distinct keys in each
                        // dictionary over the page count, so 5 keys out of 10 pages give 50.
                        metricsList.Add(pagesCnt == 0 ? 0 : (pagesCnt / (Progress.NumberOfPages * 0.01)));
                    }
                    if (IsBookListenRequired)
                    {
                        int pagesCnt = Progress.ListenedPagesDict.Keys.Count;
                        metricsList.Add(pagesCnt == 0 ? 0 : (pagesCnt / (Progress.NumberOfPages * 0.01)));
                    }
                    if (IsBookRecordingRequired)
                    {
                        // A null IsRecordDone counts as 0% instead of calling
                        // RecordsPercentComplete.
                        metricsList.Add(IsRecordDone() == null ? 0 : RecordsPercentComplete());
                    }
                    // The questions metric is always added, so the list is never empty and
                    // dividing by its count is safe.
                    metricsList.Add(Progress.QuestionsStatus == 0 ? 0 : 100);
                    int averageProgressPercent = 0;
                    foreach (double x in metricsList)
                    {
                        averageProgressPercent += (int)(x * 1.0 / metricsList.Count());
                    }
                    if (Convert.ToInt32(averageProgressPercent) == 0 && averageProgressPercent > 0)
                        return 1;

                    return Convert.ToInt32(averageProgressPercent);
                }
                return 0;
            }
        }

        public bool IsTestBook
        {
            get
            {
                return _bookChoice.IsTestBook;
            }
        }

        public BookType BookType
        {
            get
            {
                return _bookChoice.BookType;
            }
        }


        public bool IsAiResultsEnabled
        {
            get
            {
                // Returns true for every book, whatever its type or the user's settings.
                return true;
            }
        }
    }
}
