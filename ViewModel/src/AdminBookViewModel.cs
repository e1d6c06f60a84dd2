/*
 * Holds, in static fields, the state of one caption being edited on an admin screen, so every
 * instance shares one file and one caption. LoadTimeStamps stores the file path and reads its
 * text. InitWord picks the caption by ID from a container, and the StartTime and EndTime setters
 * write rounded edits into that caption. Reformat asks the container for new text, keeps it, and
 * then saves through SaveTimestamps. LoadTimeStamps and InitWord must run first; otherwise the
 * caption properties and Reformat work on null fields.
 */
using System;
using Common;
using Model;
using Common.Enums;

namespace ViewModel
{
    public class AdminBookViewModel : BaseViewModel
    {
        private static string _timestamps;
        private static string _origTimestamps;
        private static string _filename;
        private static string _filepath;

        private static ICaption _currentItem;
        private static ICaptionContainer _container;

        public static string Timestamps
        {
            // Maps an empty string to null, so callers only need to test for null.
            get { return string.IsNullOrEmpty(_timestamps) ? null : _timestamps; }
        }

        public string GetOrigTimestamps(IFile file)
        {
            // Reads the file once and caches the text. LoadTimeStamps resets the cache, so the
            // next call reads again from the newly loaded path.
            return _origTimestamps ?? (_origTimestamps = file.ReadAllText(_filename));
        }

        public static void InitWord(ICaptionContainer container, int id)
        {
            _container = container;
            _currentItem = _container.GetCaptionByID(id);
        }

        public static string Spelling
        {
            get { return _currentItem.Spelling; }
        }

        public static double StartTime
        {
            get { return _currentItem.Start; }
            // Rounds half away from zero to two decimals. For example, 0.125 (exact in binary)
            // becomes 0.13, where banker's rounding would give 0.12.
            set { _currentItem.Start = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        public static double EndTime
        {
            get { return _currentItem.End; }
            set { _currentItem.End = Math.Round(value, 2, MidpointRounding.AwayFromZero); }
        }

        public static void AdjustSubsequent(double diff)
        {
            // If the current caption is not a Word, the cast yields null and null is what gets
            // passed on.
            BookViewModel.AdjustSubsequent(diff, _currentItem as Word);
        }

        public static void Normalise(double diff)
        {
            BookViewModel.Normalise(diff, _currentItem as Word);
        }

        public static void Reformat(IFile fileSystem)
        {
            _timestamps = _container.ChangeCaption(_currentItem, false);
            // Saves to the path stored by LoadTimeStamps, not to a path given by the caller.
            SaveTimestamps(fileSystem, _filepath, _timestamps);
        }

        public static void LoadTimeStamps(IFile fileSystem, string filePath, bool IsOnline)
        {
            // Clears both caches before reading, so text from a previously loaded file cannot leak
            // into this one.
            _origTimestamps = null;
            _filepath = filePath;
            _filename = filePath;
            _timestamps = null;
            if (fileSystem.FileExists(filePath))
                _timestamps = System.IO.File.ReadAllText(filePath);
            LogMessage("content: " + _timestamps, LogVerbosity.DETAIL);
            // If the file exists but the first read gave empty or whitespace-only text, it is read
            // once more.
            if (fileSystem.FileExists(filePath) && (string.IsNullOrEmpty(_timestamps) || string.IsNullOrEmpty(_timestamps.Trim())))
            {
                _timestamps = System.IO.File.ReadAllText(filePath);
                LogMessage("content: " + _timestamps, LogVerbosity.DETAIL);
            }
        }

        public static void SaveTimestamps(IFile fileSystem, string filePath, string content)
        {
            // The text written to the file is the current book's JSON, and the same string is
            // handed to SaveTS.
            string json = CurrentBookVM.CurrentBookJSON;
            fileSystem.WriteAllText(filePath,json);
            CurrentBookVM.SaveTS(json);
        }

    }
}
