/*
 * Unit tests for the shared core helpers, run on their own without the server or view models:
 * password hashing, book zip extraction, AES encryption of recording chunks and strings, child
 * password generation, localisation and theme lookups, number-aware sorting and log filtering by
 * verbosity. Each test builds its own input. The log test sets the static LogWriter.ActiveLog and
 * clears it again before asserting. The password test reads private static word lists by
 * reflection, so it depends on those field names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using ArchiveExtractor;
using BCrypto;
using Common;
using Xunit;
using Language = Common.Enums.Language;

namespace belveDex.Tests
{
    public class CoreTests
    {
        [Fact]
        public void Blowfish_VerifiesItsHash_AndRefusesEmptyInput()
        {
            var blowfish = new Blowfish();
            string hash = blowfish.Hash("tiger7", 4);

            // The same instance must accept its own hash and reject a password one character off.
            Assert.True(blowfish.Verify("tiger7", hash));
            Assert.False(blowfish.Verify("tiger8", hash));
            // Empty input on either side gives false instead of throwing.
            Assert.False(blowfish.Verify("", hash));
            Assert.False(blowfish.Verify("tiger7", ""));
        }

        [Fact]
        public void Extractor_UnpacksBookZip_AndSkipsEntryOutsideTarget()
        {
            string dir = Directory.CreateTempSubdirectory("bdx").FullName;
            string zipPath = Path.Combine(dir, "book.zip");
            using (var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                // Only "x/" gets an explicit folder entry, so "y/cover.png" checks that missing
                // folders are created.
                zip.CreateEntry("x/");
                // "../evil.txt" points above the extraction folder and must not be written.
                foreach (string name in new[] { "x/story.txt", "x/song.mp3", "x/Book1.svg", "x/other.svg", "y/cover.png", "../evil.txt" })
                {
                    using var w = new StreamWriter(zip.CreateEntry(name).Open());
                    // Each entry holds its own name, so reading a file back shows which entry
                    // ended up there.
                    w.Write(name);
                }
            }
            // The ref outputs start as null, and the extractor sets them to the paths of the story
            // text, the audio and the "Book1" picture.
            string txt = null, mp3 = null, svg = null;

            IZipper zipper = new Extractor();
            Assert.True(zipper.ExtractFilesFromZip(new belveDex.Android.Helpers.File(), Language.German, zipPath, ref txt, ref mp3, ref svg));

            // Files are unpacked under books/<language name in lower case>/ next to the zip.
            string books = dir + "/books/german/";
            Assert.Equal(books + "x/story.txt", txt);
            Assert.Equal(books + "x/song.mp3", mp3);
            Assert.Equal(books + "x/Book1.svg", svg);
            Assert.Equal("x/story.txt", File.ReadAllText(txt));
            // A folder that has no entry of its own is made for its files.
            Assert.True(File.Exists(books + "y/cover.png"));
            // Had the parent path been followed from books/german/, the file would have landed
            // here.
            Assert.False(File.Exists(dir + "/books/evil.txt"));
            // The zip is removed once it has been unpacked.
            Assert.False(File.Exists(zipPath));
        }

        [Fact]
        public void FileEncryptor_RoundTripsFileChunksAndString()
        {
            string path = Path.GetTempFileName();
            // The file holds 1000 bytes counting 0 to 255 and repeating.
            File.WriteAllBytes(path, Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray());
            byte[] data = File.ReadAllBytes(path);
            var encryptor = new FileEncryptor("recording-key-0123456789");

            // Two chunks of 600 and 400 bytes are encrypted into one result of at least 1000
            // bytes, and its first 1000 bytes must differ from the plain data.
            byte[] secret = encryptor.AesEncrypt(new List<byte[]> { data[..600], data[600..] });
            Assert.NotEqual(data, secret[..1000]);
            // A fresh instance with the same key decrypts the result, so only the key is needed.
            Assert.Equal(data, new FileEncryptor("recording-key-0123456789").AesDecrypt(secret));
            // Non-ASCII text must come back unchanged through the string form.
            Assert.Equal("Grüße, Welt", encryptor.AesDecryptString(encryptor.AesEncryptString("Grüße, Welt")));
        }

        [Fact]
        public void ChildPWGenerator_JoinsAdjectiveAndNoun_NounFirstInSpanish()
        {
            List<string> Words(string field) => (List<string>)typeof(ChildPWGenerator).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Russian uses the English word lists.
            foreach (var (lang, list) in new[] { (Language.German, "german"), (Language.English, "english"), (Language.Russian, "english"), (Language.Spanish, "spanish") })
            {
                string pw = ChildPWGenerator.GetNewPassword(lang);
                // Every adjective and noun pair is built in upper case, with the noun first for
                // Spanish, and the generated password must be one of them.
                var pairs = from a in Words("_" + list + "Adj4") from n in Words("_" + list + "Noun")
                            select (lang == Language.Spanish ? n + a : a + n).ToUpper();
                Assert.Contains(pw, pairs);
            }
        }

        [Fact]
        public void Localization_GivesTextByKeyAndLanguage()
        {
            var texts = LocalizationHelper.GetDictionary(Language.English)["MollieBankReturnURL"];
            Assert.Equal("Return to program after payment", texts[(int)Language.English]);
            Assert.Equal("Azz123", texts[(int)Language.Russian]);
            // This key has texts for exactly two language IDs.
            Assert.Equal(2, texts.Count);

            Assert.StartsWith("Username and/or password incorrect.", LocalizationHelperWeb.GetDictionary(Language.German)["errors"][69]);
            Assert.Equal("Please provide all data.", LocalizationHelperWeb.GetDictionary(Language.German)["errors"][1]);
            // The culture round trip returns the name in lower case.
            Assert.Equal("ru-ru", LocalizationHelperWeb.LanguageIdToCulture(LocalizationHelperWeb.CultureToLanguageId("ru-RU")));
            Assert.Equal((int)Language.Ukrainian, LocalizationHelperWeb.CultureToLanguageId(LocalizationHelperWeb.LanguageIdToCulture((int)Language.Ukrainian)));
            Assert.Equal("DE", LocalizationHelperWeb.LanguageIdToShortTitle((int)Language.DE));

            // Book folders and the language texts are named by the language's printed name.
            Assert.Equal("english german spanish russian ukrainian",
                string.Join(" ", LocalizationHelperWebStatic.AvailableLanguages.OrderBy(l => l.ID).Select(l => ((Language)l.ID).ToString().ToLower())));
        }

        [Fact]
        public void ThemeHelper_GivesColourAndIconByKey()
        {
            var themes = ThemeHelper.GetDictionary();
            Assert.Equal(Colors.gradientLightBlue, themes[ThemeHelper.colors][ThemesKeys.BooksView_colorTopLeft][ThemeHelper.proto]);
            Assert.Equal("Stores/Images/arrow_right_blue.png", themes[ThemeHelper.icons][ThemesKeys.BookView_arrowNext][ThemeHelper.V1]);
        }

        [Fact]
        public void AlphaNumericComparer_SortsNumbersByValue()
        {
            // Digit runs compare by value, including a 13-digit run that is larger than an int can
            // hold.
            var names = new List<string> { "Klasse 10", "b", "Klasse 9", "a2", "a10", "a1", "a123456789012" };
            names.Sort(new AlphaNumericComparer());
            // "a2" comes before "a10" because 2 is less than 10, and "Klasse 9" comes before
            // "Klasse 10" in the same way.
            Assert.Equal(new[] { "a1", "a2", "a10", "a123456789012", "b", "Klasse 9", "Klasse 10" }, names);
        }

        private class ListLog : ILogWriter
        {
            public string TextToSend { get; set; }
            public LogVerbosity Verbosity { get; set; }
            public Queue<string> LogQueue { get; } = new Queue<string>();
            public string GetLog() => "";
            /// <summary>
            /// The queue is locked so that concurrent writes cannot interleave.
            /// </summary>
            public bool LogMessage(string message, LogVerbosity verbosity) { lock (LogQueue) LogQueue.Enqueue(message); return true; }
        }

        [Fact]
        public void LogWriter_KeepsErrorsAtErrorLevel_AndDetailOnlyWhenLoggingEverything()
        {
            // At ERROR level the Min message is kept and the All message is dropped. At EVERYTHING
            // level Debug is kept, but None is never written.
            var log = new ListLog { Verbosity = LogVerbosity.ERROR };
            LogWriter.ActiveLog = log;
            LogWriter.LogMessage("failed", LogVerbosity.Min);
            LogWriter.LogMessage("chunk", LogVerbosity.All);
            log.Verbosity = LogVerbosity.EVERYTHING;
            LogWriter.LogMessage("step", LogVerbosity.Debug);
            LogWriter.LogMessage("never", LogVerbosity.None);
            // The static is cleared before the asserts so that later logging does not go into this
            // queue.
            LogWriter.ActiveLog = null;
            Assert.Contains("failed", log.LogQueue);
            Assert.DoesNotContain("chunk", log.LogQueue);
            Assert.Contains("step", log.LogQueue);
            Assert.DoesNotContain("never", log.LogQueue);
        }
    }
}
