/*
 * Keeps the app's local state in one SQLite file, reached through a single static sqlite-net
 * connection that the Connection property opens on first use. Most entities follow one path:
 * before a write, a model object is converted to its *SQLite row class with SQLiteTable.SyncRow,
 * and after a query each row is turned back into a model with SQLiteTable.ReadRow. Single settings
 * objects (installation, constellation, font sizes, deleted IDs, last logins) are each kept as one
 * JSON row per TypeID in JSONObjectsSQLite, and every writer deletes that TypeID before inserting.
 * Static fields cache derived answers between calls: the user ID found by IsHAActive,
 * ReadChildren's transaction marker and two constellation IDs. CreateDB has to run before the
 * other methods so that their tables exist.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.IO;
using System.Data;
using SQLite;
using Common;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;


namespace MobileDAL
{
    /// <summary>
    /// Every member is static except ReadBookChoice, so all callers share one connection and the
    /// cached fields below; only ReadBookChoice needs an instance.
    /// </summary>
    public class SQLiteDAC
    {
        /// <summary>
        /// The shared connection. It is null until Connection first opens it, and again after
        /// CloseDB, so the next access reopens the file.
        /// </summary>
        private static SQLiteConnection conn;
        /// <summary>
        /// File name that DatabasePath joins to Filepath. It is read only when the connection is
        /// opened, so a change takes effect on the first open or after CloseDB.
        /// </summary>
        public static string DatabaseName = "belveDex.db";

        /// <summary>
        /// Folder that holds the database. DatabasePath creates it when it is missing, and like
        /// DatabaseName it is read only when Connection opens the file.
        /// </summary>
        public static string Filepath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Reads the last-login map from the single LastLoginMarkers JSON row. The text is parsed
        /// with System.Text.Json through the LastLoginJsonContext type info, the same one
        /// WriteLastLogins serializes with, so the stored text round-trips only while both sides
        /// use it. A missing row, a JSON null or any exception all give an empty dictionary, so the
        /// result is never null.
        /// </summary>
        public static Dictionary<int, Tuple<DateTime, int>> ReadLastLogins()
        {
            try
            {
                string qry = "select * from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.LastLoginMarkers).ToString();
                List<JSONObjectsSQLite> list = Connection.Query<JSONObjectsSQLite>(qry);
                // Only list[0] is read. Every writer of this TypeID deletes all its rows before
                // inserting one, so at most one row is expected.
                if (list.Count > 0)
                {
                    var res = JsonSerializer.Deserialize<Dictionary<int, Tuple<DateTime, int>>>(list[0].JSON, LastLoginJsonContext.Default.DictionaryInt32TupleDateTimeInt32);
                    return res ?? new Dictionary<int, Tuple<DateTime, int>>();
                }
                return new Dictionary<int, Tuple<DateTime, int>>();

            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("Read installation sqlite error: " + ex.Message, LogVerbosity.Min);
                return new Dictionary<int, Tuple<DateTime, int>>();
            }
        }
        /// <summary>
        /// Replaces the stored last-login map: all LastLoginMarkers rows are deleted, then one row
        /// with InstanceID 1 is inserted. The delete runs before the try block, so an error there
        /// reaches the caller instead of returning false. A failure after the delete leaves no
        /// last-login row until the next successful write.
        /// </summary>
        public static bool WriteLastLogins(Dictionary<int, Tuple<DateTime, int>> dict)
        {
            Connection.Execute("delete from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.LastLoginMarkers).ToString());

            try
            {
                JSONObjectsSQLite sqlLastLogins = new JSONObjectsSQLite();
                
                sqlLastLogins.TypeID = ((int)LocalSettings.CodeType.LastLoginMarkers);
                sqlLastLogins.InstanceID = 1;

                // Same generated type info as the reader. Switching this write to another
                // serializer would change the text that ReadLastLogins must parse.
                sqlLastLogins.JSON = JsonSerializer.Serialize(dict, LastLoginJsonContext.Default.DictionaryInt32TupleDateTimeInt32);

                Connection.Insert(sqlLastLogins);
                
                LogWriter.LogMessage("WriteLastLogins " , LogVerbosity.Min);

                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteLastLogins error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Returns the installation parsed with Newtonsoft.Json from the single Installation JSON
        /// row. It returns null both when no row exists and when the query or the parse throws;
        /// only the log tells the two cases apart.
        /// </summary>
        public static Installation ReadInstallation()
        {
            try
            {
                string qry = "select * from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.Installation).ToString();
                List<JSONObjectsSQLite> list = Connection.Query<JSONObjectsSQLite>(qry);
                if(list.Count > 0)
                {
                    // Newtonsoft.Json is used here, while the last-login row uses
                    // System.Text.Json. Each TypeID's reader and writer must use the same library.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<Installation>(list[0].JSON);
                }
                return null;

            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("Read installation sqlite error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }
        /// <summary>
        /// Replaces the Installation JSON row with the serialized installation, following the same
        /// delete-then-insert pattern as WriteLastLogins. Nothing is returned, so a failed insert
        /// shows only in the log, and a failing delete propagates because it runs outside the try.
        /// </summary>
        public static void WriteInstallation(Installation installation)
        {
            Connection.Execute("delete from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.Installation).ToString());

            try
            {

                JSONObjectsSQLite sqlInstallation = new JSONObjectsSQLite();

                sqlInstallation.TypeID = ((int)LocalSettings.CodeType.Installation);
                sqlInstallation.InstanceID = 1;
                sqlInstallation.JSON = Newtonsoft.Json.JsonConvert.SerializeObject(installation);
                Connection.Insert(sqlInstallation);

                LogWriter.LogMessage("insert installation -did: " + installation.DeviceID.ToString(), LogVerbosity.Min);
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE installation B error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Makes sub the only stored partner transaction. The table is always emptied first; a sub
        /// flagged IsDeleted is then not reinserted, which leaves the table empty. A null argument
        /// returns before anything is deleted.
        /// </summary>
        public static void UpdatePartnerSub(PartnerTransaction sub)
        {
            if (sub == null) return;
            DeletePartnerSubscriptions();
            if (!sub.IsDeleted)
            {
                InsertPartnerTransaction(sub);
            }
        }

        /// <summary>
        /// Maps every partner row to a PartnerTransaction in the order SQLite returns them. There
        /// is no ORDER BY and no try block, so query errors reach the caller.
        /// </summary>
        public static List<PartnerTransaction> ReadPartnerTransactions()
        {
            string qry = "select * from PartnerTransactionsSQLite";
            List<PartnerTransactionsSQLite> list = Connection.Query<PartnerTransactionsSQLite>(qry);
            List<PartnerTransaction> eligibilities = new List<PartnerTransaction>();
            foreach (PartnerTransactionsSQLite sqlSchoolSub in list)
            {
                // The row is converted into a new model instance. The as cast yields null if
                // ReadRow returns some other type, and that null would be added to the list.
                PartnerTransaction eligible = SQLiteTable.ReadRow(new PartnerTransaction(), sqlSchoolSub) as PartnerTransaction;
                eligibilities.Add(eligible);
            }
            return eligibilities;
        }
        /// <summary>
        /// Converts sub to its row class, empties the whole table and inserts the row. After
        /// success the table holds exactly this one transaction, even when this is called directly
        /// rather than through UpdatePartnerSub. Conversion or insert errors are logged and return
        /// false; DeletePartnerSubscriptions logs its own errors.
        /// </summary>
        public static bool InsertPartnerTransaction(PartnerTransaction sub)
        {
            try
            {
                PartnerTransactionsSQLite sqlSub = new PartnerTransactionsSQLite();
                sqlSub = SQLiteTable.SyncRow(sub, sqlSub) as PartnerTransactionsSQLite;
                // The table is cleared here too, which keeps a single row even for callers that
                // skip UpdatePartnerSub.
                DeletePartnerSubscriptions();
                Connection.Insert(sqlSub);
                
                LogWriter.LogMessage("insert partnerSub: " + sub.ID.ToString(), LogVerbosity.Min);
               
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE partnerSub error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Empties the partner table. The result is true only when at least one row was removed, so
        /// false covers both an already empty table and a logged error.
        /// </summary>
        public static bool DeletePartnerSubscriptions()
        {
            try
            {
                int cntDeleted = Connection.Execute("DELETE FROM PartnerTransactionsSQLite");
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete partnerSub EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Removes the row whose ID equals sub.ID. The result is true only when such a row existed.
        /// </summary>
        public static bool DeletePartnerSubscription(PartnerTransaction sub)
        {
            try
            {
                int cntDeleted = Connection.Execute("DELETE FROM PartnerTransactionsSQLite WHERE ID=" + sub.ID.ToString());
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete partnerSub EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }



        /// <summary>
        /// Each read queries the DeletedIDs JSON row again and returns a new DeletedUserRecordings,
        /// so changes to the returned object persist only after WriteDeletedRecordings. With no
        /// stored row, the instance comes back as its constructor left it; on a query or parse
        /// error a fresh instance is returned as well. The raw JSON is logged on every successful
        /// read.
        /// </summary>
        public static Model.DeletedUserRecordings DeletedUserRecordings
        {
            get
            {
                var ret = new Model.DeletedUserRecordings();
                try
                {
                    string qry = "select * from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.DeletedIDs).ToString();
                    List<JSONObjectsSQLite> list = Connection.Query<JSONObjectsSQLite>(qry);
                    if (list.Count > 0)
                    {
                        var json = list[0].JSON;
                        Common.LogWriter.LogMessage("read deleted hs json: " + json, Common.LogVerbosity.Min);
                        // Only the ID set is stored, as a JSON array that Newtonsoft.Json turns
                        // back into HashSet<Int64>. The other members of the object keep their
                        // constructor values.
                        ret.HashSet = Newtonsoft.Json.JsonConvert.DeserializeObject<HashSet<Int64>>(json);
                    }
                }
                catch (System.Exception ex)
                {
                    LogWriter.LogMessage("DeletedUserRecordings sqlite error: " + ex.Message, LogVerbosity.Min);
                    return new Model.DeletedUserRecordings();
                }
                return ret;
            }
        }
        /// <summary>
        /// Stores only recs.HashSet, not the rest of the object, and replaces any earlier
        /// DeletedIDs row. The delete runs outside the try, so its errors propagate, while
        /// serialization and insert errors are only logged.
        /// </summary>
        public static void WriteDeletedRecordings(Model.DeletedUserRecordings recs)
        {
            Connection.Execute("delete from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.DeletedIDs).ToString());

            try
            {

                JSONObjectsSQLite sqlRecs= new JSONObjectsSQLite();

                sqlRecs.TypeID = ((int)LocalSettings.CodeType.DeletedIDs);
                sqlRecs.InstanceID = 1;
                sqlRecs.JSON = Newtonsoft.Json.JsonConvert.SerializeObject(recs.HashSet);
                Common.LogWriter.LogMessage("write deleted hs json: " + sqlRecs.JSON, LogVerbosity.Min);
                Connection.Insert(sqlRecs);
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteDeletedRecordings B error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Read-modify-write of the deleted-ID set: the set is loaded, val is added and the whole
        /// set is written back. Values below 1 return at once, so 0 and negative IDs never enter
        /// the stored set.
        /// </summary>
        public static void AddDeletedRecord(Int64 val)
        {
            if(val < 1) return;
            var recs = DeletedUserRecordings;
            recs.AddValue(val);
            WriteDeletedRecordings(recs);

        }
        
        /// <summary>
        /// Same read-modify-write as AddDeletedRecord, except that every ID in val is removed. The
        /// instance that was written is returned, so callers can use it without reading again.
        /// </summary>
        public static Model.DeletedUserRecordings RemoveDeletedRecords(HashSet<Int64> val)
        {
            var recs = DeletedUserRecordings;
            recs.RemoveValues(val);
            WriteDeletedRecordings(recs);
            return recs;
        }

        /// <summary>
        /// Full path of the database file. Each call creates Filepath when it does not exist, so
        /// the folder is present before SQLite opens or creates the file. Path.Combine adds the
        /// separator, so Filepath "/docs" plus DatabaseName gives "/docs/" followed by that name.
        /// </summary>
        public static string DatabasePath
        {
            get
            {
                if (!Directory.Exists(Filepath))
                {
                    Directory.CreateDirectory(Filepath);
                }
                return Path.Combine(Filepath, DatabaseName);
            }
        }

        /// <summary>
        /// Cache for IsHAActive. -1 means not determined yet (also set when no users exist), 0
        /// means checked with no qualifying user, and a positive value is that single user's ID.
        /// isHAUserUpdate compares against it, and ClearDB resets it to -1.
        /// </summary>
        private static int _haActive = -1;
        /// <summary>
        /// Holds the UTC start time while ReadChildren owns a transaction it began, and MinValue
        /// otherwise. It lets ReadChildren tell whether it is the call that must commit.
        /// </summary>
        private static DateTime _mainTransactionFlag = DateTime.MinValue;
        /// <summary>
        /// Cached constellation ID. Any value below -1, such as the initial Int32.MinValue, means
        /// "not loaded", so -1 itself counts as a loaded value. DeleteConstellation puts it back to
        /// Int32.MinValue.
        /// </summary>
        private static int _currentConstellationID = Int32.MinValue;
        /// <summary>
        /// Cached result of RequestConstellationID, using the same "below -1 means unset" rule.
        /// Only the branches that assign it are cached; the NewInstallFlag and current-ID fallbacks
        /// are worked out again on every read.
        /// </summary>
        private static int _requestConstellationID = Int32.MinValue;

        /// <summary>
        /// Opens the shared connection on first use. Batteries_V2.Init sets up SQLitePCL's native
        /// provider, and sqlite3_config(SERIALIZED) selects SQLite's serialized threading mode;
        /// SQLite accepts that setting only before the library is initialized, so it must come
        /// before the connection is created. FullMutex serializes use of this connection across
        /// threads, Create makes the file when it is missing, and the final false tells sqlite-net
        /// to store DateTime values as text rather than ticks. That text form is what the
        /// hand-written Datetime('...') updates in this class write into.
        /// </summary>
        protected static SQLiteConnection Connection
        {
            get
            {
                if (conn == null)
                {
                    SQLitePCL.Batteries_V2.Init();
                    SQLitePCL.raw.sqlite3_config(SQLitePCL.raw.SQLITE_CONFIG_SERIALIZED);
                    conn = new SQLiteConnection(DatabasePath, SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite, false);
                }

                return conn;
            }
        }

        /// <summary>
        /// Closes the connection and clears conn, so the next Connection access reopens the file
        /// using the current Filepath and DatabaseName. Any exception from Close is swallowed, and
        /// then conn keeps its old value.
        /// </summary>
        public static void CloseDB()
        {
            try
            {
                Connection.Close();
                conn = null;
            }
            catch { }
        }

        /// <summary>
        /// True when the database holds exactly one user and that user is a child of the stored
        /// school with a non-blank token. ReadAllUsers(2) reads at most two rows, so Count == 1
        /// proves there is a single user. Example: one child row with InstitutionID 12, school 12
        /// and a token sets _haActive to that child's ID, and later calls skip the queries. With no
        /// users the value is reset to -1 so the check runs again; with two users it stays 0 until
        /// ClearDB.
        /// </summary>
        public static bool IsHAActive
        {
            get
            {
                try
                {
                    if (_haActive < 0)
                    {
                        // Set to 0 before the reads. If one of them throws, the catch leaves it at
                        // 0, so the property reports false and does not query again on later
                        // calls.
                        _haActive = 0;
                        var school = ReadSchool();
                        var lsLearners = ReadAllUsers(2);
                        if (lsLearners.Count == 0)
                        {
                            // No users yet: the cache goes back to "unknown" so the check repeats
                            // once users are written.
                            _haActive = -1;
                        }
                        // The token is compared after Trim, so a token of only spaces does not
                        // qualify. school is dereferenced only when exactly one user exists,
                        // because && short-circuits.
                        if (lsLearners.Count == 1 && lsLearners[0].InstitutionID == school.ID && lsLearners[0].UserEnumType == Common.Enums.UserType.Child && lsLearners[0].EncryptedLoginPassword.Trim() != "")
                        {
                            _haActive = lsLearners[0].ID;
                        }
                    }
                }
                catch { }

                // Only a positive stored user ID counts as active; both 0 and -1 report false.
                return _haActive > 0;
            }
        }


        
          

        /// <summary>
        /// Empties the user, class, school, subscription, transaction, state, token, recording,
        /// JSON, review, creative, dictionary and progress tables, and resets the IsHAActive cache
        /// so it is worked out again. Tables not listed here, such as BooksSQLite, AvatarsSQLite,
        /// UserAnswerSQLite, UserActivitySQLite and DeviceLogSQLite, keep their rows, and the
        /// tables themselves stay defined. There is no try block and no transaction, so an error
        /// stops part way with the earlier tables already emptied.
        /// </summary>
        public static void ClearDB()
        {
            _haActive = -1;
            Connection.DeleteAll<DefaultSettingsSQLite>();
            Connection.DeleteAll<UserSQLite>();
            Connection.DeleteAll<ClassSQLite>();
            Connection.DeleteAll<ClassMemberSQLite>();
            Connection.DeleteAll<UserLanguageSQLite>();
            Connection.DeleteAll<SchoolSQLite>();
            Connection.DeleteAll<SubscriptionUsersSQLite>();
            Connection.DeleteAll<PrivateTransactionsSQLite>();
            Connection.DeleteAll<SchoolSubscriptionsSQLite>();
            Connection.DeleteAll<PartnerTransactionsSQLite>();
            Connection.DeleteAll<UserStateSQLite>();
            Connection.DeleteAll<DeviceTokenSQLite>();
            Connection.DeleteAll<RecordingAwardSQLite>();
            Connection.DeleteAll<RecMetaDataSQLite>();
            Connection.DeleteAll<JSONObjectsSQLite>();
            Connection.DeleteAll<ReviewRequestSQLite>();
            Connection.DeleteAll<CreativePageSQLite>();
            Connection.DeleteAll<CreativeBookSQLite>();
            Connection.DeleteAll<DictionaryJSONSQLite>();
            Connection.DeleteAll<UserBookProgressSQLite>();
        }

        /// <summary>
        /// Makes sure every table exists, then seeds AvatarsSQLite. sqlite-net's CreateTable
        /// creates a missing table and adds any column the row class has but the table lacks, so
        /// calling this on every start also brings an older file up to date. Returns true when the
        /// avatar table was empty before seeding, which is the fresh-database case. It also returns
        /// true when any step throws, so a failure gives the same value as a fresh creation.
        /// </summary>
        public static bool CreateDB()
        {
            try
            {
                bool hasDbCreated = false;
                Connection.CreateTable<UserSQLite>();
                Connection.CreateTable<PartnerTransactionsSQLite>();
                Connection.CreateTable<SubscriptionUsersSQLite>();
                Connection.CreateTable<PrivateTransactionsSQLite>();
                Connection.CreateTable<SchoolSubscriptionsSQLite>();
                Connection.CreateTable<ClassSQLite>();
                Connection.CreateTable<ClassMemberSQLite>();
                Connection.CreateTable<DefaultSettingsSQLite>();
                Connection.CreateTable<BooksSQLite>();
                Connection.CreateTable<AvatarsSQLite>();
                Connection.CreateTable<UserLanguageSQLite>();
                Connection.CreateTable<UserAnswerSQLite>();
                Connection.CreateTable<UserActivitySQLite>();
                Connection.CreateTable<SchoolSQLite>();
                Connection.CreateTable<DeviceLogSQLite>();
                Connection.CreateTable<UserStateSQLite>();
                Connection.CreateTable<DeviceTokenSQLite>();
                Connection.CreateTable<RecordingAwardSQLite>();
                Connection.CreateTable<RecMetaDataSQLite>();
                Connection.CreateTable<JSONObjectsSQLite>();
                Connection.CreateTable<ReviewRequestSQLite>();
                Connection.CreateTable<CreativeBookSQLite>();
                Connection.CreateTable<CreativePageSQLite>();
                Connection.CreateTable<DictionaryJSONSQLite>();
                Connection.CreateTable<UserBookProgressSQLite>();


                LogWriter.LogMessage("SQLIte tables created", LogVerbosity.Min);

                // Avatar rows are counted once, before any insert, and every threshold test below
                // uses this same count.
                string qry = "select * from AvatarsSQLite";
                List<AvatarsSQLite> list = Connection.Query<AvatarsSQLite>(qry);
                // Fresh table: inserts IDs 1 to 30. Each entry's UserType is cast from the Child
                // or Adult value as written, and IsDownloaded starts false for all of them.
                if (list.Count == 0)
                {
                    hasDbCreated = true;
                    LogWriter.LogMessage("CreateDB() inserting Avatars", LogVerbosity.Min);

                    AvatarsSQLite avatar = new AvatarsSQLite { ID = 1, TitleCircle = "frogCi.png",TitleSquare= "frogSq.png" ,TitleSleep= "frogSleep.png" , UserType=(int)Common.Enums.AvatarUserType.Child,IsDownloaded=false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 2, TitleCircle = "deerCi.png" , TitleSquare = "deerSq.png" , TitleSleep = "deerSleep.png" , UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 3, TitleCircle = "owlCi.png", TitleSquare = "owlSq.jpg", TitleSleep = "owlSleep.png", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 4, TitleCircle = "rabbitCi.png", TitleSquare = "rabbitSq.png", TitleSleep = "rabbitSleep.png", TitleRunning="" , TitleEx1="" , UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 5, TitleCircle = "baboonCi.png", TitleSquare = "baboonSq.png", TitleSleep = "baboonSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 6, TitleCircle = "beaverCi.png", TitleSquare = "beaverSq.png", TitleSleep = "beaverSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 7, TitleCircle = "birdCi.png", TitleSquare = "birdSq.png", TitleSleep = "birdSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 8, TitleCircle = "dodoCi.png", TitleSquare = "dodoSq.png", TitleSleep = "dodoSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 9, TitleCircle = "flamingoCi.png", TitleSquare = "flamingoSq.png", TitleSleep = "flamingoSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 10, TitleCircle = "leopardCi.png", TitleSquare = "leopardSq.png", TitleSleep = "leopardSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 11, TitleCircle = "lionCi.png", TitleSquare = "lionSq.png", TitleSleep = "lionSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 12, TitleCircle = "lobsterCi.png", TitleSquare = "lobsterSq.png", TitleSleep = "lobsterSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 13, TitleCircle = "vultureCi.png", TitleSquare = "vultureSq.png", TitleSleep = "vultureSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 14, TitleCircle = "armadilloCi.png", TitleSquare = "armadilloSq.png", TitleSleep = "armadilloSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 15, TitleCircle = "chimpCi.png", TitleSquare = "chimpSq.png", TitleSleep = "chimpSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 16, TitleCircle = "chinchillaCi.png", TitleSquare = "chinchillaSq.png", TitleSleep = "chinchillaSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 17, TitleCircle = "dogCi.png", TitleSquare = "dogSq.png", TitleSleep = "dogSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 18, TitleCircle = "giraffeCi.png", TitleSquare = "giraffeSq.png", TitleSleep = "giraffeSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 19, TitleCircle = "iguanaCi.png", TitleSquare = "iguanaSq.png", TitleSleep = "iguanaSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 20, TitleCircle = "jellyfishCi.png", TitleSquare = "jellyfishSq.png", TitleSleep = "jellyfishSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 21, TitleCircle = "kangarooCi.png", TitleSquare = "kangarooSq.png", TitleSleep = "kangarooSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 22, TitleCircle = "koalaCi.png", TitleSquare = "koalaSq.png", TitleSleep = "koalaSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 23, TitleCircle = "lemurCi.png", TitleSquare = "lemurSq.png", TitleSleep = "lemurSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 24, TitleCircle = "otterCi.png", TitleSquare = "otterSq.png", TitleSleep = "otterSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 25, TitleCircle = "parrotCi.png", TitleSquare = "parrotSq.png", TitleSleep = "parrotSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 26, TitleCircle = "slothCi.png", TitleSquare = "slothSq.png", TitleSleep = "slothSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 27, TitleCircle = "tarsierCi.png", TitleSquare = "tarsierSq.png", TitleSleep = "tarsierSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 28, TitleCircle = "tigerCi.png", TitleSquare = "tigerSq.png", TitleSleep = "tigerSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 29, TitleCircle = "tucanCi.png", TitleSquare = "tucanSq.png", TitleSleep = "tucanSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 30, TitleCircle = "zebraCi.png", TitleSquare = "zebraSq.png", TitleSleep = "zebraSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                }
                // Runs for any existing count below 36. This includes the fresh case where the
                // block above has just run, because list still holds the pre-insert count. Trace
                // for an empty table: 30 rows above, 8 here and 25 in the next block give 63
                // avatars with IDs 1 to 63.
                if (list.Count < 36)
                {
                    AvatarsSQLite avatar = new AvatarsSQLite { ID = 31, TitleCircle = "tigerBlueCi.png", TitleSquare = "tigerBlueSq.png", TitleSleep = "tigerBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 32, TitleCircle = "tigerGreenCi.png", TitleSquare = "tigerGreenSq.png", TitleSleep = "tigerGreenSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 33, TitleCircle = "tigerPinkCi.png", TitleSquare = "tigerPinkSq.png", TitleSleep = "tigerPinkSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 34, TitleCircle = "tigerYellowCi.png", TitleSquare = "tigerYellowSq.png", TitleSleep = "tigerYellowSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 35, TitleCircle = "toucanBlueCi.png", TitleSquare = "toucanBlueSq.png", TitleSleep = "toucanBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 36, TitleCircle = "toucanGreenCi.png", TitleSquare = "toucanGreenSq.png", TitleSleep = "toucanGreenSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 37, TitleCircle = "toucanOrangeCi.png", TitleSquare = "toucanOrangeSq.png", TitleSleep = "toucanOrangeSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 38, TitleCircle = "toucanPurpleCi.png", TitleSquare = "toucanPurpleSq.png", TitleSleep = "toucanPurpleSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                }
                // Largest threshold: a table that already holds 63 or more rows skips all seeding,
                // while a smaller one receives IDs 39 to 63 here.
                if (list.Count < 63)
                {
                    AvatarsSQLite avatar = new AvatarsSQLite { ID = 39, TitleCircle = "bisonCi.png", TitleSquare = "bisonSq.png", TitleSleep = "bisonSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 40, TitleCircle = "gazelleCi.png", TitleSquare = "gazelleSq.png", TitleSleep = "gazelleSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 41, TitleCircle = "horseCi.png", TitleSquare = "horseSq.png", TitleSleep = "horseSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 42, TitleCircle = "pumaCi.png", TitleSquare = "pumaSq.png", TitleSleep = "pumaSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 43, TitleCircle = "turtleCi.png", TitleSquare = "turtleSq.png", TitleSleep = "turtleSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Adult, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 44, TitleCircle = "dogBlueCi.png", TitleSquare = "dogBlueSq.png", TitleSleep = "dogBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 45, TitleCircle = "dogOrangeCi.png", TitleSquare = "dogOrangeSq.png", TitleSleep = "dogOrangeSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 46, TitleCircle = "dogRedCi.png", TitleSquare = "dogRedSq.png", TitleSleep = "dogRedSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 47, TitleCircle = "dogYellowCi.png", TitleSquare = "dogYellowSq.png", TitleSleep = "dogYellowSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 48, TitleCircle = "iguanaBlueCi.png", TitleSquare = "iguanaBlueSq.png", TitleSleep = "iguanaBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 49, TitleCircle = "iguanaPurpleCi.png", TitleSquare = "iguanaPurpleSq.png", TitleSleep = "iguanaPurpleSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 50, TitleCircle = "iguanaRedCi.png", TitleSquare = "iguanaRedSq.png", TitleSleep = "iguanaRedSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 51, TitleCircle = "iguanaYellowCi.png", TitleSquare = "iguanaYellowSq.png", TitleSleep = "iguanaYellowSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 52, TitleCircle = "lemurBlueCi.png", TitleSquare = "lemurBlueSq.png", TitleSleep = "lemurBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 53, TitleCircle = "lemurGreenCi.png", TitleSquare = "lemurGreenSq.png", TitleSleep = "lemurGreenSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 54, TitleCircle = "lemurOrangeCi.png", TitleSquare = "lemurOrangeSq.png", TitleSleep = "lemurOrangeSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 55, TitleCircle = "lemurRedCi.png", TitleSquare = "lemurRedSq.png", TitleSleep = "lemurRedSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 56, TitleCircle = "rabbitBlueCi.png", TitleSquare = "rabbitBlueSq.png", TitleSleep = "rabbitBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 57, TitleCircle = "rabbitGreenCi.png", TitleSquare = "rabbitGreenSq.png", TitleSleep = "rabbitGreenSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 58, TitleCircle = "rabbitOrangeCi.png", TitleSquare = "rabbitOrangeSq.png", TitleSleep = "rabbitOrangeSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 59, TitleCircle = "rabbitPurpleCi.png", TitleSquare = "rabbitPurpleSq.png", TitleSleep = "rabbitPurpleSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 60, TitleCircle = "tarsierBlueCi.png", TitleSquare = "tarsierBlueSq.png", TitleSleep = "tarsierBlueSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 61, TitleCircle = "tarsierGreenCi.png", TitleSquare = "tarsierGreenSq.png", TitleSleep = "tarsierGreenSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 62, TitleCircle = "tarsierRedCi.png", TitleSquare = "tarsierRedSq.png", TitleSleep = "tarsierRedSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                    avatar = new AvatarsSQLite { ID = 63, TitleCircle = "tarsierYellowCi.png", TitleSquare = "tarsierYellowSq.png", TitleSleep = "tarsierYellowSleep.png", TitleRunning = "", TitleEx1 = "", UserType = (int)Common.Enums.AvatarUserType.Child, IsDownloaded = false };
                    Connection.Insert(avatar);
                }
   
                // Only the empty-table case reports creation. Adding later batches to an existing
                // table returns false.
                return hasDbCreated;

            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("CreateDB err: " + ex.Message, LogVerbosity.Min);
                return true;
            }
            
        }

        /// <summary>
        /// True when UserSQLite has at least one row of any type; limit 1 keeps the read to one
        /// row.
        /// </summary>
        public static bool IsExistingUser()
        {
            string qry = "select * from UserSQLite limit 1;";
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            return list.Count > 0;
        }

        /// <summary>
        /// True when some user row holds a stored token longer than three characters after
        /// trimming. SQL first keeps only non-empty values, then the loop trims. Example: "ab  "
        /// passes the SQL length test (4) but trims to length 2 and is skipped. The first
        /// qualifying user's email is logged.
        /// </summary>
        public static bool IsExistingUserWithToken()
        {
            string qry = "select * from UserSQLite WHERE ifnull(length(EncryptedLoginPassword), 0) >0";
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            foreach (var user in list) {
                if (user.EncryptedLoginPassword.Trim().Length > 3)
                {
                    LogWriter.LogMessage("IsExistingUserWithToken: " + user.Email, LogVerbosity.Min);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts child-type users with count(*). PersistNewBookRecords uses this number to decide
        /// whether to store recording records.
        /// </summary>
        public static int ChildrenCount()
        {
            string qry = "select count(*) from UserSQLite WHERE UserType=" + ((int)Enums.UserType.Child).ToString();
            return Connection.ExecuteScalar<int>(qry);
        }

        /// <summary>
        /// Loads every child-type user with its languages, one language query per user. When
        /// _mainTransactionFlag is MinValue, this call begins a transaction and records its start
        /// time in signal. When the flag is already set, signal stays MinValue and this call
        /// neither begins nor commits.
        /// </summary>
        public static List<IBelvedexUser> ReadChildren(ISchool school)
        {
            LogWriter.LogMessage("read Children", LogVerbosity.Min);
            DateTime signal = DateTime.MinValue;
            if (_mainTransactionFlag == DateTime.MinValue)
            {
                _mainTransactionFlag = DateTime.UtcNow;
                signal = _mainTransactionFlag;
                Connection.BeginTransaction();
            }
            string qry = "select * from UserSQLite WHERE UserType=" + ((int)Enums.UserType.Child).ToString();
            LogWriter.LogMessage(qry, LogVerbosity.Min);
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            List<IBelvedexUser> users = new List<IBelvedexUser>();
            foreach (UserSQLite tab in list)
            {
                // ReadRow builds the model from the row; ReadUserLanguages then appends the
                // language rows for the user's ID.
                IModel user = SQLiteTable.ReadRow(new BelveDexUser(), tab);
                user = ReadUserLanguages(user as BelveDexUser);
                users.Add(user as BelveDexUser);
            }
            // Only the call that began the transaction commits it and clears the shared flag.
            if (signal > DateTime.MinValue)
            {
                Connection.Commit();
                signal = DateTime.MinValue;
                _mainTransactionFlag = DateTime.MinValue;
            }
            return users;
        }

        /// <summary>
        /// Returns the first stored partner transaction whose EndDT is later than the current UTC
        /// time, or null. InsertPartnerTransaction empties the table before every insert, so at
        /// most one candidate is normally stored.
        /// </summary>
        public static IPartnerTransaction GetPartnerSubscription()
        {
            var lstSubs = ReadPartnerTransactions();
            foreach(PartnerTransaction sub in lstSubs)
            {
                if(sub.EndDT > DateTime.UtcNow)
                {
                    return sub;
                }
            }
            return null;
        }

        /// <summary>
        /// Set by IsPartnerAccount to the first user row with a positive PartnerID. It starts null
        /// and is not cleared when a later call finds no such row.
        /// </summary>
        static public UserSQLite PartnerUser { get; set; } = null;

        /// <summary>
        /// True when any user row has PartnerID above 0. As a side effect, the first such row in
        /// SQLite's order is stored in PartnerUser.
        /// </summary>
        static public Boolean IsPartnerAccount()
        {
            string qry = "select * from UserSQLite WHERE PartnerID>0 ";
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            if(list.Count > 0)
            {
                PartnerUser = list[0];
            }
            return list.Count > 0;
        }

        /// <summary>
        /// Returns the ConstellationID of the first row with UserType below 3 in SQLite's order, or
        /// Int32.MinValue when there is none. RequestConstellationID takes any negative result as
        /// the path that returns Constants.NewInstallFlag.
        /// </summary>
        public static int ReadTopAdultConstellationID()
        {
            int res = Int32.MinValue;
            string qry = "select * from UserSQLite WHERE UserType<3 LIMIT 1";
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            if(list != null && list.Count > 0)
            {
                res  = list[0].ConstellationID;
            }
            return res;
        }
        /// <summary>
        /// Loads users with UserType below 3, turns each stored token back with dectoken, attaches
        /// languages and keeps only rows that have some identity. A row is kept when it has a
        /// non-blank email with InstitutionID &gt; 0, or a non-blank first-plus-last name, or
        /// PartnerID &gt; 0 with a non-blank username. Example: an email with InstitutionID 0 and
        /// blank names is dropped, while Firstname "Ann" alone is kept.
        /// </summary>
        public static List<IBelvedexUser> ReadAdults()
        {
            string qry = "select * from UserSQLite WHERE UserType<3 ";
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            List<IBelvedexUser> users = new List<IBelvedexUser>();
            foreach (UserSQLite tab in list)
            {
                BelveDexUser user = SQLiteTable.ReadRow(new BelveDexUser(), tab) as BelveDexUser;
                user.EncryptedLoginPassword = dectoken(user);
                user = ReadUserLanguages(user) as BelveDexUser;
                if ((user.Email.Trim() != "" && user.InstitutionID > 0) ||
                    (user.Firstname.Trim()+user.Lastname.Trim() != "" || (user.PartnerID > 0 && user.Username.Trim() != "" ))) {
                    users.Add(user);
                }
            }
            return users;
        }

        /// <summary>
        /// Maps every ClassSQLite row to a SchoolClass, with no filter and no order.
        /// </summary>
        public static List<ISchoolClass> ReadAllClasses()
        {
            LogWriter.LogMessage("ReadAllClasses: ", LogVerbosity.Min);
            List<ISchoolClass> res = new List<ISchoolClass>();
            string qry = "select * from ClassSQLite ";
            List<ClassSQLite> list = Connection.Query<ClassSQLite>(qry);
            foreach (var s in list)
            {
                SchoolClass sc = SQLiteTable.ReadRow(new SchoolClass(), s) as SchoolClass;
                res.Add(sc);
            }
            return res;
        }

        /// <summary>
        /// Reads memberships filtered by one key only: classID when it is above 0, otherwise userID
        /// when it is above 0, otherwise all rows. Passing both uses only classID, so (3, 8)
        /// returns every member of class 3, not just user 8.
        /// </summary>
        public static List<ClassMember> ReadClassMembers(int classID = -1, int userID = -1)
        {
            List<ClassMember> res = new List<ClassMember>();
            string qry = "select * from ClassMemberSQLite ";
            if(classID > 0)
            {
                qry += "where SchoolClassID=" + classID.ToString();
            }else if (userID > 0)
            {
                qry += "where UserID=" + userID.ToString();
            }
            List<ClassMemberSQLite> list = Connection.Query<ClassMemberSQLite>(qry);
            foreach (var s in list)
            {
                ClassMember scm = SQLiteTable.ReadRow(new ClassMember(), s) as ClassMember;
                res.Add(scm);
            }
            return res;
        }

        /// <summary>
        /// Reads user rows, at most rowsLimit of them when it is positive (IsHAActive passes 2),
        /// and turns each token back with dectoken. Unlike ReadUser and ReadAdults, it does not
        /// attach languages.
        /// </summary>
        public static List<IBelvedexUser> ReadAllUsers(int rowsLimit = -1)
        {
            LogWriter.LogMessage("ReadAllUsers: ", LogVerbosity.Min);
            List<IBelvedexUser> res = new List<IBelvedexUser>();
            string qry = "select * from UserSQLite ";
            if (rowsLimit > 0)
            {
                qry += string.Format("limit {0}; ", rowsLimit);
            }
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            foreach(var s in list)
            {
                BelveDexUser user = SQLiteTable.ReadRow(new BelveDexUser(), s) as BelveDexUser;
                user.EncryptedLoginPassword = dectoken(user);
                res.Add(user);
            }
            return res;
        }

        /// <summary>
        /// Refreshes user from its stored row. Users with ID 0 or more are found by ID; negative
        /// IDs are found by email, bound as a parameter with null treated as empty. When no row
        /// matches, the passed object is returned with only languages added. ReadUserLanguages
        /// appends rather than replaces, so languages already held on the object stay, and matching
        /// rows are added next to them.
        /// </summary>
        public static BelveDexUser ReadUser(BelveDexUser user)
        {
            LogWriter.LogMessage("ReadUser: " + user.ID.ToString(), LogVerbosity.Min);
            string qry = "select * from UserSQLite WHERE ID=" + user.ID.ToString();
            object[] args = new object[0];
            if (user.ID < 0)
            {
                qry = "select * from UserSQLite where email=?";
                args = new object[] { user.Email ?? "" };
            }
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry, args);
            if (list.Count > 0)
            {
                user = SQLiteTable.ReadRow(user, list[0]) as BelveDexUser;
                // Tokens are stored reversed (see enctoken); dectoken turns the value back before
                // the user is returned.
                user.EncryptedLoginPassword = dectoken(user);
            }
            LogWriter.LogMessage("ReadUser2: " + user.ID.ToString(), LogVerbosity.Min);
            user = ReadUserLanguages(user) as BelveDexUser;

            return user;
        }

        /// <summary>
        /// Appends each UserLanguage row for user.ID to user.Languages and returns the same user. A
        /// null user gives null with no query.
        /// </summary>
        public static BelveDexUser ReadUserLanguages(BelveDexUser user)
        {
            if (user == null) return null;
            string qryL = "select * from UserLanguageSQLite WHERE UserID=" + user.ID.ToString();
            List<UserLanguageSQLite> listLang = Connection.Query<UserLanguageSQLite>(qryL);
            foreach (UserLanguageSQLite tabLang in listLang)
            {
                user.Languages.Add(SQLiteTable.ReadRow(new UserLanguage(), tabLang) as UserLanguage);
            }

            return user;
            
        }

        /// <summary>
        /// Replaces a user's stored answers. The user's rows are deleted (only for bookId when it
        /// is above 0, otherwise for all books), then each answer in lsUa is written through
        /// WriteUserAnswer. WriteUserAnswer catches its own errors, so one failing answer does not
        /// stop the rest; only a failing delete lands in this catch, before any write.
        /// </summary>
        public static void UpdateUserAnswers(List<Model.UserAnswer> lsUa, int userId, int bookId)
        {
            try
            {
                Connection.Execute("delete from UserAnswerSQLite WHERE userID=" + userId.ToString() + (bookId > 0 ? " AND BookID="+bookId.ToString() : ""));
                foreach (var userAnswer in lsUa)
                {
                    WriteUserAnswer(userAnswer);
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("UpdateUserAnswers error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Returns the stored answers whose ID is below 0. A read error returns whatever was
        /// collected before it, possibly an empty list.
        /// </summary>
        public static List<Model.UserAnswer> GetUserAnswersForSync()
        {
            List<Model.UserAnswer> lsAnswers = new List<Model.UserAnswer>();
            try
            {
                string qry = "select * from UserAnswerSQLite WHERE ID<0";
                List<UserAnswerSQLite> list = Connection.Query<UserAnswerSQLite>(qry);
                foreach (UserAnswerSQLite ans in list)
                {
                    Model.UserAnswer userAnswer = SQLiteTable.ReadRow(new Model.UserAnswer(), ans) as Model.UserAnswer;
                    if (userAnswer != null) lsAnswers.Add(userAnswer);
                }
                return lsAnswers;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetUserAnswers error: " + ex.Message, LogVerbosity.Min);
                return lsAnswers;
            }
        }

        /// <summary>
        /// Answers of one user, limited to bookId when it is above 0. On error, the rows collected
        /// so far are returned.
        /// </summary>
        public static List<Model.UserAnswer> GetUserAnswers(int userId, int bookId)
        {
            
            List<Model.UserAnswer> lsAnswers = new List<Model.UserAnswer>();
            try
            {
                string qry = "select * from UserAnswerSQLite WHERE userID=" + userId.ToString() + (bookId > 0 ? " AND BookID=" + bookId.ToString() : "");
                List<UserAnswerSQLite> list = Connection.Query<UserAnswerSQLite>(qry);
                foreach (UserAnswerSQLite ans in list)
                {
                    Model.UserAnswer userAnswer = SQLiteTable.ReadRow(new Model.UserAnswer(), ans) as Model.UserAnswer;
                    if(userAnswer!=null) lsAnswers.Add(userAnswer);
                }
                return lsAnswers;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetUserAnswers error: " + ex.Message, LogVerbosity.Min);
                return lsAnswers;
            }
        }

        /// <summary>
        /// Upsert keyed by (UserID, QuestionID): any existing row for that pair is deleted, then
        /// the converted answer is inserted, so a user keeps at most one row per question. The
        /// select only decides whether the delete is issued. Errors are logged and return false.
        /// </summary>
        public static bool WriteUserAnswer(Model.UserAnswer answer)
        {
            try
            {
                LogWriter.LogMessage("WriteUserAnswer ID: " + answer.ID.ToString(), LogVerbosity.Min);
                UserAnswerSQLite user = new UserAnswerSQLite();

                user = SQLiteTable.SyncRow(answer, user) as UserAnswerSQLite;

                string qry = "select *  from UserAnswerSQLite WHERE userID=" + answer.UserID.ToString() + " AND QuestionID=" + answer.QuestionID.ToString();
                List<UserAnswerSQLite> list = Connection.Query<UserAnswerSQLite>(qry);
                if (list.Count > 0)
                {
                    Connection.Execute("delete from UserAnswerSQLite WHERE userID=" + answer.UserID.ToString() + " AND QuestionID=" + answer.QuestionID.ToString());
                }
                Connection.Insert(user);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteUserAnswer error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }



        /// <summary>
        /// Avatars for one audience: UserType 0 when IsChild is true, 1 otherwise, in table order.
        /// </summary>
        public static List<IAvatar> GetAvatars(bool IsChild = true)
        {
            string qry = "select * from AvatarsSQLite" + " WHERE UserType=" + (IsChild ? "0": "1");
            List<AvatarsSQLite> list = Connection.Query<AvatarsSQLite>(qry);
            List<IAvatar> avatars = new List<IAvatar>();
            foreach (var avatarItem in list)
            {
                Avatar av = new Avatar();
                av = SQLiteTable.ReadRow(av, avatarItem) as Avatar;
                avatars.Add(av);
            }
            return avatars;
        }
        /// <summary>
        /// Map from user ID to decoded token for every non-child user with a non-blank stored
        /// token. The stored value is trimmed and reversed, which is the same transform as
        /// dectoken, but no user object is changed. A repeated ID keeps the token of the last row
        /// read.
        /// </summary>
        public static Dictionary<int,string> GetTokens()
        {
            Dictionary<int, string> res = new Dictionary<int, string>();
            string qry = "select * from UserSQLite WHERE UserType!=" + ((int)Enums.UserType.Child).ToString();
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            foreach (var user in list)
            {
                if (user.EncryptedLoginPassword != null && user.EncryptedLoginPassword.Trim() != "")
                {
                    if (res.ContainsKey(user.ID))
                    {
                        res[user.ID] = ReverseString(user.EncryptedLoginPassword.Trim());
                    }
                    else
                    {
                        res.Add(user.ID, ReverseString(user.EncryptedLoginPassword.Trim()));
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Looks a user up by email, bound as a parameter with null treated as empty. With no match
        /// the result is a new BelveDexUser, still passed through dectoken, so a miss shows only
        /// through that object's default field values.
        /// </summary>
        public static BelveDexUser ReadUser(string email)
        {
            BelveDexUser user = new BelveDexUser();
            string qry = "select * from UserSQLite WHERE email=?";
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry, email ?? "");
            if (list.Count > 0)
            {
                user = SQLiteTable.ReadRow(user, list[0]) as BelveDexUser;
            }
            user.EncryptedLoginPassword = dectoken(user);
            return user;
        }

        /// <summary>
        /// Saves the user's token in its stored, reversed form with a primary-key Update, then puts
        /// the caller's original token back on the object. enctoken overwrites
        /// user.EncryptedLoginPassword, and saving oldToken first is what lets the object end up
        /// unchanged. Update changes no row when user.ID is not stored yet.
        /// </summary>
        public static void UpdateToken(BelveDexUser user)
        {
            string oldToken = string.Empty;
            if (user.EncryptedLoginPassword != null)
            {
                oldToken = user.EncryptedLoginPassword;
            }
            user.EncryptedLoginPassword = enctoken(user);
            UserSQLite s = new UserSQLite();
            s = SQLiteTable.SyncRow(user, s) as UserSQLite;

            Connection.Update(s);
            // A null token on entry comes back as an empty string, because oldToken starts as
            // string.Empty.
            user.EncryptedLoginPassword = oldToken;
        }

        /// <summary>
        /// Saves a user who has a child password. Negative IDs are refused. A row with the same ID
        /// is updated, otherwise a new row is inserted. In both branches each language gets UserID
        /// set to user.ID and is upserted through WriteUserLanguage.
        /// </summary>
        private static bool WriteChildUser(BelveDexUser user)
        {
            if (user.ID < 0) return false;
            UserSQLite s = new UserSQLite();
            s = SQLiteTable.SyncRow(user, s) as UserSQLite;

            string qry = "select *  from UserSQLite WHERE id=" + user.ID;
            List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
            int rowsAffected = -11;
            if (list.Count > 0)
            {
                if (user.ID == list[0].ID)
                {
                    rowsAffected = Connection.Update(s);
                    foreach (UserLanguage lang in user.Languages) {
                        lang.UserID = user.ID;
                        WriteUserLanguage(lang);
                    }
                    // LogMessage is called with the int row count here, at Max verbosity.
                    LogWriter.LogMessage(rowsAffected, LogVerbosity.Max);
                    return true;
                }
                return false;
            }
            else
            {
                rowsAffected = Connection.Insert(s);
                foreach (UserLanguage lang in user.Languages)
                {
                    lang.UserID = user.ID;
                    WriteUserLanguage(lang);
                }
                return true;
            }
        }

        /// <summary>
        /// Upserts a language setting keyed by (UserID, LanguageID). An existing row is changed
        /// with a hand-built UPDATE that sets each listed column, and a missing row is inserted
        /// from the SyncRow copy. Both branches return true, and exceptions are not caught here, so
        /// they reach WriteUser or WriteChildUser.
        /// </summary>
        public static bool WriteUserLanguage(UserLanguage userLang)
        {
            LogWriter.LogMessage("User Lang ID: " + userLang.ID.ToString(), LogVerbosity.Min);
            UserLanguageSQLite s = new UserLanguageSQLite();

            s = SQLiteTable.SyncRow(userLang, s) as UserLanguageSQLite;

            string qry = "select *  from UserLanguageSQLite WHERE userID=" + userLang.UserID+ " AND LanguageID="+userLang.LanguageID;
            List<UserLanguageSQLite> list = Connection.Query<UserLanguageSQLite>(qry);
            if (list.Count > 0)
            {
                // These five flags are written as the integers 1 or 0, since SQLite has no
                // separate boolean type.
                string isEnabled = (userLang.IsEnabled ? "1" : "0");
                string isReadingRequired = (userLang.IsReadingRequired ? "1" : "0");
                string isListeningRequired = (userLang.IsListeningRequired ? "1" : "0");
                string isRecordingRequired = (userLang.IsRecordingRequired ? "1" : "0");
                string isLevelUp = (userLang.IsLevelUp ? "1" : "0");
                // AssessedDT is formatted as yyyy-MM-ddTHH:mm:ss.fff and passed through SQL
                // Datetime(). The WHERE clause uses the same pair as the select above, so only
                // that row changes.
                string qryUpdate = "update UserLanguageSQLite SET FontID=" + userLang.FontID.ToString() + ", IsTestBookEnabled = " + userLang.IsTestBookEnabled.ToString() + ", ReadingLevel = " + userLang.ReadingLevel.ToString() + ", IsEnabled="+ isEnabled + ", IsReadingRequired="+ isReadingRequired + ", IsListeningRequired="+ isListeningRequired + ", IsLevelUp="+ isLevelUp + ", IsRecordingRequired="+ isRecordingRequired + ", SyllablesColorTypeID=" + userLang.SyllablesColorTypeID.ToString()+ ", AssessedLevel=" + userLang.AssessedLevel.ToString() +
                    ", AssessedDT= Datetime ('"+ userLang.AssessedDT.ToString("yyyy-MM-ddTHH:mm:ss.fff") + "'), IsAssessmentTestNeeded=" + userLang.IsAssessmentTestNeeded.ToString()+ 
                    " WHERE userID=" + userLang.UserID.ToString() + " AND LanguageID=" + userLang.LanguageID.ToString();
                Connection.Execute(qryUpdate);
                return true;
            }
            else
            {

                Connection.Insert(s);
                return true;
            }
        }

        /// <summary>
        /// Removes only the UserSQLite row; language, answer, progress and other rows keyed by this
        /// user ID stay. The result is true when a row was deleted, and false when none existed or
        /// after a logged error.
        /// </summary>
        public static bool DeleteUser(IBelvedexUser user)
        {
            try
            {
                int cntDeleted = Connection.Execute("delete from UserSQLite where ID=" + user.ID.ToString());
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete USR EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Empties PrivateTransactionsSQLite. Errors are logged and nothing is reported to the
        /// caller.
        /// </summary>
        public static void DeletePrivateTransactions()
        {
            try
            {
                Connection.Execute("delete from PrivateTransactionsSQLite");
                
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete PrivateTransactions EXC: " + ex.Message, LogVerbosity.Min);
                
            }
        }

        /// <summary>
        /// Deletes the class row, then every membership of that class. The result reports only the
        /// class row, so a class whose row is already gone still has its members removed but
        /// returns false.
        /// </summary>
        public static bool DeleteSchoolClass(ISchoolClass schoolclass)
        {
            try
            {
               
                int cntDeleted = Connection.Execute("delete from ClassSQLite where ID=" + schoolclass.ID.ToString());
                Connection.Execute("delete from ClassMemberSQLite where SchoolClassID=" + schoolclass.ID.ToString());
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete schoolclass EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Matches the membership by (UserID, SchoolClassID), not by the member's own ID.
        /// </summary>
        public static bool DeleteClassMember(ClassMember member)
        {
            try
            {
                int cntDeleted = Connection.Execute("delete from ClassMemberSQLite where UserID=" + member.UserID.ToString() + " AND SchoolClassID=" + member.SchoolClassID.ToString()); 
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete classmember EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Empties the activity table. The result is true only when rows were removed.
        /// </summary>
        public static bool DeleteActivities()
        {
            try
            {
                int cntDeleted = Connection.Execute("delete from UserActivitySQLite");
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete activities EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Loads all stored activities and sets each one's InstallationID to the given value,
        /// overwriting what the row held. Unlike most readers here, it returns null rather than an
        /// empty list on error.
        /// </summary>
        public static List<UserActivity> ReadActivities(int installationID)
        {
            try
            {
                List<UserActivity> lst = new List<UserActivity>();
                string qry = "select * from UserActivitySQLite";
                List<UserActivitySQLite> list = Connection.Query<UserActivitySQLite>(qry);
                foreach (UserActivitySQLite act in list)
                {
                    UserActivity user = SQLiteTable.ReadRow(new UserActivity(), act) as UserActivity;
                    user.InstallationID = installationID;
                    lst.Add(user);
                }
                return lst;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("read activities EXC: " + ex.Message, LogVerbosity.None);
                return null;
            }


        }

        public static void DeleteDeviceLog()
        {
            Connection.DeleteAll<DeviceLogSQLite>();
        }

        /// <summary>
        /// WriteLog deletes before inserting, so there is at most one row. It is returned, or null
        /// when there is none or after a logged error.
        /// </summary>
        public static DeviceLog ReadDeviceLog()
        {
            try
            {
                string qry = "select * from DeviceLogSQLite";
                List<DeviceLogSQLite> list = Connection.Query<DeviceLogSQLite>(qry);
                if (list.Count > 0)
                {
                    return SQLiteTable.ReadRow(new Model.DeviceLog(), list[0]) as DeviceLog;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("ReadDeviceLog EXC: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }

        /// <summary>
        /// Replaces the single device-log row. Returns true when Insert reports exactly one row
        /// added.
        /// </summary>
        public static bool WriteLog(DeviceLog log)
        {
            try
            {
               

                Connection.Execute("delete  from DeviceLogSQLite");
                DeviceLogSQLite s = new DeviceLogSQLite();
                s = SQLiteTable.SyncRow(log, s) as DeviceLogSQLite;

               
                

                int result = Connection.Insert(s);

                LogWriter.LogMessage("WriteLog DIAGNOSTIC 0", LogVerbosity.Min);
                LogWriter.LogMessage("WriteLog result: " + result.ToString(), LogVerbosity.Max);
                return result == 1;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE log EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Returns the first school row with its subscriptions loaded by ReadSchoolSubscriptions,
        /// or null when there is no school or after a logged error. WriteSchool keeps at most one
        /// row.
        /// </summary>
        public static School ReadSchool()
        {
            try
            {
                string qry = "select * from SchoolSQLite";
                List<SchoolSQLite> list = Connection.Query<SchoolSQLite>(qry);
                if (list.Count > 0)
                {
                    School school = SQLiteTable.ReadRow(new Model.School(), list[0]) as School;
                    // Subscriptions are looked up by the school's own ID, so they must have been
                    // stored with that SchoolID.
                    school.Subscriptions = ReadSchoolSubscriptions(school.ID);
                    return school;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("ReadSchool EXC: " + ex.Message, LogVerbosity.Min);
                return null;
            }
            

        }


        /// <summary>
        /// First user with UserType below 3 and Status 1, or null.
        /// </summary>
        public static BelveDexUser ReadReferenceUser()
        {
            try
            {
                string qry = "select * from UserSQLite WHERE UserType<3 AND Status = 1 LIMIT 1";
                List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
                if (list.Count == 0)
                {
                    return null;
                }
                
                BelveDexUser referenceUser = SQLiteTable.ReadRow(new Model.BelveDexUser(), list[0]) as BelveDexUser;
                // The token is cleared on the returned object, so the reference user is returned
                // without a token.
                referenceUser.EncryptedLoginPassword = "";
                return referenceUser;
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("ReadReferenceUser EXC: " + ex.Message, LogVerbosity.Min);
                return null;
            }


        }

        /// <summary>
        /// Replaces the stored school and also deletes every user whose InstitutionID differs from
        /// the new school's ID, so only that school's users remain. Example: writing school 12
        /// removes users with InstitutionID 0 or 7. Returns true when Insert reports one row.
        /// </summary>
        public static bool WriteSchool(Model.School school)
        {
            try
            {
                Connection.Execute("delete  from SchoolSQLite");
                Connection.Execute("delete  from UserSQLite WHERE InstitutionID!='"+school.ID.ToString()+"'");

                SchoolSQLite s = new SchoolSQLite();
                s = SQLiteTable.SyncRow(school, s) as SchoolSQLite;

                int result = Connection.Insert(s);

                LogWriter.LogMessage("WriteSchool DIAGNOSTIC 0", LogVerbosity.Min);
                LogWriter.LogMessage("WriteSchool result: " + result.ToString(), LogVerbosity.Min);
                return result == 1;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE school EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Removes the school row only; users and school subscriptions are left in place.
        /// </summary>
        public static void DeleteSchool()
        {
            Connection.DeleteAll<SchoolSQLite>();
        }

        /// <summary>
        /// Appends an activity row with no duplicate check, so each call adds a row. Returns true
        /// when Insert reports one row.
        /// </summary>
        public static bool WriteActivity(UserActivity activity)
        {
            try
            {
                UserActivitySQLite s = new UserActivitySQLite();
                s = SQLiteTable.SyncRow(activity, s) as UserActivitySQLite;

                int result = Connection.Insert(s);

                LogWriter.LogMessage("WriteActivity DIAGNOSTIC 0", LogVerbosity.Min);
                LogWriter.LogMessage("WriteActivity result: " + result.ToString(), LogVerbosity.Max);
                return result == 1;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE activity EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// True when id is the user cached by IsHAActive. WriteUser evaluates IsHAActive first,
        /// which fills the cache before this comparison runs.
        /// </summary>
        private static bool isHAUserUpdate(int id)
        {
            if(_haActive == id) return true;
            return false;
        }

        /// <summary>
        /// Saves a user unless IsHAActive found a single qualifying child and this is a different
        /// user; in that case it returns false without writing. Users with a non-blank
        /// ChildPassword go through WriteChildUser. Other users have their token reversed by
        /// enctoken, then the row is updated when the ID exists or inserted otherwise. The caller's
        /// token value is put back before true is returned. The finally block calls
        /// EvdeLixClient.ResetTokens on every exit, including refusals and errors.
        /// </summary>
        public static bool WriteUser(BelveDexUser user)
        {
            try
            {
                // ! binds only to IsHAActive: writes go ahead when no such user exists, or when
                // the user being written is that user.
                if ((!IsHAActive) || isHAUserUpdate(user.ID))
                {
                    if (user.ChildPassword.Trim() != "")
                    {
                        return WriteChildUser(user);
                    }
                    // enctoken overwrites user.EncryptedLoginPassword, so the original is kept
                    // here and put back after the write.
                    string oldToken = string.Empty;
                    if (user.EncryptedLoginPassword != null)
                    {
                        oldToken = user.EncryptedLoginPassword;
                    }
                    user.EncryptedLoginPassword = enctoken(user);
                    LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 0", LogVerbosity.Min);
                    UserSQLite s = new UserSQLite();
                    LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 0.1", LogVerbosity.Min);

                    s = SQLiteTable.SyncRow(user, s) as UserSQLite;
                    LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 0.2- userID: " + user.ID.ToString(), LogVerbosity.Min);
                    Thread.Sleep(20);

                    string qry = "select *  from UserSQLite WHERE ID='" + user.ID.ToString() + "'";
                    List<UserSQLite> list = Connection.Query<UserSQLite>(qry);
                    LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 1", LogVerbosity.Min);
                    int rowsAffected = -11;
                    // Update path: unlike the insert path below, languages are not rewritten here
                    // and no other users are deleted.
                    if (list.Count > 0)
                    {
                        if (user.ID == list[0].ID)
                        {
                            LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 3", LogVerbosity.Min);
                            rowsAffected = Connection.Update(s);
                            LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 4", LogVerbosity.Min);
                            // The caller's token is put back before returning true.
                            user.EncryptedLoginPassword = oldToken;
                            LogWriter.LogMessage(rowsAffected, LogVerbosity.Min);
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 5", LogVerbosity.Min);
                        rowsAffected = Connection.Insert(s);
                        LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 6", LogVerbosity.Min);
                        // After an insert, each language is tied to user.ID and upserted, with a
                        // 10 ms Thread.Sleep after each one.
                        foreach (UserLanguage lang in user.Languages)
                        {
                            lang.UserID = user.ID;
                            WriteUserLanguage(lang);
                            Thread.Sleep(10);
                        }

                        LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 7", LogVerbosity.Min);
                        // Rows sharing this email are read back only so that they can be logged.
                        qry = "select *  from UserSQLite WHERE email=?";
                        list = Connection.Query<UserSQLite>(qry, user.Email ?? "");
                        LogWriter.LogMessage("WRITEUSR DIAGNOSTIC 8", LogVerbosity.Min);
                        foreach (var row in list)
                        {
                            LogWriter.LogMessage("UserRow: " + row.ID.ToString()+ "- "+ row.Email, LogVerbosity.Min);
                        }
                        // After an insert, users of other accounts are removed. A private account
                        // keeps only rows with the same PrivateAccountID; a non-private user with
                        // InstitutionID > 0 keeps only rows with that InstitutionID. Example:
                        // inserting a private user with PrivateAccountID 40 deletes every row
                        // whose PrivateAccountID is not 40.
                        if (user.IsPrivateAccount && user.PrivateAccountID > 0)
                        {
                            Connection.Execute("delete  from UserSQLite WHERE PrivateAccountID!='" + user.PrivateAccountID.ToString() + "'");
                        }
                        if (!user.IsPrivateAccount && user.InstitutionID > 0)
                        {
                            Connection.Execute("delete  from UserSQLite WHERE InstitutionID!='" + user.InstitutionID.ToString() + "'");
                        }
                        LogWriter.LogMessage(rowsAffected, LogVerbosity.Max);
                        user.EncryptedLoginPassword = oldToken;
                        return true;
                    }
                }
                return false;
                
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE USR EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
            finally
            {
                EvdeLixClient.ResetTokens();
            }
        }

        /// <summary>
        /// Inserts or updates the settings row. The existence check always looks for userid 1,
        /// whatever settings.UserID holds, which matches ReadDefaultSettings serving only user 1.
        /// Update matches on the row copy's primary key. The log line records how many rows the
        /// check found.
        /// </summary>
        public static bool WriteDefaultSettings(DefaultSettings settings)
        {
            try
            {
                DefaultSettingsSQLite s = new DefaultSettingsSQLite();
                s = SQLiteTable.SyncRow(settings, s) as DefaultSettingsSQLite;

                string qry = "select  * from DefaultSettingsSQLite where userid=" + 1.ToString();
                List<DefaultSettingsSQLite> list = Connection.Query<DefaultSettingsSQLite>(qry);
                if (list.Count == 0)
                {
                    Connection.Insert(s);
                }
                else
                {
                    Connection.Update(s);
                }

                LogWriter.LogMessage("WRITE Media: " + list.Count.ToString(), LogVerbosity.Min);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE Media: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// For UserID 1 only, loads the stored row into settings. With no row, the passed settings
        /// comes back unchanged; any other UserID returns null before the query runs.
        /// </summary>
        public static DefaultSettings ReadDefaultSettings(DefaultSettings settings)
        {
            //read will only be made for user=1 
            string qry = "select * from DefaultSettingsSQLite WHERE UserID=" + settings.UserID.ToString();
            if (settings.UserID != 1) return null;
            List<DefaultSettingsSQLite> list = Connection.Query<DefaultSettingsSQLite>(qry);
            if (list.Count > 0)
            {
                settings = SQLiteTable.ReadRow(settings, list[0]) as DefaultSettings;
            }
            return settings;
        }

        /// <summary>
        /// Deletes the book row by ID. There is no error handling, so exceptions reach the caller.
        /// </summary>
        public static bool DeleteBook(BookChoice bookChoice)
        {
            int cntDeleted = Connection.Execute("delete from BooksSQLite where ID=" + bookChoice.ID.ToString());
            return cntDeleted > 0;
        }

        /// <summary>
        /// Upserts a class by ID: it inserts when no row has that ID and updates otherwise. When
        /// the row copy's ID is below 1, it takes the found row's ID so that Update, which matches
        /// on the primary key, targets that row.
        /// </summary>
        public static bool WriteSchoolClass(SchoolClass schoolclass)
        {
            try
            {
                ClassSQLite s = new ClassSQLite();
                s = SQLiteTable.SyncRow(schoolclass, s) as ClassSQLite;

                string qry = "select  * from ClassSQLite where ID=" + schoolclass.ID.ToString();
                List<ClassSQLite> list = Connection.Query<ClassSQLite>(qry);
                LogWriter.LogMessage("insert class: " + schoolclass.ID.ToString(), LogVerbosity.None);
                if (list.Count == 0 )
                {
                    Connection.Insert(s);


                }
                else
                {
                    if(s.ID < 1)
                    {
                        s.ID = list[0].ID;
                    }
                    LogWriter.LogMessage("update class: " + list.Count.ToString(), LogVerbosity.Min);
                    Connection.Update(s);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE class error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Finds an existing membership first by (SchoolClassID, UserID) and, if there is none and
        /// the member's ID is positive, by ID. A found row is updated, borrowing the stored ID when
        /// the copy's ID is below 1; otherwise a row is inserted. Example: member 5 moved to
        /// another class finds no row for the new pair, matches ID 5 and is updated in place.
        /// </summary>
        public static bool WriteClassMember(ClassMember member)
        {
            try
            {
                ClassMemberSQLite s = new ClassMemberSQLite();
                s = SQLiteTable.SyncRow(member, s) as ClassMemberSQLite;

                string qry = "select  * from ClassMemberSQLite where SchoolClassID=" + member.SchoolClassID.ToString()+ " AND UserID="+member.UserID.ToString();
                List<ClassMemberSQLite> list = Connection.Query<ClassMemberSQLite>(qry);
                if(list.Count == 0 && member.ID > 0) {
                    qry = "select  * from ClassMemberSQLite where ID=" + member.ID.ToString();
                    list = Connection.Query<ClassMemberSQLite>(qry);
                }
                if (list.Count == 0)
                {
                    Connection.Insert(s);
                }
                else
                {
                    if (s.ID < 1)
                    {
                        s.ID = list[0].ID;
                    }
                    Connection.Update(s);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE classmember error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Changes only the font fields of an existing book row. Each size is copied only when the
        /// incoming value is above 0, so 0 keeps the stored size, while the two big-size flags are
        /// always copied. When the book is missing, nothing changes and true is still returned.
        /// </summary>
        public static bool UpdateBookFonts(Model.Book book)
        {
            try
            {
                string qry;
                qry = "select  * from BooksSQLite where ID=" + book.ID.ToString();
                List<BooksSQLite> list = Connection.Query<BooksSQLite>(qry);
                if (list.Count > 0)
                {
                    // The stored row is edited directly, so every column not touched below keeps
                    // its stored value through Update.
                    BooksSQLite s = list[0];

                    
                    if (book.LandscapeFontSize > 0) {
                        s.LandscapeFontSize = book.LandscapeFontSize;
                    }
                    if (book.PortraitFontSize > 0) {
                        s.PortraitFontSize = book.PortraitFontSize;
                    }
                    if (book.TitleLandscapeFontSize > 0) {
                        s.TitleLandscapeFontSize = book.TitleLandscapeFontSize;
                    }
                    if (book.TitlePortraitFontSize > 0) {
                        s.TitlePortraitFontSize = book.TitlePortraitFontSize;
                    }
                    if (book.LandscapeFontSizeTextOnly > 0) {
                        s.LandscapeFontSizeTextOnly = book.LandscapeFontSizeTextOnly;
                    }
                    if (book.PortraitFontSizeTextOnly > 0) {
                        s.PortraitFontSizeTextOnly = book.PortraitFontSizeTextOnly;
                    }

                    s.LandscapeIsSetBigSize = book.LandscapeIsSetBigSize;
                    s.PortraitIsSetBigSize = book.PortraitIsSetBigSize;

                    Connection.Update(s);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("UpsertUserState error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Upserts a book by ID in the same way as WriteSchoolClass, borrowing the stored ID when
        /// the copy's ID is below 1. Returns true unless conversion or the write throws.
        /// </summary>
        public static bool WriteBookChoice(BookChoice bookChoice)
        {
            try
            {
                BooksSQLite s = new BooksSQLite();
                s = SQLiteTable.SyncRow(bookChoice, s) as BooksSQLite;

                string qry = "select  * from BooksSQLite where ID=" + bookChoice.ID.ToString();
                List<BooksSQLite> list = Connection.Query<BooksSQLite>(qry);
                LogWriter.LogMessage("insert book: " + bookChoice.ID.ToString(), LogVerbosity.Min);
                if (list.Count == 0)
                {
                    Connection.Insert(s);
                    LogWriter.LogMessage("insert book: " + bookChoice.ID.ToString(), LogVerbosity.Min);


                }
                else
                {
                    if (s.ID < 1)
                    {
                        s.ID = list[0].ID;
                    }
                    LogWriter.LogMessage("update book: " + list.Count.ToString(), LogVerbosity.Min);
                    Connection.Update(s);
                }

                LogWriter.LogMessage("WRITE book: " + list.Count.ToString(), LogVerbosity.Min);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE book error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// The only instance member, so it needs a SQLiteDAC object. First() throws
        /// InvalidOperationException when no book has this ID. The copy maps IsDownloadedSQLite to
        /// a bool (non-zero is true) and a null WritingTask to an empty string, as ReadBookChoices
        /// does, but it does not set IsFirstInList.
        /// </summary>
        public BookChoice ReadBookChoice(int ID)
        {
            string qry = "select * from BooksSQLite WHERE ID=" + ID.ToString();

            BooksSQLite book = Connection.Query<BooksSQLite>(qry).First();
            return new BookChoice
            {
                ID = book.ID,
                LanguageID = book.LanguageID,
                BookTypeID = book.BookTypeID,
                ZipFileSizeInBytes = book.ZipFileSizeInBytes,
                ReadingLevel = book.ReadingLevel,
                Title = book.Title,
                TimestamperID = book.TimestamperID,
                BookOrder = book.BookOrder,
                DirectoryName = book.DirectoryName,
                ModifiedDate = book.ModifiedDate,
                ModifiedRecordDate = book.ModifiedRecordDate,
                IsDownloaded = book.IsDownloadedSQLite != 0,
                LandscapeFontSize = book.LandscapeFontSize,
                PortraitFontSize = book.PortraitFontSize,
                TitleLandscapeFontSize = book.TitleLandscapeFontSize,
                TitlePortraitFontSize = book.TitlePortraitFontSize,
                LandscapeFontSizeTextOnly = book.LandscapeFontSizeTextOnly,
                PortraitFontSizeTextOnly = book.PortraitFontSizeTextOnly,
                LandscapeIsSetBigSize = book.LandscapeIsSetBigSize,
                PortraitIsSetBigSize = book.PortraitIsSetBigSize,
                WritingTask = book.WritingTask == null ? "" : book.WritingTask,
                WritingTaskStart = book.WritingTaskStart,
                WritingTaskEnd = book.WritingTaskEnd,
            };
        }

        /// <summary>
        /// Returns books grouped by ReadingLevel, each list in BookOrder then ID order from the
        /// query. IsFirstInList marks the first book seen for each (ReadingLevel, LanguageID) pair,
        /// tracked through lstFirsts keys such as "2-1". Example: rows (level 2, lang 1), (level 2,
        /// lang 1), (level 2, lang 3) give true, false, true, all in retVal[2]. A row that throws
        /// while being copied is logged and skipped.
        /// </summary>
        public static Dictionary<int, List<BookChoice>> ReadBookChoices()
        {
            string qry = "select * from BooksSQLite ORDER BY BookOrder, ID";
            List<BooksSQLite> list = Connection.Query<BooksSQLite>(qry);
            Dictionary<int, List<BookChoice>> retVal = new Dictionary<int, List<BookChoice>>();
            // Only the keys of this dictionary are used, as a set of pairs already seen; the
            // stored 0 values are never read.
            Dictionary<string, int> lstFirsts = new Dictionary<string, int>();
            foreach (BooksSQLite book in list)
            {
                try
                {
                    BookChoice bookChoice = new BookChoice();
                    bookChoice.ID = book.ID;
                    bookChoice.LanguageID = book.LanguageID;
                    bookChoice.BookTypeID = book.BookTypeID;
                    bookChoice.ZipFileSizeInBytes = book.ZipFileSizeInBytes;
                    bookChoice.ReadingLevel = book.ReadingLevel;
                    bookChoice.Title = book.Title;

                    bookChoice.TimestamperID = book.TimestamperID;

                    bookChoice.DirectoryName = book.DirectoryName;
                    bookChoice.ModifiedDate = book.ModifiedDate;
                    bookChoice.ModifiedRecordDate = book.ModifiedRecordDate;

                    bookChoice.LandscapeFontSize = book.LandscapeFontSize;
                    bookChoice.PortraitFontSize = book.PortraitFontSize;
                    bookChoice.TitleLandscapeFontSize = book.TitleLandscapeFontSize;
                    bookChoice.TitlePortraitFontSize = book.TitlePortraitFontSize;
                    bookChoice.LandscapeFontSizeTextOnly = book.LandscapeFontSizeTextOnly;
                    bookChoice.PortraitFontSizeTextOnly = book.PortraitFontSizeTextOnly;

                    bookChoice.LandscapeIsSetBigSize = book.LandscapeIsSetBigSize;
                    bookChoice.PortraitIsSetBigSize = book.PortraitIsSetBigSize;

                    bookChoice.WritingTask = book.WritingTask == null ? "" : book.WritingTask;
                    bookChoice.WritingTaskStart = book.WritingTaskStart;
                    bookChoice.WritingTaskEnd = book.WritingTaskEnd;
                    bookChoice.BookOrder = book.BookOrder;
                    // The column holds an integer, and any non-zero value reads as downloaded.
                    bookChoice.IsDownloaded = book.IsDownloadedSQLite != 0;
                    {
                        if (!retVal.ContainsKey(book.ReadingLevel))
                        {
                            retVal.Add(book.ReadingLevel, new List<BookChoice>());
                        }
                        // Computed before the key is added just below. With the order reversed,
                        // every book would read false.
                        bookChoice.IsFirstInList = !lstFirsts.ContainsKey((book.ReadingLevel).ToString() + "-" + book.LanguageID.ToString());
                        if (!lstFirsts.ContainsKey((book.ReadingLevel).ToString() + "-" + book.LanguageID.ToString()))
                        {
                            lstFirsts.Add(book.ReadingLevel.ToString() + "-" + book.LanguageID.ToString(), 0);
                        }
                        retVal[book.ReadingLevel].Add(bookChoice);
                    }

                }
                catch (System.Exception ex)
                {
                    LogWriter.LogMessage("ReadBookChoices error: " + ex.Message, LogVerbosity.Min);
                }

            }
            return retVal;
        }

        /// <summary>
        /// Reverses the characters of s. Reversing twice gives s back, which is what lets enctoken
        /// and dectoken share this. Example: "ab12" becomes "21ba".
        /// </summary>
        public static string ReverseString(string s)
        {
            char[] arr = s.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }


        /// <summary>
        /// Builds the stored form of the token: the trimmed value, reversed. The result is written
        /// back into user.EncryptedLoginPassword as well as returned, which is why callers save the
        /// original first. A null or blank token returns an empty string without touching the
        /// object.
        /// </summary>
        private static string enctoken(BelveDexUser user )
        {
            if (user.EncryptedLoginPassword == null || user.EncryptedLoginPassword.Trim() == "") return "";
            
            string token = user.EncryptedLoginPassword.Trim();
            user.EncryptedLoginPassword = ReverseString(token);
            return user.EncryptedLoginPassword;
        }

        /// <summary>
        /// Inverse of enctoken, with the same trim, reverse and write-back. Because reversal undoes
        /// itself, dectoken applied to the stored form of " abc" gives "abc", the trimmed original.
        /// </summary>
        private static string dectoken(BelveDexUser user)
        {
            if (user.EncryptedLoginPassword == null || user.EncryptedLoginPassword.Trim() == "") return "";
          
            string token = user.EncryptedLoginPassword.Trim();
            user.EncryptedLoginPassword = ReverseString(token);
            return user.EncryptedLoginPassword;
        }


        /// <summary>
        /// Keeps one state row per user: the user's rows are deleted, then the new row is inserted.
        /// The interface argument is cast to UserState with as before conversion.
        /// </summary>
        public static bool UpsertUserState(IUserState us)
        {
            try
            {
                Connection.Execute("DELETE FROM UserStateSQLite WHERE UserID=" + us.UserID.ToString());
                UserStateSQLite sqlUserState = new UserStateSQLite();
                sqlUserState = (UserStateSQLite)SQLiteTable.SyncRow(us as UserState, sqlUserState);
                Connection.Insert(sqlUserState);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("UpsertUserState error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Returns the user's stored state, or a new default UserState when none is stored or the
        /// read fails.
        /// </summary>
        public static UserState GetUserState(int userID)
        {
            try
            {
                string qry = "select * from UserStateSQLite WHERE UserID=" + userID.ToString();
                List<UserStateSQLite> list = Connection.Query<UserStateSQLite>(qry);
                if (list != null && list.Count > 0)
                {
                    return SQLiteTable.ReadRow(new Model.UserState(), list[0]) as UserState; 
                }
                return new UserState();
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetUserState error: " + ex.Message, LogVerbosity.Min);
                return new UserState();
            }
        }

        /// <summary>
        /// Begins a transaction on the shared connection, to be ended with EndTransaction. It
        /// returns false instead of throwing when BeginTransaction fails, for example when
        /// sqlite-net reports that a transaction is already open.
        /// </summary>
        public static bool StartTransaction()
        {
            try
            {
                Connection.BeginTransaction();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Commits the open transaction. Returns false when Commit throws.
        /// </summary>
        public static bool EndTransaction()
        {
            try
            {
                Connection.Commit();
                return true;
            }
            catch { return false; }
        }

       
        /// <summary>
        /// All subscriptions stored for schoolID, in table order; ReadSchool calls this to fill
        /// School.Subscriptions.
        /// </summary>
        public static List<ISchoolSubscription> ReadSchoolSubscriptions(int schoolID)
        {
            string qry = "select * from SchoolSubscriptionsSQLite WHERE SchoolID=" + schoolID.ToString();
            List<SchoolSubscriptionsSQLite> list = Connection.Query<SchoolSubscriptionsSQLite>(qry);
            List<ISchoolSubscription> subs = new List<ISchoolSubscription>();
            foreach (SchoolSubscriptionsSQLite sqlSchoolSub in list)
            {
                ISchoolSubscription sub = SQLiteTable.ReadRow(new Model.SchoolSubscription(), sqlSchoolSub) as SchoolSubscription;
                subs.Add(sub);
            }
            return subs;
        }

        /// <summary>
        /// Inserts only when no row has sub.ID. An existing row is left unchanged and true is still
        /// returned.
        /// </summary>
        public static bool InsertSchoolSubscription(SchoolSubscription sub)
        {
            try
            {
                SchoolSubscriptionsSQLite sqlSub = new SchoolSubscriptionsSQLite();
                sqlSub = SQLiteTable.SyncRow(sub, sqlSub) as SchoolSubscriptionsSQLite;

                string qry = "select  * from SchoolSubscriptionsSQLite where ID=" + sub.ID.ToString();
                List<SchoolSubscriptionsSQLite> list = Connection.Query<SchoolSubscriptionsSQLite>(qry);
                if (list.Count == 0)
                {
                    Connection.Insert(sqlSub);
                    LogWriter.LogMessage("insert schoolSub: " + sub.ID.ToString(), LogVerbosity.Min);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE schoolSub error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Empties the school subscription table. True only when rows were removed.
        /// </summary>
        public static bool DeleteSchoolSubscriptions()
        {
            try
            {
                int cntDeleted = Connection.Execute("DELETE FROM SchoolSubscriptionsSQLite");
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete schoolSub EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Removes the subscription row with sub.ID. True when it existed.
        /// </summary>
        public static bool DeleteSchoolSubscription(SchoolSubscription sub)
        {
            try
            {
                int cntDeleted = Connection.Execute("DELETE FROM SchoolSubscriptionsSQLite WHERE ID=" + sub.ID.ToString());
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete schoolSub EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Same replace-all pattern as UpdatePartnerSub: the table ends up holding only sub, or
        /// nothing when sub is flagged IsDeleted. A null argument leaves the table untouched.
        /// </summary>
        public static void UpdateSchoolSub(SchoolSubscription sub)
        {
            if (sub == null) return;
            DeleteSchoolSubscriptions();
            if (!sub.IsDeleted)
            {
                InsertSchoolSubscription(sub);
            }
        }

        /// <summary>
        /// Transactions of one private account, newest TransactionDT first. The sort is done in
        /// memory after the query.
        /// </summary>
        public static List<PrivateTransaction> ReadPrivateTransactions(int privateAccountID)
        {
            string qry = "select * from PrivateTransactionsSQLite WHERE PrivateAccountID=" + privateAccountID.ToString();
            List<PrivateTransactionsSQLite> list = Connection.Query<PrivateTransactionsSQLite>(qry);
            List<PrivateTransaction> transactions = new List<PrivateTransaction>();
            foreach (PrivateTransactionsSQLite sqlTransaction in list)
            {
                PrivateTransaction tran = SQLiteTable.ReadRow(new PrivateTransaction(), sqlTransaction) as PrivateTransaction;
                transactions.Add(tran);
            }
            return transactions.OrderByDescending(transaction => transaction.TransactionDT).ToList();
        }

        public static bool InsertPrivateTransaction(PrivateTransaction transaction)
        {
            try
            {
                PrivateTransactionsSQLite sqlTransaction = new PrivateTransactionsSQLite();
                sqlTransaction = SQLiteTable.SyncRow(transaction, sqlTransaction) as PrivateTransactionsSQLite;

                string qry = "select  * from PrivateTransactionsSQLite where ID=" + transaction.ID.ToString();
                List<PrivateTransactionsSQLite> list = Connection.Query<PrivateTransactionsSQLite>(qry);
                if (list.Count == 0)
                {
                    Connection.Insert(sqlTransaction);
                    LogWriter.LogMessage("insert privateTransaction: " + transaction.ID.ToString(), LogVerbosity.Min);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE privateTransaction error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Rewrites the subscription-user table from a language → user → SubscriptionUser map. Null
        /// input leaves the table as it is and returns null. Otherwise all rows are removed and one
        /// row is inserted per inner entry. The input map itself is returned.
        /// </summary>
        public static Dictionary<int, Dictionary<int, SubscriptionUser>> UpdateSubscriptionUsers(Dictionary<int, Dictionary<int, SubscriptionUser>> dictInput)
        {
            if (dictInput != null)
            {
                //update is taken care of on the SQLite DAC. the server returns all the rows. delete all upon return:
                CleanSubscriptionUsers();
            }
            SubscriptionUsersSQLite sqlUser = null;
            // The ?. and the Enumerable.Empty fallback make the loops a no-op for null input.
            foreach (int languageID in dictInput?.Keys ?? Enumerable.Empty<int>())
            {
                foreach (int userID in dictInput[languageID].Keys)
                {
                    sqlUser = SQLiteTable.SyncRow(dictInput[languageID][userID], new SubscriptionUsersSQLite()) as SubscriptionUsersSQLite;
                    
                    
                    Connection.Insert(sqlUser);
                    
                }
            }
            return dictInput;
        }

        /// <summary>
        /// Builds language → user → SubscriptionUser from rows whose StartDT is earlier than EndDT.
        /// Rows with an equal or reversed range are skipped, and for a repeated (language, user)
        /// pair the first row read wins. Example: a row starting and ending at the same moment is
        /// left out.
        /// </summary>
        public static Dictionary<int, Dictionary<int, SubscriptionUser>> ReadSubscriptionUsersByLanguage()
        {
            string qry = "select * from SubscriptionUsersSQLite";
            List<SubscriptionUsersSQLite> list = Connection.Query<SubscriptionUsersSQLite>(qry);
            Dictionary<int, Dictionary<int, SubscriptionUser>> dictSubscription = new Dictionary<int, Dictionary<int, SubscriptionUser>>();
            foreach (SubscriptionUsersSQLite sqlSU in list)
            {
                if (sqlSU.StartDT < sqlSU.EndDT)
                {
                    if (!dictSubscription.ContainsKey(sqlSU.LanguageID))
                    {
                        dictSubscription.Add(sqlSU.LanguageID, new Dictionary<int, SubscriptionUser>());
                    }
                    if (!dictSubscription[sqlSU.LanguageID].ContainsKey(sqlSU.UserID))
                    {
                        dictSubscription[sqlSU.LanguageID].Add(sqlSU.UserID, new SubscriptionUser()
                        {
                            ID = sqlSU.ID,
                            UserID = sqlSU.UserID,
                            SubscriptionGroupID = sqlSU.SubscriptionGroupID,
                            LanguageID = sqlSU.LanguageID,
                            StartDT = sqlSU.StartDT,
                            EndDT = sqlSU.EndDT,
                            RemoveFromAutoRenewal = sqlSU.RemoveFromAutoRenewal
                        });
                    }
                }
            }
            return dictSubscription;
        }

        /// <summary>
        /// Groups every row by SubscriptionGroupID, then UserID, keeping the first row for each
        /// pair and applying no date filter. It queries straight into SubscriptionUser, whose
        /// properties sqlite-net fills from the selected columns by name.
        /// </summary>
        public static Dictionary<int, Dictionary<int, SubscriptionUser>> ReadSubscriptionUsersByGroup()
        {
            string qry = "select * from SubscriptionUsersSQLite";
            List<SubscriptionUser> users  = Connection.Query<SubscriptionUser>(qry);
            Dictionary<int, Dictionary<int, SubscriptionUser>> dictRes = new Dictionary<int, Dictionary<int, SubscriptionUser>>();
            foreach (SubscriptionUser user in users)
            {
                if (!dictRes.ContainsKey(user.SubscriptionGroupID))
                {
                    dictRes.Add(user.SubscriptionGroupID, new Dictionary<int, SubscriptionUser>());
                }
                if (!dictRes[user.SubscriptionGroupID].ContainsKey(user.UserID))
                {
                    dictRes[user.SubscriptionGroupID].Add(user.UserID, user);
                }
            }
            return dictRes;
        }

        /// <summary>
        /// Rows of one group keyed by UserID. The first row for a user wins, and no date filter is
        /// applied.
        /// </summary>
        public static Dictionary<int, ISubscriptionUser> ReadSubscriptionUsersByGroupID(int id)
        {
            string qry = "select * from SubscriptionUsersSQLite WHERE SubscriptionGroupID=" + id.ToString();
            List<SubscriptionUsersSQLite> list = Connection.Query<SubscriptionUsersSQLite>(qry);
            Dictionary<int, ISubscriptionUser> dictRes = new Dictionary<int, ISubscriptionUser>();
            foreach (SubscriptionUsersSQLite su in list)
            {
                SubscriptionUser sqlSU = new SubscriptionUser
                                            {
                                                ID = su.ID,
                                                UserID = su.UserID,
                                                SubscriptionGroupID = su.SubscriptionGroupID,
                                                LanguageID = su.LanguageID,
                                                StartDT = su.StartDT,
                                                EndDT = su.EndDT,
                                                RemoveFromAutoRenewal = su.RemoveFromAutoRenewal
                                            };

                if (!dictRes.ContainsKey(su.UserID))
                {
                    dictRes.Add(su.UserID, sqlSU);
                }
            }
            return dictRes;

        }

        /// <summary>
        /// Deletes every subscription-user row. It goes through Query, which in sqlite-net also
        /// runs statements that return no rows.
        /// </summary>
        static void CleanSubscriptionUsers()
        {
            string qry = "DELETE FROM SubscriptionUsersSQLite";
            Connection.Query<SubscriptionUser>(qry);
        }

        /// <summary>
        /// Overload that deletes by the UserID and SubscriptionGroupID taken from user.
        /// </summary>
        private static bool DeleteSubscriptionUser(SubscriptionUser user)
        {
            return DeleteSubscriptionUser(user.UserID, user.SubscriptionGroupID);
        }

        private static bool DeleteSubscriptionUser(int userID, int subscriptionGroupID)
        {
            try
            {
                int cntDeleted = Connection.Execute("DELETE FROM SubscriptionUsersSQLite WHERE UserID=" + userID.ToString() + " AND SubscriptionGroup=" + subscriptionGroupID.ToString());
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete classmember EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Sets EndDT through SQL Datetime() on the rows that match the user and group.
        /// </summary>
        private static void UpdateSubscriptionUser(int userID, int subscriptionGroupID, DateTime endDT)
        {
            Connection.Execute("UPDATE SubscriptionUsersSQLite SET EndDT=Datetime('" + endDT.ToString("yyyy-MM-ddTHH:mm:ss.fff") + "') WHERE UserID=" + userID.ToString() + " AND SubscriptionGroup=" + subscriptionGroupID.ToString());
        }

        /// <summary>
        /// Returns the first device-token row, or a new empty DeviceToken when there is none or the
        /// read fails. WriteDeviceToken keeps at most one row.
        /// </summary>
        public static DeviceToken GetDeviceToken()
        {
            try
            {
                string qry = "select * from DeviceTokenSQLite";
                List<DeviceTokenSQLite> list = Connection.Query<DeviceTokenSQLite>(qry);
                if (list != null && list.Count > 0)
                {
                    return SQLiteTable.ReadRow(new Model.DeviceToken(), list[0]) as DeviceToken;
                }
                return new DeviceToken();
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetDeviceToken error: " + ex.Message, LogVerbosity.Min);
                return new DeviceToken();
            }
        }

        /// <summary>
        /// Replaces the single device-token row with the converted token. Returns false after
        /// logging on error.
        /// </summary>
        public static bool WriteDeviceToken(DeviceToken token)
        {
            try
            {
                Connection.Execute("DELETE FROM DeviceTokenSQLite");
                DeviceTokenSQLite sql = new DeviceTokenSQLite();
                sql = SQLiteTable.SyncRow(token, sql) as DeviceTokenSQLite;
                Connection.Insert(sql);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteDeviceToken error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Replaces a recording's awards. All rows with RecordingID equal to metaData.ID64 are
        /// removed, then each award not flagged IsDeleted is inserted. Null or empty Awards leaves
        /// the recording with no stored awards.
        /// </summary>
        public static void UpsertRecordingAwards(RecMetaData metaData)
        {
            DeleteRecordingAwards(metaData);
            if (metaData.Awards != null && metaData.Awards.Any())
            {
                foreach (var award in metaData.Awards)
                {
                    if (!award.IsDeleted)
                    {
                        RecordingAwardSQLite sql = new RecordingAwardSQLite();
                        sql = SQLiteTable.SyncRow(award, sql) as RecordingAwardSQLite;
                        Connection.Insert(sql);
                    }
                }
            }
        }

        /// <summary>
        /// Awards stored under the recording's ID64, including any flagged deleted. An error
        /// returns what was gathered so far.
        /// </summary>
        public static List<RecordingAward> GetRecordingAwards(RecMetaData metaData)
        {
            List<RecordingAward> res = new List<RecordingAward>();
            try
            {
                string qry = "select * from RecordingAwardSQLite WHERE RecordingID=" + metaData.ID64.ToString();
                List<RecordingAwardSQLite> list = Connection.Query<RecordingAwardSQLite>(qry);
                if (list != null && list.Count > 0)
                {
                    foreach (RecordingAwardSQLite awSQL in list)
                    {
                        RecordingAward award = SQLiteTable.ReadRow(new RecordingAward(), awSQL) as RecordingAward;
                        if (award != null)
                        {
                            res.Add(award);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetRecordingAwards error: " + ex.Message, LogVerbosity.Min);
            }
            return res;
        }

        /// <summary>
        /// Awards of a user for a book across all recordings, skipping those flagged IsDeleted.
        /// </summary>
        public static List<RecordingAward> GetRecordingAwards(int userID, int bookID)
        {
            List<RecordingAward> res = new List<RecordingAward>();
            try
            {
                string qry = "select * from RecordingAwardSQLite WHERE UserID=" + userID.ToString() + " AND BookID=" + bookID.ToString();
                List<RecordingAwardSQLite> list = Connection.Query<RecordingAwardSQLite>(qry);
                if (list != null && list.Count > 0)
                {
                    foreach (RecordingAwardSQLite awSQL in list)
                    {
                        RecordingAward award = SQLiteTable.ReadRow(new RecordingAward(), awSQL) as RecordingAward;
                        if (award != null && !award.IsDeleted)
                        {
                            res.Add(award);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetRecordingAwards1 error: " + ex.Message, LogVerbosity.Min);
            }
            return res;
        }

        /// <summary>
        /// Deletes the recording's own awards. With delAllForBase and a title record (PageIndex
        /// below 0), it also deletes every award for that user and book.
        /// </summary>
        public static void DeleteRecordingAwards(RecMetaData metaData, bool delAllForBase = false)
        {
            string qry = "delete from RecordingAwardSQLite WHERE RecordingID=" + metaData.ID64.ToString();
            Connection.Query<RecordingAwardSQLite>(qry);
            if(delAllForBase && metaData.PageIndex < 0)
            {
                DeleteRecordingAwards(metaData.UserID, metaData.BookID);
            }
        }

        /// <summary>
        /// Deletes all awards of a user for a book across recordings. Query is used to run the
        /// DELETE, which returns no rows.
        /// </summary>
        public static void DeleteRecordingAwards(int userID, int bookID)
        {
            
            string qry = "delete from RecordingAwardSQLite WHERE UserID=" + userID.ToString() + " AND BookID=" + bookID.ToString();
            
            Connection.Query<RecordingAwardSQLite>(qry);
        }


        /// <summary>
        /// Stamps LastAccessedTicks with the current UTC ticks on the row with this ID64;
        /// GetFilesForSoftDeletion compares against that column. Rows without a positive ID64 are
        /// not touched, yet true is still returned. The result is false only when the update
        /// throws.
        /// </summary>
        public static bool AccessedRecMetaData(RecMetaData metaData)
        {
            bool res = false;
            try
            {
                if(metaData.ID64 > 0)
                {
                    string qry = "UPDATE RecMetaDataSQLite SET LastAccessedTicks= " + DateTime.UtcNow.Ticks.ToString() + " WHERE ID64=" + metaData.ID64.ToString(); 
                    Connection.Query<RecMetaDataSQLite>(qry);
                }
                res = true;

            }
            catch (Exception ex) { }
            return res;
        }

        public static Dictionary<int, RecMetaData> GetCurrentRecMetaData(RecMetaData metaData, bool isDeleteIfTitleRecordNotFound = true)
        {
            // Same lookup as the overload below, with the keys taken from metaData.
            return GetCurrentRecMetaData(metaData.UserID, metaData.BookID, metaData.FileContextID, isDeleteIfTitleRecordNotFound);
        }


        /// <summary>
        /// Loads a user's recording records for a book, keyed by PageIndex, with awards attached.
        /// The title record is the one with PageIndex below 0. When it is missing and
        /// isDeleteIfTitleRecordNotFound is set, the result is emptied, the stored rows for that
        /// user and book (and context) are deleted, and every award of the user for that book is
        /// deleted too. Errors return whatever was collected.
        /// </summary>
        public static Dictionary<int, RecMetaData> GetCurrentRecMetaData(int userID, int bookID, int fileContextID, bool isDeleteIfTitleRecordNotFound = true)
        {
            Dictionary<int, RecMetaData> dict = new Dictionary<int, RecMetaData>();
            try
            {

                // Columns not listed, such as LastAccessedTicks, are not selected, so the row
                // objects hold default values for them.
                string qry = "select  ID64,GroupID ,FileContextID, PageIndex,Title,UserID,BookID,SampleRate,BitDepth,BitRatekps,Channels,FileType,CompressionType,ChunkCount,ChunkSize,UpChunks,StartedDT,EndDT,IsComplete,ProcessedState,ByteSize,UploadedFilePosition,TargetText from RecMetaDataSQLite WHERE UserID=" + userID.ToString();
                qry += " AND BookID=" + bookID.ToString();
                // A file context below 1 stands for every context.
                string contextFilter = fileContextID > 0 ? " AND FileContextID=?" : "";
                // The argument array matches the ? that contextFilter adds. The same pair is
                // reused by the delete below, so both statements cover the same rows.
                object[] contextArgs = fileContextID > 0 ? new object[] { fileContextID } : new object[0];
                qry += contextFilter;
                bool foundRec = false;
                List<RecMetaDataSQLite> list = Connection.Query<RecMetaDataSQLite>(qry, contextArgs);
                Common.LogWriter.LogMessage("GetCurrentRecMetaData res:" + (list != null ? list.Count.ToString() : "null"), Common.LogVerbosity.Min);
                if (list != null && list.Count > 0)
                {
                    foreach (RecMetaDataSQLite row in list)
                    {
                        Common.LogWriter.LogMessage("GetCurrentRecMetaData ReadRow", Common.LogVerbosity.Min);
                        RecMetaData rec = SQLiteTable.ReadRow(new Model.RecMetaData(), row) as RecMetaData;

                        Common.LogWriter.LogMessage("GetCurrentRecMetaData rec: " + (rec!= null ? rec.Title : "null"), Common.LogVerbosity.Min);
                        if (rec != null)
                        {
                            Common.LogWriter.LogMessage("GetCurrentRecMetaData GetRecordingAwards", Common.LogVerbosity.Min);
                            rec.Awards = GetRecordingAwards(rec);
                            Common.LogWriter.LogMessage("GetCurrentRecMetaData Awards:" + rec.Awards.Count.ToString(), Common.LogVerbosity.Min);
                            // The braces after this if form a plain block, not its body, so every
                            // record, title or page, goes into dict; the first record per
                            // PageIndex wins.
                            if (rec.PageIndex < 0) foundRec = true;
                            {
                                if (!dict.ContainsKey(rec.PageIndex))
                                {
                                    dict.Add(rec.PageIndex, rec);
                                }
                            }
                            
                        }
                    }
                }
                // Example: rows for pages 0 and 1 but none with a PageIndex below 0. dict is
                // emptied, those rows are deleted and an empty dictionary is returned. The award
                // delete uses user and book only, without the context filter.
                if (isDeleteIfTitleRecordNotFound && !foundRec)
                {
                    dict.Clear();
                    qry = "delete from RecMetaDataSQLite WHERE UserID=" + userID.ToString();
                    qry += " AND BookID=" + bookID.ToString();
                    qry += contextFilter;
                    Connection.Query<RecMetaDataSQLite>(qry, contextArgs);
                    Common.LogWriter.LogMessage("GetCurrentRecMetaData DeleteRecordingAwards", Common.LogVerbosity.Min);
                    DeleteRecordingAwards(userID, bookID);
                }
                return dict;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetCurrentRecMetaData error: " + ex.Message, LogVerbosity.Min);
                return dict;
            }

        }

        /// <summary>
        /// Returns the title record (PageIndex -1) of a user's book for one file type and context,
        /// with awards, or null. Unlike GetCurrentRecMetaData, fileContextID is always an exact
        /// filter, even when it is 0 or below. There is no try block, so errors reach the caller.
        /// </summary>
        public static RecMetaData GetDefaultMetaData(int userID, int bookID, int fileContextID, Int32 fileType = (Int32)Common.Enums.FileType.Recording)
        {
            RecMetaData res = null;
            string qry = "select * from RecMetaDataSQLite WHERE UserID=" + userID.ToString();
            qry += " AND BookID=" + bookID.ToString();
            qry += " AND PageIndex=-1 ";

            qry += "  AND FileType=" + fileType.ToString();
            qry += " AND FileContextID=" + fileContextID.ToString();

            List<RecMetaDataSQLite> list = Connection.Query<RecMetaDataSQLite>(qry);
            if (list != null && list.Count > 0)
            {
                res = SQLiteTable.ReadRow(new Model.RecMetaData(), list[0]) as RecMetaData;
                if(res != null) res.Awards = GetRecordingAwards(res);
            }
            return res;
        }

        /// <summary>
        /// Deletes recording records by one of three keys. A title record (PageIndex below 0)
        /// removes every award of the user's book and all rows for that user, book and file type in
        /// its context, whatever their page. Otherwise a positive ID64 deletes that single row and
        /// its awards; with no ID64, the row is matched by user, book, page and file type. In both
        /// context-matching branches, the CardRobotTutor context selects FileContextID below 2
        /// instead of an exact match.
        /// </summary>
        public static bool DeleteRecMetaData(RecMetaData metaData)
        {
            try
            {
                string qry = "";
                if (metaData.PageIndex < 0)
                {
                    DeleteRecordingAwards(metaData.UserID, metaData.BookID);
                    qry = "delete from RecMetaDataSQLite WHERE UserID=" + metaData.UserID.ToString();
                    qry += " AND BookID=" + metaData.BookID.ToString();
                    qry += " AND UserID=" + metaData.UserID.ToString();
                    qry += " AND FileType=" + metaData.FileType.ToString();

                    if (metaData.FileContext == Common.Enums.UserFileContext.CardRobotTutor) { 
                        qry += " AND FileContextID<2";
                    }
                    else
                    {
                        qry += " AND FileContextID=" + metaData.FileContextID.ToString();
                    }
                }
                else if (metaData.ID64 > 0)
                {
                    // A known ID64 identifies a single row, so no other keys are needed.
                    DeleteRecordingAwards(metaData);
                    qry = "delete from RecMetaDataSQLite WHERE ID64=" + metaData.ID64.ToString();
                }
                else
                {
                    DeleteRecordingAwards(metaData);
                    qry = "delete from RecMetaDataSQLite WHERE UserID=" + metaData.UserID.ToString();
                    qry += " AND BookID=" + metaData.BookID.ToString();
                    qry += " AND UserID=" + metaData.UserID.ToString();
                    qry += " AND PageIndex=" + metaData.PageIndex.ToString();
                    qry += " AND FileType=" + metaData.FileType.ToString();
                    
                    if (metaData.FileContext == Common.Enums.UserFileContext.CardRobotTutor)
                    {
                        qry += " AND FileContextID<2";
                    }
                    else
                    {
                        qry += " AND FileContextID=" + metaData.FileContextID.ToString();
                    }
                }
                Connection.Query<RecMetaDataSQLite>(qry);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("DeleteRecMetaData  error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Removes every completed record of every user and book. Award rows are left as they are.
        /// </summary>
        public static bool DeleteCachedRecMetaData()
        {
            try
            {
                string qry = "";
                    qry = "delete from RecMetaDataSQLite WHERE iscomplete is true ";
                Connection.Query<RecMetaDataSQLite>(qry);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("DeleteRecMetaData  error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        //We only persist new records for kids in SQLite
        public static bool PersistNewBookRecords(RecMetaData metaData, Dictionary<int, RecMetaData> recs)
        {
            // Always clears the user's stored records and awards for the book first. It then
            // re-inserts recs one by one through UpsertRecMetaData, but only when the count check
            // and school check below pass. Example: 6 children and school ID 12 means the rows are
            // deleted, nothing is written and true is still returned.
            try
            {
                int childrenCount = ChildrenCount();
                School school = ReadSchool();
                string qry = "delete from RecMetaDataSQLite WHERE UserID=" + metaData.UserID.ToString();
                qry += " AND BookID=" + metaData.BookID.ToString();
                Connection.Query<RecMetaDataSQLite>(qry);
                DeleteRecordingAwards(metaData.UserID, metaData.BookID);
                if (childrenCount < 5 ||  school == null || school.ID < 1)//persist only when we have up to 5 kids and its not HA
                {
                    foreach (RecMetaData r in recs.Values)
                    {
                        UpsertRecMetaData(r);
                    }
                }
                
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("PersistNewBookRecords error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Stores one record and returns a dictionary holding it under its PageIndex. Returns null
        /// when the upsert reports failure or the add throws.
        /// </summary>
        public static Dictionary<int, RecMetaData> CreateCurrentRecMetaData(RecMetaData metaData)
        {
            try
            {
                Dictionary<int, RecMetaData> dict = new Dictionary<int, RecMetaData>();
                if (UpsertRecMetaData(metaData))
                {
                    dict.Add(metaData.PageIndex, metaData);
                }
                else
                {
                    dict = null;
                }

                return dict;
              
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("CreateCurrentRecMetaData error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }
        /// <summary>
        /// First record whose Title equals title (bound, with null treated as empty), with awards
        /// attached, or null when there is none or on error.
        /// </summary>
        public static RecMetaData GetRecMetaData(string title)
        {
            try
            {
                RecMetaData res = null;
                string qry = "select * from RecMetaDataSQLite WHERE Title=?";
                List<RecMetaDataSQLite> list = Connection.Query<RecMetaDataSQLite>(qry, title ?? "");
                if (list != null && list.Count > 0)
                {
                    res = SQLiteTable.ReadRow(new Model.RecMetaData(), list[0]) as RecMetaData;
                    if (res != null) res.Awards = GetRecordingAwards(res);
                }
                return res;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("SQLiteDAC GetRecMetaData err: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }

        /// <summary>
        /// Collects incomplete uploads grouped per title key. The first pass keeps incomplete title
        /// records (PageIndex -1) that started or ended within the last two months. The second pass
        /// adds incomplete page records that hold bytes, marked IsLocal, to the group with the same
        /// key. Pages without a qualifying title record are dropped. Every returned record gets its
        /// awards, and null is returned on an outer error.
        /// </summary>
        public static List<RecMetaData> GetPendingFiles()
        {
            try
            {
                List<RecMetaData> lstCollectedRes = new List<RecMetaData>();
                Dictionary<string, List<RecMetaData>> dictTitlesWithItems = new Dictionary<string, List<RecMetaData>>();
                DateTime dtNow = DateTime.UtcNow;
                // The cut-off is two months before now; a title record qualifies when either
                // StartedDT or EndDT is later.
                DateTime dtMonthBefore = dtNow.AddMonths(-2);
                string qry = "select * from RecMetaDataSQLite WHERE (PageIndex=-1 AND IsComplete=0 )";
                List<RecMetaDataSQLite> list = Connection.Query<RecMetaDataSQLite>(qry);
                if (list != null && list.Count > 0)
                {
                    foreach (RecMetaDataSQLite metaDataSQL in list)
                    {
                        try
                        {
                            RecMetaData res = SQLiteTable.ReadRow(new Model.RecMetaData(), metaDataSQL) as RecMetaData;
                            // The grouping key is the Title text before the first underscore.
                            // Example: "abc_5_7_x_1" and "abc_5_7_2_1" both use the key "abc".
                            string[] split = res.Title.Split("_".ToCharArray());
                            if(split == null || split.Length == 0) continue;
                            if (res.StartedDT > dtMonthBefore ||  res.EndDT > dtMonthBefore)
                            { 
                                // Only the first qualifying title record per key starts a group.
                                // Later ones with the same key are neither added nor kept.
                                if (!dictTitlesWithItems.ContainsKey(split[0]))
                                {
                                    dictTitlesWithItems.Add(split[0], new List<RecMetaData>());
                                    dictTitlesWithItems[split[0]].Add(res);
                                }
                            }
                        }
                        catch { }
                    }
                }
                // Second pass: page records (PageIndex above -1) with ByteSize above 0 that are
                // not complete.
                qry = "select * from RecMetaDataSQLite WHERE (PageIndex>-1 AND ByteSize>0 AND IsComplete=0)";
                List<RecMetaDataSQLite> list2 = Connection.Query<RecMetaDataSQLite>(qry);
                if (list2 != null && list2.Count > 0)
                {
                    foreach (RecMetaDataSQLite metaDataSQL in list2)
                    {
                        try
                        {
                            RecMetaData res = SQLiteTable.ReadRow(new Model.RecMetaData(), metaDataSQL) as RecMetaData;
                            // Marked local before grouping, so every page in the result carries
                            // IsLocal = true while title records keep their stored value.
                            res.IsLocal = true;
                            string[] split = res.Title.Split("_".ToCharArray());
                            if (dictTitlesWithItems.ContainsKey(split[0]))
                            {
                                dictTitlesWithItems[split[0]].Add(res);
                            }
                        }
                        catch { }
                    }
                }
                // Groups are flattened into one list, each group holding its title record first
                // and then its pages in query order.
                foreach (List<RecMetaData> recs in dictTitlesWithItems.Values)
                {
                    lstCollectedRes.AddRange(recs);
                }
                foreach (RecMetaData res in lstCollectedRes)
                {
                    res.Awards = GetRecordingAwards(res);
                }
                return lstCollectedRes;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetPendingFiles error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }

        /// <summary>
        /// Returns completed page records (PageIndex 0 or more, positive ID64) whose
        /// LastAccessedTicks is more than 14 days old. Example: a record accessed 20 days ago has
        /// ticks below the cut-off and is returned; one accessed 3 days ago is not. A row whose
        /// conversion throws is skipped, and null is returned on an outer error.
        /// </summary>
        public static List<RecMetaData> GetFilesForSoftDeletion()
        {
            try
            {
                List<RecMetaData> lstCollectedRes = new List<RecMetaData>();

                DateTime dtTwoWeeksBefore = DateTime.UtcNow.AddDays(-14);
                string qry = "select * from RecMetaDataSQLite WHERE (PageIndex>-1 AND ID64>0 AND IsComplete=1 AND LastAccessedTicks < " + dtTwoWeeksBefore.Ticks.ToString() + ")";

                List<RecMetaDataSQLite> list = Connection.Query<RecMetaDataSQLite>(qry);
                if (list != null && list.Count > 0)
                {
                    foreach (RecMetaDataSQLite metaDataSQL in list)
                    {
                        try
                        {
                            RecMetaData res = SQLiteTable.ReadRow(new Model.RecMetaData(), metaDataSQL) as RecMetaData;
                            string[] split = res.Title.Split("_".ToCharArray());
                            if (split == null || split.Length == 0) continue;
                            lstCollectedRes.Add(res);
                        }
                        catch { }
                    }
                }
               
                return lstCollectedRes;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetFilesForSoftDeletion error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }

        /// <summary>
        /// Replaces the record identified by user, book, page, file type and context. Matching rows
        /// are deleted, the new row is inserted and its awards are replaced through
        /// UpsertRecordingAwards. For a local page record (ID64 below 0, PageIndex 0 or more), the
        /// book's title record is then found by rewriting Title, given this record's EndDT and
        /// upserted as well. Errors in that follow-up are swallowed and do not change the true
        /// result.
        /// </summary>
        public static bool UpsertRecMetaData(RecMetaData rec)
        {
            try
            {
                // The delete uses all five keys, so records differing in any one of them, such as
                // another context, are kept.
                Connection.Execute("DELETE FROM RecMetaDataSQLite WHERE " +
                    " UserID=" + rec.UserID.ToString()+
                    " AND BookID=" + rec.BookID.ToString() +
                    " AND PageIndex=" + rec.PageIndex.ToString() +
                    " AND FileType=" + rec.FileType.ToString() +
                    " AND FileContextID=" + rec.FileContextID.ToString()
                    );
                RecMetaDataSQLite sql = new RecMetaDataSQLite();
                sql = SQLiteTable.SyncRow(rec, sql) as RecMetaDataSQLite;
                {
                    Connection.Insert(sql);
                    //update recording awards

                    UpsertRecordingAwards(rec);

                    try
                    {
                        if(rec.ID64 < 0 &&  rec.PageIndex>-1)
                        {
                            // Example: user 5, book 7, page 2 and file type 1 turn "abc_5_7_2_1"
                            // into "abc_5_7_x_1", the title record's name.
                            string title = rec.Title.Replace("_"+ rec.UserID.ToString() + "_" + rec.BookID.ToString() + "_" + rec.PageIndex.ToString() + "_" + rec.FileType.ToString(), "_" + rec.UserID.ToString() + "_" + rec.BookID.ToString() + "_x_" + rec.FileType.ToString());
                            string qry = "select * from RecMetaDataSQLite WHERE Title=?";
                            List<RecMetaDataSQLite> list = Connection.Query<RecMetaDataSQLite>(qry, title);
                            if (list != null && list.Count > 0)
                            {
                                var rmS = SQLiteTable.ReadRow(new Model.RecMetaData(), list[0]) as RecMetaData;
                                // Only EndDT is copied from the page; the title record's other
                                // stored values are written back as they were read.
                                rmS.EndDT = rec.EndDT;
                                UpsertRecMetaData(rmS);
                            }
                        }
                        
                    }
                    catch { }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("UpsertRecMetaData error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// All stored review requests, in table order. Returns null rather than an empty list on
        /// error.
        /// </summary>
        public static List<ReviewRequest> GetReviewRequests()
        {
            try
            {
                List<ReviewRequest> lst = new List<ReviewRequest>();
                string qry = "select * from ReviewRequestSQLite";
                List<ReviewRequestSQLite> list = Connection.Query<ReviewRequestSQLite>(qry);
                if (list != null)
                {
                    foreach (ReviewRequestSQLite rr in list)
                    {
                        lst.Add(SQLiteTable.ReadRow(new Model.ReviewRequest(), rr) as ReviewRequest);
                    }
                }
                return lst;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("GetReviewRequests error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }



        /// <summary>
        /// Appends a review request with no duplicate check. Returns false after logging on error.
        /// </summary>
        public static bool InsertReviewRequest(ReviewRequest rr)
        {
            try
            {
                ReviewRequestSQLite sqlReviewRequest = new ReviewRequestSQLite();
                sqlReviewRequest = SQLiteTable.SyncRow(rr, sqlReviewRequest) as ReviewRequestSQLite;
                Connection.Insert(sqlReviewRequest);
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("UpsertReviewrequest error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }


        /// <summary>
        /// Returns the Constellation parsed with Newtonsoft.Json from the single Constellation JSON
        /// row, or null when it is absent or unreadable.
        /// </summary>
        public static Constellation ReadConstellation()
        {
            try
            {
                string qry = "select * from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.Constellation).ToString();
                List<JSONObjectsSQLite> list = Connection.Query<JSONObjectsSQLite>(qry);
                if (list.Count > 0)
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<Constellation>(list[0].JSON);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("Read Constellation sqlite error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }

        /// <summary>
        /// Loads the stored constellation's ID once and caches it. When nothing is stored, the
        /// cache stays unset and Constants.DefaultConstellation is returned, so each later read
        /// queries again until a constellation is written.
        /// </summary>
        public static int CurrentConstellationID
        {
            get
            {
                if (_currentConstellationID < -1)
                {
                    Constellation con = ReadConstellation();
                    if (con != null)
                    {
                        _currentConstellationID = con.ID;
                    }

                }
                if(_currentConstellationID < -1)
                {
                    return (int)Constants.DefaultConstellation;
                }
                return _currentConstellationID;
            }
            
        }
        /// <summary>
        /// Picks and caches a constellation ID from the current one, the stored school and the top
        /// adult user, tested in order. School matches current gives -1; a school with a positive
        /// ID gives that ID; top adult matches current gives -1; a positive top adult gives that
        /// ID. A negative adult result returns Constants.NewInstallFlag, and an adult ID of 0
        /// returns the current ID, both uncached. Example: no school, adult 7, current 3 gives 7. A
        /// cached -1 is not below -1, so it is kept.
        /// </summary>
        public static int RequestConstellationID
        {
            get
            {
                if (_requestConstellationID < -1)
                {
                    //The following code handles the flow where a user is logged in and thus we need to keep by constellation=-1 (so if the flow is for existing device users).
                    var currentConID = CurrentConstellationID;
                    School school = ReadSchool();
                    var proposedConstellation = ReadTopAdultConstellationID();
                    if (school != null && school.ConstellationID == currentConID)
                    {
                        _requestConstellationID = -1;
                    }
                    else if (school != null && school.ConstellationID > 0)
                    {
                        _requestConstellationID = school.ConstellationID;
                    }
                    else if (proposedConstellation > 0 && proposedConstellation == currentConID)
                    {
                        _requestConstellationID = -1;
                    }
                    else if (proposedConstellation > 0)
                    {
                        _requestConstellationID = proposedConstellation;
                    }
                    else if(proposedConstellation < 0)
                    {
                        return Constants.NewInstallFlag;
                    }
                    else
                    {
                        return currentConID;
                    }
                }
                return _requestConstellationID;
            }
            
        }

        

        /// <summary>
        /// Removes the stored constellation and resets the current-ID cache, so
        /// CurrentConstellationID reads storage again. Errors are logged only.
        /// </summary>
        public static void DeleteConstellation()
        {
            try
            {
                _currentConstellationID = Int32.MinValue;
                Connection.Execute("delete from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.Constellation).ToString());

                Common.LogWriter.LogMessage("delete constellation1 -  ", Common.LogVerbosity.Min);
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("delete constellation A error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Stores serializedCon as it is given. ReadConstellation later parses it with
        /// Newtonsoft.Json as a Constellation, so it has to be JSON of that shape. The previous row
        /// is removed first and stays removed if the insert then fails.
        /// </summary>
        public static void WriteConstellation(String serializedCon)
        {
            DeleteConstellation();
            try
            {

                JSONObjectsSQLite sqlConstellation = new JSONObjectsSQLite();

                sqlConstellation.TypeID = ((int)LocalSettings.CodeType.Constellation);
                sqlConstellation.InstanceID = 1;
                sqlConstellation.JSON = serializedCon;
                Connection.Insert(sqlConstellation);
                Common.LogWriter.LogMessage("insert constellation 2-  ", Common.LogVerbosity.Min);
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE constellation 2A error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Serializes with Newtonsoft.Json and passes the text to the string overload, which logs
        /// its own errors.
        /// </summary>
        public static void WriteConstellation(Constellation constellation)
        {
            try
            {
                WriteConstellation(Newtonsoft.Json.JsonConvert.SerializeObject(constellation));
                Common.LogWriter.LogMessage("insert constellation1 -  ", Common.LogVerbosity.Min);
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE constellation 1A error: " + ex.Message, LogVerbosity.Min);
            }
        }



        /// <summary>
        /// Returns the FontSizes parsed from the single FontSizes JSON row, or null when it is
        /// absent or unreadable.
        /// </summary>
        public static FontSizes ReadFonts()
        {
            try
            {
                string qry = "select * from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.FontSizes).ToString();

                List<JSONObjectsSQLite> list = Connection.Query<JSONObjectsSQLite>(qry);
                if (list.Count > 0)
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<FontSizes>(list[0].JSON);
                }
                return null;
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("Read FontSizes sqlite error: " + ex.Message, LogVerbosity.Min);
                return null;
            }
        }

        /// <summary>
        /// Replaces the FontSizes JSON row, using the same delete-then-insert pattern as the other
        /// JSON rows. The delete runs outside the try, so its errors propagate.
        /// </summary>
        public static void WriteFonts(FontSizes font)
        {
            Connection.Execute("delete from JSONObjectsSQLite WHERE TypeID=" + ((int)LocalSettings.CodeType.FontSizes).ToString());
            try
            {

                JSONObjectsSQLite sqlFontSizes = new JSONObjectsSQLite();

                sqlFontSizes.TypeID = ((int)LocalSettings.CodeType.FontSizes);
                sqlFontSizes.InstanceID = 1;
                sqlFontSizes.JSON = Newtonsoft.Json.JsonConvert.SerializeObject(font);


                Connection.Insert(sqlFontSizes);
                Common.LogWriter.LogMessage("insert Fontsizes -  ", Common.LogVerbosity.Min);
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WRITE Fontsizes A error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Loads a user's creative book for bookId, with its pages keyed by PageIndex. When none is
        /// stored, a new empty CreativeBook is returned. Pages are matched on CreativeGroupID equal
        /// to the book's ID when that is -1 or more, otherwise its ID64. TryAdd keeps the first
        /// page for a repeated PageIndex.
        /// </summary>
        public static CreativeBook ReadCreativeBook (int bookId, int userId)
        {
            Model.CreativeBook book = new Model.CreativeBook();
            string qry = "select * from CreativeBookSQLite WHERE  UserID=" + userId.ToString() + " AND BookID=" + bookId.ToString();
            List<CreativeBookSQLite> list = Connection.Query<CreativeBookSQLite>(qry);
            if (list.Count > 0)
            {
                book = SQLiteTable.ReadRow(book, list[0]) as Model.CreativeBook;


                List<CreativePageSQLite> pgs = Connection.Query<CreativePageSQLite>("select *  from CreativePageSQLite WHERE CreativeGroupID=" + ((book.ID > -1) ? book.ID : book.ID64).ToString());
                for (int i = 0; i < pgs.Count; i++)
                {
                    Model.CreativePage page = new Model.CreativePage();
                    page = SQLiteTable.ReadRow(page, pgs[i]) as Model.CreativePage;

                        if (page != null) { book.Pages.TryAdd(page.PageIndex, page); }
                }

            }
            return book;
        }

        /// <summary>
        /// All of a user's creative books with their pages. Pages are matched on the book's ID
        /// only, with no ID64 fallback as in ReadCreativeBook.
        /// </summary>
        public static List<CreativeBook> ReadCreativeBooks(int userId)
        {
            string qry = "select * from CreativeBookSQLite WHERE  UserID=" + userId.ToString();
            List<CreativeBookSQLite> list = Connection.Query<CreativeBookSQLite>(qry);
            List<Model.CreativeBook> books = new List<CreativeBook> ();
            foreach (var book in list)
            {
                Model.CreativeBook creativeBook = new Model.CreativeBook();
                creativeBook = SQLiteTable.ReadRow(creativeBook, book) as Model.CreativeBook;
                List<CreativePageSQLite> pgs = Connection.Query<CreativePageSQLite>("select *  from CreativePageSQLite WHERE CreativeGroupID=" + creativeBook.ID.ToString());
                for (int i = 0; i < pgs.Count; i++)
                {
                    Model.CreativePage page = new Model.CreativePage();
                    page = SQLiteTable.ReadRow(page, pgs[i]) as Model.CreativePage;

                    if(page != null) { creativeBook.Pages.TryAdd(page.PageIndex, page); }
                }
                books.Add(creativeBook);
            }

            return books;
        }

        /// <summary>
        /// Books whose IsUpdatedOnServer is 0, with pages. They are limited to one user when userId
        /// is 0 or more, and cover every user with the default -1.
        /// </summary>
        public static List<CreativeBook> ReadNotUploadedCreativeBooks(int userId = -1)
        {
            string qry = "select * from CreativeBookSQLite WHERE  IsUpdatedOnServer= 0" + (userId > -1 ? " AND UserID=" + userId.ToString():"");
            List<CreativeBookSQLite> list = Connection.Query<CreativeBookSQLite>(qry);
            List<Model.CreativeBook> books = new List<CreativeBook>();
            foreach (var book in list)
            {
                Model.CreativeBook creativeBook = new Model.CreativeBook();
                creativeBook = SQLiteTable.ReadRow(creativeBook, book) as Model.CreativeBook;
                List<CreativePageSQLite> pgs = Connection.Query<CreativePageSQLite>("select *  from CreativePageSQLite WHERE CreativeGroupID=" + creativeBook.ID.ToString());
                for (int i = 0; i < pgs.Count; i++)
                {
                    Model.CreativePage page = new Model.CreativePage();
                    page = SQLiteTable.ReadRow(page, pgs[i]) as Model.CreativePage;

                    if (page != null) { creativeBook.Pages.TryAdd(page.PageIndex, page); }
                }
                books.Add(creativeBook);
            }

            return books;
        }

        /// <summary>
        /// Saves a book and its pages, keyed by (UserID, BookID). An existing book has its stored
        /// pages deleted, and its ID64, ModifiedDT, ContextID, StatusID, IsDeleted and
        /// IsUpdatedOnServer updated in SQL; a new book is inserted from the SyncRow copy. Each
        /// page is then updated (ID64 and text) when a row with its CreativeGroupID and PageIndex
        /// exists, and inserted otherwise. Returns false after logging on any error.
        /// </summary>
        public static bool WriteCreativeBook(CreativeBook creativeBook)
        {
            try
            {

                CreativeBookSQLite sqlBook = new CreativeBookSQLite();

                sqlBook = SQLiteTable.SyncRow(creativeBook, sqlBook) as CreativeBookSQLite;
                // These three row columns are set from the model after SyncRow, so the inserted
                // row carries these values whatever SyncRow copied.
                sqlBook.ModifiedBy = creativeBook.ModifiedByID;
                sqlBook.ModifiedDT = creativeBook.ModifiedDT;
                sqlBook.IsUpdatedOnServer = creativeBook.IsUpdatedOnServer;
                List<CreativeBookSQLite> list = Connection.Query<CreativeBookSQLite>("select *  from CreativeBookSQLite WHERE userID=" + creativeBook.UserID.ToString() + " AND BookID=" + creativeBook.BookID.ToString());
                if (list.Count > 0)
                {
                    var sqlLoaded = new CreativeBook();
                    sqlLoaded = SQLiteTable.ReadRow(sqlLoaded, list[0]) as CreativeBook;
                    // Old pages are removed through the stored row's ID before the page loop
                    // writes the current ones.
                    Connection.Execute("delete from CreativePageSQLite WHERE CreativeGroupID=" + ((sqlLoaded.ID64 > -1) ? sqlLoaded.ID : sqlLoaded.ID).ToString());
                    string qry = "update CreativeBookSQLite SET ID64 = " + (creativeBook.ID64).ToString() + ", ModifiedDT= Datetime('" + creativeBook.ModifiedDT.ToString("yyyy-MM-ddTHH:mm:ss.fff") + "'), ContextID=" + creativeBook.ContextID.ToString() + ", StatusID=" + creativeBook.StatusID.ToString() + ", IsDeleted=" + creativeBook.IsDeleted.ToString() + ", IsUpdatedOnServer=" + creativeBook.IsUpdatedOnServer.ToString() + " WHERE UserID=" + creativeBook.UserID.ToString() + " AND BookID=" + creativeBook.BookID.ToString();
                    Connection.Execute(qry);
                }
                else
                {
                    Connection.Insert(sqlBook);
                }

                foreach (CreativePage page in creativeBook.Pages.Values)
                {
                    CreativePageSQLite sqlPage = new CreativePageSQLite();
                    sqlPage = SQLiteTable.SyncRow(page, sqlPage) as CreativePageSQLite;
                    // New page rows take their creator and creation time from the book's
                    // ModifiedByID and ModifiedDate.
                    sqlPage.CreatedBy = creativeBook.ModifiedByID;
                    sqlPage.CreatedDT = creativeBook.ModifiedDate;

                    List<CreativePageSQLite> pgs = Connection.Query<CreativePageSQLite>("select *  from CreativePageSQLite WHERE CreativeGroupID=" + page.CreativeGroupID.ToString() + " AND PageIndex=" + page.PageIndex.ToString());
                    if (pgs.Count > 0)
                    {
                        // Single quotes are doubled for the SQL string literal: it's becomes
                        // it''s.
                        string escapedText = page.FormattedText.Replace("'", "''");
                        Connection.Execute("update CreativePageSQLite SET ID64 = " + (page.ID64).ToString() + ", FormattedText='" + escapedText + "' WHERE CreativeGroupID=" + ((page.CreativeGroupID > -1) ? page.CreativeGroupID : page.CreativeGroupID).ToString() + " AND PageIndex=" + page.PageIndex.ToString());
                    }
                    else
                    {
                        Connection.Insert(sqlPage);
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteCreativeBook error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Deletes pages by each page's CreativeGroupID, then the book row by user and book. A book
        /// whose Pages map is empty leaves any stored pages in place. Returns true only when the
        /// book row existed.
        /// </summary>
        public static bool DeleteCreativeBook(CreativeBook creativeBook)
        {
            try
            {
                foreach (CreativePage page in creativeBook.Pages.Values)
                {
                    Connection.Execute("DELETE FROM CreativePageSQLite WHERE CreativeGroupID=" + page.CreativeGroupID.ToString());
                }
                int cntDeleted = Connection.Execute("DELETE FROM CreativeBookSQLite WHERE userID=" + creativeBook.UserID.ToString() + " AND BookID=" + creativeBook.BookID.ToString());
                return cntDeleted > 0;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("DeleteCreativeBook EXC: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Returns the stored dictionary timestamps for a language, or a new object with only
        /// LanguageID set when there is no row. Only the first matching row is used.
        /// </summary>
        public static DictionaryJSON GetDateDictionaryJSON(int languageId)
        {
            Model.DictionaryJSON language = new Model.DictionaryJSON();
            language.LanguageID = languageId;
            string qry = "select * from DictionaryJSONSQLite WHERE  LanguageID=" + languageId.ToString();
            DictionaryJSONSQLite list = Connection.Query<DictionaryJSONSQLite>(qry).FirstOrDefault();
            if (list != null)
            {
                language = SQLiteTable.ReadRow(language, list) as Model.DictionaryJSON;
            }
            return language;
        }

        /// <summary>
        /// Upserts by LanguageID. An existing row has only the three tick columns updated, so its
        /// other columns keep their stored values. Null input returns false with no write.
        /// </summary>
        public static bool WriteDateDictionaryJSON(DictionaryJSON dictionaryJson)
        {
            if(dictionaryJson==null) return false;
            try
            {
                DictionaryJSONSQLite sqlLanguage = new DictionaryJSONSQLite();
                sqlLanguage = SQLiteTable.SyncRow(dictionaryJson, sqlLanguage) as DictionaryJSONSQLite;
                sqlLanguage.LanguageID = dictionaryJson.LanguageID;
                sqlLanguage.MappingsJSONDTTicks = dictionaryJson.MappingsJSONDTTicks;
                sqlLanguage.BookJSONDTTicks = dictionaryJson.BookJSONDTTicks;
                sqlLanguage.DictionaryJSONDTTicks = dictionaryJson.DictionaryJSONDTTicks;
               
                if (Connection.Query<DictionaryJSONSQLite>("select *  from DictionaryJSONSQLite WHERE LanguageID=" + sqlLanguage.LanguageID.ToString()).FirstOrDefault() != null)
                {
                    string qry = "update DictionaryJSONSQLite SET MappingsJSONDTTicks = " + sqlLanguage.MappingsJSONDTTicks.ToString() + ", BookJSONDTTicks= " + sqlLanguage.BookJSONDTTicks.ToString() + ", DictionaryJSONDTTicks=" + sqlLanguage.DictionaryJSONDTTicks.ToString() + " WHERE LanguageID=" + sqlLanguage.LanguageID.ToString();
                    Connection.Execute(qry);
                }
                else
                {
                    Connection.Insert(sqlLanguage);
                }

                return true;
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteDateDictionaryJSON error: " + ex.Message, LogVerbosity.Min);
                return false;
            }
        }

        /// <summary>
        /// Replaces all of the user's progress rows with the entries of user.BooksProgress.
        /// UpsertUserBookProgress logs its own errors, so one failed entry does not stop the rest,
        /// but the delete here is not guarded.
        /// </summary>
        public static void WriteBooksProgress(BelveDexUser user)
        {
            Connection.Execute("delete from UserBookProgressSQLite WHERE userID=" + user.ID.ToString());

            foreach(UserBookProgress prg in user.BooksProgress.Values)
            {
                UpsertUserBookProgress(prg);
            }

            
        }

        /// <summary>
        /// Keeps one row per (UserID, BookID): an existing row is deleted before the new one is
        /// inserted, and both branches insert. Errors are logged only.
        /// </summary>
        public static void UpsertUserBookProgress(UserBookProgress bookProgress)
        {
            try
            {


                UserBookProgressSQLite sql = new UserBookProgressSQLite();

                sql = SQLiteTable.SyncRow(bookProgress, sql) as UserBookProgressSQLite;

                string qry = "select *  from UserBookProgressSQLite WHERE userID=" + bookProgress.UserID.ToString() + " AND BookID=" + bookProgress.BookID.ToString();
                List<UserBookProgressSQLite> list = Connection.Query<UserBookProgressSQLite>(qry);
                if (list.Count > 0)
                {
                    Connection.Execute("delete from UserBookProgressSQLite WHERE userID=" + bookProgress.UserID.ToString() + " AND BookID=" + bookProgress.BookID.ToString()); 
                    Connection.Insert(sql);
                    
                }
                else
                {
                    Connection.Insert(sql);
                    
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.LogMessage("WriteBooksProgress error: " + ex.Message, LogVerbosity.Min);
            }
        }

        /// <summary>
        /// Fills user.BooksProgress from the stored rows, keyed by BookID. The indexer assignment
        /// overwrites existing entries, and a repeated BookID keeps the last row read.
        /// </summary>
        public static BelveDexUser ReadUserBookProgressForUser(BelveDexUser user)
        {
            string qry = "select * from UserBookProgressSQLite WHERE userID=" + user.ID.ToString();
            List<UserBookProgressSQLite> list = Connection.Query<UserBookProgressSQLite>(qry);
            foreach(UserBookProgressSQLite sql in list)
            {
                UserBookProgress prg = (SQLiteTable.ReadRow(new UserBookProgress(), sql) as UserBookProgress);
                user.BooksProgress[prg.BookID]  = prg;
            }

            return user;

        }

    }
}
