/*
 * Holds the shared static state of the recording view model: the page-indexed recording cache, the
 * state-change event, the chosen user, file context and type, default capture settings and
 * server-check times.
 */
using System;
using System.Collections.Generic;
using Model;
using Common.Enums;
using MobileDAL;
using Common;

namespace ViewModel
{
    public partial class BookRecordingViewModel : BaseViewModel
    {
        #region Class Level
        /// <summary>
        /// Null means not loaded; the Recordings getter rebuilds it.
        /// </summary>
        private static Dictionary<int, RecMetaData> _recordings; // pages index, rmd                
        #endregion

        public static event RecordingStateUpdatedHandler RecordingStateUpdate;

        public static IUserViewModel UserViewModel { get; set; } = new UserViewModel(0, 0) { User = BaseViewModel.CurrentUser };

        public static UserFileContext CurrentFileContext { get; set; } = UserFileContext.Practice;

        public static AVFileType FileType { get; set; } = AVFileType.MP3;

        public static RecMetaData PilotAudioRecord { get; set; } = new RecMetaData() { SampleRate = 44100, BitDepth = 16, Channels = 1, BitRatekps = 16000 };

        public static RecMetaData PilotVideoRecord { get; set; } = new RecMetaData();

        #region indexdefined
        /// <summary>
        /// Last server check time in UTC for each default title; CheckServer skips a title checked
        /// within the past three seconds.
        /// </summary>
        private static Dictionary<string, DateTime> ServerChecks { get; set; } = new Dictionary<string, DateTime>();
        #endregion 
    }
}
