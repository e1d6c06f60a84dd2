using System;
using Android.Media;
using Common;
using ViewModel;

namespace AudioAndroid
{
    /// <summary>
    /// Plays a book's narration (BookViewModel.AudioPath) from a given time, and a recording file,
    /// on one MediaPlayer shared by the screens that read a book. Times are in seconds, except
    /// SeekPosMilisec and Duration.
    /// </summary>
    public class NarrationMgr : INarrationManager
    {
        public static event Action AudioStarted;
        public static event Action AudioStopped;

        private static NarrationMgr _instance;

        private readonly MediaPlayer _player = new MediaPlayer();
        private BookViewModel _bookVM;
        private string _source;
        private bool _isPrepared;
        private double _volume = 1;

        public IFile Filesystem { get; set; }
        public ICaptionContainer CaptionContainer { get; set; }

        /// <summary>
        /// True once the file last started has played to its end.
        /// </summary>
        public bool IsPlayingComplette { get; private set; }

        private NarrationMgr()
        {
            _player.Completion += (s, e) =>
            {
                IsPlayingComplette = true;
                AudioStopped?.Invoke();
            };
        }

        public static NarrationMgr GetNarrationMgr(IFile file, BookViewModel bookVM)
        {
            if (_instance == null)
                _instance = new NarrationMgr();
            _instance.Filesystem = file;
            _instance._bookVM = bookVM;
            _instance.CaptionContainer = bookVM;
            return _instance;
        }

        public bool IsPlaying => _isPrepared && _player.IsPlaying;

        public double CurrentTime => _isPrepared ? _player.CurrentPosition / 1000.0 : 0;

        private int _seekPos;

        /// <summary>
        /// Where the next file (a recording) plays from, and while something plays, where it is.
        /// The record strip's timer sets it; it does not move the book's narration.
        /// </summary>
        public int SeekPosMilisec
        {
            get { return IsPlaying ? _player.CurrentPosition : _seekPos; }
            set { _seekPos = value; }
        }

        public int Duration => _isPrepared ? _player.Duration : 0;

        public double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                _player.SetVolume((float)value, (float)value);
            }
        }

        /// <summary>
        /// Plays the book's narration from PlaybackPosition, or stops it. The book screen asks
        /// from its UI thread and the view model's play loop from its own, so one call runs at a
        /// time.
        /// </summary>
        public void InvokeAudio(bool shouldPlay, double PlaybackPosition)
        {
            lock (_player)
            {
                if (!shouldPlay)
                {
                    Stopnarration();
                    return;
                }
                if (_bookVM == null || !Open(_bookVM.AudioPath))
                    return;
                _player.SeekTo((int)(PlaybackPosition * 1000));
                Start();
            }
        }

        /// <summary>
        /// The play button: plays from the book's current position; unless isForcePLay, narration
        /// that plays already goes on as it is.
        /// </summary>
        public void btnPlayClick(AudioControllerType type = AudioControllerType.Book, bool isForcePLay = true)
        {
            if (_bookVM != null && (isForcePLay || !IsPlaying))
                InvokeAudio(true, _bookVM.CurrentPlaybackTime);
        }

        public void Stopnarration()
        {
            if (IsPlaying)
            {
                _player.Pause();
                AudioStopped?.Invoke();
            }
        }

        /// <summary>
        /// Plays a file, such as a recording, from SeekPosMilisec.
        /// </summary>
        public void PlayFile(string path)
        {
            if (Open(path))
            {
                _player.SeekTo(_seekPos);
                Start();
            }
        }

        private void Start()
        {
            IsPlayingComplette = false;
            _player.SetVolume((float)_volume, (float)_volume);
            _player.Start();
            AudioStarted?.Invoke();
        }

        /// <summary>
        /// Prepares the player for the file unless it is prepared for it already.
        /// </summary>
        private bool Open(string path)
        {
            if (string.IsNullOrEmpty(path) || (Filesystem != null && !Filesystem.FileExists(path)))
                return false;
            if (_isPrepared && _source == path)
                return true;
            try
            {
                _player.Reset();
                _player.SetDataSource(path);
                _player.Prepare();
                _source = path;
                _isPrepared = true;
            }
            catch (Exception ex)
            {
                _isPrepared = false;
                BaseViewModel.LogMessage("NarrationMgr: " + path + " " + ex.Message);
            }
            return _isPrepared;
        }
    }
}
