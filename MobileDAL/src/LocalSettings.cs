using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MobileDAL
{
    public static class LocalSettings
    {
        /// <summary>
        /// The kind of a JSONObjectsSQLite row; the number is its TypeID in the device database.
        /// </summary>
        public enum CodeType { LastLoginMarkers, Installation, DeletedIDs, Constellation, FontSizes }
    }

    public enum NAContexts { DeviceInderect }

    public enum NAGrade { Unknown }

    public enum NAWriteStatus { EverythingDeleted }

    [JsonSerializable(typeof(Dictionary<int, Tuple<DateTime, int>>))]
    internal partial class LastLoginJsonContext : JsonSerializerContext
    {
    }
}
