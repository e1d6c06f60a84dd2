/*
 * Holds the state for creating or editing one child account. The constructor lays out screen
 * frames, loads label strings, and then either adopts a given user or builds a new child from the
 * signed-in user's settings. Views look up control positions through GetFrame with Controls
 * values. A language counts as enabled only if it is in the static TargetLanguages list and the
 * user has an entry for it with IsEnabled set. Each per-language flag query returns false unless
 * that check passes.
 */
using Common;
using Common.Enums;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using static ViewModel.ChildViewModel;

namespace ViewModel
{
    public class ChildViewModel : UserViewModel
    {


        /// <summary>
        /// Keys for GetFrame. InitFrames gives lblAdmin and switchAdmin no frame, so asking for
        /// either throws KeyNotFoundException.
        /// </summary>
        public enum Controls
        {
            btnYearOfBirth, btnProgress, btnBack, btnAvatar, tbxFirstname,
            tbxLastname, lblInstructionsLang, lblTargetLang, lblGermanLevel, lblEnglishLevel, lblSpanishLevel,
            lblPassword, btnSave, btnClass, vwSecondary, btnGender, lblEmail, lblAdmin, switchAdmin
        }

        /// <summary>
		/// dictionary of abstract view controls to frames for drawing them
		/// the control is a value in the Controls enumeration
		/// </summary>
        private Dictionary<Controls, VMRectangle> _frames;
        
        /// <summary>
        /// Frames and strings are set up before either user branch runs. populatePassword only
        /// matters when no user is passed.
        /// </summary>
        public ChildViewModel(double screenX, double screenY, IBelvedexUser user = null, bool populatePassword = true) : base(screenX, screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();
            
            if (user == null)
            {
                // A new child takes the signed-in user's ConstellationID and instruction language
                // and is never created as an admin. When populatePassword is true, it gets a
                // password generated for that instruction language.
                User = new BelveDexUser();
                User.ConstellationID = CurrentUser.ConstellationID;
                User.UserEnumType = UserType.Child;
                User.IsAdmin = false;
                User.InstructionLanguageID = CurrentUser.InstructionLanguageID;
                if (populatePassword)
                    User.ChildPassword = ChildPWGenerator.GetNewPassword((Language)User.InstructionLanguageID);

                //add any necessary user languages (having German and a reading level of 1 is the default)
                User.AddLanguage(new UserLanguage() { LanguageID = (int)Language.German, ReadingLevel = 1, IsLevelUp = !IsSchoolAccount, IsReadingRequired = false, IsListeningRequired = true, IsRecordingRequired = false });

                // The German entry above has IsLevelUp true only when IsSchoolAccount is false,
                // and listening is its only required activity. The current language comes from
                // CurrentLanguage, not from that entry.
                User.CurrentLanguageID = (int)CurrentLanguage;
            }
            else
            {
                // A supplied user is used as it is, and nothing is copied from CurrentUser.
                User = user;
            }
        }

        #region methods

        #region view models interface

        /// <summary>
        /// The base strings load first. Each string here ends with a space so that a value can be
        /// appended directly after it.
        /// </summary>
        public override void InitStrings()
        {
            base.InitStrings();
            StrCurrentClass = LocalizedString("childVM_Class") + " ";
            StrCurrentGrade = LocalizedString("childVM_Grade") + " ";
            StrProgress = LocalizedString("userVM_Progress") + " ";
            StrChildTitle = LocalizedString("regChildTitle") + " ";
        }

        /// <summary>
        /// Positions are fractions of the screen size, rounded to whole units, apart from btnBack,
        /// which is fixed. Most controls share one column at 4% from the left, 25% wide and 4%
        /// tall, in rows 6% of the height apart. With screenX 1000 and screenY 800, tbxFirstname is
        /// at (40, 192) with size 250x32, and tbxLastname is at (40, 240). btnSave and lblEmail
        /// break the 6% step at 86% and 95%.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            _frames.Add(Controls.btnBack, new VMRectangle(10, 20, 80, 30));
            // The avatar takes both its width and height from screenX, so it stays square on any
            // aspect ratio.
            _frames.Add(Controls.btnAvatar, new VMRectangle(Math.Round(screenX * 0.115), Math.Round(screenY * 0.11), Math.Round(screenX * 0.1), Math.Round(screenX * 0.1)));
            _frames.Add(Controls.tbxFirstname, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.24), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04))); // set frame size for text box
            _frames.Add(Controls.tbxLastname, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.30), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04))); // set frame size for text box
            _frames.Add(Controls.btnGender, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.36), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblPassword, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.42), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblInstructionsLang, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.48), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblTargetLang, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.54), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            // lblEnglishLevel uses the same rectangle as lblTargetLang, and btnClass uses the same
            // one as lblSpanishLevel.
            _frames.Add(Controls.lblEnglishLevel, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.54), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblGermanLevel, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.60), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblSpanishLevel, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.66), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnYearOfBirth, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.72), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnClass, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.66), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnProgress, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.78), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.btnSave, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.86), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            _frames.Add(Controls.lblEmail, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.95), Math.Round(screenX * 0.25), Math.Round(screenY * 0.04)));
            // The secondary view fills the right side: it starts at 33% of the width, is 67% wide
            // and takes the full height.
            _frames.Add(Controls.vwSecondary, new VMRectangle(Math.Round(screenX * 0.33), 0, Math.Round(screenX * 0.67), screenY));
        }
        
        /// <summary>
        /// control must be a boxed Controls value; any other type fails the cast.
        /// </summary>
        public override IVMRectangle GetFrame(Object control)
        {
            return _frames[(Controls)control];
        }
        #endregion

        /// <summary>
        /// Checks the static TargetLanguages list, not the user, and matches by the enum's integer
        /// value.
        /// </summary>
        public bool HasTargetLanguage(Language languageId)
        {
            var targetLangs = ChildViewModel.TargetLanguages;
            return targetLangs.FirstOrDefault(l => l.ID == (int)languageId) != null;
        }

        /// <summary>
        /// Returns null when the user has no entry for that language.
        /// </summary>
        public IUserLanguage GetUserLanguage(Language languageId)
        {
            return User.GetLanguages().FirstOrDefault(l => l.LanguageID == (int)languageId);
        }

        /// <summary>
        /// Example: a German entry with IsEnabled false gives false, even when German is in
        /// TargetLanguages.
        /// </summary>
        public bool IsUserLanguageEnabled(Language languageId)
        {
            if (!HasTargetLanguage(languageId))
            {
                return false;
            }

            var userLang = GetUserLanguage(languageId);
            if (userLang == null)
            {
                return false;
            }

            return userLang.IsEnabled;
        }

        /// <summary>
        /// A disabled or missing language always counts as not required. The listen, record,
        /// level-up and test-book queries below follow the same rule.
        /// </summary>
        public bool IsReadingRequired(Language languageId)
        {
            if (!IsUserLanguageEnabled(languageId))
            {
                return false;
            }

            var userLang = GetUserLanguage(languageId);
            
            if (userLang == null)
            {
                return false;
            }
            
            return userLang.IsReadingRequired;
        }

        public bool IsListenRequired(Language languageId)
        {
            if (!IsUserLanguageEnabled(languageId))
            {
                return false;
            }

            var userLang = GetUserLanguage(languageId);
            if (userLang == null)
            {
                return false;
            }

            return userLang.IsListeningRequired;
        }

        public bool IsRecordRequired(Language languageId)
        {
            if (!IsUserLanguageEnabled(languageId))
            {
                return false;
            }

            var userLang = GetUserLanguage(languageId);
            if (userLang == null)
            {
                return false;
            }

            return userLang.IsRecordingRequired;
        }

        public bool IsLevelUp(Language languageId)
        {
            if (!IsUserLanguageEnabled(languageId))
            {
                return false;
            }

            var userLang = GetUserLanguage(languageId);
            if (userLang == null)
            {
                return false;
            }

            return userLang.IsLevelUp;
        }

        /// <summary>
        /// A test book counts as enabled only for an enabled language, whatever IsTestBookEnabled
        /// says on its own.
        /// </summary>
        public bool IsTestBookEnable(Language languageId)
        {
            if (!IsUserLanguageEnabled(languageId))
            {
                return false;
            }

            var userLang = GetUserLanguage(languageId);
            if (userLang == null)
            {
                return false;
            }

            return userLang.IsTestBookEnabled;
        }

        #endregion
    }
}
