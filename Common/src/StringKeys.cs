/*
 * Holds string constants used as keys: update timestamps, email and password fields, identity and
 * name fields, and fields whose constants start with _sg, such as title, location and start and
 * end times.
 */
namespace Common
{
    public static class StringKeys
    {
        /// <summary>
        /// Being const, each value is copied into every calling assembly at compile time, so
        /// changing one needs those assemblies rebuilt.
        /// </summary>
        public const string _coursesUpdated = "coursesUpdatedDT";
        public const string _qualificationsUpdated = "qualificationsUpdatedDT";
        public const string _profilePhotoUpdated = "profilePhotoUpdatedDT";
        public const string _lastUpdated = "lastUpdatedDate";
        public const string _email = "email";
        public const string _fBID = "FBID";
        public const string _encryptedPassword = "encryptedPassword";
        public const string _cID = "CID";
        public const string _fBPW = "FBPW";
        public const string _graduationDT = "graduationDT";
        public const string _institutionID = "institutionID";
        public const string _firstname = "firstname";
        public const string _lastname = "lastname";
        /// <summary>
        /// The _sg values are capitalised unlike most others, so case-sensitive lookups must use
        /// them as written.
        /// </summary>
        public const string _sgTitle = "Title";
        public const string _sgDescription = "Description";
        public const string _sgLocation = "Location";
        public const string _sgStartDT = "StartDT";
        public const string _sgEndDT = "EndDT";
        public const string _sgCourseID = "CourseID";
        public const string _sgPrivacyLevel = "PrivacyLevel";

    }
}
