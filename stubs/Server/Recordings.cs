// The belveDex server stand-in: recordings (chunked uploads, lists, downloads, deletes) and their
// speech-recognition results, which it has no engine to make.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Model;

namespace Server
{
    public static class Recordings
    {
        /// <summary>
        /// A recording the server holds: by its ID, else the user's recording of that title.
        /// </summary>
        private static RecMetaData Find(RecMetaData rec)
        {
            return rec == null ? null : Store.Recordings.GetValueOrDefault(rec.ID64)
                ?? Store.Recordings.Values.FirstOrDefault(r => r.UserID == rec.UserID && r.Title == rec.Title && !r.IsDeleted);
        }

        /// <summary>
        /// Whether the recording is the caller's or a user's of its school (or private account).
        /// </summary>
        private static bool Own(RecMetaData rec)
        {
            var owner = Store.User(rec.UserID);
            return owner != null && (owner.ID == Store.Caller.ID || Store.InScope(owner, Store.SchoolID(null)));
        }

        /// <summary>
        /// Opens the uploads of the pending recordings: the answer is what the server already
        /// holds of them (their chunks so far).
        /// </summary>
        public static List<RecMetaData> InitUploads(List<RecMetaData> pending) => (pending ?? new List<RecMetaData>()).Select(Find).Where(r => r != null).ToList();

        /// <summary>
        /// Keeps one chunk of a recording, which gets its server ID, its own key and its book's
        /// language with the first; once all ChunkCount chunks are in the recording is complete
        /// and its page recorded.
        /// </summary>
        public static RecMetaData UploadChunk(RecMetaData file, byte[] data, int chunkIndex)
        {
            if (data == null || chunkIndex < 0 || !Own(file))
            {
                return Store.Fail<RecMetaData>("nothing to upload");
            }
            var rec = Find(file);
            if (rec == null)
            {
                rec = Store.Clone(file);
                rec.ID64 = file.ID64 > 0 ? file.ID64 : Store.NewID();
                rec.EncryptionKey = Guid.NewGuid().ToString("N");
                rec.LanguageID = Store.Books.TryGetValue(rec.BookID, out var book) ? book.LanguageID : rec.LanguageID;
                rec.UpChunks = "";
                rec.IsComplete = false;
                Store.Recordings[rec.ID64] = rec;
                Store.Chunks[rec.ID64] = new SortedDictionary<int, byte[]>();
            }
            rec.ChunkCount = Math.Max(file.ChunkCount, rec.ChunkCount);
            Store.Chunks[rec.ID64][chunkIndex] = data;
            rec.AddChunk(chunkIndex);
            if (!rec.IsComplete && Store.Chunks[rec.ID64].Count >= rec.ChunkCount)
            {
                rec.IsComplete = true;
                rec.ByteSize = Store.Chunks[rec.ID64].Values.Sum(c => (long)c.Length);
                Store.ProgressFor(rec.UserID, rec.BookID)?.RecordedPage(rec.PageIndex);
            }
            return Store.Clone(rec);
        }

        /// <summary>
        /// The user's recordings of the book, by book and page.
        /// </summary>
        public static Dictionary<int, Dictionary<int, RecMetaData>> GetUserBookRecordings(BelveDexUser user, RecMetaData defRMD)
        {
            int userID = defRMD?.UserID > 0 ? defRMD.UserID : user.ID;
            return Store.Recordings.Values.Where(r => r.UserID == userID && r.BookID == defRMD?.BookID && (r.IsComplete || r.PageIndex < 0))
                .GroupBy(r => r.BookID).ToDictionary(g => g.Key, g => g.GroupBy(r => r.PageIndex).ToDictionary(p => p.Key, p => p.Last()));
        }

        /// <summary>
        /// The stand-in has no speech recognition: a recording's result is the one the seed holds
        /// for a reading of its page, else one that says it is not processed.
        /// </summary>
        private static belveDexASR Unprocessed(RecMetaData rec)
        {
            var seeded = Store.Asrs.FirstOrDefault(a => a.BookID == rec.BookID && a.PageIndex == rec.PageIndex);
            var asr = seeded == null ? new belveDexASR { BookID = rec.BookID, PageIndex = rec.PageIndex, SearchLanguageID = rec.LanguageID } : Store.Clone(seeded);
            asr.RecID64 = rec.ID64;
            return asr;
        }

        public static belveDexASR GetASRForRecord(BelveDexUser user, long recordingID)
        {
            return Store.Recordings.TryGetValue(recordingID, out var rec) && rec.IsComplete ? Unprocessed(rec) : Store.Fail<belveDexASR>("unknown recording");
        }

        /// <summary>
        /// The results of the user's recordings of the book; the best is the processed one read
        /// most accurately.
        /// </summary>
        public static List<belveDexASR> GetBookASRs(BelveDexUser user, int bookID)
        {
            var results = Store.Recordings.Values.Where(r => r.UserID == user.ID && r.BookID == bookID && r.IsComplete && !r.IsDeleted).Select(Unprocessed).ToList();
            var best = results.Where(a => a.RecognizedState > 0).OrderByDescending(a => a.PercentCorrectReadingWords).FirstOrDefault();
            results.ForEach(a => a.BestResult = best?.RecID64 ?? long.MinValue);
            return results;
        }

        /// <summary>
        /// A complete recording's bytes, AES-encrypted with the recording's own key.
        /// </summary>
        public static byte[] GetUserRecording(RecMetaData rec, BelveDexUser user)
        {
            var stored = Find(rec);
            if (stored == null || !stored.IsComplete || stored.IsDeleted || !Own(stored))
            {
                return Store.Fail<byte[]>("unknown recording");
            }
            return new FileEncryptor(stored.EncryptionKey).AesEncrypt(Store.Chunks[stored.ID64].Values.ToList());
        }

        /// <summary>
        /// Deletes the recordings the app deleted offline, then gives the user's recordings by
        /// language: a book's pages as one overview (PageIndex -1), with the book's page count,
        /// the pages recorded and their awards.
        /// </summary>
        public static Dictionary<int, List<RecMetaData>> GetProfileRecordings(BelveDexUser user, HashSet<long> deleted)
        {
            foreach (long id in deleted ?? new HashSet<long>())
            {
                if (Store.Recordings.TryGetValue(id, out var rec) && Own(rec))
                {
                    Delete(rec);
                }
            }
            return Store.Recordings.Values.Where(r => r.UserID == user.ID && r.IsComplete && !r.IsDeleted).GroupBy(r => r.BookID).Select(Overview)
                .GroupBy(r => r.LanguageID).ToDictionary(g => g.Key, g => g.ToList());
        }

        private static RecMetaData Overview(IEnumerable<RecMetaData> pages)
        {
            var overview = Store.Clone(pages.OrderBy(r => r.EndDT).Last());
            overview.PageIndex = -1;
            overview.PageCount = Store.Books.TryGetValue(overview.BookID, out var book) ? book.PageCount : overview.PageCount;
            overview.PagesComplete = pages.Select(r => r.PageIndex).Distinct().Count();
            overview.Awards = pages.SelectMany(r => r.Awards ?? new List<RecordingAward>()).ToList();
            return overview;
        }

        /// <summary>
        /// Deletes a recording; an overview (PageIndex below 0) stands for all the user's
        /// recordings of its book.
        /// </summary>
        public static bool DeleteRecMetaData(BelveDexUser user, RecMetaData rec)
        {
            var stored = rec?.PageIndex < 0 ? Store.Recordings.Values.Where(r => r.UserID == rec.UserID && r.BookID == rec.BookID && !r.IsDeleted).ToList() : new List<RecMetaData> { Find(rec) };
            if (stored.Count == 0 || stored.Any(r => r == null || !Own(r)))
            {
                return false;
            }
            stored.ForEach(Delete);
            return true;
        }

        private static void Delete(RecMetaData rec)
        {
            rec.IsDeleted = true;
            Store.Chunks.Remove(rec.ID64);
        }
    }
}
