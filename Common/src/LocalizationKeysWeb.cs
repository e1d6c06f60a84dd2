/*
 * Holds the string keys used to look up localized web text, plus two helpers that build keys at
 * run time. Each public constant's value is spelled exactly like its own identifier, and the
 * constants are grouped by a prefix that names a page, popup, form or footer. Nothing in the class
 * reads, checks or lists these constants; they only give callers a compile-checked spelling of
 * each key. GetLanguageKey turns a numeric language id into a Language_id_N key, and five static
 * fields store its result for ids 1 to 5 when the type is initialized. GetKeyForApp appends an
 * app-language suffix to any existing key, and neither helper depends on an earlier call.
 */
namespace Common
{
    /// <summary>
    /// The class is not static, but every member is const or static, so an instance would carry no
    /// state of its own. Const strings are compile-time values that the C# compiler copies into
    /// each assembly that uses them, so changing a value here only reaches another assembly after
    /// that assembly is rebuilt. Because each value repeats its identifier, renaming an identifier
    /// alone keeps the same key string, while editing the quoted value changes the key that callers
    /// pass on.
    /// </summary>
    public class LocalizationKeysWeb
    {
        /// <summary>
        /// The four Language_id_N constants have the same text GetLanguageKey returns for ids 1 to
        /// 4. For example, GetLanguageKey(3) formats "Language_id_{0}" with 3 and gives
        /// "Language_id_3", which is equal to Language_id_3. The id 3 key is declared before the id
        /// 2 key, which changes nothing because each constant is independent of its position.
        /// </summary>
        public const string Language_id_1 = "Language_id_1";
        public const string Language_id_3 = "Language_id_3";
        public const string Language_id_2 = "Language_id_2";
        public const string Language_id_4 = "Language_id_4";
        /// <summary>
        /// Keys for a login form's email, password and submit entries, grouped by the
        /// Admin_UserLogin prefix. Like every constant here, each key is only a name, and the class
        /// holds no text that would be shown for it.
        /// </summary>
        public const string Admin_UserLogin_Email = "Admin_UserLogin_Email";
        public const string Admin_UserLogin_Password = "Admin_UserLogin_Password";
        public const string Admin_UserLogin_Login = "Admin_UserLogin_Login";
        /// <summary>
        /// Key with no page prefix, so any page that offers a select element can share it rather
        /// than declaring its own placeholder key.
        /// </summary>
        public const string Controls_Elements_Please_Select = "Controls_Elements_Please_Select";
        /// <summary>
        /// Page title keys for the home and parents pages, followed by a key named for the
        /// browser's current language. The browser-language key is a fixed string like the others;
        /// it does not change with the request's language.
        /// </summary>
        public const string HomePage_Title = "HomePage_Title";
        public const string ParentsPage_Title = "ParentsPage_Title";
        public const string Current_Browser_Language = "Current_Browser_Language";
        /// <summary>
        /// First of the meta_title, meta_keywords and meta_description trios. The same three
        /// suffixes recur under the Blog, ForTeachersPage, ForTeachersL, FreeResources,
        /// FreeResourcesAlphabet, Legal, Privacy, Terms, Schooltrial, FreeTrial and Webinar
        /// prefixes, so a page's metadata keys are always its prefix plus one of these suffixes.
        /// </summary>
        public const string HomePage_meta_title = "HomePage_meta_title";
        public const string HomePage_meta_keywords = "HomePage_meta_keywords";
        public const string HomePage_meta_description = "HomePage_meta_description";
        /// <summary>
        /// Two keys with no page prefix, one beginning in lower case. Their spelling is
        /// case-sensitive in C# and is repeated exactly in the value, so a caller must use these
        /// identifiers instead of retyping the text with other casing.
        /// </summary>
        public const string I_talk_in = "I_talk_in";
        public const string and_I_want_to_my_child_to_learn = "and_I_want_to_my_child_to_learn";
        /// <summary>
        /// Home page body keys. After the HomePage prefix, each identifier keeps only a short run
        /// of words, so the identifier does not hold the full sentence that is displayed for it.
        /// </summary>
        public const string HomePage_belveDex_eu_is_a_fun = "HomePage_belveDex_eu_is_a_fun";
        public const string HomePage_Teaching_a_Language = "HomePage_Teaching_a_Language";
        public const string HomePage_Go_to_belveDex_eu = "HomePage_Go_to_belveDex_eu";
        public const string HomePage_Practice_listening = "HomePage_Practice_listening";
        public const string HomePage_Dozens_of_colorfully = "HomePage_Dozens_of_colorfully";
        public const string HomePage_Follow_along = "HomePage_Follow_along";
        public const string HomePage_Progressive_comprehension = "HomePage_Progressive_comprehension";
        public const string HomePage_Language_Learning = "HomePage_Language_Learning";
        public const string HomePage_Top_notch_speech = "HomePage_Top_notch_speech";
        public const string HomePage_Ad_free_safe = "HomePage_Ad_free_safe";
        public const string HomePage_Worry_free_monitoring = "HomePage_Worry_free_monitoring";
        /// <summary>
        /// The home page's press heading key, followed by one PressAbout key per press item and a
        /// shared read-more key. More PressAbout keys come at the end of the class, so a search by
        /// this prefix has to cover both places.
        /// </summary>
        public const string HomePage_Press_about = "HomePage_Press_about";
        public const string PressAbout_merz_zeitschrift = "PressAbout_merz_zeitschrift";
        public const string PressAbout_alf_hannover_de = "PressAbout_alf_hannover_de";
        public const string PressAbout_lerninstitut_at = "PressAbout_lerninstitut_at";
        public const string PressAbout_der_lesekoch_de = "PressAbout_der_lesekoch_de";
        public const string PressAbout_dji_de = "PressAbout_dji_de";
        public const string PressAbout_bildungsserver_de = "PressAbout_bildungsserver_de";
        public const string PressAbout_Rheinisch = "PressAbout_Rheinisch";
        public const string PressAbout_Stiftung_Lesen = "PressAbout_Stiftung_Lesen";
        public const string PressAbout_tjfbg = "PressAbout_tjfbg";
        public const string PressAbout_Smart_digits = "PressAbout_Smart_digits";
        public const string PressAbout_tollabea = "PressAbout_tollabea";
        public const string PressAbout_bunte = "PressAbout_bunte";
        public const string PressAbout_Sesam = "PressAbout_Sesam";
        public const string PressAbout_Patnerschaft = "PressAbout_Patnerschaft";
        public const string PressAbout_Webinar = "PressAbout_Webinar";
        public const string PressAbout_Webinar_Vorlesetag = "PressAbout_Webinar_Vorlesetag";
        public const string PressAbout_IMPACT = "PressAbout_IMPACT";
        public const string PressAbout_LaunchPad = "PressAbout_LaunchPad";
        public const string PressAbout_WIC = "PressAbout_WIC";
        public const string PressAbout_HalleWittenberg = "PressAbout_HalleWittenberg";
        public const string PressAbout_BiSSJournal = "PressAbout_BiSSJournal";
        /// <summary>
        /// A single read-more key that every press item can share, unlike the per-item keys above
        /// it.
        /// </summary>
        public const string PressAbout_Read_full = "PressAbout_Read_full";
        /// <summary>
        /// A section heading key followed by three testimonial keys told apart only by a name
        /// suffix.
        /// </summary>
        public const string HomePage_What_saying = "HomePage_What_saying";
        public const string HomePage_What_saying_Clara = "HomePage_What_saying_Clara";
        public const string HomePage_What_saying_Greta = "HomePage_What_saying_Greta";
        public const string HomePage_What_saying_Tobias = "HomePage_What_saying_Tobias";
        /// <summary>
        /// Home page keys for the partners section and the app download area. The download heading
        /// has one generic key plus one key per store, so each store's wording is keyed separately.
        /// </summary>
        public const string HomePage_Our_Partners = "HomePage_Our_Partners";
        public const string HomePage_Download_free_app = "HomePage_Download_free_app";
        public const string HomePage_Download_free_appStore = "HomePage_Download_free_appStore";
        public const string HomePage_Download_free_googlePlay = "HomePage_Download_free_googlePlay";
        public const string HomePage_Check_out_our_app = "HomePage_Check_out_our_app";
        /// <summary>
        /// Key for the home page link that leads to the school version.
        /// </summary>
        public const string HomePage_To_School_Version = "HomePage_To_School_Version";
        /// <summary>
        /// Footer menu keys. The upper-case FOOTER prefix differs from the mixed-case prefixes
        /// elsewhere, and since the value matches the identifier, the key string is upper case too.
        /// The group contains both menu link labels and entries for the lines of the footer's
        /// company block.
        /// </summary>
        public const string FOOTER_Menu_WebApp = "FOOTER_Menu_WebApp";
        public const string FOOTER_Menu_For_Teachers = "FOOTER_Menu_For_Teachers";
        public const string FOOTER_Menu_For_Parents = "FOOTER_Menu_For_Parents";
        public const string FOOTER_Menu_FREE_Resources = "FOOTER_Menu_FREE_Resources";
        public const string FOOTER_Menu_Webinar = "FOOTER_Menu_Webinar";
        /// <summary>
        /// Two separate keys for the FAQ entry, one with a min suffix and one without, so the short
        /// and full labels can differ.
        /// </summary>
        public const string FOOTER_Menu_FAQmin = "FOOTER_Menu_FAQmin";
        public const string FOOTER_Menu_FAQ = "FOOTER_Menu_FAQ";
        public const string FOOTER_Menu_Privacy_Policy = "FOOTER_Menu_Privacy_Policy";
        public const string FOOTER_Menu_T_C = "FOOTER_Menu_T_C";
        public const string FOOTER_Menu_Legal = "FOOTER_Menu_Legal";
        public const string FOOTER_Menu_Blog = "FOOTER_Menu_Blog";
        public const string FOOTER_Menu_Twitter = "FOOTER_Menu_Twitter";
        public const string FOOTER_Menu_Facebook = "FOOTER_Menu_Facebook";
        public const string FOOTER_Menu_Instagram = "FOOTER_Menu_Instagram";
        public const string FOOTER_Menu_GmbH = "FOOTER_Menu_GmbH";
        public const string FOOTER_Menu_Samplestr_1 = "FOOTER_Menu_Samplestr_1";
        public const string FOOTER_Menu_12345_Sampletown = "FOOTER_Menu_12345_Sampletown";
        public const string FOOTER_Menu_Germany = "FOOTER_Menu_Germany";
        /// <summary>
        /// Footer key for the closing tagline entry, the last in the FOOTER_Menu group.
        /// </summary>
        public const string FOOTER_Menu_Immersive_Language_Learning = "FOOTER_Menu_Immersive_Language_Learning";
        /// <summary>
        /// Cookie banner keys. Each consent category (Essential, Statistics, Marketing) has its own
        /// title and description pair, and the group ends with two button keys, one for accepting
        /// only the checked categories and one for accepting all of them.
        /// </summary>
        public const string CookieConsent_title = "CookieConsent_title";
        public const string CookieConsent_description = "CookieConsent_description";
        public const string CookieConsent_Essential_title = "CookieConsent_Essential_title";
        public const string CookieConsent_Essential_description = "CookieConsent_Essential_description";
        public const string CookieConsent_Statistics_title = "CookieConsent_Statistics_title";
        public const string CookieConsent_Statistics_description = "CookieConsent_Statistics_description";
        public const string CookieConsent_Marketing_title = "CookieConsent_Marketing_title";
        public const string CookieConsent_Marketing_description = "CookieConsent_Marketing_description";
        /// <summary>
        /// Button key for accepting only the checked categories. The value is the identifier's
        /// exact character sequence, so a stored key must hold the same characters to match.
        /// </summary>
        public const string CookieConsent_btnSelectСhecked = "CookieConsent_btnSelectСhecked";
        public const string CookieConsent_btnSelectAll = "CookieConsent_btnSelectAll";
        /// <summary>
        /// Blog keys: the standard meta trio, then a sharing heading and one sharing key per social
        /// network.
        /// </summary>
        public const string Blog_meta_title = "Blog_meta_title";
        public const string Blog_meta_keywords = "Blog_meta_keywords";
        public const string Blog_meta_description = "Blog_meta_description";
        public const string Blog_share = "Blog_share";
        public const string Blog_share_Facebook = "Blog_share_Facebook";
        public const string Blog_share_Twitter = "Blog_share_Twitter";
        public const string Blog_share_Telegram = "Blog_share_Telegram";
        /// <summary>
        /// Teachers page keys under the ForTeachersPage prefix. A separate ForTeachersL group
        /// further down covers similar sections under different keys, so text for one prefix does
        /// not carry over to the other.
        /// </summary>
        public const string ForTeachersPage_meta_title = "ForTeachersPage_meta_title";
        public const string ForTeachersPage_meta_keywords = "ForTeachersPage_meta_keywords";
        public const string ForTeachersPage_meta_description = "ForTeachersPage_meta_description";
        /// <summary>
        /// Two selector label keys at the top of the teachers page, named for what the teacher
        /// teaches and where they are.
        /// </summary>
        public const string ForTeachersPage_I_teach = "ForTeachersPage_I_teach";
        public const string ForTeachersPage_I_am_in = "ForTeachersPage_I_am_in";
        public const string ForTeachersPage_Use_the_belveDex = "ForTeachersPage_Use_the_belveDex";
        public const string ForTeachersPage_belveDex_is_a_unique = "ForTeachersPage_belveDex_is_a_unique";
        public const string ForTeachersPage_belveDex_has_easy_to_navigate_design = "ForTeachersPage_belveDex_has_easy_to_navigate_design";
        /// <summary>
        /// Three numbered list keys. The number is part of the spelling only, and nothing in this
        /// class builds these names from a counter, so each one is reached through its own
        /// identifier.
        /// </summary>
        public const string ForTeachersPage_List_schools_1 = "ForTeachersPage_List_schools_1";
        public const string ForTeachersPage_List_schools_2 = "ForTeachersPage_List_schools_2";
        public const string ForTeachersPage_List_schools_3 = "ForTeachersPage_List_schools_3";
        /// <summary>
        /// One heading key followed by keys for the four skill areas. Each skill has a short title
        /// key and a longer body key, declared in pairs: listening, reading, speaking and writing.
        /// </summary>
        public const string ForTeachersPage_Developed_By_Experts = "ForTeachersPage_Developed_By_Experts";
        public const string ForTeachersPage_belveDex_carefully_developed = "ForTeachersPage_belveDex_carefully_developed";
        public const string ForTeachersPage_Listening = "ForTeachersPage_Listening";
        public const string ForTeachersPage_Every_book = "ForTeachersPage_Every_book";
        public const string ForTeachersPage_Reading = "ForTeachersPage_Reading";
        public const string ForTeachersPage_Dozens_childrens_books = "ForTeachersPage_Dozens_childrens_books";
        public const string ForTeachersPage_Speaking = "ForTeachersPage_Speaking";
        public const string ForTeachersPage_Comprehension_questions = "ForTeachersPage_Comprehension_questions";
        public const string ForTeachersPage_Writing = "ForTeachersPage_Writing";
        public const string ForTeachersPage_Each_book = "ForTeachersPage_Each_book";
        /// <summary>
        /// Keys for the methodology download, the free-offer prompt, the lesson plan section and
        /// the event and social sections of the teachers page.
        /// </summary>
        public const string ForTeachersPage_Download_belveDex_Methodology = "ForTeachersPage_Download_belveDex_Methodology";
        public const string ForTeachersPage_Would_you_like_free = "ForTeachersPage_Would_you_like_free";
        public const string ForTeachersPage_Send_us_email = "ForTeachersPage_Send_us_email";
        public const string ForTeachersPage_Free_Lesson_Plans = "ForTeachersPage_Free_Lesson_Plans";
        public const string ForTeachersPage_We_understand_education = "ForTeachersPage_We_understand_education";
        public const string ForTeachersPage_Browse_Free_Teaching_Ressources = "ForTeachersPage_Browse_Free_Teaching_Ressources";
        public const string ForTeachersPage_Join_Upcoming_Event = "ForTeachersPage_Join_Upcoming_Event";
        public const string ForTeachersPage_Conferences_and_Events = "ForTeachersPage_Conferences_and_Events";
        public const string ForTeachersPage_Stay_Connected_Social = "ForTeachersPage_Stay_Connected_Social";
        public const string ForTeachersPage_Connect_with_us = "ForTeachersPage_Connect_with_us";
        /// <summary>
        /// Field label keys for the classroom request form. The Classes_or_students key has two
        /// option keys derived from it by suffix, one for classes and one for students.
        /// </summary>
        public const string RequestClassroom_First_name = "RequestClassroom_First_name";
        public const string RequestClassroom_Last_name = "RequestClassroom_Last_name";
        public const string RequestClassroom_Email = "RequestClassroom_Email";
        public const string RequestClassroom_Phone_number = "RequestClassroom_Phone_number";
        public const string RequestClassroom_District_Name = "RequestClassroom_District_Name";
        public const string RequestClassroom_Your_Role = "RequestClassroom_Your_Role";
        public const string RequestClassroom_How_classes = "RequestClassroom_How_classes";
        public const string RequestClassroom_Classes_or_students = "RequestClassroom_Classes_or_students";
        public const string RequestClassroom_Classes_or_students_Classes = "RequestClassroom_Classes_or_students_Classes";
        public const string RequestClassroom_Classes_or_students_Students = "RequestClassroom_Classes_or_students_Students";
        /// <summary>
        /// Keys for the request button, school name, date and postal code fields, the register
        /// button, and the success message shown after the form is sent, which has a title and a
        /// text key.
        /// </summary>
        public const string RequestClassroom_Request_Free_Classroom = "RequestClassroom_Request_Free_Classroom";
        public const string RequestClassroom_Name_of_School = "RequestClassroom_Name_of_School";
        public const string RequestClassroom_Date = "RequestClassroom_Date";
        public const string RequestClassroom_PLZ = "RequestClassroom_PLZ";
        public const string RequestClassroom_Register_now = "RequestClassroom_Register_now";
        public const string RequestClassroom_Success_Title = "RequestClassroom_Success_Title";
        public const string RequestClassroom_Success_Text = "RequestClassroom_Success_Text";
        /// <summary>
        /// A test pair whose suffixes name a Razor view and a controller, so the two places can
        /// resolve different keys and be told apart.
        /// </summary>
        public const string Test_Localization_Razor = "Test_Localization_Razor";
        public const string Test_Localization_Controller = "Test_Localization_Controller";
        /// <summary>
        /// Parents page keys. The group starts with two language selector labels, one for the page
        /// and one for the app, as separate keys.
        /// </summary>
        public const string ForParents_Page_language = "ForParents_Page_language";
        public const string ForParents_App_language = "ForParents_App_language";
        /// <summary>
        /// Parents page body keys. As elsewhere, each identifier keeps a short run of the opening
        /// words, not the text itself.
        /// </summary>
        public const string ForParents_Let_your_kids_learn = "ForParents_Let_your_kids_learn";
        public const string ForParents_Teaching_German = "ForParents_Teaching_German";
        public const string ForParents_Go_to_belveDex_Schools = "ForParents_Go_to_belveDex_Schools";
        public const string ForParents_belveDex_eu_is_an_educational = "ForParents_belveDex_eu_is_an_educational";
        public const string ForParents_Download_the_FREE_version = "ForParents_Download_the_FREE_version";
        public const string ForParents_Your_kids_will_love_learning = "ForParents_Your_kids_will_love_learning";
        public const string ForParents_Each_book_is_fully_narrated = "ForParents_Each_book_is_fully_narrated";
        public const string ForParents_Progressive_comprehension_levels = "ForParents_Progressive_comprehension_levels";
        public const string ForParents_Language_learning_developed_by_experts = "ForParents_Language_learning_developed_by_experts";
        public const string ForParents_Finally_a_German_language_learning_app = "ForParents_Finally_a_German_language_learning_app";
        public const string ForParents_Acclaimed_authors_of_German_children_s_books = "ForParents_Acclaimed_authors_of_German_children_s_books";
        public const string ForParents_The_pedagogical_methodology = "ForParents_The_pedagogical_methodology";
        /// <summary>
        /// Skill area keys for the parents page in title and body pairs. The speaking entry has an
        /// extra key with a SUB suffix, so that area has one more text line than the others.
        /// </summary>
        public const string ForParents_Reading = "ForParents_Reading";
        public const string ForParents_German_children_s_books_for_beginners = "ForParents_German_children_s_books_for_beginners";
        public const string ForParents_Speaking = "ForParents_Speaking";
        public const string ForParents_Children_can_record = "ForParents_Children_can_record";
        public const string ForParents_Children_can_record_SUB = "ForParents_Children_can_record_SUB";
        public const string ForParents_Listening = "ForParents_Listening";
        public const string ForParents_Each_book_is_narrated = "ForParents_Each_book_is_narrated";
        public const string ForParents_Writing = "ForParents_Writing";
        public const string ForParents_Each_book_presents_kids = "ForParents_Each_book_presents_kids";
        public const string ForParents_The_belveDex_eu_German_language_training_programme = "ForParents_The_belveDex_eu_German_language_training_programme";
        /// <summary>
        /// Testimonial heading key followed by nine keys told apart only by a name suffix. The
        /// order of declaration says nothing about the order in which they appear.
        /// </summary>
        public const string ForParents_What_teachers_parents_are_saying = "ForParents_What_teachers_parents_are_saying";
        public const string ForParents_Parents_are_saying_Jana_Muster = "ForParents_Parents_are_saying_Jana_Muster";
        public const string ForParents_Parents_are_saying_Paul_Beispiel = "ForParents_Parents_are_saying_Paul_Beispiel";
        public const string ForParents_Parents_are_saying_Lena_Sample = "ForParents_Parents_are_saying_Lena_Sample";
        public const string ForParents_Parents_are_saying_Karl_Sample = "ForParents_Parents_are_saying_Karl_Sample";
        public const string ForParents_Parents_are_saying_Olga_Example = "ForParents_Parents_are_saying_Olga_Example";
        public const string ForParents_Parents_are_saying_Vera_Example = "ForParents_Parents_are_saying_Vera_Example";
        public const string ForParents_Parents_are_saying_Heike_Muster = "ForParents_Parents_are_saying_Heike_Muster";
        public const string ForParents_Parents_are_saying_Emma_Muster = "ForParents_Parents_are_saying_Emma_Muster";
        public const string ForParents_Parents_are_saying_Ivan_Example = "ForParents_Parents_are_saying_Ivan_Example";
        /// <summary>
        /// Keys for the partners, safety, monitoring and press sections of the parents page.
        /// </summary>
        public const string ForParents_Our_partners = "ForParents_Our_partners";
        public const string ForParents_Ad_free_safe_app_environment = "ForParents_Ad_free_safe_app_environment";
        public const string ForParents_Worry_free_monitoring = "ForParents_Worry_free_monitoring";
        public const string ForParents_Press_about_belveDex = "ForParents_Press_about_belveDex";
        /// <summary>
        /// App download keys. The free-version heading has three numbered line keys after it,
        /// reached only through their own identifiers.
        /// </summary>
        public const string ForParents_Download_the_belveDex_App = "ForParents_Download_the_belveDex_App";
        public const string ForParents_In_the_free_version = "ForParents_In_the_free_version";
        public const string ForParents_In_the_free_version_1 = "ForParents_In_the_free_version_1";
        public const string ForParents_In_the_free_version_2 = "ForParents_In_the_free_version_2";
        public const string ForParents_In_the_free_version_3 = "ForParents_In_the_free_version_3";
        /// <summary>
        /// Subscription section keys for the parents page.
        /// </summary>
        public const string ForParents_Get_a_subscription_to_belveDex_eu = "ForParents_Get_a_subscription_to_belveDex_eu";
        public const string ForParents_After_installing_belveDex_eu = "ForParents_After_installing_belveDex_eu";
        public const string ForParents_Want_more = "ForParents_Want_more";
        /// <summary>
        /// Plan keys numbered 3, 6 and 12. The title keys and the month keys use the same numbers,
        /// so the 6 plan's title is ForParents_Subscription_title6 and its period key is
        /// ForParents_Subscription_month6. Nothing in this class links the two series, so they stay
        /// matched only by their spelling.
        /// </summary>
        public const string ForParents_Subscription_title3 = "ForParents_Subscription_title3";
        public const string ForParents_Subscription_title6 = "ForParents_Subscription_title6";
        public const string ForParents_Subscription_title12 = "ForParents_Subscription_title12";
        /// <summary>
        /// Six numbered paragraph keys for the subscription section, separate from the 3, 6 and 12
        /// plan numbering around them.
        /// </summary>
        public const string ForParents_Subscription_p1 = "ForParents_Subscription_p1";
        public const string ForParents_Subscription_p2 = "ForParents_Subscription_p2";
        public const string ForParents_Subscription_p3 = "ForParents_Subscription_p3";
        public const string ForParents_Subscription_p4 = "ForParents_Subscription_p4";
        public const string ForParents_Subscription_p5 = "ForParents_Subscription_p5";
        public const string ForParents_Subscription_p6 = "ForParents_Subscription_p6";
        public const string ForParents_Subscription_month3 = "ForParents_Subscription_month3";
        public const string ForParents_Subscription_month6 = "ForParents_Subscription_month6";
        public const string ForParents_Subscription_month12 = "ForParents_Subscription_month12";
        /// <summary>
        /// Closing parents page key for the step after the app is installed, distinct from the
        /// ForParents_After_installing_belveDex_eu key above it.
        /// </summary>
        public const string ForParents_After_installing_the_app = "ForParents_After_installing_the_app";
        /// <summary>
        /// Teachers landing page keys under the ForTeachersL prefix, starting with the meta trio
        /// and the page and app language selector labels.
        /// </summary>
        public const string ForTeachersL_meta_title = "ForTeachersL_meta_title";
        public const string ForTeachersL_meta_keywords = "ForTeachersL_meta_keywords";
        public const string ForTeachersL_meta_description = "ForTeachersL_meta_description";
        public const string ForTeachersL_Page_language = "ForTeachersL_Page_language";
        public const string ForTeachersL_App_language = "ForTeachersL_App_language";
        /// <summary>
        /// Landing page introduction keys. The design statement has a base key and three numbered
        /// follow-up keys, each reached by its own name.
        /// </summary>
        public const string ForTeachersL_Use_the_belveDex_eu_app_for_teaching = "ForTeachersL_Use_the_belveDex_eu_app_for_teaching";
        public const string ForTeachersL_belveDex_eu_is_a_unique_educational_app = "ForTeachersL_belveDex_eu_is_a_unique_educational_app";
        public const string ForTeachersL_belveDex_has_an_easy_to_navigate_design = "ForTeachersL_belveDex_has_an_easy_to_navigate_design";
        public const string ForTeachersL_belveDex_has_an_easy_to_navigate_design_1 = "ForTeachersL_belveDex_has_an_easy_to_navigate_design_1";
        public const string ForTeachersL_belveDex_has_an_easy_to_navigate_design_2 = "ForTeachersL_belveDex_has_an_easy_to_navigate_design_2";
        public const string ForTeachersL_belveDex_has_an_easy_to_navigate_design_3 = "ForTeachersL_belveDex_has_an_easy_to_navigate_design_3";
        /// <summary>
        /// Keys for the expert-developed section and the four skill areas. Unlike the parents page,
        /// all four skill titles are declared first and their four body keys follow, so title and
        /// body are paired by skill name, not by adjacent position.
        /// </summary>
        public const string ForTeachersL_Developed_By_Experts_for_Teaching_German = "ForTeachersL_Developed_By_Experts_for_Teaching_German";
        public const string ForTeachersL_belveDex_eu_was_carefully_developed = "ForTeachersL_belveDex_eu_was_carefully_developed";
        public const string ForTeachersL_Listening = "ForTeachersL_Listening";
        public const string ForTeachersL_Reading = "ForTeachersL_Reading";
        public const string ForTeachersL_Speaking = "ForTeachersL_Speaking";
        public const string ForTeachersL_Writing = "ForTeachersL_Writing";
        public const string ForTeachersL_Every_book_is_narrated = "ForTeachersL_Every_book_is_narrated";
        public const string ForTeachersL_Dozens_of_children_books = "ForTeachersL_Dozens_of_children_books";
        public const string ForTeachersL_Comprehension_questions = "ForTeachersL_Comprehension_questions";
        public const string ForTeachersL_Each_German_book = "ForTeachersL_Each_German_book";
        /// <summary>
        /// Keys for the methodology download, the trial and contact lines, lesson plans, free
        /// resources, press, testimonials, partners, events and social sections of the landing
        /// page.
        /// </summary>
        public const string ForTeachersL_Download_belveDex_eu_Methodology = "ForTeachersL_Download_belveDex_eu_Methodology";
        public const string ForTeachersL_Try_a_free_30_day_trial = "ForTeachersL_Try_a_free_30_day_trial";
        public const string ForTeachersL_Get_in_touch_at_info_belvedex_eu = "ForTeachersL_Get_in_touch_at_info_belvedex_eu";
        public const string ForTeachersL_Free_Lesson_Plans = "ForTeachersL_Free_Lesson_Plans";
        public const string ForTeachersL_We_understand_education = "ForTeachersL_We_understand_education";
        public const string ForTeachersL_Browse_Free = "ForTeachersL_Browse_Free";
        public const string ForTeachersL_Press_about_belveDex_eu = "ForTeachersL_Press_about_belveDex_eu";
        public const string ForTeachersL_What_teachers_say = "ForTeachersL_What_teachers_say";
        public const string ForTeachersL_Our_partners = "ForTeachersL_Our_partners";
        public const string ForTeachersL_Join_Us_at_an_Upcoming_Event = "ForTeachersL_Join_Us_at_an_Upcoming_Event";
        public const string ForTeachersL_Conferences_and_Events = "ForTeachersL_Conferences_and_Events";
        public const string ForTeachersL_Stay_Connected_Social = "ForTeachersL_Stay_Connected_Social";
        public const string ForTeachersL_Connect_with_us_on_social_networks = "ForTeachersL_Connect_with_us_on_social_networks";
        /// <summary>
        /// Enrollment and subscription keys for schools, followed by the install key for the app.
        /// </summary>
        public const string ForTeachersL_Enroll_your_school = "ForTeachersL_Enroll_your_school";
        public const string ForTeachersL_Get_your_class_or_school_subscription = "ForTeachersL_Get_your_class_or_school_subscription";
        public const string ForTeachersL_Install_belveDex_App = "ForTeachersL_Install_belveDex_App";
        /// <summary>
        /// Three plan title keys. Their numbers are the first index of the paragraph keys and the
        /// suffix of the price keys below, so plan 2 is described by title2, p2_1 to p2_8 and
        /// price2.
        /// </summary>
        public const string ForTeachersL_Subscription_title1 = "ForTeachersL_Subscription_title1";
        public const string ForTeachersL_Subscription_title2 = "ForTeachersL_Subscription_title2";
        public const string ForTeachersL_Subscription_title3 = "ForTeachersL_Subscription_title3";
        /// <summary>
        /// Paragraph key with index 0_0, outside the three plans' 1, 2 and 3 series.
        /// </summary>
        public const string ForTeachersL_Subscription_p0_0 = "ForTeachersL_Subscription_p0_0";
        /// <summary>
        /// Paragraph keys for plan 1, numbered 1 to 8 after the plan index. For example, the fourth
        /// line of plan 1 is ForTeachersL_Subscription_p1_4.
        /// </summary>
        public const string ForTeachersL_Subscription_p1_1 = "ForTeachersL_Subscription_p1_1";
        public const string ForTeachersL_Subscription_p1_2 = "ForTeachersL_Subscription_p1_2";
        public const string ForTeachersL_Subscription_p1_3 = "ForTeachersL_Subscription_p1_3";
        public const string ForTeachersL_Subscription_p1_4 = "ForTeachersL_Subscription_p1_4";
        public const string ForTeachersL_Subscription_p1_5 = "ForTeachersL_Subscription_p1_5";
        public const string ForTeachersL_Subscription_p1_6 = "ForTeachersL_Subscription_p1_6";
        /// <summary>
        /// A variant of the p1_6 key with an appLanguage_Id_3 prefix. This spelling differs from
        /// what GetKeyForApp builds: GetKeyForApp(3, ForTeachersL_Subscription_p1_6) gives
        /// "ForTeachersL_Subscription_p1_6_learnLang_3_", not this value, so the two forms are
        /// distinct keys.
        /// </summary>
        public const string appLanguage_Id_3_ForTeachersL_Subscription_p1_6 = "appLanguage_Id_3_ForTeachersL_Subscription_p1_6";
        public const string ForTeachersL_Subscription_p1_7 = "ForTeachersL_Subscription_p1_7";
        public const string ForTeachersL_Subscription_p1_8 = "ForTeachersL_Subscription_p1_8";
        /// <summary>
        /// Paragraph keys for plan 2, again numbered 1 to 8 after the plan index.
        /// </summary>
        public const string ForTeachersL_Subscription_p2_1 = "ForTeachersL_Subscription_p2_1";
        public const string ForTeachersL_Subscription_p2_2 = "ForTeachersL_Subscription_p2_2";
        public const string ForTeachersL_Subscription_p2_3 = "ForTeachersL_Subscription_p2_3";
        public const string ForTeachersL_Subscription_p2_4 = "ForTeachersL_Subscription_p2_4";
        public const string ForTeachersL_Subscription_p2_5 = "ForTeachersL_Subscription_p2_5";
        public const string ForTeachersL_Subscription_p2_6 = "ForTeachersL_Subscription_p2_6";
        public const string ForTeachersL_Subscription_p2_7 = "ForTeachersL_Subscription_p2_7";
        public const string ForTeachersL_Subscription_p2_8 = "ForTeachersL_Subscription_p2_8";
        /// <summary>
        /// Paragraph keys for plan 3, numbered 1 to 8 in the same way as plans 1 and 2.
        /// </summary>
        public const string ForTeachersL_Subscription_p3_1 = "ForTeachersL_Subscription_p3_1";
        public const string ForTeachersL_Subscription_p3_2 = "ForTeachersL_Subscription_p3_2";
        public const string ForTeachersL_Subscription_p3_3 = "ForTeachersL_Subscription_p3_3";
        public const string ForTeachersL_Subscription_p3_4 = "ForTeachersL_Subscription_p3_4";
        public const string ForTeachersL_Subscription_p3_5 = "ForTeachersL_Subscription_p3_5";
        public const string ForTeachersL_Subscription_p3_6 = "ForTeachersL_Subscription_p3_6";
        public const string ForTeachersL_Subscription_p3_7 = "ForTeachersL_Subscription_p3_7";
        public const string ForTeachersL_Subscription_p3_8 = "ForTeachersL_Subscription_p3_8";
        /// <summary>
        /// One price key per plan, numbered to match the title keys, followed by one footer key
        /// shared by the whole subscription block.
        /// </summary>
        public const string ForTeachersL_Subscription_price1 = "ForTeachersL_Subscription_price1";
        public const string ForTeachersL_Subscription_price2 = "ForTeachersL_Subscription_price2";
        public const string ForTeachersL_Subscription_price3 = "ForTeachersL_Subscription_price3";
        public const string ForTeachersL_Subscription_footer = "ForTeachersL_Subscription_footer";
        /// <summary>
        /// Free resources page keys, starting with the meta trio and the teacher club and download
        /// headings.
        /// </summary>
        public const string FreeResources_meta_title = "FreeResources_meta_title";
        public const string FreeResources_meta_keywords = "FreeResources_meta_keywords";
        public const string FreeResources_meta_description = "FreeResources_meta_description";
        public const string FreeResources_Join_our_Teacher_s_Club = "FreeResources_Join_our_Teacher_s_Club";
        public const string FreeResources_to_Download_FREE = "FreeResources_to_Download_FREE";
        public const string FreeResources_German_Resources = "FreeResources_German_Resources";
        public const string FreeResources_Developed_by_teachers = "FreeResources_Developed_by_teachers";
        /// <summary>
        /// Keys for the how-to, methodology and introduction blocks, and the app and school version
        /// prompts.
        /// </summary>
        public const string FreeResources_How_to_belveDex_eu = "FreeResources_How_to_belveDex_eu";
        public const string FreeResources_Our_methodology = "FreeResources_Our_methodology";
        public const string FreeResources_Introduction_to_belveDex_eu = "FreeResources_Introduction_to_belveDex_eu";
        public const string FreeResources_The_belveDex_eu_app_is_user_friendly = "FreeResources_The_belveDex_eu_app_is_user_friendly";
        public const string FreeResources_Kids_can_learn_German = "FreeResources_Kids_can_learn_German";
        public const string FreeResources_belveDex_eu_is_a_creative = "FreeResources_belveDex_eu_is_a_creative";
        public const string FreeResources_Check_out_the_school_version = "FreeResources_Check_out_the_school_version";
        public const string FreeResources_Get_the_app_now = "FreeResources_Get_the_app_now";
        public const string FreeResources_If_you_haven_t_already_downloaded = "FreeResources_If_you_haven_t_already_downloaded";
        /// <summary>
        /// Keys for the classroom trial request, the free download offer and the lesson plan
        /// section.
        /// </summary>
        public const string FreeResources_Request_FREE_classroom_trial = "FreeResources_Request_FREE_classroom_trial";
        public const string FreeResources_Download_our_free = "FreeResources_Download_our_free";
        public const string FreeResources_Planning_one_German_lesson_takes_time = "FreeResources_Planning_one_German_lesson_takes_time";
        public const string FreeResources_Here_at_belveDex_eu_we_have_qualified_teachers = "FreeResources_Here_at_belveDex_eu_we_have_qualified_teachers";
        public const string FreeResources_belveDex_eu_Free_German_Lesson_Plans = "FreeResources_belveDex_eu_Free_German_Lesson_Plans";
        /// <summary>
        /// Keys for the formative assessment and reading check blocks. Two reading check keys
        /// differ only by a leading The in their suffix, so they are separate strings for separate
        /// texts.
        /// </summary>
        public const string FreeResources_Formative_assessments = "FreeResources_Formative_assessments";
        public const string FreeResources_Request_your_set = "FreeResources_Request_your_set";
        public const string FreeResources_belveDex_eu_Reading_Checks = "FreeResources_belveDex_eu_Reading_Checks";
        public const string FreeResources_The_belveDex_eu_Reading_Checks = "FreeResources_The_belveDex_eu_Reading_Checks";
        public const string FreeResources_A_reading_protocol_allows = "FreeResources_A_reading_protocol_allows";
        /// <summary>
        /// Trial call-out keys: a title, a button, and the link key that leads on to the free
        /// German material.
        /// </summary>
        public const string FreeResources_FreeTrial_title = "FreeResources_FreeTrial_title";
        public const string FreeResources_FreeTrial_btn = "FreeResources_FreeTrial_btn";
        public const string FreeResources_To_the_Free_German = "FreeResources_To_the_Free_German";
        /// <summary>
        /// Keys for the initial sounds alphabet block. Near-duplicate suffixes such as
        /// Initial_Sounds_Alphabet and German_initial_sounds_alphabet are distinct keys because the
        /// values differ in wording and case.
        /// </summary>
        public const string FreeResources_Initial_Sounds_Alphabet = "FreeResources_Initial_Sounds_Alphabet";
        public const string FreeResources_German_initial_sounds_alphabet = "FreeResources_German_initial_sounds_alphabet";
        public const string FreeResources_Introduce_your_students = "FreeResources_Introduce_your_students";
        public const string FreeResources_At_the_beginning = "FreeResources_At_the_beginning";
        public const string FreeResources_Letters_are_linked = "FreeResources_Letters_are_linked";
        /// <summary>
        /// Flashcard block keys. Alphabet flashcards and letter writing cards each have their own
        /// heading and text keys under the same prefix.
        /// </summary>
        public const string FreeResources_Free_German_flashcards = "FreeResources_Free_German_flashcards";
        public const string FreeResources_belveDex_eu_s_free_flashcards = "FreeResources_belveDex_eu_s_free_flashcards";
        public const string FreeResources_To_make_the_first_steps = "FreeResources_To_make_the_first_steps";
        public const string FreeResources_belveDex_eu_Free_Alphabet_Flashcards = "FreeResources_belveDex_eu_Free_Alphabet_Flashcards";
        public const string FreeResources_belveDex_eu_Free = "FreeResources_belveDex_eu_Free";
        public const string FreeResources_Letter_Writing_Cards = "FreeResources_Letter_Writing_Cards";
        public const string FreeResources_Free_German_flashcards_to_teach = "FreeResources_Free_German_flashcards_to_teach";
        public const string FreeResources_These_free_flashcards_have = "FreeResources_These_free_flashcards_have";
        public const string FreeResources_Furthermore_haptic_letters = "FreeResources_Furthermore_haptic_letters";
        /// <summary>
        /// Closing keys of the free resources page for the gamification, freebies, motivation, tip
        /// and feedback paragraphs.
        /// </summary>
        public const string FreeResources_Gamify_your_German_lessons = "FreeResources_Gamify_your_German_lessons";
        public const string FreeResources_We_are_always_sharing = "FreeResources_We_are_always_sharing";
        public const string FreeResources_Freebies_to_help_you = "FreeResources_Freebies_to_help_you";
        public const string FreeResources_Motivation_is_key = "FreeResources_Motivation_is_key";
        public const string FreeResources_Out_of_the_box = "FreeResources_Out_of_the_box";
        public const string FreeResources_An_additional_tip_for_educators = "FreeResources_An_additional_tip_for_educators";
        public const string FreeResources_And_if_you_have_useful_feedback = "FreeResources_And_if_you_have_useful_feedback";
        /// <summary>
        /// Initial sounds alphabet page keys, starting with the meta trio and the download headings
        /// and button.
        /// </summary>
        public const string FreeResourcesAlphabet_meta_title = "FreeResourcesAlphabet_meta_title";
        public const string FreeResourcesAlphabet_meta_keywords = "FreeResourcesAlphabet_meta_keywords";
        public const string FreeResourcesAlphabet_meta_description = "FreeResourcesAlphabet_meta_description";
        public const string FreeResourcesAlphabet_Sounds_Alphabet = "FreeResourcesAlphabet_Sounds_Alphabet";
        public const string FreeResourcesAlphabet_Young_readers_start_reading = "FreeResourcesAlphabet_Young_readers_start_reading";
        public const string FreeResourcesAlphabet_Download_Initial_Sounds_Alphabet = "FreeResourcesAlphabet_Download_Initial_Sounds_Alphabet";
        public const string FreeResourcesAlphabet_Download_Now = "FreeResourcesAlphabet_Download_Now";
        /// <summary>
        /// Body keys for the how-to and background sections of the alphabet page.
        /// </summary>
        public const string FreeResourcesAlphabet_Initial_sounds_alphabet = "FreeResourcesAlphabet_Initial_sounds_alphabet";
        public const string FreeResourcesAlphabet_How_to_use = "FreeResourcesAlphabet_How_to_use";
        public const string FreeResourcesAlphabet_Using_the_write_to_read_method = "FreeResourcesAlphabet_Using_the_write_to_read_method";
        public const string FreeResourcesAlphabet_It_is_important_to_illustrate_initial_sounds = "FreeResourcesAlphabet_It_is_important_to_illustrate_initial_sounds";
        public const string FreeResourcesAlphabet_An_initial_sound_alphabet = "FreeResourcesAlphabet_An_initial_sound_alphabet";
        public const string FreeResourcesAlphabet_In_the_German_speaking_countries = "FreeResourcesAlphabet_In_the_German_speaking_countries";
        public const string FreeResourcesAlphabet_Learning_to_read = "FreeResourcesAlphabet_Learning_to_read";
        public const string FreeResourcesAlphabet_Reading_is_mostly_analytical_synthetic = "FreeResourcesAlphabet_Reading_is_mostly_analytical_synthetic";
        public const string FreeResourcesAlphabet_There_are_different_types = "FreeResourcesAlphabet_There_are_different_types";
        /// <summary>
        /// A phases heading key followed by five numbered keys. The unnumbered key is the heading
        /// and the numbers 1 to 5 are the phases, each reached only through its own identifier.
        /// </summary>
        public const string FreeResourcesAlphabet_Five_phases_of_reading = "FreeResourcesAlphabet_Five_phases_of_reading";
        public const string FreeResourcesAlphabet_Five_phases_of_reading_1 = "FreeResourcesAlphabet_Five_phases_of_reading_1";
        public const string FreeResourcesAlphabet_Five_phases_of_reading_2 = "FreeResourcesAlphabet_Five_phases_of_reading_2";
        public const string FreeResourcesAlphabet_Five_phases_of_reading_3 = "FreeResourcesAlphabet_Five_phases_of_reading_3";
        public const string FreeResourcesAlphabet_Five_phases_of_reading_4 = "FreeResourcesAlphabet_Five_phases_of_reading_4";
        public const string FreeResourcesAlphabet_Five_phases_of_reading_5 = "FreeResourcesAlphabet_Five_phases_of_reading_5";
        /// <summary>
        /// Closing links of the alphabet page that point to more free resources.
        /// </summary>
        public const string FreeResourcesAlphabet_More_free_resources = "FreeResourcesAlphabet_More_free_resources";
        public const string FreeResourcesAlphabet_We_have_flashcards = "FreeResourcesAlphabet_We_have_flashcards";
        public const string FreeResourcesAlphabet_Browse_Free_Ressources = "FreeResourcesAlphabet_Browse_Free_Ressources";
        /// <summary>
        /// List item keys for one entry per resource type and a download-all entry. Informationen
        /// keeps its German spelling in both identifier and value.
        /// </summary>
        public const string FreeResourcesListItems_Sound_cards = "FreeResourcesListItems_Sound_cards";
        public const string FreeResourcesListItems_Sound_table = "FreeResourcesListItems_Sound_table";
        public const string FreeResourcesListItems_Vocabulary_cards = "FreeResourcesListItems_Vocabulary_cards";
        public const string FreeResourcesListItems_Lesson_Plans = "FreeResourcesListItems_Lesson_Plans";
        public const string FreeResourcesListItems_Name_plates = "FreeResourcesListItems_Name_plates";
        public const string FreeResourcesListItems_Informationen = "FreeResourcesListItems_Informationen";
        public const string FreeResourcesListItems_Download_all = "FreeResourcesListItems_Download_all";
        /// <summary>
        /// Newsletter form title and header keys. The newsletter's thanks key is declared further
        /// down among the free resources form keys, so this prefix is split over two places.
        /// </summary>
        public const string NewsLetterForm_Title = "NewsLetterForm_Title";
        public const string NewsLetterForm_Header = "NewsLetterForm_Header";
        /// <summary>
        /// Free resources form keys. A generic title is followed by one title per resource and an
        /// app store subscription title, so the form's heading can be chosen by resource.
        /// </summary>
        public const string FreeResourcesForm_Title = "FreeResourcesForm_Title";
        public const string FreeResourcesForm_Lesson_Plans_Title = "FreeResourcesForm_Lesson_Plans_Title";
        public const string FreeResourcesForm_Alphabet_Flashcards_Title = "FreeResourcesForm_Alphabet_Flashcards_Title";
        public const string FreeResourcesForm_Letter_Writing_Flashcards_Title = "FreeResourcesForm_Letter_Writing_Flashcards_Title";
        public const string FreeResourcesForm_Sounds_Alphabet_Title = "FreeResourcesForm_Sounds_Alphabet_Title";
        public const string FreeResourcesForm_SubscriptionAppStore_Title = "FreeResourcesForm_SubscriptionAppStore_Title";
        /// <summary>
        /// Header keys: a generic one and an app store subscription variant.
        /// </summary>
        public const string FreeResourcesForm_Header = "FreeResourcesForm_Header";
        public const string FreeResourcesForm_SubscriptionAppStore_Header = "FreeResourcesForm_SubscriptionAppStore_Header";
        /// <summary>
        /// Field keys for the form. Name and e-mail each have a title, a field key and a
        /// required-message key, and e-mail also has an invalid-format message, so each validation
        /// outcome has its own key.
        /// </summary>
        public const string FreeResourcesForm_NameTitle = "FreeResourcesForm_NameTitle";
        public const string FreeResourcesForm_NameField = "FreeResourcesForm_NameField";
        public const string FreeResourcesForm_LocationField = "FreeResourcesForm_LocationField";
        public const string FreeResourcesForm_NameRequired = "FreeResourcesForm_NameRequired";
        public const string FreeResourcesForm_EMailTitle = "FreeResourcesForm_EMailTitle";
        public const string FreeResourcesForm_EMailField = "FreeResourcesForm_EMailField";
        public const string FreeResourcesForm_EMailRequired = "FreeResourcesForm_EMailRequired";
        public const string FreeResourcesForm_EMailInvalid = "FreeResourcesForm_EMailInvalid";
        /// <summary>
        /// Role option keys for teacher and parent.
        /// </summary>
        public const string FreeResourcesForm_Teacher = "FreeResourcesForm_Teacher";
        public const string FreeResourcesForm_Parent = "FreeResourcesForm_Parent";
        /// <summary>
        /// Consent keys. IsAgreeRequired is the message for an unchecked box, and the label is
        /// split into a first part, a second part and a link. The _News variants repeat the same
        /// three-part split for the newsletter consent.
        /// </summary>
        public const string FreeResourcesForm_IsAgreeRequired = "FreeResourcesForm_IsAgreeRequired";
        public const string FreeResourcesForm_IsAgreeLable = "FreeResourcesForm_IsAgreeLable";
        public const string FreeResourcesForm_IsAgreeLable2 = "FreeResourcesForm_IsAgreeLable2";
        public const string FreeResourcesForm_IsAgreeLable2_link = "FreeResourcesForm_IsAgreeLable2_link";
        public const string FreeResourcesForm_IsAgreeLable_News = "FreeResourcesForm_IsAgreeLable_News";
        public const string FreeResourcesForm_IsAgreeLable2_News = "FreeResourcesForm_IsAgreeLable2_News";
        public const string FreeResourcesForm_IsAgreeLable2_link_News = "FreeResourcesForm_IsAgreeLable2_link_News";
        /// <summary>
        /// Keys for the mandatory-field marker, the summary error message, the close and send
        /// buttons, and the thank-you message of the resources form.
        /// </summary>
        public const string FreeResourcesForm_Mandatory = "FreeResourcesForm_Mandatory";
        public const string FreeResourcesForm_SummaryErrorMessage = "FreeResourcesForm_SummaryErrorMessage";
        public const string FreeResourcesForm_Close = "FreeResourcesForm_Close";
        public const string FreeResourcesForm_Send = "FreeResourcesForm_Send";
        public const string FreeResourcesForm_Thanks = "FreeResourcesForm_Thanks";
        /// <summary>
        /// Thank-you key for the newsletter form, kept apart from the resources form's thanks so
        /// the two messages can differ.
        /// </summary>
        public const string NewsLetterForm_Thanks = "NewsLetterForm_Thanks";
        /// <summary>
        /// Subscription confirmation page keys: a title, a heading, and one message each for
        /// success and error.
        /// </summary>
        public const string Subscribe_Confirmation_Title = "Subscribe_Confirmation_Title";
        public const string Subscribe_Confirmation_H1 = "Subscribe_Confirmation_H1";
        public const string Subscribe_ConfirmationSuccessMessage = "Subscribe_ConfirmationSuccessMessage";
        public const string Subscribe_ConfirmationErrorMessage = "Subscribe_ConfirmationErrorMessage";
        /// <summary>
        /// E-mail subject keys, one per kind of mail: confirmation, school trial, free resources,
        /// newsletter and free trial.
        /// </summary>
        public const string Subscribe_EMail_Subject_Confirmation = "Subscribe_EMail_Subject_Confirmation";
        public const string Subscribe_EMail_Subject_FreeTrialForSchool = "Subscribe_EMail_Subject_FreeTrialForSchool";
        public const string Subscribe_EMail_Subject_Free_resources = "Subscribe_EMail_Subject_Free_resources";
        public const string Subscribe_EMail_Subject_Newsletter = "Subscribe_EMail_Subject_Newsletter";
        public const string Subscribe_EMail_Subject_FreeTrial = "Subscribe_EMail_Subject_FreeTrial";
        /// <summary>
        /// Unsubscribe page keys. After the title, heading and text come four reason keys and an
        /// Other key, so the page lists five reasons in all.
        /// </summary>
        public const string Subscribe_Unsubscribe_Title = "Subscribe_Unsubscribe_Title";
        public const string Subscribe_Unsubscribe_H1 = "Subscribe_Unsubscribe_H1";
        public const string Subscribe_Unsubscribe_Text = "Subscribe_Unsubscribe_Text";
        public const string Subscribe_Unsubscribe_Too_many_emails = "Subscribe_Unsubscribe_Too_many_emails";
        public const string Subscribe_Unsubscribe_No_longer_interested = "Subscribe_Unsubscribe_No_longer_interested";
        public const string Subscribe_Unsubscribe_I_never_signed_up = "Subscribe_Unsubscribe_I_never_signed_up";
        public const string Subscribe_Unsubscribe_I_have_mistakenly = "Subscribe_Unsubscribe_I_have_mistakenly";
        public const string Subscribe_Unsubscribe_Other = "Subscribe_Unsubscribe_Other";
        /// <summary>
        /// Keys for the page shown after unsubscribing, with a title, heading and text like the
        /// other pages.
        /// </summary>
        public const string Subscribe_Unsubscribe_success_Title = "Subscribe_Unsubscribe_success_Title";
        public const string Subscribe_Unsubscribe_success_H1 = "Subscribe_Unsubscribe_success_H1";
        public const string Subscribe_Unsubscribe_success_Text = "Subscribe_Unsubscribe_success_Text";
        public const string Legal_meta_title = "Legal_meta_title";
        public const string Legal_meta_keywords = "Legal_meta_keywords";
        public const string Legal_meta_description = "Legal_meta_description";
        public const string Legal_HeaderTitle = "Legal_HeaderTitle";
        public const string Legal_belveDex_eu_GmbH = "Legal_belveDex_eu_GmbH";
        public const string Legal_Represented = "Legal_Represented";
        public const string Legal_Samplestra = "Legal_Samplestra";
        public const string Legal_Jane_Doe = "Legal_Jane_Doe";
        public const string Legal_Munich = "Legal_Munich";
        public const string Legal_Richard_Roe = "Legal_Richard_Roe";
        public const string Legal_Germany = "Legal_Germany";
        public const string Legal_Erika_Mustermann = "Legal_Erika_Mustermann";
        public const string Legal_Phone = "Legal_Phone";
        public const string Legal_Court_of_registry = "Legal_Court_of_registry";
        public const string Legal_Fax = "Legal_Fax";
        public const string Legal_Registration_number = "Legal_Registration_number";
        public const string Legal_E_Mail = "Legal_E_Mail";
        public const string Legal_VAT_ID = "Legal_VAT_ID";
        public const string Legal_Responsible_party = "Legal_Responsible_party";
        public const string Legal_Copyright_notice = "Legal_Copyright_notice";
        public const string Legal_The_content_created_by_belveDex_eu = "Legal_The_content_created_by_belveDex_eu";
        public const string Legal_If_you_become_aware_of_any_copyright = "Legal_If_you_become_aware_of_any_copyright";
        /// <summary>
        /// Privacy page keys. After the meta trio and header, sections use a TitleN key and BodyN
        /// keys, where the body key carries the section number followed by either a running index
        /// or a short run of words.
        /// </summary>
        public const string Privacy_meta_title = "Privacy_meta_title";
        public const string Privacy_meta_keywords = "Privacy_meta_keywords";
        public const string Privacy_meta_description = "Privacy_meta_description";
        public const string Privacy_HeaderTitle = "Privacy_HeaderTitle";
        public const string Privacy_Informationen_zum_Datenschutz = "Privacy_Informationen_zum_Datenschutz";
        public const string Privacy_Date = "Privacy_Date";
        public const string Privacy_Der_Schutz_Ihrer = "Privacy_Der_Schutz_Ihrer";
        public const string Privacy_Title1_Gegenstand_dieser = "Privacy_Title1_Gegenstand_dieser";
        /// <summary>
        /// Body keys of section 1 numbered 1 to 3. The running index is part of the key's spelling,
        /// and no code here builds these names from a loop.
        /// </summary>
        public const string Privacy_Body1_1 = "Privacy_Body1_1";
        public const string Privacy_Body1_2 = "Privacy_Body1_2";
        public const string Privacy_Body1_3 = "Privacy_Body1_3";
        public const string Privacy_Title2_Verantwortliche = "Privacy_Title2_Verantwortliche";
        public const string Privacy_Body2_1 = "Privacy_Body2_1";
        public const string Privacy_Body2_2 = "Privacy_Body2_2";
        public const string Privacy_Body2_3 = "Privacy_Body2_3";
        /// <summary>
        /// Section 3 has seven numbered body keys, the longest numbered run in the privacy group.
        /// </summary>
        public const string Privacy_Title3_Informatorische = "Privacy_Title3_Informatorische";
        public const string Privacy_Body3_1 = "Privacy_Body3_1";
        public const string Privacy_Body3_2 = "Privacy_Body3_2";
        public const string Privacy_Body3_3 = "Privacy_Body3_3";
        public const string Privacy_Body3_4 = "Privacy_Body3_4";
        public const string Privacy_Body3_5 = "Privacy_Body3_5";
        public const string Privacy_Body3_6 = "Privacy_Body3_6";
        public const string Privacy_Body3_7 = "Privacy_Body3_7";
        public const string Privacy_Title4_Anfragen = "Privacy_Title4_Anfragen";
        public const string Privacy_Body4_1 = "Privacy_Body4_1";
        public const string Privacy_Body4_2 = "Privacy_Body4_2";
        public const string Privacy_Title5_Newsletter = "Privacy_Title5_Newsletter";
        public const string Privacy_Body5_1 = "Privacy_Body5_1";
        public const string Privacy_Body5_2 = "Privacy_Body5_2";
        public const string Privacy_Body5_3 = "Privacy_Body5_3";
        public const string Privacy_Title6_Zustimmung = "Privacy_Title6_Zustimmung";
        public const string Privacy_Body6_1 = "Privacy_Body6_1";
        public const string Privacy_Body6_2 = "Privacy_Body6_2";
        public const string Privacy_Body6_3 = "Privacy_Body6_3";
        public const string Privacy_Body6_4 = "Privacy_Body6_4";
        public const string Privacy_Body6_5 = "Privacy_Body6_5";
        public const string Privacy_Title7_Google_Analytics = "Privacy_Title7_Google_Analytics";
        public const string Privacy_Body7_1 = "Privacy_Body7_1";
        public const string Privacy_Body7_2 = "Privacy_Body7_2";
        public const string Privacy_Body7_3 = "Privacy_Body7_3";
        public const string Privacy_Body7_4 = "Privacy_Body7_4";
        public const string Privacy_Body7_5 = "Privacy_Body7_5";
        public const string Privacy_Body7_6 = "Privacy_Body7_6";
        public const string Privacy_Body7_7 = "Privacy_Body7_7";
        /// <summary>
        /// Section 8 body keys use word suffixes instead of numbers, with one key per social
        /// network. Several identifiers here contain non-ASCII letters such as umlauts and ß; C#
        /// accepts Unicode letters in identifiers, and the value repeats them, so the key is that
        /// exact character sequence.
        /// </summary>
        public const string Privacy_Title8_Facebook_Twitter_Instagram = "Privacy_Title8_Facebook_Twitter_Instagram";
        public const string Privacy_Body8_Auf_der_Webseite = "Privacy_Body8_Auf_der_Webseite";
        public const string Privacy_Body8_Facebook = "Privacy_Body8_Facebook";
        public const string Privacy_Body8_Twitter = "Privacy_Body8_Twitter";
        public const string Privacy_Body8_Instagram = "Privacy_Body8_Instagram";
        public const string Privacy_Body8_Pinterest = "Privacy_Body8_Pinterest";
        public const string Privacy_Body8_Sind_Sie_in_einem_dieser = "Privacy_Body8_Sind_Sie_in_einem_dieser";
        public const string Privacy_Body8_Ferner_können_Sie_bestimmte = "Privacy_Body8_Ferner_können_Sie_bestimmte";
        public const string Privacy_Body8_Wir_als_Anbieter_der_Webseite = "Privacy_Body8_Wir_als_Anbieter_der_Webseite";
        public const string Privacy_Body8_Zum_Datenschutz_der_sozialen = "Privacy_Body8_Zum_Datenschutz_der_sozialen";
        public const string Privacy_Body8_Abschließend_beachten = "Privacy_Body8_Abschließend_beachten";
        /// <summary>
        /// Section 9 has one body key per data field listed, so each field label can be keyed on
        /// its own.
        /// </summary>
        public const string Privacy_Title9_Registrierte_Nutzung = "Privacy_Title9_Registrierte_Nutzung";
        public const string Privacy_Body9_Wenn_Sie_die_App = "Privacy_Body9_Wenn_Sie_die_App";
        public const string Privacy_Body9_Wenn_Sie_sich_in_der_App = "Privacy_Body9_Wenn_Sie_sich_in_der_App";
        public const string Privacy_Body9_Dazu_gehören = "Privacy_Body9_Dazu_gehören";
        public const string Privacy_Body9_Titel = "Privacy_Body9_Titel";
        public const string Privacy_Body9_GA = "Privacy_Body9_GA";
        public const string Privacy_Body9_Vor_und_Nachname = "Privacy_Body9_Vor_und_Nachname";
        public const string Privacy_Body9_E_Mail_Adresse = "Privacy_Body9_E_Mail_Adresse";
        public const string Privacy_Body9_Passwort = "Privacy_Body9_Passwort";
        public const string Privacy_Body9_Name_der_Schule = "Privacy_Body9_Name_der_Schule";
        public const string Privacy_Body9_Anschrift_der_Schule = "Privacy_Body9_Anschrift_der_Schule";
        public const string Privacy_Body9_Ihre_Funktion = "Privacy_Body9_Ihre_Funktion";
        public const string Privacy_Body9_Telefonnummer = "Privacy_Body9_Telefonnummer";
        public const string Privacy_Body9_Haben_Sie_sich_als_Schule = "Privacy_Body9_Haben_Sie_sich_als_Schule";
        public const string Privacy_Body9_Geschlecht = "Privacy_Body9_Geschlecht";
        public const string Privacy_Body9_Instruktionssprache = "Privacy_Body9_Instruktionssprache";
        public const string Privacy_Body9_Lernsprache_und_Leseniveau = "Privacy_Body9_Lernsprache_und_Leseniveau";
        public const string Privacy_Body9_Jahrgang = "Privacy_Body9_Jahrgang";
        public const string Privacy_Body9_Klasse = "Privacy_Body9_Klasse";
        public const string Privacy_Body9_Benutzername_kann_auch = "Privacy_Body9_Benutzername_kann_auch";
        public const string Privacy_Body9_Alle_Angaben_können = "Privacy_Body9_Alle_Angaben_können";
        public const string Privacy_Body9_Die_von_Ihnen_als_Vertreter = "Privacy_Body9_Die_von_Ihnen_als_Vertreter";
        /// <summary>
        /// Section 10 body keys, again one per listed field or social network.
        /// </summary>
        public const string Privacy_Title10_Registrierte_Nutzung = "Privacy_Title10_Registrierte_Nutzung";
        public const string Privacy_Body10_Privatpersonen_die_das_Angebot = "Privacy_Body10_Privatpersonen_die_das_Angebot";
        public const string Privacy_Body10_Facebook = "Privacy_Body10_Facebook";
        public const string Privacy_Body10_Twitter = "Privacy_Body10_Twitter";
        public const string Privacy_Body10_Instagram = "Privacy_Body10_Instagram";
        public const string Privacy_Body10_Geburtsjahr = "Privacy_Body10_Geburtsjahr";
        public const string Privacy_Body10_Die_mit_einem_Stern = "Privacy_Body10_Die_mit_einem_Stern";
        public const string Privacy_Body10_Bei_Download_der_belveDex_eu = "Privacy_Body10_Bei_Download_der_belveDex_eu";
        public const string Privacy_Body10_Die_von_Ihnen_als_Privatnutzer = "Privacy_Body10_Die_von_Ihnen_als_Privatnutzer";
        public const string Privacy_Body10_Abschließend_beachten_Sie_bitte = "Privacy_Body10_Abschließend_beachten_Sie_bitte";
        /// <summary>
        /// Section 11 uses sub-numbers 1, 2 and 3 after the section number to mark subsections. The
        /// section number in a key is only part of its spelling, and two Title11 keys exist here,
        /// told apart by their suffixes.
        /// </summary>
        public const string Privacy_Title11_Die_Nutzung_der_App_über_Registrierung = "Privacy_Title11_Die_Nutzung_der_App_über_Registrierung";
        public const string Privacy_Body11_1_Vor_der_Registrierung = "Privacy_Body11_1_Vor_der_Registrierung";
        public const string Privacy_Body11_2_Nutzung_der_App = "Privacy_Body11_2_Nutzung_der_App";
        public const string Privacy_Body11_2_Nach_dem_Herunterladen = "Privacy_Body11_2_Nach_dem_Herunterladen";
        public const string Privacy_Body11_2_Vor_und_Nachname = "Privacy_Body11_2_Vor_und_Nachname";
        public const string Privacy_Body11_2_E_Mail_Adresse = "Privacy_Body11_2_E_Mail_Adresse";
        public const string Privacy_Body11_2_Passwort = "Privacy_Body11_2_Passwort";
        public const string Privacy_Body11_2_Die_Angaben_sind_zwingend = "Privacy_Body11_2_Die_Angaben_sind_zwingend";
        public const string Privacy_Body11_2_Unter_Ihrem_Nutzerkonto = "Privacy_Body11_2_Unter_Ihrem_Nutzerkonto";
        public const string Privacy_Body11_2_Vorname = "Privacy_Body11_2_Vorname";
        public const string Privacy_Body11_2_Geschlecht = "Privacy_Body11_2_Geschlecht";
        public const string Privacy_Body11_2_Geburtsjahr = "Privacy_Body11_2_Geburtsjahr";
        public const string Privacy_Body11_2_Anleitungen = "Privacy_Body11_2_Anleitungen";
        public const string Privacy_Body11_2_Die_mit_einem_Stern = "Privacy_Body11_2_Die_mit_einem_Stern";
        public const string Privacy_Body11_2_Die_von_Ihnen_als_Privatnutzer = "Privacy_Body11_2_Die_von_Ihnen_als_Privatnutzer";
        public const string Privacy_Body11_3_Nutzung_der_App_als_Lehrkraft_und_Schule = "Privacy_Body11_3_Nutzung_der_App_als_Lehrkraft_und_Schule";
        public const string Privacy_Body11_3_Nach_dem_Herunterladen = "Privacy_Body11_3_Nach_dem_Herunterladen";
        public const string Privacy_Body11_3_Wenn_Sie_sich = "Privacy_Body11_3_Wenn_Sie_sich";
        public const string Privacy_Body11_3_Name_der_Schule = "Privacy_Body11_3_Name_der_Schule";
        public const string Privacy_Body11_3_Anschrift_der_Schule = "Privacy_Body11_3_Anschrift_der_Schule";
        public const string Privacy_Body11_3_Nach_Registrierung_können = "Privacy_Body11_3_Nach_Registrierung_können";
        public const string Privacy_Body11_3_Die_mit_einem_Stern = "Privacy_Body11_3_Die_mit_einem_Stern";
        public const string Privacy_Body11_3_Alle_Angaben_außer = "Privacy_Body11_3_Alle_Angaben_außer";
        /// <summary>
        /// The second Title11 key, whose body keys drop the sub-number and alternate between a
        /// permission and its purpose: in-app purchases, device storage, internet data, camera and
        /// microphone.
        /// </summary>
        public const string Privacy_Title11_Zugriffsberechtigung_App = "Privacy_Title11_Zugriffsberechtigung_App";
        public const string Privacy_Body11_Wenn_Sie_die_belveDex_eu_App = "Privacy_Body11_Wenn_Sie_die_belveDex_eu_App";
        public const string Privacy_Body11_Berechtigung = "Privacy_Body11_Berechtigung";
        public const string Privacy_Body11_Zweck = "Privacy_Body11_Zweck";
        public const string Privacy_Body11_In_App_Käufe = "Privacy_Body11_In_App_Käufe";
        public const string Privacy_Body11_Ermöglicht_dem_Nutzer = "Privacy_Body11_Ermöglicht_dem_Nutzer";
        public const string Privacy_Body11_Speicher_des_Gerätes = "Privacy_Body11_Speicher_des_Gerätes";
        public const string Privacy_Body11_Zur_Speicherung_von = "Privacy_Body11_Zur_Speicherung_von";
        public const string Privacy_Body11_Internetdaten_erhalten = "Privacy_Body11_Internetdaten_erhalten";
        public const string Privacy_Body11_Zum_Abruf_von_neuen = "Privacy_Body11_Zum_Abruf_von_neuen";
        public const string Privacy_Body11_Kamera = "Privacy_Body11_Kamera";
        public const string Privacy_Body11_Zur_Nutzung_der1 = "Privacy_Body11_Zur_Nutzung_der1";
        public const string Privacy_Body11_Mikrofon = "Privacy_Body11_Mikrofon";
        public const string Privacy_Body11_Zur_Nutzung_der2 = "Privacy_Body11_Zur_Nutzung_der2";
        /// <summary>
        /// Keys for sections 12 and 13.
        /// </summary>
        public const string Privacy_Title12_Sicherheit_der_Webseite = "Privacy_Title12_Sicherheit_der_Webseite";
        public const string Privacy_Body12_Wir_treffen_Vorsichtsmaßnahmen = "Privacy_Body12_Wir_treffen_Vorsichtsmaßnahmen";
        public const string Privacy_Body12_Die_Verwendung_von = "Privacy_Body12_Die_Verwendung_von";
        public const string Privacy_Body12_Selbstverständlich_sind_Sie = "Privacy_Body12_Selbstverständlich_sind_Sie";
        public const string Privacy_Title13_Veränderungen_bei_belveDex_eu = "Privacy_Title13_Veränderungen_bei_belveDex_eu";
        public const string Privacy_Body13_Wenn_die_Eigentüme = "Privacy_Body13_Wenn_die_Eigentüme";
        public const string Privacy_Body13_Die_Verwendung = "Privacy_Body13_Die_Verwendung";
        public const string Privacy_Body13_belveDex_eu_nutzt_in_Deutschland = "Privacy_Body13_belveDex_eu_nutzt_in_Deutschland";
        public const string Privacy_Body13_Verbundserver_in_anderen_Ländern = "Privacy_Body13_Verbundserver_in_anderen_Ländern";
        public const string Privacy_Body13_Selbstverständlich = "Privacy_Body13_Selbstverständlich";
        /// <summary>
        /// Title15 and its body are declared before Title14. Declaration order has no effect on the
        /// values, so the position of a key in this class says nothing about where its section is
        /// shown.
        /// </summary>
        public const string Privacy_Title15_Veränderungen = "Privacy_Title15_Veränderungen";
        public const string Privacy_Body15_Wenn_die_Eigentüme = "Privacy_Body15_Wenn_die_Eigentüme";
        public const string Privacy_Title14_Änderung_dieser = "Privacy_Title14_Änderung_dieser";
        public const string Privacy_Body14_Diese_Datenschutzerklärung_kann = "Privacy_Body14_Diese_Datenschutzerklärung_kann";
        /// <summary>
        /// Terms of use page keys, built like the privacy group: the meta trio, a header and date,
        /// an unnumbered welcome section, then TitleN and BodyN keys for sections 1 to 11 with word
        /// suffixes.
        /// </summary>
        public const string Terms_meta_title = "Terms_meta_title";
        public const string Terms_meta_keywords = "Terms_meta_keywords";
        public const string Terms_meta_description = "Terms_meta_description";
        public const string Terms_HeaderTitle = "Terms_HeaderTitle";
        public const string Terms_Date = "Terms_Date";
        public const string Terms_Title_Willkommen_bei_belveDex_eu = "Terms_Title_Willkommen_bei_belveDex_eu";
        public const string Terms_Body_Bitte_lesen_Sie_die = "Terms_Body_Bitte_lesen_Sie_die";
        public const string Terms_Body_belveDex_eu_App_bietet_einige = "Terms_Body_belveDex_eu_App_bietet_einige";
        public const string Terms_Body_Bei_Widersprüchen_zwischen = "Terms_Body_Bei_Widersprüchen_zwischen";
        public const string Terms_Title1_Anwendungsbereich = "Terms_Title1_Anwendungsbereich";
        public const string Terms_Body1_Die_Nutzungs = "Terms_Body1_Die_Nutzungs";
        public const string Terms_Body1_Nutzungs = "Terms_Body1_Nutzungs";
        public const string Terms_Title2_Datenschutzerklärung = "Terms_Title2_Datenschutzerklärung";
        public const string Terms_Body2_Bestandteil_der = "Terms_Body2_Bestandteil_der";
        public const string Terms_Body2_für_das_Angebot = "Terms_Body2_für_das_Angebot";
        public const string Terms_Title3_Herunterladen_der_App = "Terms_Title3_Herunterladen_der_App";
        public const string Terms_Body3_Sie_erhalten_die_App = "Terms_Body3_Sie_erhalten_die_App";
        public const string Terms_Body3_Um_ein_Konto = "Terms_Body3_Um_ein_Konto";
        public const string Terms_Body3_Für_Ihre_Registrierung = "Terms_Body3_Für_Ihre_Registrierung";
        public const string Terms_Body3_Durch_das_Herunterladen = "Terms_Body3_Durch_das_Herunterladen";
        public const string Terms_Title4_Kostenfreie_Nutzung = "Terms_Title4_Kostenfreie_Nutzung";
        public const string Terms_Body4_Die_zum_Ausprobieren = "Terms_Body4_Die_zum_Ausprobieren";
        public const string Terms_Body4_Nach_Herunterladen_der_App = "Terms_Body4_Nach_Herunterladen_der_App";
        public const string Terms_Body4_Sie_erhalten_die_App = "Terms_Body4_Sie_erhalten_die_App";
        public const string Terms_Body4_Möchten_Sie_Ihre_Registrierung = "Terms_Body4_Möchten_Sie_Ihre_Registrierung";
        public const string Terms_Title5_Kostenpflichtige_Nutzung = "Terms_Title5_Kostenpflichtige_Nutzung";
        public const string Terms_Body5_Innerhalb_der_App = "Terms_Body5_Innerhalb_der_App";
        public const string Terms_Body5_Diese_zusätzlichen_Leistungen = "Terms_Body5_Diese_zusätzlichen_Leistungen";
        public const string Terms_Body5_Bitte_beachten_Sie = "Terms_Body5_Bitte_beachten_Sie";
        /// <summary>
        /// Keys for the software updates and usage rights sections. Many suffixes keep umlauts or
        /// ß, which are part of the key strings.
        /// </summary>
        public const string Terms_Title6_Software_Updates = "Terms_Title6_Software_Updates";
        public const string Terms_Body6_belveDex_eu_kann_von = "Terms_Body6_belveDex_eu_kann_von";
        public const string Terms_Title7_Nutzungsrechte = "Terms_Title7_Nutzungsrechte";
        public const string Terms_Body7_belveDex_eu_räumt_Ihnen = "Terms_Body7_belveDex_eu_räumt_Ihnen";
        public const string Terms_Body7_Sie_dürfen_die_App = "Terms_Body7_Sie_dürfen_die_App";
        public const string Terms_Body7_Die_App_und_ihre_Inhalte = "Terms_Body7_Die_App_und_ihre_Inhalte";
        public const string Terms_Body7_Darüber_hinaus_sind_Sie = "Terms_Body7_Darüber_hinaus_sind_Sie";
        public const string Terms_Body7_Sämtliche_Rechte_an_der_App = "Terms_Body7_Sämtliche_Rechte_an_der_App";
        /// <summary>
        /// Keys for the sections on blocking and deletion, liability, and changes to the terms.
        /// </summary>
        public const string Terms_Title8_Sperrung_und_Löschung = "Terms_Title8_Sperrung_und_Löschung";
        public const string Terms_Body8_belveDex_eu_behält_sich_das = "Terms_Body8_belveDex_eu_behält_sich_das";
        public const string Terms_Body8_belveDex_eu_wird_Sie_über_die_Sie = "Terms_Body8_belveDex_eu_wird_Sie_über_die_Sie";
        public const string Terms_Body8_Ihr_Nutzerkonto_kann = "Terms_Body8_Ihr_Nutzerkonto_kann";
        public const string Terms_Title9_Haftung = "Terms_Title9_Haftung";
        public const string Terms_Body9_Grundsätzlich_haften_Sie = "Terms_Body9_Grundsätzlich_haften_Sie";
        public const string Terms_Body9_belveDex_eu_haftet_für_durch = "Terms_Body9_belveDex_eu_haftet_für_durch";
        public const string Terms_Body9_Für_leichte_Fahrlässigkeit = "Terms_Body9_Für_leichte_Fahrlässigkeit";
        public const string Terms_Body9_Sie_stimmen_zu = "Terms_Body9_Sie_stimmen_zu";
        public const string Terms_Body9_Soweit_belveDex_eu_Dienste = "Terms_Body9_Soweit_belveDex_eu_Dienste";
        public const string Terms_Body9_Für_das_Herunterladen = "Terms_Body9_Für_das_Herunterladen";
        public const string Terms_Title10_Änderung_der_Nutzungs = "Terms_Title10_Änderung_der_Nutzungs";
        public const string Terms_Body10_belveDex_eu_behält_sich = "Terms_Body10_belveDex_eu_behält_sich";
        /// <summary>
        /// Final terms section keys. Like the privacy group it has a Title11 key named for app
        /// access permissions, but under the Terms prefix, so the two are different strings.
        /// </summary>
        public const string Terms_Title11_Zugriffsberechtigung_App = "Terms_Title11_Zugriffsberechtigung_App";
        public const string Terms_Body11_Sofern_Nutzungs = "Terms_Body11_Sofern_Nutzungs";
        public const string Terms_Body11_Die_Nutzungs = "Terms_Body11_Die_Nutzungs";
        public const string Terms_Body11_Die_Europäische_Kommission = "Terms_Body11_Die_Europäische_Kommission";
        /// <summary>
        /// Popup keys, each as a title and button pair. The Ru variant of the school trial popup
        /// has its own pair, separate from the plain one.
        /// </summary>
        public const string SchooltrialPopup_title = "SchooltrialPopup_title";
        public const string SchooltrialPopup_button = "SchooltrialPopup_button";
        public const string SchooltrialPopupRu_title = "SchooltrialPopupRu_title";
        public const string SchooltrialPopupRu_button = "SchooltrialPopupRu_button";
        public const string UA2022Popup_title = "UA2022Popup_title";
        public const string UA2022Popup_button = "UA2022Popup_button";
        /// <summary>
        /// School trial page keys, starting with the meta trio and the introduction headings.
        /// </summary>
        public const string Schooltrial_meta_title = "Schooltrial_meta_title";
        public const string Schooltrial_meta_keywords = "Schooltrial_meta_keywords";
        public const string Schooltrial_meta_description = "Schooltrial_meta_description";
        public const string Schooltrial_Spanish_and_German_for_your = "Schooltrial_Spanish_and_German_for_your";
        public const string Schooltrial_Join_belveDex_eu_today = "Schooltrial_Join_belveDex_eu_today";
        public const string Schooltrial_Differentiated_and_levelled_reading_activity = "Schooltrial_Differentiated_and_levelled_reading_activity";
        /// <summary>
        /// Checklist keys. Entries 1_1 and 1_2 each have a matching _link key, so their link text
        /// is keyed apart from the rest of the line. Entry 2 is a plain key followed by three
        /// sub-keys.
        /// </summary>
        public const string Schooltrial_Check_1_1 = "Schooltrial_Check_1_1";
        public const string Schooltrial_Check_1_1_link = "Schooltrial_Check_1_1_link";
        public const string Schooltrial_Check_1_2 = "Schooltrial_Check_1_2";
        public const string Schooltrial_Check_1_2_link = "Schooltrial_Check_1_2_link";
        public const string Schooltrial_Check_2 = "Schooltrial_Check_2";
        public const string Schooltrial_Check_2_1 = "Schooltrial_Check_2_1";
        public const string Schooltrial_Check_2_2 = "Schooltrial_Check_2_2";
        public const string Schooltrial_Check_2_3 = "Schooltrial_Check_2_3";
        /// <summary>
        /// Keys for the description next to the trial button: a title, two list items and a
        /// subtext.
        /// </summary>
        public const string Schooltrial_btn_description_title = "Schooltrial_btn_description_title";
        public const string Schooltrial_btn_description_li1 = "Schooltrial_btn_description_li1";
        public const string Schooltrial_btn_description_li2 = "Schooltrial_btn_description_li2";
        public const string Schooltrial_btn_description_subtext = "Schooltrial_btn_description_subtext";
        /// <summary>
        /// Keys for the trial button and the sections on efficiency, class administration,
        /// assessments, users, the two taught languages and how the app works.
        /// </summary>
        public const string Schooltrial_Trial_now = "Schooltrial_Trial_now";
        public const string Schooltrial_belveDex_eu_means_efficiency = "Schooltrial_belveDex_eu_means_efficiency";
        public const string Schooltrial_Administer_classes = "Schooltrial_Administer_classes";
        public const string Schooltrial_Our_end_of_text_formative_assessments = "Schooltrial_Our_end_of_text_formative_assessments";
        public const string Schooltrial_Students_teachers_and_parents = "Schooltrial_Students_teachers_and_parents";
        public const string Schooltrial_Teach_Spanish = "Schooltrial_Teach_Spanish";
        public const string Schooltrial_Teach_German = "Schooltrial_Teach_German";
        public const string Schooltrial_How_belveDex_eu_works = "Schooltrial_How_belveDex_eu_works";
        public const string Schooltrial_The_belveDex_eu_app_is_especially_designed = "Schooltrial_The_belveDex_eu_app_is_especially_designed";
        public const string Schooltrial_belveDex_eu_can_be_used_to_develop = "Schooltrial_belveDex_eu_can_be_used_to_develop";
        public const string Schooltrial_belveDex_eu_is_a_creative_digital_language = "Schooltrial_belveDex_eu_is_a_creative_digital_language";
        /// <summary>
        /// Free trial page keys. The Ukrainian and second-language variants come in parallel pairs
        /// for the title, introduction and small text, so each audience has its own keys.
        /// </summary>
        public const string FreeTrial_meta_title = "FreeTrial_meta_title";
        public const string FreeTrial_meta_keywords = "FreeTrial_meta_keywords";
        public const string FreeTrial_meta_description = "FreeTrial_meta_description";
        public const string FreeTrial_Ukrainian_title = "FreeTrial_Ukrainian_title";
        public const string FreeTrial_secong_lang_title = "FreeTrial_secong_lang_title";
        public const string FreeTrial_Join_belveDex_eu_today = "FreeTrial_Join_belveDex_eu_today";
        public const string FreeTrial_introduction_ukrainian = "FreeTrial_introduction_ukrainian";
        public const string FreeTrial_introduction_second_lang = "FreeTrial_introduction_second_lang";
        public const string FreeTrial_ukrainian_small_text = "FreeTrial_ukrainian_small_text";
        public const string FreeTrial_second_lang_small_text = "FreeTrial_second_lang_small_text";
        /// <summary>
        /// Keys for the trial button and the page sections, most of them repeating the school trial
        /// suffixes under the FreeTrial prefix, so the two pages never share a key.
        /// </summary>
        public const string FreeTrial_Trial_now = "FreeTrial_Trial_now";
        public const string FreeTrial_belveDex_eu_means_efficiency = "FreeTrial_belveDex_eu_means_efficiency";
        public const string FreeTrial_Administer_classes = "FreeTrial_Administer_classes";
        public const string FreeTrial_Our_end_of_text_formative_assessments = "FreeTrial_Our_end_of_text_formative_assessments";
        public const string FreeTrial_Students_teachers_and_parents = "FreeTrial_Students_teachers_and_parents";
        public const string FreeTrial_Teach_Lang = "FreeTrial_Teach_Lang";
        public const string FreeTrial_How_belveDex_eu_works = "FreeTrial_How_belveDex_eu_works";
        public const string FreeTrial_The_belveDex_eu_app_is_especially_designed = "FreeTrial_The_belveDex_eu_app_is_especially_designed";
        public const string FreeTrial_belveDex_eu_can_be_used_to_develop = "FreeTrial_belveDex_eu_can_be_used_to_develop";
        public const string FreeTrial_Sarah_Example = "FreeTrial_Sarah_Example";
        public const string FreeTrial_belveDex_eu_is_a_creative_digital_language = "FreeTrial_belveDex_eu_is_a_creative_digital_language";
        /// <summary>
        /// Keys for the solidarity section: a title, a signature key and eight numbered paragraphs,
        /// followed by a payment link text key, its link key, and a contribution key.
        /// </summary>
        public const string FreeTrial_Standing_with_Ukraine_title = "FreeTrial_Standing_with_Ukraine_title";
        public const string FreeTrial_Standing_with_Ukraine_CEO = "FreeTrial_Standing_with_Ukraine_CEO";
        public const string FreeTrial_Standing_with_Ukraine_p1 = "FreeTrial_Standing_with_Ukraine_p1";
        public const string FreeTrial_Standing_with_Ukraine_p2 = "FreeTrial_Standing_with_Ukraine_p2";
        public const string FreeTrial_Standing_with_Ukraine_p3 = "FreeTrial_Standing_with_Ukraine_p3";
        public const string FreeTrial_Standing_with_Ukraine_p4 = "FreeTrial_Standing_with_Ukraine_p4";
        public const string FreeTrial_Standing_with_Ukraine_p5 = "FreeTrial_Standing_with_Ukraine_p5";
        public const string FreeTrial_Standing_with_Ukraine_p6 = "FreeTrial_Standing_with_Ukraine_p6";
        public const string FreeTrial_Standing_with_Ukraine_p7 = "FreeTrial_Standing_with_Ukraine_p7";
        public const string FreeTrial_Standing_with_Ukraine_p8 = "FreeTrial_Standing_with_Ukraine_p8";
        public const string FreeTrial_Standing_with_Ukraine_PayPal = "FreeTrial_Standing_with_Ukraine_PayPal";
        public const string FreeTrial_Standing_with_Ukraine_PayPal_Link = "FreeTrial_Standing_with_Ukraine_PayPal_Link";
        public const string FreeTrial_Standing_with_Ukraine_Contribution = "FreeTrial_Standing_with_Ukraine_Contribution";
        /// <summary>
        /// Free trial form field keys. First_name, Last_name, Email, Phone_number and District_Name
        /// repeat the RequestClassroom suffixes under another prefix, so each form's labels stay
        /// separate.
        /// </summary>
        public const string FreeTrialForm_First_name = "FreeTrialForm_First_name";
        public const string FreeTrialForm_Last_name = "FreeTrialForm_Last_name";
        public const string FreeTrialForm_Email = "FreeTrialForm_Email";
        public const string FreeTrialForm_Phone_number = "FreeTrialForm_Phone_number";
        public const string FreeTrialForm_District_Name = "FreeTrialForm_District_Name";
        public const string FreeTrialForm_Comment = "FreeTrialForm_Comment";
        /// <summary>
        /// Submit button key and success message keys of the free trial form.
        /// </summary>
        public const string FreeTrialForm_BtnSubmit = "FreeTrialForm_BtnSubmit";
        public const string FreeTrialForm_Success_Title = "FreeTrialForm_Success_Title";
        public const string FreeTrialForm_Success_Text = "FreeTrialForm_Success_Text";
        /// <summary>
        /// Free trial popup keys as a title and button pair, followed by the title and text of a
        /// confirmation popup.
        /// </summary>
        public const string FreeTrialPopup_title = "FreeTrialPopup_title";
        public const string FreeTrialPopup_button = "FreeTrialPopup_button";
        public const string ConfirmationPopup_Title = "ConfirmationPopup_Title";
        public const string ConfirmationPopup_Text = "ConfirmationPopup_Text";
        /// <summary>
        /// Webinar page keys. The registration heading has an unnumbered key and numbered keys 2 to
        /// 4, so the first of the four carries no number.
        /// </summary>
        public const string Webinar_meta_title = "Webinar_meta_title";
        public const string Webinar_meta_keywords = "Webinar_meta_keywords";
        public const string Webinar_meta_description = "Webinar_meta_description";
        public const string Webinar_Register_for_Our_Free_Webinar = "Webinar_Register_for_Our_Free_Webinar";
        public const string Webinar_Register_for_Our_Free_Webinar2 = "Webinar_Register_for_Our_Free_Webinar2";
        public const string Webinar_Register_for_Our_Free_Webinar3 = "Webinar_Register_for_Our_Free_Webinar3";
        public const string Webinar_Register_for_Our_Free_Webinar4 = "Webinar_Register_for_Our_Free_Webinar4";
        /// <summary>
        /// Schedule keys for the day, the exception note, the time, the time zone and the duration.
        /// Language and Language2 are two separate keys for the language line.
        /// </summary>
        public const string Webinar_Date_Every_Thursday = "Webinar_Date_Every_Thursday";
        public const string Webinar_except_bank_holidays = "Webinar_except_bank_holidays";
        public const string Webinar_Time_1pm = "Webinar_Time_1pm";
        public const string Webinar_Western_European_Standard_Time = "Webinar_Western_European_Standard_Time";
        public const string Webinar_Duration = "Webinar_Duration";
        public const string Webinar_Language = "Webinar_Language";
        public const string Webinar_Language2 = "Webinar_Language2";
        /// <summary>
        /// Keys for the webinar's learning points, sign-up note and resource teasers.
        /// </summary>
        public const string Webinar_What_you_ll_learn = "Webinar_What_you_ll_learn";
        public const string Webinar_Learn_how_to_make = "Webinar_Learn_how_to_make";
        public const string Webinar_You_ll_have_plenty_of_time = "Webinar_You_ll_have_plenty_of_time";
        public const string Webinar_After_signing_up = "Webinar_After_signing_up";
        public const string Webinar_Introduction_to_belveDex_eu = "Webinar_Introduction_to_belveDex_eu";
        public const string Webinar_How_to_belveDex_eu = "Webinar_How_to_belveDex_eu";
        public const string Webinar_Reading_aloud = "Webinar_Reading_aloud";
        public const string Webinar_Read_about_the_belveDex_eu = "Webinar_Read_about_the_belveDex_eu";
        public const string Webinar_The_belveDex_eu_app_is_especially = "Webinar_The_belveDex_eu_app_is_especially";
        public const string Webinar_belveDex_eu_can_be_used = "Webinar_belveDex_eu_can_be_used";
        public const string Webinar_belveDex_eu_is_a_creative_digital = "Webinar_belveDex_eu_is_a_creative_digital";
        /// <summary>
        /// Event webinar popup keys for the description and button.
        /// </summary>
        public const string EventWebinarPopup_description = "EventWebinarPopup_description";
        public const string EventWebinarPopup_btn = "EventWebinarPopup_btn";
        /// <summary>
        /// Slider keys for the event webinar. Slider 1 has a paragraph and five list items, slider
        /// 2 a paragraph and four list items, and slider 3 two paragraphs, each reached by its own
        /// identifier.
        /// </summary>
        public const string EventWebinar_slider1_title = "EventWebinar_slider1_title";
        public const string EventWebinar_slider1_p1 = "EventWebinar_slider1_p1";
        public const string EventWebinar_slider1_li1 = "EventWebinar_slider1_li1";
        public const string EventWebinar_slider1_li2 = "EventWebinar_slider1_li2";
        public const string EventWebinar_slider1_li3 = "EventWebinar_slider1_li3";
        public const string EventWebinar_slider1_li4 = "EventWebinar_slider1_li4";
        public const string EventWebinar_slider1_li5 = "EventWebinar_slider1_li5";
        public const string EventWebinar_slider2_title = "EventWebinar_slider2_title";
        public const string EventWebinar_slider2_p1 = "EventWebinar_slider2_p1";
        public const string EventWebinar_slider2_li1 = "EventWebinar_slider2_li1";
        public const string EventWebinar_slider2_li2 = "EventWebinar_slider2_li2";
        public const string EventWebinar_slider2_li3 = "EventWebinar_slider2_li3";
        public const string EventWebinar_slider2_li4 = "EventWebinar_slider2_li4";
        public const string EventWebinar_slider3_title = "EventWebinar_slider3_title";
        public const string EventWebinar_slider3_p1 = "EventWebinar_slider3_p1";
        public const string EventWebinar_slider3_p2 = "EventWebinar_slider3_p2";
        /// <summary>
        /// A second set of PressAbout keys, each ending in 1. They share the prefix with the press
        /// keys near the top of the class, so both places make up the press list.
        /// </summary>
        public const string PressAbout_rundblickGarradex1 = "PressAbout_rundblickGarradex1";
        public const string PressAbout_sat1regional1 = "PressAbout_sat1regional1";
        public const string PressAbout_ukrinform1 = "PressAbout_ukrinform1";
        public const string PressAbout_EdTechX1 = "PressAbout_EdTechX1";
        public const string PressAbout_GSV1 = "PressAbout_GSV1";

        /// <summary>
        /// Static fields, not constants, because a method call is not a compile-time constant. The
        /// runtime fills them once when the type is initialized, in declaration order, and since
        /// GetLanguageKey reads no static state, that order does not change any value. Being
        /// neither const nor readonly, they hold these values unless some code assigns them, and
        /// other assemblies read them at run time instead of copying them. The english field gets
        /// GetLanguageKey(1), which is "Language_id_1".
        /// </summary>
        public static string english = GetLanguageKey(1);
        /// <summary>
        /// GetLanguageKey(3) gives "Language_id_3". The field is declared before german even though
        /// its id is higher, which does not matter here.
        /// </summary>
        public static string spanish = GetLanguageKey(3);
        /// <summary>
        /// GetLanguageKey(2) gives "Language_id_2", equal to the Language_id_2 constant.
        /// </summary>
        public static string german = GetLanguageKey(2);
        /// <summary>
        /// GetLanguageKey(4) gives "Language_id_4", equal to the Language_id_4 constant.
        /// </summary>
        public static string russian = GetLanguageKey(4);
        /// <summary>
        /// GetLanguageKey(5) gives "Language_id_5". The constants above cover only ids 1 to 4, so
        /// this value exists only through the method and this field.
        /// </summary>
        public static string ukrainian = GetLanguageKey(5);

        /// <summary>
        /// Builds a language key by putting the id after the fixed "Language_id_" text. Every int
        /// is accepted without range checks: 2 gives "Language_id_2", 0 gives "Language_id_0", and
        /// a negative id keeps its minus sign, as in "Language_id_-1". string.Format is called
        /// without a format provider, so the current culture formats the number. For an int with no
        /// format string that uses plain digits, and only the negative sign comes from the culture.
        /// Each call returns a new string and changes no state.
        /// </summary>
        public static string GetLanguageKey(int languageId)
        {
            return string.Format("Language_id_{0}", languageId);
        }

        /// <summary>
        /// Appends an app-language suffix to a key. The placeholders are swapped, so keyString
        /// ({1}) comes first and appLanguageId ({0}) after it. For example, GetKeyForApp(2,
        /// "ForParents_Reading") gives "ForParents_Reading_learnLang_2_". string.Format writes a
        /// null argument as an empty string, so a null or empty keyString gives "_learnLang_2_".
        /// The trailing underscore means the suffix for id 1 is not a prefix of the suffix for id
        /// 12. Like GetLanguageKey, it checks no ranges and holds no state.
        /// </summary>
        public static string GetKeyForApp(int appLanguageId, string keyString)
        {
            return string.Format("{1}_learnLang_{0}_", appLanguageId, keyString);
        }
    }
}
