/*
 * Works against the device's SQLite store through the static SQLiteDAC, and against EvdeLixClient
 * with the server address turned to one that cannot be reached. The store test writes a user, a
 * class with its member, a book choice, a recording record and an installation, then reads each
 * one back. The server test changes a process-wide environment variable and a static event, and
 * both are restored in finally.
 */
using System;
using System.Linq;
using MobileDAL;
using Model;
using Xunit;
using Language = Common.Enums.Language;

namespace belveDex.Tests
{
    /// <summary>
    /// The device store, and the server clients without a connection.
    /// </summary>
    [Collection("Server")]
    public class DalTests
    {
        /// <summary>
        /// One client for the whole test class. The server address is read from BELVEDEX_SERVER, so
        /// the unreachable test can redirect it.
        /// </summary>
        private readonly EvdeLixClient _client = new EvdeLixClient();

        [Fact]
        public void DeviceStore_KeepsUserClassBooksRecordingAndInstallation()
        {
            // The user has two language entries, English and German, which must both come back on
            // read.
            var user = new BelveDexUser { ID = 9001, Email = "store@test.example", Firstname = "Store", UserEnumType = Common.Enums.UserType.Parent, EncryptedLoginPassword = "token-9001" };
            user.Languages.Add(new UserLanguage { LanguageID = (int)Language.English, ReadingLevel = 2, IsEnabled = true });
            user.Languages.Add(new UserLanguage { LanguageID = (int)Language.German, ReadingLevel = 1, IsEnabled = true });
            Assert.True(SQLiteDAC.WriteUser(user));
            // The user is read back by ID alone, and every other field comes from the store.
            var read = SQLiteDAC.ReadUser(new BelveDexUser { ID = 9001 });
            Assert.Equal("store@test.example", read.Email);
            Assert.Equal("token-9001", read.EncryptedLoginPassword);
            // A user the device does not hold keeps the token it has.
            Assert.Equal("token-9009", SQLiteDAC.ReadUser(new BelveDexUser { ID = 9009, EncryptedLoginPassword = "token-9009" }).EncryptedLoginPassword);
            // Language IDs 1 and 2 come back once each, in any order.
            Assert.Equal(new[] { 1, 2 }, read.Languages.Select(l => l.LanguageID).OrderBy(l => l));

            Assert.True(SQLiteDAC.WriteSchoolClass(new SchoolClass { ID = 9002, ClassName = "Store class", SchoolID = 10, LanguageID = 1 }));
            // The member row ties user 9001 to class 9002, so ReadClassMembers(9002) must return
            // exactly that one user.
            Assert.True(SQLiteDAC.WriteClassMember(new ClassMember { ID = 9006, UserID = 9001, SchoolClassID = 9002, SchoolID = 10, UserType = 2 }));
            Assert.Contains(SQLiteDAC.ReadAllClasses(), c => c.ID == 9002 && c.ClassName == "Store class");
            Assert.Equal(9001, Assert.Single(SQLiteDAC.ReadClassMembers(9002)).UserID);

            Assert.True(SQLiteDAC.WriteBookChoice(new BookChoice { ID = 9003, Title = "Store book", LanguageID = 1, ReadingLevel = 4, BookTypeID = 1 }));
            // ReadBookChoices groups choices by reading level, so a book stored at level 4 is
            // found under key 4.
            Assert.Contains(SQLiteDAC.ReadBookChoices()[4], b => b.ID == 9003 && b.Title == "Store book");

            Assert.True(SQLiteDAC.UpsertRecMetaData(new RecMetaData { ID64 = 9004, Title = "store-rec", UserID = 9001, BookID = 9003, PageIndex = 2 }));
            // A recording record is looked up by its title, not by its ID.
            var rec = SQLiteDAC.GetRecMetaData("store-rec");
            Assert.Equal((9004L, 9003, 2), (rec.ID64, rec.BookID, rec.PageIndex));

            SQLiteDAC.WriteInstallation(new Installation { ID = 9005, DeviceID = "device-9005" });
            // The installation is read back without any key, since the device holds only one.
            Assert.Equal("device-9005", SQLiteDAC.ReadInstallation().DeviceID);
        }

        [Fact]
        public void ServerUnreachable_RaisesNoConnection_AndGivesTheFailureValue()
        {
            // Saved so that finally can put back whatever address was set before.
            string server = Environment.GetEnvironmentVariable("BELVEDEX_SERVER");
            int raised = 0;
            Action count = () => raised++;
            EvdeLixClient.NoConnection += count;
            try
            {
                // Port 1 on loopback refuses the connection at once, so every call fails fast.
                Environment.SetEnvironmentVariable("BELVEDEX_SERVER", "http://127.0.0.1:1/");
                // Each client call has a failure value: -1 for the email check, and a user with a
                // negative ID from SaveUser.
                Assert.Equal(-1, _client.DoesEmailExist("new@test.example"));
                Assert.True(_client.SaveUser(new BelveDexUser { ID = 1 }, true).ID < 0);
                // NoConnection is raised once for each failed call, so two calls give 2.
                Assert.Equal(2, raised);
            }
            finally
            {
                EvdeLixClient.NoConnection -= count;
                Environment.SetEnvironmentVariable("BELVEDEX_SERVER", server);
            }
        }
    }
}
