/*
 * Declares a recording's metadata: identifiers, audio format settings, timing, status flags and
 * upload progress, plus read-only derived values and a list of awards.
 */
using System.Collections.Generic;

namespace Common.AV
{
    public interface IRecMetaData
    {
        long ID64 { get; set; }

        long GroupID { get; set; }

        string Title { get; set; }

        int FileContextID { get; set; }

        int UserID { get; set; }

        int BookID { get; set; }

        int Grade { get; set; }

        int LanguageID { get; set; }

        int PageCount { get; set; }

        int PagesComplete { get; set; }

        /// <summary>
        /// This has no setter, so implementations compute or supply the value themselves.
        /// </summary>
        int PercentComplete { get; }

        int PageIndex { get; set; }

        double SampleRate { get; set; }

        int BitDepth { get; set; }

        int BitRatekps { get; set; }

        int Channels { get; set; }

        int FileType { get; set; }

        int CompressionType { get; set; }

        /// <summary>
        /// Compression is exposed both as an int and as an enum, and nothing here keeps the two in
        /// step.
        /// </summary>
        Enums.CompressionType CompressionTypeEnum { get; set; }

        System.DateTime StartedDT { get; set; }

        System.DateTime EndDT { get; set; }

        bool IsComplete { get; set; }

        bool IsDeleted { get; set; }

        bool IsLocal { get; set; }

        bool IsLocalUpdated { get; set; }

        int ProcessedState { get; set; }

        int DurationMS { get; set; }

        int ChunkSize { get; set; }

        long ByteSize { get; set; }

        long UploadedFilePosition { get; set; }

        string UpChunks { get; set; }

        int ChunkCount { get; set; }

        long CurrentPosition { get; }

        /// <summary>
        /// This is read-only, so callers can't replace the list, but they can still add or remove
        /// awards in it.
        /// </summary>
        List<IRecordingAward> IAwards { get; }


    }
}
