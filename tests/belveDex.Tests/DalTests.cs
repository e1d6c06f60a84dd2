using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArchiveExtractor;
using Common;
using MobileDAL;
using Model;
using Newtonsoft.Json;
using Xunit;
using Language = Common.Enums.Language;

namespace belveDex.Tests
{
    /// <summary>
    /// The device store and the server clients, against the server stand-in (seeded users:
    /// emma.teacher@hillside.example, admin of Hillside Primary, and tom.locked@, both with
    /// password Reading2024; Mia (ID 11) is a pupil of Emma's school).
    /// </summary>
    [Collection("Server")]
    public class DalTests
    {
        private readonly EvdeLixClient _client = new EvdeLixClient();

        private BelveDexUser SignIn(string email, string password, out string error)
        {
            var user = new BelveDexUser { Email = email, EncryptedPassword = UtilityFunctions.HashPassword(password) };
            return (BelveDexUser)_client.Login(user, false, Common.Enums.PartnerRegistration.None, out error, out _, out _);
        }

        /// <summary>
        /// Emma signed in and kept on the device with her token, as the sign-in screen does.
        /// </summary>
        private BelveDexUser Teacher
        {
            get
            {
                var teacher = SignIn("emma.teacher@hillside.example", "Reading2024", out _);
                SQLiteDAC.WriteUser(teacher);
                return teacher;
            }
        }

        [Fact]
        public void DeviceStore_KeepsUserClassBooksRecordingAndInstallation()
        {
            var user = new BelveDexUser { ID = 9001, Email = "store@test.example", Firstname = "Store", UserEnumType = Common.Enums.UserType.Parent, EncryptedLoginPassword = "token-9001" };
            user.Languages.Add(new UserLanguage { LanguageID = (int)Language.English, ReadingLevel = 2, IsEnabled = true });
            user.Languages.Add(new UserLanguage { LanguageID = (int)Language.German, ReadingLevel = 1, IsEnabled = true });
            Assert.True(SQLiteDAC.WriteUser(user));
            var read = SQLiteDAC.ReadUser(new BelveDexUser { ID = 9001 });
            Assert.Equal("store@test.example", read.Email);
            Assert.Equal("token-9001", read.EncryptedLoginPassword);
            Assert.Equal(new[] { 1, 2 }, read.Languages.Select(l => l.LanguageID).OrderBy(l => l));

            Assert.True(SQLiteDAC.WriteSchoolClass(new SchoolClass { ID = 9002, ClassName = "Store class", SchoolID = 10, LanguageID = 1 }));
            Assert.True(SQLiteDAC.WriteClassMember(new ClassMember { ID = 9006, UserID = 9001, SchoolClassID = 9002, SchoolID = 10, UserType = 2 }));
            Assert.Contains(SQLiteDAC.ReadAllClasses(), c => c.ID == 9002 && c.ClassName == "Store class");
            Assert.Equal(9001, Assert.Single(SQLiteDAC.ReadClassMembers(9002)).UserID);

            Assert.True(SQLiteDAC.WriteBookChoice(new BookChoice { ID = 9003, Title = "Store book", LanguageID = 1, ReadingLevel = 4, BookTypeID = 1 }));
            Assert.Contains(SQLiteDAC.ReadBookChoices()[4], b => b.ID == 9003 && b.Title == "Store book");

            Assert.True(SQLiteDAC.UpsertRecMetaData(new RecMetaData { ID64 = 9004, Title = "store-rec", UserID = 9001, BookID = 9003, PageIndex = 2 }));
            var rec = SQLiteDAC.GetRecMetaData("store-rec");
            Assert.Equal((9004L, 9003, 2), (rec.ID64, rec.BookID, rec.PageIndex));

            SQLiteDAC.WriteInstallation(new Installation { ID = 9005, DeviceID = "device-9005" });
            Assert.Equal("device-9005", SQLiteDAC.ReadInstallation().DeviceID);
        }

        [Fact]
        public void Login_RightPasswordGivesTokenUser_WrongFails_LockedSaysSo()
        {
            var user = SignIn("Emma.Teacher@hillside.example", "Reading2024", out string error);
            Assert.Equal(1, user.ID);
            Assert.NotEmpty(user.EncryptedLoginPassword);
            Assert.Equal(10, Assert.Single(user.Schools).School.ID);

            Assert.Null(SignIn("emma.teacher@hillside.example", "Reading2025", out error));
            Assert.False(error.StartsWith("locked_"));
            Assert.Null(SignIn("tom.locked@hillside.example", "Reading2024", out error));
            Assert.StartsWith("locked_", error);
        }

        [Fact]
        public void Class_CreatedWithAChild_IsListedWithIt()
        {
            var teacher = Teacher;
            var school = new School { ID = 10 };
            var saved = _client.SaveClass(teacher, new SchoolClass { ClassName = "Class 3C", LanguageID = 1, SchoolID = 10 });
            Assert.True(saved.ID > 0);
            var child = _client.SaveSecondaryUser(teacher, new BelveDexUser { Firstname = "Zoe", Lastname = "Hill", UserEnumType = Common.Enums.UserType.Child, InstructionLanguageID = 1, InstitutionID = 10 });
            Assert.True(child.ID > 0);
            Assert.NotEmpty(child.ChildPassword);
            Assert.True(_client.SaveClassMember(teacher, child, saved));

            var listed = Assert.Single(_client.GetClasses(teacher, school, true, null).Item1, c => c.ClassName == "Class 3C");
            Assert.True(listed.Members.ContainsKey(child.ID));
            bool isAssessmentNeeded = false;
            var children = _client.GetChildren(teacher, saved, ref isAssessmentNeeded, school, true).Item1;
            Assert.Equal("Zoe", Assert.Single(children).Firstname);
            Assert.Contains(_client.ExtraUsers, u => u.Firstname == "Mia");
            Assert.Contains(SQLiteDAC.ReadClassMembers(saved.ID), m => m.UserID == child.ID);
        }

        [Fact]
        public void Catalogue_BookZipUnpacksWithItsWords()
        {
            var reader = Teacher;
            var dictionary = new DictionaryJSON { LanguageID = 1 };
            var choices = _client.GetBookChoicesWithTokens(reader, ref dictionary);
            Assert.Equal(new[] { 101, 102, 103 }, choices.Select(c => c.ID));
            var hen = choices[0];
            Assert.Equal(("The Red Hen", 1), (hen.Title, hen.ReadingLevel));

            string zipPath = Path.Combine(Directory.CreateTempSubdirectory("bdx").FullName, "101.zip");
            File.WriteAllBytes(zipPath, _client.GetBookZip("english", hen, "device-1", 1));
            Assert.Equal(hen.ZipFileSizeInBytes, (int)new FileInfo(zipPath).Length);
            string txt = null, mp3 = null, svg = null;
            IZipper zipper = new Extractor();
            Assert.True(zipper.ExtractFilesFromZip(new DiskFile(), Language.English, zipPath, ref txt, ref mp3, ref svg));
            Assert.EndsWith("/book101.svg", svg);
            Assert.True(File.Exists(mp3) && File.Exists(Path.Combine(Path.GetDirectoryName(txt), "SVG", "2.svg")));

            var book = JsonConvert.DeserializeObject<Book>(File.ReadAllText(txt));
            book.MarkUpWords(dictionary);
            var seed = book.Pages[1].Words[5];
            Assert.Equal(("seed.", "seed"), (seed.Spelling, seed.Syllables.Single().Spelling));
        }

        [Fact]
        public void Recording_UploadedInChunks_IsListedAndDecryptsToItsBytes()
        {
            var teacher = Teacher;
            var recordings = new EvdeLixRecordingClient();
            byte[] audio = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
            var rec = new RecMetaData { Title = "mia-101-1", UserID = 11, BookID = 101, PageIndex = 1, LanguageID = 1, ChunkCount = 3 };

            Assert.Null(recordings.InitUploads(new List<RecMetaData> { rec }).Error);
            for (int i = 0; i < 3; i++)
            {
                Assert.False(rec.IsComplete);
                rec = recordings.UploadChunk(rec, audio.Skip(i * 400).Take(400).ToArray(), i);
            }
            Assert.True(rec.IsComplete && rec.ID64 > 0);
            Assert.Equal("0,1,2", rec.UpChunks);

            var mia = new BelveDexUser { ID = 11 };
            var listed = recordings.GetUserBookRecordings(mia, new RecMetaData { UserID = 11, BookID = 101 });
            Assert.Equal(rec.ID64, listed[101][1].ID64);
            byte[] encrypted = recordings.GetUserRecording(listed[101][1], mia);
            Assert.NotEqual(audio, encrypted.Take(1000));
            Assert.Equal(audio, new FileEncryptor(listed[101][1].EncryptionKey).AesDecrypt(encrypted));
        }

        [Fact]
        public void ServerUnreachable_RaisesNoConnection_AndGivesTheFailureValue()
        {
            string server = Environment.GetEnvironmentVariable("BELVEDEX_SERVER");
            int raised = 0;
            Action count = () => raised++;
            EvdeLixClient.NoConnection += count;
            try
            {
                Environment.SetEnvironmentVariable("BELVEDEX_SERVER", "http://127.0.0.1:1/");
                Assert.Equal(-1, _client.DoesEmailExist("new@test.example"));
                Assert.True(_client.SaveUser(new BelveDexUser { ID = 1 }, true).ID < 0);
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
