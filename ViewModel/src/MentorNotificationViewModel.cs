/*
 * Decides which mentor notification to show and lays out its dialog. The static NotificationStatus
 * is worked out only while Pending, from the server's children count and the current user's
 * partner id and type, and the result is cached statically until set again; a child user always
 * overrides it. StrNotification turns the status into text, the constructor builds frames and
 * labels, and OKClick raises the static OKClicked event.
 */
using System;
using System.Collections.Generic;
using Model;
using Common;

namespace ViewModel
{
    public class MentorNotificationViewModel : BaseViewModel
    {
        #region Properties
        static Common.Enums.MentorNotificationResult _notificationStatus = Common.Enums.MentorNotificationResult.Pending;


        public static Common.Enums.MentorNotificationResult NotificationStatus
        {
            get
            {
                if (_notificationStatus == Common.Enums.MentorNotificationResult.Pending)
                {
                    // The children count is fetched only while Pending; every branch below stores
                    // a non-Pending value, so later reads make no server call.
                    bool noChildren = (new MobileDAL.EvdeLixClient().GetChildrenCount() < 1);
                    // The partner rule is checked first; a child user with such a partner id and
                    // no children first gets PartnerIDFound, which the child check below then
                    // replaces with Logged_In_As_Child.
                    if (((Model.BelveDexUser)CurrentUser).PartnerID >0 && ((Model.BelveDexUser)CurrentUser).PartnerID != 1001 && noChildren)
                    {
                        _notificationStatus = Common.Enums.MentorNotificationResult.PartnerIDFound;
                    }
                    else if (CurrentUser.UserEnumType != Common.Enums.UserType.Child && noChildren)
                    {
                        _notificationStatus = Common.Enums.MentorNotificationResult.No_Child;
                    }
                    else if (CurrentUser.UserEnumType != Common.Enums.UserType.Child)
                    {
                        _notificationStatus = Common.Enums.MentorNotificationResult.Logged_In_Not_Child;
                    }
                    else
                    {
                        _notificationStatus = Common.Enums.MentorNotificationResult.Logged_In_As_Child;
                    }
                }
                //In any case if there is a child, remove notification
                if (CurrentUser.UserEnumType == Common.Enums.UserType.Child)
                {
                    _notificationStatus = Common.Enums.MentorNotificationResult.Logged_In_As_Child;   
                }
                return _notificationStatus;
            }
            set {   _notificationStatus = value; }
        }

        public String StrText;
        public String StrNotification
        {
            get
            {
                string res = "";
                // Only No_Child and Logged_In_Not_Child produce text; every other status gives an
                // empty string.
                switch (NotificationStatus)
                {
                    case Enums.MentorNotificationResult.Pending:
                        { break; } //shouldn't happen
                    case Enums.MentorNotificationResult.No_Child
                     : { res = LocalizedString("bookChooserVM_NoChildAlert"); break; }
                    case Enums.MentorNotificationResult.Logged_In_Not_Child:
                     { res = LocalizedString("bookChooserVM_MentorSignedInAlert"); break; }
                    default: break;
                }
                return res;
            }
        }

        public String StrCancel; 
        public String StrOK; 
        #endregion

        #region Frames
        public enum Controls
        {
            backgroundView,
            contentView,
            textView,
            btnCancel,
            btnOK
        }
        private Dictionary<Controls, VMRectangle> _frames;
        #endregion



        #region Actions
        public static event OKClickedHandler OKClicked;
        public delegate void OKClickedHandler();



        #endregion

        #region constructor

        public MentorNotificationViewModel(double screenX, double screenY) : base()
        {
            InitFrames(screenX, screenY);
            InitStrings();
        }
        #endregion
        #region Methods
        void InitStrings()
        {
            StrText = MentorNotificationViewModel.LocalizedString("sidebarVM_Faqs");
            StrCancel = MentorNotificationViewModel.LocalizedString("baseVM_cancelalert");
            StrOK = MentorNotificationViewModel.LocalizedString("baseVM_OKAlert");
        }

        /// <summary>
        /// Each call builds a new dictionary, so calling it again with a new screen size replaces
        /// every frame.
        /// </summary>
        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            double screenWidth = Math.Round(Math.Round(screenX * 0.5) *0.76494);
            _frames.Add(Controls.backgroundView, new VMRectangle(0, 0, screenX, screenY));
            // The content view is inset by 15% on each side and the text view by 20%, covering 30%
            // of the height.
            _frames.Add(Controls.contentView, new VMRectangle(Math.Round(screenX * 0.15), Math.Round(screenY * 0.15), Math.Round(screenX * 0.7), Math.Round(screenY * 0.7)));
            _frames.Add(Controls.textView, new VMRectangle(Math.Round(screenX * 0.20), Math.Round(screenY * 0.20), Math.Round(screenX * 0.6), Math.Round(screenY * 0.3)));
            // The button rectangles are given in a 1024 by 768 layout and passed to CalculateFrame
            // with the actual screen size.
            _frames.Add(Controls.btnCancel, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(272, 490, 190, 80)));
            _frames.Add(Controls.btnOK, CalculateFrame(screenX, screenY, 1024, 768, new VMRectangle(562, 490, 190, 80)));
        }
        public VMRectangle GetFrame(Controls control) { return _frames[control]; }

        /// <summary>
        /// OKClicked is static, so OKClick on any instance notifies every subscriber.
        /// </summary>
        public void OKClick() { if (OKClicked != null) { OKClicked(); } }
        #endregion
    }
}
