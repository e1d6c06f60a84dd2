using Android.Media;
using Android.Widget;

namespace AudioAndroid
{
    /// <summary>
    /// Sets a stream's volume from a seek bar whose range is the stream's own volume steps.
    /// </summary>
    public class VolumeListener : Java.Lang.Object, SeekBar.IOnSeekBarChangeListener
    {
        private readonly AudioManager _audioManager;
        private readonly global::Android.Media.Stream _stream;

        public VolumeListener(AudioManager audioManager, global::Android.Media.Stream stream)
        {
            _audioManager = audioManager;
            _stream = stream;
        }

        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            if (fromUser)
                _audioManager.SetStreamVolume(_stream, progress, VolumeNotificationFlags.ShowUi);
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
        }
    }
}
