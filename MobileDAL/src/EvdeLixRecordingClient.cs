using System.Collections.Generic;
using Common;
using Common.AV;
using Model;

namespace MobileDAL
{
    /// <summary>
    /// The recordings client: its server members go to EvdeLixServers.AVURL in the same way as
    /// EvdeLixClient's; the recordings' metadata is kept in the device store.
    /// </summary>
    public class EvdeLixRecordingClient
    {
        /// <summary>
        /// Percent downloaded by recording ID64.
        /// </summary>
        public static Dictionary<long, double> DownloadProgress { get; } = new Dictionary<long, double>();

        public static List<RecMetaData> GetPendingFiles() => SQLiteDAC.GetPendingFiles();
        public static RecMetaData GetRecMetaData(string title) => SQLiteDAC.GetRecMetaData(title);
        public bool WriteRecMetaData(RecMetaData rec) => SQLiteDAC.UpsertRecMetaData(rec);
        public Dictionary<int, RecMetaData> GetBookOverview(RecMetaData rmd, bool isDeleteIfTitleRecordNotFound) => SQLiteDAC.GetCurrentRecMetaData(rmd, isDeleteIfTitleRecordNotFound);
        public Dictionary<int, RecMetaData> CreateBookOverview(RecMetaData rmd) => SQLiteDAC.CreateCurrentRecMetaData(rmd);

        public GenericMessage InitUploads(List<RecMetaData> pending) => EvdeLixClient.Post(EvdeLixServers.AVURL, nameof(InitUploads), new { pending });
        public RecMetaData UploadChunk(RecMetaData file, byte[] data, int chunkIndex) => EvdeLixClient.Call<RecMetaData>(new { file, data, chunkIndex }, null, EvdeLixServers.AVURL);
        public Dictionary<int, Dictionary<int, RecMetaData>> GetUserBookRecordings(BelveDexUser user, RecMetaData defRMD) => EvdeLixClient.Call<Dictionary<int, Dictionary<int, RecMetaData>>>(new { user, defRMD }, null, EvdeLixServers.AVURL);
        public belveDexASR GetASRForRecord(BelveDexUser user, long recordingID) => EvdeLixClient.Call<belveDexASR>(new { user, recordingID }, null, EvdeLixServers.AVURL);
        public List<belveDexASR> GetBookASRs(BelveDexUser user, int bookID) => EvdeLixClient.Call<List<belveDexASR>>(new { user, bookID }, null, EvdeLixServers.AVURL);

        /// <summary>
        /// The recording's bytes as the server keeps them, AES-encrypted with rec.EncryptionKey.
        /// </summary>
        public byte[] GetUserRecording(RecMetaData rec, BelveDexUser user)
        {
            DownloadProgress[rec.ID64] = 0;
            var data = EvdeLixClient.Call<byte[]>(new { rec, user }, null, EvdeLixServers.AVURL);
            DownloadProgress[rec.ID64] = data == null ? 0 : 100;
            return data;
        }

        /// <summary>
        /// The user's recordings by language. The recordings deleted on this device and not yet
        /// deleted on the server go with the request and leave the queue once it is answered.
        /// </summary>
        public Dictionary<int, List<IRecMetaData>> GetProfileRecordings(IBelvedexUser user)
        {
            var deleted = SQLiteDAC.DeletedUserRecordings.HashSet;
            var message = EvdeLixClient.Post(EvdeLixServers.AVURL, nameof(GetProfileRecordings), new { user, deleted });
            if (message != null && message.Error == null)
            {
                SQLiteDAC.RemoveDeletedRecords(deleted);
            }
            return EvdeLixClient.Read(message, "Result", new Dictionary<int, List<IRecMetaData>>());
        }

        /// <summary>
        /// Deletes the recording here and, for a delete the user asked for on this device
        /// (isLocalCMD), on the server; offline or refused, its ID waits in the device store for
        /// GetProfileRecordings.
        /// </summary>
        public bool DeleteRecMetaData(BelveDexUser user, RecMetaData rec, bool isOnline, bool isLocalCMD)
        {
            bool deleted = SQLiteDAC.DeleteRecMetaData(rec);
            if (isLocalCMD && !(isOnline && EvdeLixClient.Call(new { user, rec }, false, EvdeLixServers.AVURL)))
            {
                SQLiteDAC.AddDeletedRecord(rec.ID64);
            }
            return deleted;
        }
    }
}
