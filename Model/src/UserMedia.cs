/*
 * Model of an uploaded media file. WriteToStorage chooses a storage folder from MediaType,
 * normalizes the user's file name and rejects names that would escape the folder, then writes the
 * bytes through the owner's StorageBroker. Only after a write that returns "success" does it
 * delete the owner's previous profile photo or, for book-folder media, write an accompanying SVG.
 * The broker's result string is returned either way.
 */
using System;
using System.Runtime.Serialization;
using Common;
using Common.Enums;

namespace Model
{
    /// <summary>
    /// Holds an uploaded file, which for a recording, is associated to a book
    /// </summary>
    [DataContract, Serializable]
    public class UserMedia : Common.ModelBase
    {
        [DataMember(Name = "UserID")]
        public int UserID { get; set; } = Int32.MinValue;
        [DataMember(Name = "MediaType")]
        public int MediaType { get; set; } = Int32.MinValue;
        [DataMember(Name = "MonthlyMaxMB")]
        public long MonthlyMaxMB { get; set; } = 0;
        [DataMember(Name = "MonthlyBW")]
        public long MonthlyBW { get; set; } = 0;
        [DataMember(Name = "AspectRatio")]
        public double AspectRatio { get; set; } = Double.MinValue;
        [DataMember(Name = "IsPortrait")]
        public bool IsPortrait { get; set; }
        [DataMember(Name = "UserFilename")]
        public string UserFilename { get; set; } = "";
        public bool IsApproved { get; set; }
        [DataMember(Name = "UpdateFlag")]
        public int UpdateFlag { get; set; } = Int32.MinValue;
        public int ModeratedBy { get; set; } = Int32.MinValue;
        public int BlockedBy { get; set; } = Int32.MinValue;
        public DateTime BlockedDT { get; set; } = new DateTime(0);
        [DataMember(Name = "UploadedDT")]
        public DateTime UploadedDT { get; set; } = new DateTime(0);
        public int ReturnType { get; set; } = Int32.MinValue;
        public bool IsBlocked { get; set; }
        [DataMember(Name = "OriginalPhoto")]
        public Byte[] OriginalPhoto { get; set; }
        public Byte[] HiRes { get; set; }
        public Byte[] LoRes { get; set; }

        public string WriteToStorage(BelveDexUser owner, Byte[] media, string svg = null)
        {
            // "photo" is kept for any MediaType that matches none of the cases below.
            string folder = "photo";

            switch ((MediaTypeEnum)this.MediaType)
            {
                case MediaTypeEnum.ProfilePhoto:
                    folder = "profilephotos";
                    break;
                case MediaTypeEnum.Photo:
                    folder = "photos";
                    break;
                case MediaTypeEnum.Video:
                    folder = "video";
                    break;
                // Audio is stored in the same "books" folder as books, so it can also receive an
                // SVG.
                case MediaTypeEnum.Audio:
                    folder = "books";
                    break;
                case MediaTypeEnum.Book:
                    folder = "books";
                    break;
            }

            // Exactly one leading slash is removed to make the name relative; for example, "//x"
            // becomes "/x", which LeavesFolder then rejects.
            var filename = this.UserFilename.Trim();
            if (filename.Length > 0 && filename.Substring(0, 1) == "/")
                filename = filename.Substring(1, filename.Length - 1);

            // The check runs before anything is written, so a rejected name leaves storage
            // untouched.
            if (LeavesFolder(filename))
                throw new ArgumentException("The file name must stay inside its storage folder.", nameof(UserFilename));

            // The folder and file name are both lowercased before the write.
            string retStr = owner.StorageBroker.createFileFromBytes(folder.ToLower(), 
                filename.ToLower(), media, false);

            // Only the exact string "success" triggers the follow-up steps; any other result is
            // returned without further action.
            if (retStr == "success")
            {
                // The old profile photo, at "<owner ID>/<PhotoName>", is deleted only after the
                // new one is written, so a failed upload keeps the old photo.
                if (folder == "profilephotos" && owner.PhotoName != null && owner.PhotoName.Trim() != "")
                {
                    owner.StorageBroker.DeleteFile(folder.ToLower(),
                        owner.ID.ToString() + "/" + owner.PhotoName.ToLower());
                }

                // For books, the SVG is written beside the archive under the same name, with
                // ".zip" replaced by ".svg", or ".svg" appended when the name has no ".zip".
                if (svg != null && folder == "books")
                {
                    // Replace changes every ".zip" in the name, and the comparison is made against
                    // the lowercased name.
                    var svgName = filename.ToLower().Replace(".zip", ".svg");
                    if (svgName == filename.ToLower())
                        svgName += ".svg";
                    owner.StorageBroker.WriteFileFromString(folder.ToLower(), svgName, 
                        svg, false);
                }
            }

            return retStr;
        }

        /// <summary>
        /// Returns true for names that start with "/" or "\", or that have any "/"- or
        /// "\"-separated segment which trims to "..". For example, "a/../b" is rejected, while
        /// "a..b" passes because no segment is exactly "..".
        /// </summary>
        private static bool LeavesFolder(string path)
        {
            if (path.StartsWith("/") || path.StartsWith("\\"))
                return true;
            foreach (var segment in path.Split('/', '\\'))
            {
                if (segment.Trim() == "..")
                    return true;
            }
            return false;
        }
    }
}
