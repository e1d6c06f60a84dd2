/*
 * Declares a contract for creating and deleting an AV file, saving chunks through queues, and
 * uploading a chunk for a server reply.
 */
using System.Collections.Generic;

namespace Common.AV
{
    public interface IChunkManager
    {
        int SaveChunkMaxSize { get; set; }

        Queue<IChunk> SaveChunkArray { get; }
        Queue<IChunk> UploadChunkArray { get; }

        bool CreateAVFile();
        bool DeleteAVFile();

        bool SaveChunk(IChunk chunk);

        IAVServerMessage UploadChunk(IChunk chunk);
    }


}
