/*
 * Tests on the model types with no server or device: a message's JSON round trip and how it
 * rewrites a user for old clients, a user's per-language settings and fonts, syllable markup and
 * word statistics of a book, answer checks, reading progress and subscription states. Each test
 * builds its objects directly, so the tests share no state except the static
 * UserSettings.CurrentPlatform, which only the user test sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Enums;
using Model;
using Newtonsoft.Json;
using Xunit;
using Language = Common.Enums.Language;

namespace belveDex.Tests
{
    public class ModelTests
    {
        [Fact]
        public void GenericMessage_ContentComesBackTyped_AndOldClientsGetNoUkrainian()
        {
            var sent = new GenericMessage("3.5.0", (int)Platform.Android);
            sent.LockableDict.Add("Result", 42);
            sent.Add("User", (IBelvedexUser)new BelveDexUser { Email = "anna@example.org", InstructionLanguageID = (int)Language.Ukrainian });

            // The round trip through JSON is what is under test: GetObject must give back an int
            // and a BelveDexUser from the deserialized dictionary, and a key never added gives
            // null.
            var read = JsonConvert.DeserializeObject<GenericMessage>(JsonConvert.SerializeObject(sent));
            Assert.Equal(42, (int)read.GetObject<int>("Result"));
            var user = (BelveDexUser)read.GetObject<BelveDexUser>("User");
            Assert.Equal("anna@example.org", user.Email);
            Assert.Equal((int)Language.Ukrainian, user.InstructionLanguageID);
            Assert.Null(read.GetObject<int>("Missing"));

            var toOldClient = new GenericMessage { RemoteInstallation = new Installation { Version = "3.4.3.0" } };
            toOldClient.Add("User", (IBelvedexUser)user);
            Assert.Equal((int)Language.English, user.InstructionLanguageID);
            // A client with a three-part version such as 3.5.0 is not an old one.
            user.InstructionLanguageID = (int)Language.Ukrainian;
            new GenericMessage { RemoteInstallation = new Installation { Version = "3.5.0" } }.Add("User", (IBelvedexUser)user);
            Assert.Equal((int)Language.Ukrainian, user.InstructionLanguageID);
        }

        [Fact]
        public void User_KeepsOneEntryPerLanguage_WithLevelAndFont()
        {
            var user = new BelveDexUser();
            user.SetReadingLevelForLanguage(Language.German, 3);
            user.SetFontForLanguage(Language.DE, Font.Memimas);
            user.EnableDisableLanguage(Language.English, false);

            // Three calls name German, DE and English, yet two entries are expected, and German
            // keeps the School font although Memimas was set for DE; English keeps level 1 though
            // disabled, and Spanish, never set, gives -1.
            Assert.Equal(2, user.GetLanguages().Count);
            Assert.Equal(3, user.GetReadingLevelForLanguage(Language.German));
            Assert.Equal((int)Font.School, user.GetLanguage(Language.German).FontID);
            Assert.Equal(1, user.GetReadingLevelForLanguage(Language.English));
            Assert.Equal(-1, user.GetReadingLevelForLanguage(Language.Spanish));
            // A font value outside the enum is refused with false.
            Assert.False(user.SetFontForLanguage(Language.German, (Font)(-1)));

            UserSettings.CurrentPlatform = Platform.Android;
            // German with School, English with no font given, and Spanish with no entry each map
            // to their own font file.
            Assert.Equal("Fonts/Bienchen SAS OpenType.ttf", UserSettings.GetFont(Language.German, Font.School));
            Assert.Equal("Fonts/learning_curve_regular_ot_tt.ttf", UserSettings.GetFont(Language.English));
            Assert.Equal("Fonts/ABeeZee-Regular.otf", UserSettings.GetFont(Language.Spanish));
        }

        [Fact]
        public void Book_MarksUpSyllables_AndCountsWords()
        {
            var sonne = new Word(1, 0, spelling: "(Sonne");
            var book = new Book { ID = 7 };
            book.Pages = new List<Page> { new Page { Words = new List<Word> { sonne, new Word(2, 0, spelling: "scheint.") } } };
            var mappings = new List<WordAtomMap> { new WordAtomMap { Mappings = new List<WordAtomMapping> { new WordAtomMapping { Spelling = "son" }, new WordAtomMapping { Spelling = "ne" } } } };

            // The book JSON maps word 1 to atom 10, and the map JSON gives atom 10 the syllables
            // son and ne; word 2 has no entry.
            book.MarkUpWords(new DictionaryJSON
            {
                AtomType = WordAtomType.xWord,
                BooksJSON = new List<xWordsJSON> { new xWordsJSON { BookID = 7, JSON = "{\"1\":{\"a\":10}}" } },
                WordAtomMapJSONs = new List<WordAtomMapJSON> { new WordAtomMapJSON { JSON = JsonConvert.SerializeObject(new Dictionary<int, List<WordAtomMap>> { { 10, mappings } }) } }
            });

            // The leading bracket stays as a part marked false, and the syllables take the capital
            // of the spelling, so son becomes Son.
            Assert.Equal(new[] { ("(", false), ("Son", true), ("ne", true) }, sonne.GetDisplaySyllables().Select(t => (t.Item1, t.Item2)));
            Assert.Null(book.Pages[0].Words[1].GetDisplaySyllables());
            Assert.Equal(2, book.BookStatistics.TotalNumberOfWords);
            Assert.Equal(1, book.BookStatistics.NoWordsOverSixLetters);
            // 52 fits the LIX formula: 2 words over 1 sentence, plus 1 of 2 words over six letters
            // as a percent, 2 + 50.
            Assert.Equal(52, book.BookStatistics.LIX);
        }

        [Fact]
        public void Question_ChecksAnswerAgainstAllCorrectChoices()
        {
            var question = new Question
            {
                Answers = new List<Answer> { new Answer { ID = 1, IsCorrect = true }, new Answer { ID = 2 }, new Answer { ID = 3, IsCorrect = true } }
            };

            // All correct answers must be chosen, in any order; a missing correct one or an added
            // wrong one fails.
            Assert.True(question.CheckAnswer(new List<int> { 3, 1 }));
            Assert.False(question.CheckAnswer(new List<int> { 1 }));
            Assert.False(question.CheckAnswer(new List<int> { 1, 2 }));
            // With answers 1 and 3 both correct, the expected ID is 3, the later one in the list.
            Assert.Equal(3, question.CorrectAnswerID);
        }

        [Fact]
        public void Progress_CountsReadListenedRecordedAndAnswered()
        {
            var book = new Book { ID = 3 };
            book.Pages = Enumerable.Range(0, 4).Select(i => new Page()).ToList();
            var progress = new UserBookProgress(9, book);

            // Reading page 2 of four does not finish the book, page 3 does, and page 4 lies
            // outside pages 0 to 3, so it is refused.
            Assert.True(progress.ReadPage(2));
            Assert.False(progress.IsBookRead);
            progress.ReadPage(3);
            Assert.True(progress.IsBookRead);
            Assert.False(progress.ReadPage(4));
            progress.ListenPage(1);
            progress.RecordedPagesDict[Book.WritingTaskPageIndex] = true;
            progress.RecordedPage(1);
            // A new progress given only the recorded pages must see the writing task as recorded,
            // so that flag lives in RecordedPages.
            Assert.True(new UserBookProgress(9, book) { RecordedPages = progress.RecordedPages }.IsTaskRecorded);
            Assert.False(progress.IsBookRecorded);
            progress.RecordedPage(2);
            Assert.True(progress.IsBookRecorded);
            Assert.False(progress.IsAnswered);
            progress.QuestionsStatus = (int)QuestionStatus.NotWellDone;
            Assert.True(progress.IsAnswered);
            // 75 is expected with reading, recording and answering all holding and only page 1
            // listened to.
            Assert.Equal(75, progress.PercentProgress);

            var total = new UserProgressTotal { ReadSevenDays = 2, ListenSevenDays = 3, QsSevenDays = 1 };
            // 6 is the sum 2 + 3 + 1 of reading, listening and questions.
            Assert.Equal(6, total.TasksCompletedSevenDays);
            // Asking twice for the same language and level must give the same object, not a new
            // one each time.
            Assert.Same(total.GetProgressByLanguageLevel(2, 4), total.GetProgressByLanguageLevel(2, 4));
        }

        [Fact]
        public void Subscription_IsActiveExpiredOrInTrialMonth()
        {
            var start = new DateTime(2024, 1, 10);
            var activate = new SchoolSubscriptionAction { ActionType = SubscriptionActionType.Activate, ActionDT = start, End = new DateTime(1979, 1, 1), NumberOfClasses = 2, MaxStudents = 30 };
            var trial = new SchoolSubscription { Is30DayFree = true };
            trial.Actions = new List<ISchoolSubscriptionAction> { activate };
            Assert.True(trial.IsEnabled);
            // In the free trial the end is one month after activation, and the 1979 End of the
            // action does not count.
            Assert.Equal(start.AddMonths(1), trial.CurrentEndDate);

            trial.Actions = new List<ISchoolSubscriptionAction> { activate, new SchoolSubscriptionAction { ActionType = SubscriptionActionType.Cancel } };
            Assert.False(trial.IsEnabled);
            Assert.True(trial.IsCancelled);
            Assert.Equal(SubscriptionActionType.Invalid, new SchoolSubscriptionAction().ActionType);

            var partner = new SchoolSubscription();
            // Activated 40 days ago, a 30-day duration has ended, though 3 months are also given;
            // with only the months the subscription is still on.
            partner.ProcessPartnerTransaction(new PartnerTransaction { ActionDT = DateTime.UtcNow.AddDays(-40), DurationInDays = 30, DurationInMonths = 3 }, new School());
            Assert.False(partner.IsEnabled);
            partner.ProcessPartnerTransaction(new PartnerTransaction { ActionDT = DateTime.UtcNow.AddDays(-40), DurationInMonths = 3 }, new School());
            Assert.True(partner.IsEnabled);
        }
    }
}
