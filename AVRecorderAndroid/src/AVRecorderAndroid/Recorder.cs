/*
 * Records microphone audio to an AAC ADTS file through Android's MediaRecorder, with a
 * front-camera video path chosen by a local media-type value. Record first tears down any earlier
 * recorder via StopRecording, then configures, prepares and starts a fresh one. PauseRecord stops
 * capture but keeps the recorder object, while Finish and StopRecording release it together with
 * any opened camera. The recorder, camera and stopwatch fields are shared between these calls, so
 * Finish works only while a recorder exists.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Common;
using Common.AV;
using Common.Enums;
using Java.IO;
using System;
using System.Diagnostics;
using System.Timers;

namespace AVRecorderAndroid
{
    public class Recorder : IAVRecorder
    {
        public Common.IFile Filesystem { get; set; }
        protected RecordingStatus Status { get; set; }

        /// <summary>
        /// Measures elapsed recording time; Record creates and starts a new instance each time, and
        /// PauseRecord stops it.
        /// </summary>
        Stopwatch stopwatch;

        MediaRecorder _recorder;
        Timer t;
        /// <summary>
        /// Camera opened by GetCameraInstance for the video path; ReleaseCamera frees it and sets
        /// it back to null.
        /// </summary>
        private Android.Hardware.Camera mCamera;
        private bool _firstDb;

        DateTime _dtStartSilence = System.DateTime.UtcNow;

        private double _SilenceDB = 50;
        private int _SilenceTimeSec = 10;



        public void ResumeRecording(string filePath)
        {
        }


        public void Record(string filePath, IRecMetaData recMetaData)
        {
            // Silence-tracking state is reset so a new recording carries over no start time from
            // an earlier session.
            _dtStartSilence = System.DateTime.UtcNow;
            _firstDb = false;

            MediaType _mediaType = MediaType.Audio;

            // Releases any recorder left from an earlier call, so a repeated Record does not keep
            // two native recorders alive.
            StopRecording();

            _recorder = new MediaRecorder();

            if (_mediaType == MediaType.Audio)
            {
                _recorder.Reset();

                // MediaRecorder requires this order: audio source, then output format, then
                // encoder and encoding parameters; setting the encoder before the format throws an
                // illegal-state error.
                _recorder.SetAudioSource(AudioSource.Mic);
                _recorder.SetOutputFormat(OutputFormat.AacAdts);
                _recorder.SetAudioEncoder(AudioEncoder.Aac); ;
                _recorder.SetAudioChannels(recMetaData.Channels);
                _recorder.SetAudioEncodingBitRate(recMetaData.BitRatekps);
                // SampleRate is cast to int, which drops any fractional part; for example, 44100.0
                // becomes 44100.
                _recorder.SetAudioSamplingRate((int)recMetaData.SampleRate);
            }
            else if (_mediaType == MediaType.Video)
            {
                _recorder.Reset();

                mCamera = GetCameraInstance();
                if (mCamera != null)
                {
                    // SetCamera needs an unlocked camera, because Unlock hands the camera over to
                    // the media process; the orientation hint marks playback as rotated by 90
                    // degrees.
                    mCamera.SetDisplayOrientation(90);
                    mCamera.Unlock();

                    _recorder.SetCamera(mCamera);
                }

                _recorder.SetOrientationHint(90);
                _recorder.SetVideoSource(VideoSource.Camera);
                _recorder.SetAudioSource(AudioSource.Camcorder);

                _recorder.SetOutputFormat(OutputFormat.Default);
                _recorder.SetVideoEncoder(VideoEncoder.Default);
                _recorder.SetAudioEncoder(AudioEncoder.Default);
                _recorder.SetProfile(CamcorderProfile.Get(CamcorderQuality.Low));
            }


            // Any existing file at the path is deleted first, so the output starts from an empty
            // file.
            File _file = new File(filePath);
            if (_file.Exists())
                _file.Delete();

            // The output file must be set before Prepare, and Prepare must run before Start, per
            // MediaRecorder's state machine.
            _recorder.SetOutputFile(filePath);           
            _recorder.Prepare();

            stopwatch = new Stopwatch();
            stopwatch.Start();

            Status = RecordingStatus.Recording;
            _recorder.Start();

        }

        public void PauseRecord()
        {
            if (_recorder != null)
            {
                try
                {
                    // MediaRecorder.Stop finalizes the current output and throws if no data was
                    // captured or the recorder was not started; any such exception is swallowed,
                    // so Status still becomes Paused.
                    stopwatch?.Stop();
                    _recorder.Stop();

                    if (t != null)
                    {
                        t.Stop();
                        _dtStartSilence = System.DateTime.UtcNow;
                        _firstDb = false;
                    }
                }
                catch
                {
                }
                Status = RecordingStatus.Paused;
            }
            else
                Status = RecordingStatus.None;

        }

        public void Restart()
        {
        }

        public void Finish()
        {
            OnFinishedRecording();
        }

        private void OnFinishedRecording()
        {
            // Finish requires an active recorder; calling it after StopRecording or a previous
            // Finish throws because _recorder is null. Unlike StopRecording, it does not reset the
            // recorder, but it releases the recorder and
            // releases the camera.
            ReleaseCamera();

            _recorder.Release();
            _recorder.Dispose();
            _recorder = null;

            if (t != null)
            {
                t.Stop();
                _dtStartSilence = System.DateTime.UtcNow;
                _firstDb = false;
            }
        }

        public void StopRecording()
        {
            if (_recorder != null)
            {
                ReleaseCamera();

                // Reset returns the recorder to its idle state before Release frees native
                // resources; Dispose then drops the managed wrapper.
                _recorder.Reset();
                _recorder.Release();
                _recorder.Dispose();
                _recorder = null;

                if (t != null)
                {
                    t.Stop();
                    _dtStartSilence = System.DateTime.UtcNow;
                    _firstDb = false;
                }
            }
        }

        /// <summary>
        /// Scans camera indices and opens the first front-facing one; returns null if there is
        /// none, or if querying or opening throws, for example when another app holds the camera.
        /// </summary>
        private Android.Hardware.Camera GetCameraInstance()
        {
            Android.Hardware.Camera camera = null;
            try
            {
                for(int _camIndex=0; _camIndex< Android.Hardware.Camera.NumberOfCameras; _camIndex++)
                {
                    Android.Hardware.Camera.CameraInfo info = new Android.Hardware.Camera.CameraInfo();
                    Android.Hardware.Camera.GetCameraInfo(_camIndex, info);
                    if(info.Facing== Android.Hardware.CameraFacing.Front)
                    {
                        camera=Android.Hardware.Camera.Open(_camIndex);
                        break;
                    }    
                }
            }
            catch
            {

            }
            return camera;
        }

        /// <summary>
        /// Does nothing when no camera is held, so Finish and StopRecording can call it on the
        /// audio path too.
        /// </summary>
        private void ReleaseCamera()
        {
            if (mCamera != null)
            {
                mCamera.Release();
                mCamera = null;                
            }
        }
    }
}
