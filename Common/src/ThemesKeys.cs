/*
 * Names the theme resources for each view's icons and colors as string fields, grouped by screen
 * in regions. Unlike the constants in MessageKeys, these are public static fields that are neither
 * const nor readonly. Callers therefore read the current value at run time, and any code can
 * reassign a field, which changes the key for every later reader in the process. Most values
 * repeat their field names exactly.
 */
namespace Common
{
    /// <summary>
    /// Instances hold nothing; every member is static and is read as ThemesKeys followed by the
    /// field name.
    /// </summary>
    public class ThemesKeys
    {
        #region Base

        /// <summary>
        /// The Base keys cover the book view's next and back arrows and its books button.
        /// </summary>
        public static string BookView_arrowNext = "BookView_arrowNext";         
        public static string BookView_arrowBack = "BookView_arrowBack";        
        public static string BookView_booksBTN = "BookView_booksBTN";        
        
        #endregion

        #region Bookstrip

        // icons
        public static  string BookStrip_pause = "BookStrip_pause";
        /// <summary>
        /// The BookStrip keys come in sets per control, for example record, recordActive and
        /// recordUnActive. Each is a separate resource name, so a new state of a control needs its
        /// own field.
        /// </summary>
        public static  string BookStrip_play = "BookStrip_play";
        public static  string BookStrip_playDisabled = "BookStrip_playDisabled";
        public static  string BookStrip_cancel = "BookStrip_cancel";
        public static  string BookStrip_back = "BookStrip_back";
        public static  string BookStrip_recordCancel = "BookStrip_recordCancel";
        public static  string BookStrip_back_audio = "BookStrip_back_audio";
        public static  string BookStrip_read = "BookStrip_read";
        public static  string BookStrip_readActive = "BookStrip_readActive";
        public static  string BookStrip_listen = "BookStrip_listen";
        public static  string BookStrip_listenActive = "BookStrip_listenActive";
        public static  string BookStrip_volumeActive = "BookStrip_volumeActive";
        public static  string BookStrip_volumeSelected = "BookStrip_volumeSelected";
        public static  string BookStrip_record = "BookStrip_record";
        public static  string BookStrip_recordActive = "BookStrip_recordActive";
        public static  string BookStrip_deleteRecord = "BookStrip_deleteRecord";
        public static  string BookStrip_videoRecordUnActive = "BookStrip_videoRecordUnActive";
        public static  string BookStrip_recordUnActive = "BookStrip_recordUnActive";
        /// <summary>
        /// playRecording and pauseRecording are separate from the play and pause keys above and
        /// name their own resources.
        /// </summary>
        public static  string BookStrip_playRecording = "BookStrip_playRecording";
        public static  string BookStrip_pauseRecording = "BookStrip_pauseRecording";
        public static  string BookStrip_questions = "BookStrip_questions";
        public static  string BookStrip_questionsActive = "BookStrip_questionsActive";
        public static  string BookStrip_questionsUnActive = "BookStrip_questionsUnActive";
        public static  string BookStrip_write = "fSwitchControlClosedCopy3";
        public static  string BookStrip_writeActive = "BookStrip_writeActive";
        public static  string BookStrip_writeUnActive = "BookStrip_writeUnActive";
        #endregion


        #region Sidebar

        /// <summary>
        /// The last key in this region, Sidebar_Hamburger, is spelled with a lowercase b, unlike
        /// the other SideBar keys. Its value keeps that spelling, and lookups match it exactly.
        /// </summary>
        public static string SideBar_accounts = "SideBar_accounts";
        public static string SideBar_FAQs = "SideBar_FAQs";
        public static string SideBar_Subs = "SideBar_Subs";
        public static string SideBar_Settings = "SideBar_Settings";
        public static string SideBar_Switch = "SideBar_Switch";
        public static string SideBar_ChildProgress = "SideBar_ChildProgress";
        public static string Sidebar_Hamburger = "Sidebar_Hamburger";

        #endregion


        #region BookChoiceView

        /// <summary>
        /// Headphones, Book and Mic each have a plain, an Active and a Done key. The questions keys
        /// instead run QuestionsDone, QuestionsActive and QuestionsInactive, followed by three
        /// Circle keys.
        /// </summary>
        public static string BookChoiceView_Headphones = "BookChoiceView_Headphones";
        public static string BookChoiceView_Book = "BookChoiceView_Book";
        public static string BookChoiceView_Mic = "BookChoiceView_Mic";
        public static string BookChoiceView_QuestionsDone = "BookChoiceView_QuestionsDone";


        public static string BookChoiceView_HeadphonesActive = "BookChoiceView_HeadphonesActive";
        public static string BookChoiceView_BookActive = "BookChoiceView_BookActive";
        public static string BookChoiceView_MicActive = "BookChoiceView_MicActive";
        public static string BookChoiceView_QuestionsActive = "BookChoiceView_QuestionsActive";

        public static string BookChoiceView_HeadphonesDone = "BookChoiceView_HeadphonesDone";
        public static string BookChoiceView_BookDone = "BookChoiceView_BookDone";
        public static string BookChoiceView_MicDone = "BookChoiceView_MicDone";
        public static string BookChoiceView_QuestionsInactive = "BookChoiceView_QuestionsInactive";

        /// <summary>
        /// The Circle keys mark the questions item in its inactive, active and done states, beside
        /// the icons above.
        /// </summary>
        public static string BookChoiceView_QuestionsInactiveCircle = "BookChoiceView_QuestionsInactiveCircle";
        public static string BookChoiceView_QuestionsActiveCircle = "BookChoiceView_QuestionsActiveCircle";
        public static string BookChoiceView_QuestionsDoneCircle = "BookChoiceView_QuestionsDoneCircle";

        #endregion

        #region Reporting View

        public static string ReportingView_Calendar = "ReportingView_Calendar";
        public static string ReportingView_Check = "ReportingView_Check";
        public static string ReportingView_Clock = "ReportingView_Clock";

        /// <summary>
        /// The NumberView keys sit in the Reporting View region but carry their own NumberView
        /// prefix.
        /// </summary>
        public static string NumberView_Up = "NumberView_Up";
        public static string NumberView_Down = "NumberView_Down";

        #endregion



        /// <summary>
        /// The keys from here to the end sit outside any region. Most name colors, and most views
        /// have one TopLeft and one BottomRight key.
        /// </summary>
        public static string BookChoiceView_colorProgressNotDone = "BookChoiceView_colorProgressNotDone";
        public static string BookChoiceView_colorProgressDone = "BookChoiceView_colorProgressDone";
        public static string BooksView_colorTopLeft = "BooksView_colorTopLeft";
        public static string BooksView_colorBottomRight = "BooksView_colorBottomRight";

        public static string SettingsView_colorTopLeft = "SettingsView_colorTopLeft";
        public static string SettingsView_colorBottomRight = "SettingsView_colorBottomRight";
        /// <summary>
        /// The sidebar has a single background color key rather than a TopLeft and BottomRight
        /// pair.
        /// </summary>
        public static string Sidebar_BGColor = "Sidebar_BGColor";
       

        public static string MentorLoginView_colorTopLeft = "MentorLoginView_colorTopLeft";
        public static string MentorLoginView_colorBottomRight = "MentorLoginView_colorBottomRight";

        public static string ReaderLoginView_colorTopLeft = "ReaderLoginView_colorTopLeft";
        public static string ReaderLoginView_colorBottomRight = "ReaderLoginView_colorBottomRight";

        public static string SubscriptionsView_colorTopLeft = "SubscriptionsView_colorTopLeft";
        public static string SubscriptionsView_colorBottomRight = "SubscriptionsView_colorBottomRight";

        public static string ReportingView_colorTopLeft = "ReportingView_colorTopLeft";
        public static string ReportingView_colorBottomRight = "ReportingView_colorBottomRight";

        /// <summary>
        /// The two login button keys carry no color in their names, although they sit among the
        /// color keys.
        /// </summary>
        public static string UserLoginView_enterButton = "UserLoginView_enterButton";
        public static string UserLoginView_cancelButton = "UserLoginView_cancelButton";

        /// <summary>
        /// The reporting view has three text color keys: an outer one, a second outer one and an
        /// inner one, each its own resource name.
        /// </summary>
        public static string ReportingView_colorTextOuter = "ReportingView_colorTextOuter";
        public static string ReportingView_colorTextOuter2 = "ReportingView_colorTextOuter2";
        public static string ReportingView_colorTextInner = "ReportingView_colorTextInner";
    }
}
