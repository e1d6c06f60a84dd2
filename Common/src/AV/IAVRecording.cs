/*
 * Contract for a recording that maps integer keys to per-file recording metadata.
 */
using System.Collections.Generic;
namespace Common.AV
{
    public interface IAVRecording
    {
        Dictionary<int, IRecMetaData> Files { get; set; }
}
}
