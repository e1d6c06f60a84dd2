/*
 * Holds the sidebar's localized labels and the frames of its controls. The constructor stores the
 * device size and loads the labels but builds no frames, so InitFrames must run before GetFrame,
 * or GetFrame dereferences a null dictionary. Frames depend on whether the current user is a
 * child.
 */
using System;
using System.Collections.Generic;
using Common;
using MobileDAL;
using BreadCrumb = Common.Enums.BreadCrumb;
using Model;

namespace ViewModel
{
    public class SideBarViewModel:BaseViewModel
    {
        #region Static Parameters
        public enum Controls
        {
            lblUser,
            btnUserOverlay,
            lblAvatar,
            sideBarSmall,
            sideBarLarge

        }
        private Dictionary<Controls, VMRectangle> _frames;

        #endregion

        #region Constructor
        public SideBarViewModel(string baseDir, double deviceWidth, double deviceHeight)
        {
            DeviceHeight = deviceHeight;
            DeviceWidth = deviceWidth;
            InitStrings();
        }
        #endregion

        void InitStrings()
        {
            StrFaqs = SideBarViewModel.LocalizedString("sidebarVM_Faqs");
            StrSubs = SideBarViewModel.LocalizedString("sidebarVM_Subs");
            StrSwitch = SideBarViewModel.LocalizedString("sidebarVM_swithchUser");
            StrAccount = SideBarViewModel.LocalizedString("sidebarVM_account");
            StrProgress = SideBarViewModel.LocalizedString("userVM_Progress");
            StrSettings = SideBarViewModel.LocalizedString("sidebarVM_Settings");
            StrProfile = SideBarViewModel.LocalizedString("sidebarVM_Profile");
        }

        public void InitFrames(double screenX, double screenY)
        {
            _frames = new Dictionary<Controls, VMRectangle>();
            double screenWidth = Math.Round(Math.Round(screenX * 0.5) * 0.76494);
            // A child's avatar sits at a fixed x of 10; other users get 3% of the width.
            if (CurrentUser.UserEnumType == Common.Enums.UserType.Child)
            {
                _frames.Add(Controls.lblAvatar, new VMRectangle(10, Math.Round(screenY / 15), 77, 77));
            }
            else
            {
                _frames.Add(Controls.lblAvatar, new VMRectangle(Math.Round(screenX * .03), Math.Round(screenY / 15), 77, 77));
            }
            // The label's height is taken from the screen width, not the height.
            _frames.Add(Controls.lblUser, new VMRectangle(Math.Round(screenX * .03), Math.Round(screenY * .077), Math.Round(screenX * .2), Math.Round(screenX * .15)));
            // The small bar is the same size as the large one but placed fully off-screen to the
            // left; at 1024 wide it is (-102, 0, 102, height).
            _frames.Add(Controls.sideBarSmall, new VMRectangle(-1 * Math.Round(screenX * .1), 0, Math.Round(screenX * .1), screenY));
            _frames.Add(Controls.sideBarLarge, new VMRectangle(0, 0, Math.Round(screenX * .1), screenY));
            // The overlay always uses the non-child avatar position, so for child users it does
            // not line up with lblAvatar.
            _frames.Add(Controls.btnUserOverlay, new VMRectangle(Math.Round(screenX * .03), Math.Round(screenY / 15), 77, 77));
            
        }
        public VMRectangle GetFrame(Controls control)
        {
            // All five controls are added by InitFrames, so any Controls value resolves once it
            // has run.
            return _frames[control];
        }
        

        #region Properties
        public String StrSubs;
        public String StrFaqs;
        public String StrSwitch;
        public String StrAccount;
        public String StrProgress;
        public String StrSettings;
        public String StrProfile;
        #endregion
    }
}
