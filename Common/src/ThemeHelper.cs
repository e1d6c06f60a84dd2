/*
 * Builds a three-level lookup table of theme resources: the outer key picks a resource kind (the
 * "Icons" or "Colors" string), the middle key is a ThemesKeys entry, and the inner key is a theme
 * name ("proto" or "V1") whose value is a colour string or an image path. GetDictionary builds the
 * table from scratch on every call, stores it in the one static field, and returns that same
 * object. The private Add helper writes into that field, so it only works after GetDictionary has
 * created the outer and middle levels it indexes into. The theme and resource names are public
 * static string fields, and every lookup into the table must use the same strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Common
{
    /// <summary>
    /// Holds no per-instance state; the only state is the static _localDict field, which is shared
    /// by every caller and replaced wholesale each time GetDictionary runs.
    /// </summary>
    public static class ThemeHelper
    {

        #region Private Members
        

        /// <summary>
        /// Shaped as resource kind -&gt; ThemesKeys entry -&gt; theme name -&gt; value. Stays null
        /// until the first GetDictionary call, and after each call it refers to the object that
        /// call returned. All three levels use the default string comparer, which is ordinal and
        /// case-sensitive, so "v1" would not find the "V1" entry.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> _localDict;

        #endregion

        #region Public Methods
        /// <summary>
        /// Inserts one theme value under an existing resource kind and key. Both indexers throw
        /// KeyNotFoundException when that level is missing, and the whole call throws
        /// NullReferenceException if GetDictionary has never run. Dictionary.Add throws
        /// ArgumentException when the theme is already present, so each (resource, key, theme)
        /// triple can be written only once.
        /// </summary>
        private static void Add(string resource, string theme, string key, string value)
        {
            // The parameter order is resource, theme, key, but the indexing order is resource,
            // key, theme. For example, Add(colors, V1, someKey, "#000000") writes to
            // _localDict["Colors"][someKey]["V1"].
            _localDict[resource][key].Add(theme, value);
        }

        /// <summary>
        /// Returns the full table. Callers read it as result[icons or colors][ThemesKeys
        /// entry][proto or V1]. For example,
        /// result["Colors"][ThemesKeys.BooksView_colorTopLeft]["V1"] gives "#29c5ff". Each call
        /// allocates a new table, so repeated calls are not cached, and a table returned earlier is
        /// no longer the one held in _localDict.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetDictionary()
        {
            // A fresh outer dictionary is created on each call instead of reusing the old one.
            // Without this, the Add calls below would hit keys already added by an earlier call
            // and throw ArgumentException on the second call.
            _localDict = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            // Both resource kinds must exist before any middle-level entry is added, because every
            // following line indexes _localDict[icons] or _localDict[colors] directly.
            _localDict.Add(icons, new Dictionary<string, Dictionary<string, string>>());
            _localDict.Add(colors, new Dictionary<string, Dictionary<string, string>>());

            // Each entry follows the same two steps: create the inner dictionary for the key, then
            // add one value per theme. If two ThemesKeys members held the same string, the second
            // creation would throw ArgumentException and abort the whole build.
            _localDict[colors].Add(ThemesKeys.BookChoiceView_colorProgressDone, new Dictionary<string, string>());
            // Both themes use the same literal here, so swapping themes does not change this
            // progress colour.
            _localDict[colors][ThemesKeys.BookChoiceView_colorProgressDone].Add(proto, "#7ef968");
            _localDict[colors][ThemesKeys.BookChoiceView_colorProgressDone].Add(V1, "#7ef968");

            _localDict[colors].Add(ThemesKeys.BookChoiceView_colorProgressNotDone, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.BookChoiceView_colorProgressNotDone].Add(proto, "#d3d3d3");
            _localDict[colors][ThemesKeys.BookChoiceView_colorProgressNotDone].Add(V1, "#d3d3d3");

            // The proto value comes from a Colors member and the V1 value is a literal. The proto
            // result therefore depends on whatever that member holds when this line runs.
            _localDict[colors].Add(ThemesKeys.BooksView_colorTopLeft, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.BooksView_colorTopLeft].Add(proto, Colors.gradientLightBlue);
            _localDict[colors][ThemesKeys.BooksView_colorTopLeft].Add(V1, "#29c5ff");

            _localDict[colors].Add(ThemesKeys.BooksView_colorBottomRight, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.BooksView_colorBottomRight].Add(proto, Colors.gradientDarkBlue);
            _localDict[colors][ThemesKeys.BooksView_colorBottomRight].Add(V1, "#e065ff");

            // SettingsView gets exactly the same pair of values as BooksView, top-left and
            // bottom-right alike. To change one screen's gradient alone, change only that screen's
            // lines.
            _localDict[colors].Add(ThemesKeys.SettingsView_colorTopLeft, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.SettingsView_colorTopLeft].Add(proto, Colors.gradientLightBlue);
            _localDict[colors][ThemesKeys.SettingsView_colorTopLeft].Add(V1, "#29c5ff");

            _localDict[colors].Add(ThemesKeys.SettingsView_colorBottomRight, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.SettingsView_colorBottomRight].Add(proto, Colors.gradientDarkBlue);
            _localDict[colors][ThemesKeys.SettingsView_colorBottomRight].Add(V1, "#e065ff");

            _localDict[colors].Add(ThemesKeys.Sidebar_BGColor, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.Sidebar_BGColor].Add(proto, "#004270");
            _localDict[colors][ThemesKeys.Sidebar_BGColor].Add(V1, "#004270");

            // The two login screens share the same proto top-left value (Colors.PurpleSignIn) but
            // have different V1 values and different proto bottom-right members.
            _localDict[colors].Add(ThemesKeys.MentorLoginView_colorTopLeft, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.MentorLoginView_colorTopLeft].Add(proto, Colors.PurpleSignIn);
            _localDict[colors][ThemesKeys.MentorLoginView_colorTopLeft].Add(V1, "#c69efc");

            _localDict[colors].Add(ThemesKeys.MentorLoginView_colorBottomRight, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.MentorLoginView_colorBottomRight].Add(proto, Colors.BlueSignIn);
            _localDict[colors][ThemesKeys.MentorLoginView_colorBottomRight].Add(V1, "#fc7dfd");

            _localDict[colors].Add(ThemesKeys.ReaderLoginView_colorTopLeft, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReaderLoginView_colorTopLeft].Add(proto, Colors.PurpleSignIn);
            _localDict[colors][ThemesKeys.ReaderLoginView_colorTopLeft].Add(V1, "#ffe745");

            _localDict[colors].Add(ThemesKeys.ReaderLoginView_colorBottomRight, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReaderLoginView_colorBottomRight].Add(proto, Colors.Turquoise);
            _localDict[colors][ThemesKeys.ReaderLoginView_colorBottomRight].Add(V1, "#b0ff45");

            // In V1 the outer text takes the Colors.highlightWhite value, which proto uses for
            // ReportingView_colorTextOuter2. The two outer-text keys therefore do not map to the
            // same values across themes.
            _localDict[colors].Add(ThemesKeys.ReportingView_colorTextOuter, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReportingView_colorTextOuter].Add(proto, Colors.reportTextBlue);
            _localDict[colors][ThemesKeys.ReportingView_colorTextOuter].Add(V1, Colors.highlightWhite);

            _localDict[colors].Add(ThemesKeys.ReportingView_colorTextOuter2, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReportingView_colorTextOuter2].Add(proto, Colors.highlightWhite);
            _localDict[colors][ThemesKeys.ReportingView_colorTextOuter2].Add(V1, "#b0ff45");

            // Colors.Lime is also the proto top-left value for SubscriptionsView below. Editing
            // that member changes both keys in the proto theme.
            _localDict[colors].Add(ThemesKeys.ReportingView_colorTextInner, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReportingView_colorTextInner].Add(proto, Colors.Lime);
            _localDict[colors][ThemesKeys.ReportingView_colorTextInner].Add(V1, "#fc5a1c");

            _localDict[colors].Add(ThemesKeys.SubscriptionsView_colorTopLeft, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.SubscriptionsView_colorTopLeft].Add(proto, Colors.Lime);
            _localDict[colors][ThemesKeys.SubscriptionsView_colorTopLeft].Add(V1, "#29ffd9");

            _localDict[colors].Add(ThemesKeys.SubscriptionsView_colorBottomRight, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.SubscriptionsView_colorBottomRight].Add(proto, Colors.Turquoise);
            _localDict[colors][ThemesKeys.SubscriptionsView_colorBottomRight].Add(V1, "#659fff");
            
            
            // These ReportingView gradient keys are added after the Subscriptions entries. Because
            // each one is a separate dictionary entry, the order of these blocks has no effect on
            // lookups.
            _localDict[colors].Add(ThemesKeys.ReportingView_colorTopLeft, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReportingView_colorTopLeft].Add(proto, Colors.PurpleSignIn);
            _localDict[colors][ThemesKeys.ReportingView_colorTopLeft].Add(V1, "#ff5400");

            _localDict[colors].Add(ThemesKeys.ReportingView_colorBottomRight, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.ReportingView_colorBottomRight].Add(proto, Colors.Turquoise);
            _localDict[colors][ThemesKeys.ReportingView_colorBottomRight].Add(V1, "#6502ff");

            // Both login buttons hold the same literal in proto and V1, so they look the same
            // whichever theme is chosen.
            _localDict[colors].Add(ThemesKeys.UserLoginView_enterButton, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.UserLoginView_enterButton].Add(proto, "#fc5a1c");
            _localDict[colors][ThemesKeys.UserLoginView_enterButton].Add(V1, "#fc5a1c");

            _localDict[colors].Add(ThemesKeys.UserLoginView_cancelButton, new Dictionary<string, string>());
            _localDict[colors][ThemesKeys.UserLoginView_cancelButton].Add(proto, "#8dc8ff");
            _localDict[colors][ThemesKeys.UserLoginView_cancelButton].Add(V1, "#8dc8ff");


            // The icons section stores relative image paths under "Stores/Images" as plain
            // strings. Nothing here checks that the files exist, so a wrong path only shows up
            // when a caller tries to load it.
            _localDict[icons].Add(ThemesKeys.ReportingView_Calendar, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.ReportingView_Calendar].Add(proto, "Stores/Images/Icons/calenderDays.png");
            _localDict[icons][ThemesKeys.ReportingView_Calendar].Add(V1, "Stores/Images/IconsFirst/cal_icon.png");

            // A lookup by ReportingView_Check returns the clock images listed here (alarmClock.png
            // and clock_icon.png). A lookup by ReportingView_Clock, on the next entry, returns the
            // check images.
            _localDict[icons].Add(ThemesKeys.ReportingView_Check, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.ReportingView_Check].Add(proto, "Stores/Images/Icons/alarmClock.png");
            _localDict[icons][ThemesKeys.ReportingView_Check].Add(V1, "Stores/Images/IconsFirst/clock_icon.png");

            _localDict[icons].Add(ThemesKeys.ReportingView_Clock, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.ReportingView_Clock].Add(proto, "Stores/Images/Icons/iconCheck.png");
            _localDict[icons][ThemesKeys.ReportingView_Clock].Add(V1, "Stores/Images/IconsFirst/check_icon.png");

            // The up and down icons use the same IconsFirst path in both themes, so neither one
            // changes when the theme changes.
            _localDict[icons].Add(ThemesKeys.NumberView_Down, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.NumberView_Down].Add(proto, "Stores/Images/IconsFirst/down_icon.png");
            _localDict[icons][ThemesKeys.NumberView_Down].Add(V1, "Stores/Images/IconsFirst/down_icon.png");
            
            _localDict[icons].Add(ThemesKeys.NumberView_Up, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.NumberView_Up].Add(proto, "Stores/Images/IconsFirst/up_icon.png");
            _localDict[icons][ThemesKeys.NumberView_Up].Add(V1, "Stores/Images/IconsFirst/up_icon.png");

            // The proto hamburger image is the same file as the proto BookView_arrowNext image
            // further down. Replacing that file affects both keys.
            _localDict[icons].Add(ThemesKeys.Sidebar_Hamburger, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.Sidebar_Hamburger].Add(proto, "Stores/Images/Icons/arrowNext.png");
            _localDict[icons][ThemesKeys.Sidebar_Hamburger].Add(V1, "Stores/Images/IconsFirst/menu_icon.png");

            _localDict[icons].Add(ThemesKeys.SideBar_ChildProgress, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.SideBar_ChildProgress].Add(proto, "Stores/Images/Icons/like.png");
            _localDict[icons][ThemesKeys.SideBar_ChildProgress].Add(V1, "Stores/Images/IconsFirst/star_user_icon.png");

            // The V1 sidebar icons in this group come from the Icons folder, not from IconsFirst.
            // Both folders are used within the V1 theme.
            _localDict[icons].Add(ThemesKeys.SideBar_accounts, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.SideBar_accounts].Add(proto, "Stores/Images/Icons/control_readers.png");
            _localDict[icons][ThemesKeys.SideBar_accounts].Add(V1, "Stores/Images/Icons/icon_white_children.png");

            _localDict[icons].Add(ThemesKeys.SideBar_FAQs, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.SideBar_FAQs].Add(proto, "Stores/Images/Icons/info.png");
            _localDict[icons][ThemesKeys.SideBar_FAQs].Add(V1, "Stores/Images/Icons/icon_white_info.png");

            _localDict[icons].Add(ThemesKeys.SideBar_Subs, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.SideBar_Subs].Add(proto, "Stores/Images/Icons/unlock.png");
            _localDict[icons][ThemesKeys.SideBar_Subs].Add(V1, "Stores/Images/Icons/icon_white_lock.png");

            _localDict[icons].Add(ThemesKeys.SideBar_Settings, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.SideBar_Settings].Add(proto, "Stores/Images/Icons/settings.png");
            _localDict[icons][ThemesKeys.SideBar_Settings].Add(V1, "Stores/Images/Icons/icon_white_gears.png");

            _localDict[icons].Add(ThemesKeys.SideBar_Switch, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.SideBar_Switch].Add(proto, "Stores/Images/Icons/log-out.png");
            _localDict[icons][ThemesKeys.SideBar_Switch].Add(V1, "Stores/Images/Icons/icon_white_switch_user.png");

            _localDict[icons].Add(ThemesKeys.BookView_arrowNext, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookView_arrowNext].Add(proto, "Stores/Images/Icons/arrowNext.png");
            _localDict[icons][ThemesKeys.BookView_arrowNext].Add(V1, "Stores/Images/arrow_right_blue.png");

            _localDict[icons].Add(ThemesKeys.BookView_arrowBack, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookView_arrowBack].Add(proto, "Stores/Images/Icons/arrowBack.png");
            _localDict[icons][ThemesKeys.BookView_arrowBack].Add(V1, "Stores/Images/left_arrow_blue.png");

            _localDict[icons].Add(ThemesKeys.BookView_booksBTN, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookView_booksBTN].Add(proto, "Stores/Images/books-blue.png");
            _localDict[icons][ThemesKeys.BookView_booksBTN].Add(V1, "Stores/Images/home_blue.png");

            // Each BookChoiceView state group (inactive, active, done) points to one shared image
            // in proto and to three separate images in V1. A proto caller therefore cannot tell
            // the states apart by image alone.
            _localDict[icons].Add(ThemesKeys.BookChoiceView_Headphones, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_Headphones].Add(proto, "Stores/Images/headphone-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_Headphones].Add(V1, "Stores/Images/IconsFirst/headphones_inactive_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_HeadphonesActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_HeadphonesActive].Add(proto, "Stores/Images/headphone-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_HeadphonesActive].Add(V1, "Stores/Images/IconsFirst/headphones_active.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_HeadphonesDone, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_HeadphonesDone].Add(proto, "Stores/Images/headphone-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_HeadphonesDone].Add(V1, "Stores/Images/IconsFirst/headphones_done_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_Book, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_Book].Add(proto, "Stores/Images/book-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_Book].Add(V1, "Stores/Images/IconsFirst/eye_inactive_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_BookActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_BookActive].Add(proto, "Stores/Images/book-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_BookActive].Add(V1, "Stores/Images/IconsFirst/eye_active_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_BookDone, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_BookDone].Add(proto, "Stores/Images/book-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_BookDone].Add(V1, "Stores/Images/IconsFirst/eye_done_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_Mic, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_Mic].Add(proto, "Stores/Images/microphone-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_Mic].Add(V1, "Stores/Images/IconsFirst/mic_inactive_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_MicActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_MicActive].Add(proto, "Stores/Images/microphone-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_MicActive].Add(V1, "Stores/Images/IconsFirst/mic_active_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_MicDone, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_MicDone].Add(proto, "Stores/Images/microphone-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_MicDone].Add(V1, "Stores/Images/IconsFirst/mic_done_icon.png");

            // The six question icons add circle variants on top of the plain done, active and
            // inactive states. Every one of them maps to the same question-icon.png in proto.
            _localDict[icons].Add(ThemesKeys.BookChoiceView_QuestionsDone, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsDone].Add(proto, "Stores/Images/question-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsDone].Add(V1, "Stores/Images/IconsFirst/questions_complete_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_QuestionsActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsActive].Add(proto, "Stores/Images/question-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsActive].Add(V1, "Stores/Images/IconsFirst/questions_active.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_QuestionsInactive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsInactive].Add(proto, "Stores/Images/question-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsInactive].Add(V1, "Stores/Images/IconsFirst/questions_inactive_icon.png");

            // The V1 circle image for the Inactive key is
            // questions_inactive_active_circle_icon.png. Callers get exactly this path whatever
            // the key name suggests.
            _localDict[icons].Add(ThemesKeys.BookChoiceView_QuestionsDoneCircle, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsDoneCircle].Add(proto, "Stores/Images/question-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsDoneCircle].Add(V1, "Stores/Images/IconsFirst/questions_complete_active_circle_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_QuestionsActiveCircle, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsActiveCircle].Add(proto, "Stores/Images/question-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsActiveCircle].Add(V1, "Stores/Images/IconsFirst/questions_active_circle_icon.png");

            _localDict[icons].Add(ThemesKeys.BookChoiceView_QuestionsInactiveCircle, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsInactiveCircle].Add(proto, "Stores/Images/question-icon.png");
            _localDict[icons][ThemesKeys.BookChoiceView_QuestionsInactiveCircle].Add(V1, "Stores/Images/IconsFirst/questions_inactive_active_circle_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_cancel, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_cancel].Add(proto, "Stores/Images/Icons/backToTheMainMenuIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_cancel].Add(V1, "Stores/Images/IconsFirst/close_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_back, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_back].Add(proto, "Stores/Images/Icons/backToTheMainMenuIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_back].Add(V1, "Stores/Images/IconsFirst/back_selected_icon.png");

            // Only the V1 theme is filled in for this key. Indexing ["proto"] on it throws
            // KeyNotFoundException, so proto callers must use TryGetValue or fall back to another
            // theme.
            _localDict[icons].Add(ThemesKeys.BookStrip_recordCancel, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_recordCancel].Add(V1, "Stores/Images/IconsFirst/recordOff.png");

            // In V1, back_audio points to listenOff.png, while the plain back key above points to
            // back_selected_icon.png. All three proto back and cancel keys share one image.
            _localDict[icons].Add(ThemesKeys.BookStrip_back_audio, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_back_audio].Add(proto, "Stores/Images/Icons/backToTheMainMenuIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_back_audio].Add(V1, "Stores/Images/IconsFirst/listenOff.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_pause, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_pause].Add(proto, "Stores/Images/Icons/pauseBtn.png");
            _localDict[icons][ThemesKeys.BookStrip_pause].Add(V1, "Stores/Images/IconsFirst/pause_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_play, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_play].Add(proto, "Stores/Images/Icons/playBtn.png");
            _localDict[icons][ThemesKeys.BookStrip_play].Add(V1, "Stores/Images/IconsFirst/play_icon.png");

            // Like BookStrip_recordCancel, this key has a V1 value only. A proto lookup on it
            // fails the same way.
            _localDict[icons].Add(ThemesKeys.BookStrip_playDisabled, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_playDisabled].Add(V1, "Stores/Images/IconsFirst/play_icon_disabled.png");

            // The V1 read image is the same file as the V1 BookChoiceView_BookActive image. The
            // read-active V1 image is a separate inverted file.
            _localDict[icons].Add(ThemesKeys.BookStrip_read, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_read].Add(proto, "Stores/Images/Icons/readIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_read].Add(V1, "Stores/Images/IconsFirst/eye_active_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_readActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_readActive].Add(proto, "Stores/Images/Icons/readIconActive.png");
            _localDict[icons][ThemesKeys.BookStrip_readActive].Add(V1, "Stores/Images/IconsFirst/eye_icon_inverted.png");

            // The V1 images are crossed relative to the key names: the volumeActive key gets the
            // "selected" file and the volumeSelected key gets the plain file. In proto, both keys
            // share soundBtnActive.png.
            _localDict[icons].Add(ThemesKeys.BookStrip_volumeActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_volumeActive].Add(proto, "Stores/Images/Icons/soundBtnActive.png");
            _localDict[icons][ThemesKeys.BookStrip_volumeActive].Add(V1, "Stores/Images/IconsFirst/dinamic_selected_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_volumeSelected, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_volumeSelected].Add(proto, "Stores/Images/Icons/soundBtnActive.png");
            _localDict[icons][ThemesKeys.BookStrip_volumeSelected].Add(V1, "Stores/Images/IconsFirst/dinamic_icon.png");

            // The V1 listen icons reuse the headphones_active_icon and headphones_done_icon paths.
            // The BookChoiceView headphone keys above use headphones_active.png and
            // headphones_done_icon.png, so the two sets of paths overlap only in part.
            _localDict[icons].Add(ThemesKeys.BookStrip_listen, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_listen].Add(proto, "Stores/Images/Icons/listenIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_listen].Add(V1, "Stores/Images/IconsFirst/headphones_active_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_listenActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_listenActive].Add(proto, "Stores/Images/Icons/listenIconActive.png");
            _localDict[icons][ThemesKeys.BookStrip_listenActive].Add(V1, "Stores/Images/IconsFirst/headphones_done_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_record, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_record].Add(proto, "Stores/Images/Icons/recordIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_record].Add(V1, "Stores/Images/IconsFirst/mic_active_icon.png");

            // recordActive maps to the same recordInactive.png in both themes. recordUnActive
            // below uses a different file in each theme.
            _localDict[icons].Add(ThemesKeys.BookStrip_recordActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_recordActive].Add(proto, "Stores/Images/Icons/recordInactive.png");
            _localDict[icons][ThemesKeys.BookStrip_recordActive].Add(V1, "Stores/Images/Icons/recordInactive.png");


            _localDict[icons].Add(ThemesKeys.BookStrip_recordUnActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_recordUnActive].Add(proto, "Stores/Images/Icons/recordIconUnactive.png");
            _localDict[icons][ThemesKeys.BookStrip_recordUnActive].Add(V1, "Stores/Images/Icons/recordStop.png");

            // The V1 play and pause images for recordings are the same files as the plain V1 play
            // and pause keys above. Only the proto theme uses separate recording images.
            _localDict[icons].Add(ThemesKeys.BookStrip_playRecording, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_playRecording].Add(proto, "Stores/Images/Icons/iconWhitePlayWire.png");
            _localDict[icons][ThemesKeys.BookStrip_playRecording].Add(V1, "Stores/Images/IconsFirst/play_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_pauseRecording, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_pauseRecording].Add(proto, "Stores/Images/Icons/iconWhitePauseWire.png");
            _localDict[icons][ThemesKeys.BookStrip_pauseRecording].Add(V1, "Stores/Images/IconsFirst/pause_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_deleteRecord, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_deleteRecord].Add(proto, "Stores/Images/Icons/iconWhiteTrash.png");
            _localDict[icons][ThemesKeys.BookStrip_deleteRecord].Add(V1, "Stores/Images/IconsFirst/deleteRecording.png");

            // This is the third key with only a V1 value. A proto lookup throws the same
            // KeyNotFoundException as for recordCancel and playDisabled.
            _localDict[icons].Add(ThemesKeys.BookStrip_videoRecordUnActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_videoRecordUnActive].Add(V1, "Stores/Images/IconsFirst/videoOff.png");
            
            // questions and questionsActive both map to questions_active_icon.png in V1. They
            // differ only in proto, where each has its own exercises image.
            _localDict[icons].Add(ThemesKeys.BookStrip_questions, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_questions].Add(proto, "Stores/Images/Icons/exercisesIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_questions].Add(V1, "Stores/Images/IconsFirst/questions_active_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_questionsActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_questionsActive].Add(proto, "Stores/Images/Icons/exercisesIconActive.png");
            _localDict[icons][ThemesKeys.BookStrip_questionsActive].Add(V1, "Stores/Images/IconsFirst/questions_active_icon.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_questionsUnActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_questionsUnActive].Add(proto, "Stores/Images/Icons/exercisesIconUnactive.png");
            _localDict[icons][ThemesKeys.BookStrip_questionsUnActive].Add(V1, "Stores/Images/IconsFirst/questions_done_icon.png");

            // The three V1 write-state images are separate numbered files from the Icons folder.
            // Each proto write state has its own writingIcon file.
            _localDict[icons].Add(ThemesKeys.BookStrip_write, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_write].Add(proto, "Stores/Images/Icons/writingIcon.png");
            _localDict[icons][ThemesKeys.BookStrip_write].Add(V1, "Stores/Images/Icons/fSwitchControlClosedCopy2.png");

            _localDict[icons].Add(ThemesKeys.BookStrip_writeActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_writeActive].Add(proto, "Stores/Images/Icons/writingIconActive.png");
            _localDict[icons][ThemesKeys.BookStrip_writeActive].Add(V1, "Stores/Images/Icons/fSwitchControlClosedCopy.png");



            _localDict[icons].Add(ThemesKeys.BookStrip_writeUnActive, new Dictionary<string, string>());
            _localDict[icons][ThemesKeys.BookStrip_writeUnActive].Add(proto, "Stores/Images/Icons/writingIconUnactive.png");
            _localDict[icons][ThemesKeys.BookStrip_writeUnActive].Add(V1, "Stores/Images/Icons/fSwitchControlClosedCopy3.png");

            // The returned object is the same one stored in _localDict. Any later Add call
            // therefore changes what this caller holds, until the next GetDictionary call points
            // the field at a new table.
            return _localDict;
        }
        #endregion

        /// <summary>
        /// These theme names are public static fields, not constants, so any code can reassign
        /// them. Reassigning one before GetDictionary runs stores the entries under the new string.
        /// Reassigning it after the build leaves existing entries under the old string, and lookups
        /// with the new value no longer find them.
        /// </summary>
        public static string proto = "proto";
        public static string V1 = "V1";
        /// <summary>
        /// The values "Icons" and "Colors" are capitalised, unlike the field names. Callers
        /// indexing the table with literal strings instead of these fields must match that case
        /// exactly, because lookups use ordinal, case-sensitive comparison.
        /// </summary>
        public static string icons = "Icons";
        public static string colors = "Colors";

    }
}
