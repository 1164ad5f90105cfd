/*
 * Covers the library, making a study, the study list, spaced study, tip review and editing a study
 * through the screens. It also checks the rows kept by StudyCrud, CardCrud, simpleCrud and
 * superWelvivikCrud. xUnit builds a new instance per test, so each test starts signed in with pack
 * 1 of four cards tagged a, a+b, b and c. Make creates a study directly with the same daily new
 * and review counts, and Only fetches the single study a test expects. Tests edit rows directly,
 * such as favourite flags, queue indexes or model steps, to reach states that would need many
 * taps.
 */
using System;
using System.IO;
using System.Linq;
using flash.bll;
using flash.Model;
using flash.Model.Crud;
using flash.Model.Table;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// Through the screens: library, making a study, the study list, spaced study, tip review, editing a
    /// study; a signed-in user with one pack of four cards tagged a | a,b | b | c.
    /// </summary>
    public class StudyJobsTests : ScreenTest
    {
        /// <summary>
        /// Local id of the pack imported for this test.
        /// </summary>
        readonly int pack;

        public StudyJobsTests(ServerFixture server) : base(server)
        {
            SignIn();
            pack = Import(1, new[] { "a" }, new[] { "a", "b" }, new[] { "b" }, new[] { "c" });
        }

        /// <summary>
        /// A pack through dataImporter, with a real picture (the grid decodes it).
        /// </summary>
        static int Import(int globalId, params string[][] tags)
        {
            // ImportPack returns a local id, and the pack is found again to store a picture on it.
            var p = new PackCrud().Find(DataLayerTests.ImportPack(globalId, tags));
            // icon.png is read from the test output folder so the grid has real image bytes to
            // show.
            p.img = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "drawable", "icon.png"));
            new PackCrud().Update(p);
            return p.Id;
        }

        /// <summary>
        /// Single throws unless there is exactly one study, so it also checks the count.
        /// </summary>
        static Study Only() => new StudyCrud().Select().ToList().Single();

        Study Make(learningModel type, int daily = 10) =>
            new StudyMaker().makeStudy(pack, new studySettings { learningType = type, newCard = daily, reviewCard = daily }, "s", false);

        [Fact]
        public void LibraryDeletesAfterConfirmingAndOpensThePack()
        {
            // A second pack gives the delete something to remove while pack 1 stays.
            Import(2, new string[0]);
            Assert.Contains("title2", Do("nav nav_menu_bank"));
            Do("longpress libraryGV 1");
            Do("item OptionsModalListView 0");
            // Declining the confirmation keeps both packs; confirming below removes title2.
            Do("button negative");
            Assert.Equal(2, new PackCrud().packCount());
            Do("longpress libraryGV 1");
            Do("item OptionsModalListView 0");
            Assert.DoesNotContain("title2", Do("button positive"));
            var s = Do("item libraryGV 0");
            Assert.StartsWith("== librarydetail", s);
            Assert.Contains("4 کارت", s);
            Assert.Contains("مرور نکات", Do("tap librarydetail_makeStudy"));
        }

        [Theory]
        [InlineData("nav_menu_bank")]
        [InlineData("nav_menu_study")]
        public void EmptyLibraryAsksToGoToTheShop(string item)
        {
            // With the only pack deleted, both the library and the study list offer the shop
            // instead.
            new PackCrud().Delete(pack);
            Assert.Contains("برو به فروشگاه", Do("nav " + item));
        }

        [Fact]
        public void MakeASpacedStudyOfTwoTagsRefusingAnEmptyName()
        {
            Do("nav nav_menu_bank");
            Do("item libraryGV 0");
            Do("tap librarydetail_makeStudy");
            Do("item studyTypeList 0");
            // Tags 0 and 1, a and b, cover the cards tagged a, a+b and b: three cards, so
            // totalCards is 3.
            Do("item makeStudy_tags 0");
            Do("item makeStudy_tags 1");
            Assert.Contains("نام مطالعه را وارد کنید", Do("tap makeStudy_make"));
            Do("type makeStudy_name لغات");
            // New count 2 puts two models in today's queue. The review count is not typed, so it
            // keeps the form's 50.
            Do("type makeStudy_newCount 2");
            var s = Do("tap makeStudy_make");
            Assert.StartsWith("== StudyList", s);
            Assert.Contains("لغات", s);
            var st = Only();
            Assert.Equal(new object[] { learningModel.superWelvivik, 2, 50, 3 }, new object[] { st.learningType, st.DailyNewCard, st.DailyReviewCard, st.totalCards });
            Assert.Equal(2, utility.convertStringToIntArray(st.todayModels).Length);
        }

        [Fact]
        public void TipReviewOfATagAndTheFavourites()
        {
            var cards = new CardCrud().getCardsOfThisPack(pack);
            // Card 0 is marked favourite so the favourites check below adds it.
            cards[0].favorite = true;
            new CardCrud().Update(cards[0]);
            Do("nav nav_menu_study");
            Do("tap ModalBtn");
            Do("item grid 0");
            var s = Do("item studyTypeList 1");
            // The tip review form has no count of new cards.
            Assert.DoesNotContain("makeStudy_newCount", s);
            // Tag 2 is c, which only card 3 has; with the favourites box the study holds cards 0
            // and 3.
            Do("item makeStudy_tags 2");
            Do("check makeStudy_favorite");
            Do("type makeStudy_name نکات");
            Do("tap makeStudy_make");
            int study = Only().Id;
            var ids = new simpleCrud().Where(m => m.Study_id == study).ToList().Select(m => m.Card_id);
            Assert.Equal(new[] { cards[0].Id, cards[3].Id }, ids.OrderBy(x => x));
        }

        [Fact]
        public void StudyListRowsAndFinishedBranches()
        {
            Assert.Contains("شما هنوز هیچ مطالعه‌ای نساختی", Do("nav nav_menu_study"));
            Assert.StartsWith("== choose", Do("tap ModalBtn"));
            var spaced = Make(learningModel.superWelvivik, 2);
            var tips = Make(learningModel.simpleStudy);
            var s = Do("back");
            Assert.Contains("جدید امروز :2", s);
            Assert.Contains("مانده :4", s);
            foreach (var st in new[] { new StudyCrud().Find(spaced.Id), new StudyCrud().Find(tips.Id) })
            {
                // Setting the index to the queue length marks today's cards as all studied.
                st.currentModel_Index = utility.convertStringToIntArray(st.todayModels).Length;
                new StudyCrud().Update(st);
            }
            Assert.StartsWith("== choose", Do("tap fab"));
            Do("back");
            Assert.Contains("تمام کارت های امروز را مطالعه کرده اید", Do("item StudyListListView 0"));
            Do("button negative");
            Do("item StudyListListView 1");
            // The neutral button on a finished tip review resets its index to 0.
            Do("button neutral");
            Assert.Equal(0, new StudyCrud().Find(tips.Id).currentModel_Index);
            Do("longpress StudyListListView 1");
            Do("item OptionsModalListView 0");
            Do("button positive");
            Assert.Null(new StudyCrud().Find(tips.Id));
        }

        [Fact]
        public void SpacedStudyRatingsRequeueOrSetNextShow()
        {
            var st = Make(learningModel.superWelvivik);
            Do("nav nav_menu_study");
            Assert.Contains("«q0»", Do("item StudyListListView 0"));
            var s = Do("tap showBack");
            Assert.Contains("«a0»", s);
            // A new card offers again, good and easy, but no hard button.
            Assert.Contains("againBtn [Button] «دوباره\n1 دقیقه»", s);
            Assert.Contains("goodBtn [Button] «خوب\n10 دقیقه»", s);
            Assert.Contains("easyBtn [Button] «آسان\n2 روز»", s);
            Assert.DoesNotContain("hardBtn", s);
            Do("tap againBtn");
            Do("tap showBack");
            Assert.Contains("«q2»", Do("tap goodBtn"));
            Do("tap showBack");
            Assert.Contains("«q3»", Do("tap easyBtn"));
            var queue = utility.convertStringToIntArray(new StudyCrud().Find(st.Id).todayModels);
            var models = queue.Select(id => new superWelvivikCrud().Find(id)).ToList();
            Assert.Equal(6, queue.Length);
            // Both again and good put their card at the end of the queue, so four cards become
            // six, with the first two repeated.
            Assert.Equal(new[] { queue[0], queue[1] }, queue.Skip(4));
            Assert.Equal(2, models[1].step);
            Assert.Equal(algorithmEnum.reviewing, models[2].status);
            // Easy moves the third card to reviewing, next shown two days from today.
            Assert.Equal(DateTime.Now.Date.AddDays(2), models[2].NextShow.Date);
            Assert.Equal(3, new StudyCrud().Find(st.Id).todayavailableNew);
        }

        [Fact]
        public void ReviewingShowsHardAndTheLastCardEndsTheDay()
        {
            var st = Make(learningModel.superWelvivik, 1);
            var syc = new superWelvivikCrud();
            var m = syc.Where(x => x.Study_id == st.Id).First();
            // One easy step puts the model into reviewing, so hard is offered.
            m = SuperWelvivikCalculator.goToNextStep(btnSelect.easy, m);
            syc.Update(m);
            st = new StudyCrud().Find(st.Id);
            // The queue becomes this one model, stamped as loaded today.
            st.todayModels = m.id.ToString();
            st.LastTodayLoadHit = DateTime.Now;
            new StudyCrud().Update(st);
            Do("nav nav_menu_study");
            Do("item StudyListListView 0");
            Assert.Contains("hardBtn [Button] «سخت\n3 روز»", Do("tap showBack"));
            Assert.Contains("کارت های امروز تمام شد", Do("tap hardBtn"));
            Assert.StartsWith("== StudyList", Do("button neutral"));
            Assert.Equal(DateTime.Now.Date.AddDays(3), syc.Find(m.id).NextShow.Date);
            // Index 1 is past the only model, which ends the day.
            Assert.Equal(1, new StudyCrud().Find(st.Id).currentModel_Index);
        }

        [Fact]
        public void TipReviewRepeatsUnknownCardsAndSavesFavourites()
        {
            Make(learningModel.simpleStudy);
            Do("nav nav_menu_study");
            Do("item StudyListListView 0");
            // The favourite tap is saved to card 0 at once.
            Do("tap favorite");
            Assert.True(new CardCrud().getCardsOfThisPack(pack)[0].favorite);
            Do("tap showBack");
            // Not knowing q0 puts it back at the end. Knowing q1 to q3 then brings q0 round again,
            // and knowing it ends the day.
            Do("tap iDontKnowBtn");
            for (int i = 0; i < 2; i++) { Do("tap showBack"); Do("tap iKnowBtn"); }
            Do("tap showBack");
            Assert.Contains("«q0»", Do("tap iKnowBtn"));
            Do("tap showBack");
            Assert.Contains("کارت های امروز تمام شد", Do("tap iKnowBtn"));
            Do("button neutral");
            // Once every card is known, the list offers to delete the study, and confirming leaves
            // none.
            Assert.Contains("تمام کارت های این مطالعه را فرا گرفته اید", Do("item StudyListListView 0"));
            Do("button positive");
            Assert.Equal(0, new StudyCrud().studyCount());
        }

        [Fact]
        public void EditStudyNameAndCounts()
        {
            var st = Make(learningModel.superWelvivik);
            Do("nav nav_menu_study");
            Do("longpress StudyListListView 0");
            Do("item OptionsModalListView 1");
            // Typing nothing empties the name field, so saving is refused.
            Do("type editstudy_name");
            Assert.Contains("نام مطالعه را وارد کنید", Do("tap editstudy_save"));
            Do("type editstudy_name مرور");
            Do("type editstudy_newCount 5");
            Do("type editstudy_reviewCount 7");
            Assert.Contains("مرور", Do("tap editstudy_save"));
            st = new StudyCrud().Find(st.Id);
            Assert.Equal(new object[] { "مرور", 5, 7 }, new object[] { st.name, st.DailyNewCard, st.DailyReviewCard });
        }
    }
}
