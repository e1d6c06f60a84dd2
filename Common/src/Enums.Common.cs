namespace Common.Enums
{
    // The enums every part shares. Numbers shown by the code (casts, SQL, comments, stored ids)
    // are kept. Where two editions name one thing differently, the names share one value; each
    // enum lists its values in rising order with the stored or printed name of a value first, as
    // ToString() looks names up in that order.

    /// <summary>
    /// English=1 .. Ukrainian=5 as the culture ids of LocalizationHelperWebStatic, whose numbers
    /// SettingsChildView's tabs give SpanishAR, PortugueseBR and SpanishLA; 0 (Any) and
    /// negative values mean no language. ToString().ToLower() names book folders and text keys.
    /// With more than 32 names ToString() finds a value by binary search, so the printed name of a
    /// group is placed where that search lands.
    /// </summary>
    public enum Language
    {
        Any = 0,
        GB = 1, EN = 1, ENGLISH = 1, English = 1,
        DE = 2, Deutch = 2, Deutsch = 2, GERMAN = 2, German = 2, SpanishAR = 2,
        ES = 3, Espanol = 3, PortugueseBR = 3, Spanish = 3, SPANISH = 3,
        Russian = 4, RU = 4, Русский = 4,
        Ukrainian = 5, UA = 5, Ukranian = 5, SpanishLA = 5,
        FR = 6, French = 6,
        English_UK = 7,
        Kurdish = 8,
        Arabic = 9,
        HE = 10,
        Hindi = 11,
        Urdu = 12,
        Afrikaans = 13,
        AfrikaansFirstLanguage = 14,
        Xhosa = 15,
        Zulu = 16,
        IsiZulu = 17,
        SeSotho = 18,
        SAsl = 19,
        Global = 23
    }

    /// <summary>
    /// The keys of the server sets in ServersViewModel: 1 Germany, 2 USA (USCentral1), 3 Germany test.
    /// </summary>
    public enum ConstellationInstance { GermanyProd1 = 1, USAProd1 = 2, GermanyTest1 = 3, USATest1 = 4, UAProd = 5, UATest = 6 }

    /// <summary>
    /// Stored as UserType; adults are below 3 (SQLiteDAC reads adults with UserType&lt;3). Child,
    /// Student, STUDENT and Member name the pupil in different screens.
    /// </summary>
    public enum UserType
    {
        adultuser = 0,
        Teacher = 1, Instructor = 1,
        Parent = 2, ParentMentor = 2,
        Child = 3, Student = 3, STUDENT = 3, Member = 3, OutsideUser = 3,
        Guest = 4,
        LoggedInUser = 6
    }

    /// <summary>
    /// AvatarsSQLite.UserType: 0 child, 1 adult.
    /// </summary>
    public enum AvatarUserType { Child = 0, Adult = 1 }

    public enum UserStatus { MustReenroll = 2 }

    /// <summary>
    /// SchoolUser.Status: 1 is a working account (AccountSelectViewModel), -1 still needs the terms
    /// accepted (SchoolConfirmView).
    /// </summary>
    public enum SchoolUserStatus { NotAcceptedTC = -1, FullyOperational = 1 }

    /// <summary>
    /// User.Status 1 is an active user.
    /// </summary>
    public enum EntityStatus { OK = 1 }

    /// <summary>
    /// Teacher status numbers shown by UserCell: 1 none, -1 invited, -2 pending.
    /// </summary>
    public enum EnumTeacherStatus { PENDING = -2, INVITED = -1, NONE = 1 }

    /// <summary>
    /// Partner 1001 is the app's own sign-in partner.
    /// </summary>
    public enum SchoolProvider { Internal = 1001 }

    /// <summary>
    /// FontID: ABeeZee 2, Memimas (the school font) 3, OpenDyslexic 4; 0 or less is unset. Names are
    /// written into the font-size JSON. Each screen's font buttons name the same three fonts.
    /// </summary>
    public enum Font
    {
        Default = 1,
        ABeeZee = 2, Normal = 2, Arial = 2,
        School = 3, Memimas = 3, Cursive = 3, Comic = 3, Freestyle = 3,
        OpenDyslexic = 4, Dyslexia = 4, Dyslexic = 4, DyslexicFriendly = 4,
        Fibel = 5,
        WeDoOne = 6,
        DigitalK = 7,
        AIBerry = 8,
        System = 9,
        GDL_Verwoerd_UB_Font__includes_math_symbols_ = 10
    }

    /// <summary>
    /// Font size settings, written by name. BigText and TitleText read the sizes stored as
    /// TextAndImage and Title.
    /// </summary>
    public enum TextSetting { TextAndImage = 1, BigText = 1, TextOnly = 2, Title = 3, TitleText = 3 }

    /// <summary>
    /// SyllablesColorTypeID; above 0 is set. The settings screens name the same colour pairs.
    /// </summary>
    public enum SyllablesColorType
    {
        NotSet = 0, None = 0,
        BW = 1, BlackBlack = 1,
        RB = 2, BlueRed = 2,
        BG = 3, BlueGreen = 3,
        BDB = 4, BlueFromIPad = 4, ThreeColor = 4,
        Invisible = 5,
        Gray = 6
    }

    /// <summary>
    /// The book layout. Each generation of the book screen names the same three layouts: text only
    /// (the picture hidden, the text area full screen), text with picture, picture only (the text
    /// area folded away, BookView.LayoutAnimation); a swipe up steps from the picture to the text.
    /// </summary>
    public enum BookViewState
    {
        TextOnly = 1, Text = 1, Illustrations = 1, FullScreen = 1, Hidden = 1, ImagePanelOnly = 1,
        TextImageView = 2, ImageMiddleText = 2, Both = 2, Standard = 2, Small = 2, Cover = 2, TextAndImage = 2, BookView = 2,
        ImageOnly = 3, Image = 3, Words = 3, AllBookView = 3, Full = 3,
        BigText = 4,
        Edit = 5
    }

    public enum BookType
    {
        Any = 0,
        Library = 1,
        Test = 2,
        AssessmentTest = 3, Assessment = 3,
        Video = 4,
        FlashCard = 5,
        WritersWorkshop = 6,
        nonfiction = 7,
        LockedContainerBook = 8
    }

    /// <summary>
    /// CreativeBook.StatusID; a book sent by the pupil is Submitted.
    /// </summary>
    public enum BookStatus { Unknown = 0, Unassigned = 0, Edit = 1, Submitted = 2, Sent = 2, Read = 3, published = 4 }

    public enum CreativePermission { }

    public enum LexicalBookState { }

    /// <summary>
    /// QuestionsStatus: 0 unanswered, 1 answered well (counted as correct by the reports).
    /// </summary>
    public enum QuestionStatus
    {
        Unanswered = 0, None = 0, Unknown = 0,
        AllAnswered = 1, WellDone = 1, Correct = 1, CORRECT = 1, CorrectlyAccepted = 1,
        AnsweredPartial = 2, NotWellDone = 2,
        NEUTRAL = 3
    }

    /// <summary>
    /// The recorder state set by AVManager and shown by the book screen.
    /// </summary>
    public enum RecordingStatus
    {
        Uninitialized = 0, None = 0,
        Initialized = 1, Ready = 1,
        Recording = 2,
        Pause = 3, Paused = 3,
        Finished = 4, Stopped = 4, Stop = 4,
        Playing = 5,
        CantPlaying = 6
    }

    public enum UserAVRecordingState
    {
        none = 0, NotRecorded = 0,
        Recorded = 1, locallyRecorded = 1,
        PartiallyRecorded = 2,
        IsUploading = 3, uploading = 3, UploadingRecording = 3,
        NotRecordedOnThisDevice = 4,
        RecordingCompleteLocal = 5,
        RecordingCompleteDownloaded = 6,
        syncFailed = 7
    }

    /// <summary>
    /// RecMetaData.FileType: 1 audio (as MediaType.Audio), 2 video.
    /// </summary>
    public enum AVFileType { Audio = 1, MP3 = 1, Video = 2 }

    public enum FileType { Recording = 1 }

    public enum CompressionType { Unknown = 0, Wav = 1, Aac = 2 }

    public enum RecordingEncryption { }

    /// <summary>
    /// A recording file name without a context prefix is context 1.
    /// </summary>
    public enum UserFileContext { Practice = 1, CardRobotTutor = 2 }

    /// <summary>
    /// AtomTypeID. The book's xWord dictionary carries the syllable maps that Word.Syllables reads.
    /// </summary>
    public enum WordAtomType { Syllable = 1, xWord = 1 }

    /// <summary>
    /// The sign-in results. The screens of each edition name the same outcomes differently.
    /// </summary>
    public enum LoginResponse
    {
        Success = 1, Succes = 1, Successful = 1, OK = 1, Granted = 1,
        Denied = 2, Fail = 2, IncorrectCredentials = 2, LoginFailed = 2,
        Pending = 3, AccountNotConfirmed = 3, LoginSuccessUnconfirmed = 3,
        SelectSchoolOrPrivate = 4, ShowAccountMenu = 4,
        CreateSchoolOrSelectPrivate = 5, ShowSchoolFinder = 5,
        MustReenroll = 6, AccessRequest = 6,
        OtherError = 7
    }

    /// <summary>
    /// Pending makes the status be worked out on its next read. A sign-in sets NoCheck (named None
    /// or Unknown in other screens).
    /// </summary>
    public enum MentorNotificationResult
    {
        Pending = 0,
        NoCheck = 1, None = 1, Unknown = 1, NotChecked = 1,
        No_Child = 2,
        Logged_In_Not_Child = 3,
        Logged_In_As_Child = 4,
        PartnerIDFound = 5,
        Show = 6,
        Yes = 7,
        PinConfirmed = 8
    }

    public enum SetAccountResult { Success = 0, NonSpecificFailure = 1 }

    public enum PartnerRegistration { None = 0, HomeDelivery = 1, SSO = 2 }

    public enum PartnerUserStatus { ExistingBelveDexUser = 1 }

    public enum PartnerId { }

    public enum Platform { Unknown = 0, Android = 1, iOS = 2, Desktop = 3 }

    public enum AppStore { GooglePlay = 1 }

    /// <summary>
    /// The link parameters; their names, lower-cased, are the query keys.
    /// </summary>
    public enum UniLinkVar { code, EmailVerificationID, homeaccess, Ixnofen_code }

    public enum Filters { Classes = 1, Teachers = 2 }

    public enum BreadCrumb { }

    public enum FeedbackMode { Different = 1 }

    public enum LastNameVarient { Letters = 1, Numbers = 2 }

    /// <summary>
    /// Android request codes; 3 and 27 are also passed as numbers.
    /// </summary>
    public enum RequestList { ChangePassword = 1 }

    public enum LPLevel { Level0, Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, Level10, Level11, Level12 }

    /// <summary>
    /// How a book is opened from the dashboard; the book chooser's own modes are -1 to 3.
    /// </summary>
    public enum OpenBookMode { FromDashboardInProgress = 4, FromDashboardCompleted = 5, FromDashboardToDescribe = 6 }
}
