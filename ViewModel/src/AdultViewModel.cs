/*
 * Supplies the edit screen for an adult user. It builds a new teacher record when no user is
 * passed, or wraps the given one. Frames for a left-hand form column and a right-hand secondary
 * view are keyed by ChildViewModel's control enum and read through GetFrame. Frames and strings
 * are set up before User is assigned.
 */
using System;
using System.Collections.Generic;
using MobileDAL;
using Common;
using Common.Enums;
using Model;
using System.Threading;

namespace ViewModel
{
    public class AdultViewModel : UserViewModel
    {
        
        /// <summary>
        /// Keyed by the child screen's control enum, so both screens share one set of control
        /// names.
        /// </summary>
        private Dictionary<ChildViewModel.Controls, VMRectangle> _frames;

        public AdultViewModel(double screenX, double screenY, IBelvedexUser user = null) :base(screenX, screenY)
        {
            InitFrames(screenX, screenY);
            InitStrings();

            // A new user starts as a Teacher with the current user's instruction language and an
            // Arabic entry at reading level 1.
            if (user == null)
            {
                this.User = new BelveDexUser();
                this.User.UserEnumType = UserType.Teacher;
                
                // The child password is fetched on a background thread, so ChildPassword may still
                // be unset when the constructor returns.
                new Thread(() =>
                {
                    this.User.ChildPassword = GetChildPassword();

                }).Start();

                this.User.InstructionLanguageID = CurrentUser.InstructionLanguageID;
                this.User.AddLanguage(new UserLanguage() { LanguageID=(int)Language.Arabic, ReadingLevel = 1 });

                this.User.CurrentLanguageID = (int)CurrentLanguage;
            }
            else {
                this.User = user;
            }
        }

        public override void InitStrings()
        {
            base.InitStrings();
            // A trailing space is added so a value can be appended straight after the label.
            this.StrCurrentClass = LocalizedString("adultVM_Class") + " ";
            this.StrCurrentGrade = LocalizedString("adultVM_Grade") + " ";
        }
        
        public void InitFrames(double screenX, double screenY)
        {
            this._frames = new Dictionary<ChildViewModel.Controls, VMRectangle>();

            // A fixed size in points, the only frame here that does not scale with the screen.
            _frames.Add(ChildViewModel.Controls.btnBack, new VMRectangle(10.0, 20.0, 80.0, 30.0));

            // Width and height both use screenX, so the avatar button is square.
            _frames.Add(ChildViewModel.Controls.btnAvatar, new VMRectangle(Math.Round(screenX*0.115), Math.Round(screenY*0.11), Math.Round(screenX*0.1), Math.Round(screenX*0.1)));

            // Form rows are 0.04 of the height tall and step down by 0.06: 0.24, 0.3, 0.36 and so
            // on, up to the class button at 0.6 and save at 0.72.
            _frames.Add(ChildViewModel.Controls.tbxFirstname, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.24), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.tbxLastname, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.3), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.btnGender, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.36), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.lblPassword, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.42), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.lblInstructionsLang, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.48), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.lblTargetLang, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.54), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.btnClass, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.6), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.btnSave, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.72), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.lblEmail, new VMRectangle(Math.Round(screenX*0.04), Math.Round(screenY*0.94), Math.Round(screenX*0.25), Math.Round(screenY*0.04)));

            // The admin label and switch share the 0.66 row. The label spans 0.04 to 0.165 of the
            // width, and the switch spans 0.19 to 0.29, matching the right edge of the other rows.
            _frames.Add(ChildViewModel.Controls.lblAdmin, new VMRectangle(Math.Round(screenX * 0.04), Math.Round(screenY * 0.66),  Math.Round(screenX*0.125), Math.Round(screenY*0.04)));
            _frames.Add(ChildViewModel.Controls.switchAdmin, new VMRectangle(Math.Round(screenX * 0.19), Math.Round(screenY * 0.66), Math.Round(screenX * 0.1), Math.Round(screenY * 0.04)));

            // Takes the remaining 67% of the width, full height, to the right of the form column.
            _frames.Add(ChildViewModel.Controls.vwSecondary, new VMRectangle(Math.Round(screenX*0.33), 0, Math.Round(screenX*0.67), screenY));

        }

        /// <summary>
        /// The argument must be a boxed ChildViewModel.Controls, or the cast throws. Controls not
        /// added in InitFrames throw KeyNotFoundException.
        /// </summary>
        public override IVMRectangle GetFrame(object control)
        {
            return _frames[(ChildViewModel.Controls)control];
        }


    }
}
