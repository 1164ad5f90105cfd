/*
 * Runs the data layer from end to end. Packs are built as sharedLib.Pack objects, serialized with
 * BinaryFormatter and passed to dataImporter; StudyMaker then makes studies from them, and the
 * crud classes read the rows back. Each test starts after Home.Reset and imports its own packs, so
 * every expected id and count comes only from that test's own work. The tests cover import,
 * refusal of other serialized types, pack deletion, studies built from tags, favourites or several
 * packs, deferred cache saves, and how today's queue of spaced-repetition models is filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using flash.bll;
using flash.Model;
using flash.Model.Crud;
using flash.Model.Table;
using Xunit;

namespace flash.Tests
{
    /// <summary>
    /// Putting the class in the app collection stops xUnit from running these tests in parallel
    /// with other tests in that collection.
    /// </summary>
    [Collection("app")]
    public class DataLayerTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Home.Reset runs before every test.
        /// </summary>
        public DataLayerTests() { Home.Reset(); }

        /// <summary>
        /// Imports a pack through dataImporter: card i gets the tags given for it; returns the library pack's Id.
        /// </summary>
        public static int ImportPack(int globalId, params string[][] tags)
        {
            // The stored row is expected to take its name from the title argument of
            // insertPackToDB, not from this name, as the first test asserts.
            var pack = new sharedLib.Pack { name = "p" + globalId };
            // For example, ImportPack(7, ["a","b"], ["a"], null) makes cards q0, q1 and q2 with
            // uniqIds 100 to 102 and tags a and b, a, and none. Only q0 gets picture bytes.
            for (int i = 0; i < tags.Length; i++)
                pack.Cards.Add(new sharedLib.Card { soal = "q" + i, javab = "a" + i, uniqId = 100 + i, tags = tags[i], soalAx = i == 0 ? new byte[] { 1, 2 } : null });
            var ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, pack);
            // Rewinds the stream so the importer reads it from the start and not from the end left
            // by Serialize.
            ms.Position = 0;
            new dataImporter().insertPackToDB(ms, new byte[] { 9 }, "title" + globalId, "desc", globalId);
            // Relies on this import being the latest pack insert, so that the last identity is
            // this pack's Id.
            return new PackCrud().GetLastIdentity();
        }

        /// <summary>
        /// The tests pass null tags for studies over the whole pack, and the new and review caps
        /// default to 10 a day.
        /// </summary>
        static studySettings Settings(learningModel type, List<Tags> tags = null, int newCard = 10, int reviewCard = 10) =>
            new studySettings { learningType = type, tags = tags, newCard = newCard, reviewCard = reviewCard };

        /// <summary>
        /// Picks this pack's tag rows by title, for use in study settings and getCardsByTag.
        /// </summary>
        static List<Tags> TagsNamed(int packId, params string[] names) =>
            new PackCrud().getAllTags(packId).Where(t => names.Contains(t.title)).ToList();

        [Fact]
        public void ImportedPackHasItsRowCardsPicturesAndTags()
        {
            int id = ImportPack(7, new[] { "a", "b" }, new[] { "a" }, null);
            var pack = new PackCrud().Find(id);
            // The importer's title and description arguments and globalId 7 are stored, with a
            // count of three cards.
            Assert.Equal(new object[] { "title7", "desc", 7, 3 }, new object[] { pack.name, pack.description, pack.globalId, pack.cardsCount });
            var cards = new CardCrud().getCardsOfThisPack(id);
            Assert.Equal(new[] { "q0", "q1", "q2" }, cards.Select(c => c.soal));
            Assert.Equal(new byte[] { 1, 2 }, cards[0].soalAx);
            Assert.Equal(new[] { "a", "b" }, new CardCrud().getTagsOfThisCard(cards[0].Id).Select(t => t.title));
            // Tag a is on cards 0 and 1, and tag b only on card 0, which gives counts of 2 and 1.
            var counts = new PackCrud().getTagsAndCardCount(id).ToDictionary(t => t.tag.title, t => t.cardCount);
            Assert.Equal(2, counts["a"]);
            Assert.Equal(1, counts["b"]);
        }

        [Serializable]
        public class Foreign { public int x; }

        [Fact]
        public void ImporterRefusesAStreamNamingAnotherType()
        {
            // One graph is a plain serializable class from this assembly and the other is a
            // framework comparer type. Each must be refused with SerializationException, and no
            // pack row may be left afterwards.
            foreach (var graph in new object[] { new Foreign(), EqualityComparer<Foreign>.Default })
            {
                var ms = new MemoryStream();
                new BinaryFormatter().Serialize(ms, graph);
                ms.Position = 0;
                Assert.Throws<SerializationException>(() => new dataImporter().insertPackToDB(ms, null, "t", "d", 1));
            }
            Assert.Equal(0, new PackCrud().packCount());
        }

        [Fact]
        public void DeletingAPackRemovesItsCardsAndStudies()
        {
            // Both packs have a tag titled a, so the test can check that deleting one pack leaves
            // the other's card and tag lookup in place. The only study is on the deleted pack, so
            // no study may remain.
            int id = ImportPack(1, new[] { "a" }, null);
            int other = ImportPack(2, new[] { "a" });
            new StudyMaker().makeStudy(id, Settings(learningModel.simpleStudy), "s", false);
            var pc = new PackCrud();
            Assert.True(pc.Delete(pc.Find(id)));
            Assert.Null(pc.Find(id));
            Assert.Empty(new CardCrud().getCardsOfThisPack(id));
            Assert.Single(new CardCrud().getCardsOfThisPack(other));
            Assert.Single(new CardCrud().getCardsByTag(TagsNamed(other, "a"), other, false));
            Assert.Equal(0, new StudyCrud().studyCount());
        }

        [Fact]
        public void SpacedStudyOfTaggedAndFavouriteCards()
        {
            // The four cards are tagged x, y, x and none, and the last one is made a favourite. A
            // study on tag x must then hold q0, q2 and the favourite q3 when makeStudy's last
            // argument is true, which is 3 cards, and only 2 cards when it is false.
            int id = ImportPack(1, new[] { "x" }, new[] { "y" }, new[] { "x" }, null);
            var cc = new CardCrud();
            var fav = cc.getCardsOfThisPack(id)[3];
            fav.favorite = true;
            cc.Update(fav);

            var st = new StudyMaker().makeStudy(id, Settings(learningModel.superWelvivik, TagsNamed(id, "x"), 5, 7), "tagged", true);
            var saved = new StudyCrud().Find(st.Id);
            Assert.Equal(new object[] { "tagged", id, learningModel.superWelvivik, 5, 7, 3 },
                new object[] { saved.name, saved.packId, saved.learningType, saved.DailyNewCard, saved.DailyReviewCard, saved.totalCards });
            var models = new superWelvivikCrud().Where(m => m.Study_id == st.Id).ToList();
            Assert.Equal(new[] { "q0", "q2", "q3" }, models.Select(m => cc.Find(m.Card_id).soal).OrderBy(s => s));
            // A new study's LastTodayLoadHit must fall on a day before today.
            Assert.True(saved.LastTodayLoadHit.Date < DateTime.Now.Date);

            var noFav = new StudyMaker().makeStudy(id, Settings(learningModel.superWelvivik, TagsNamed(id, "x")), "nofav", false);
            Assert.Equal(2, new StudyCrud().Find(noFav.Id).totalCards);
        }

        [Fact]
        public void TipStudyOfAWholePackHasTodaysListAtOnce()
        {
            // Three untagged cards in a simple study: todayModels must list all three simple model
            // ids at once, with index 0 and three new cards available.
            int id = ImportPack(1, null, null, null);
            var st = new StudyMaker().makeStudy(id, Settings(learningModel.simpleStudy), "tips", false);
            var saved = new StudyCrud().Find(st.Id);
            var ids = new simpleCrud().Where(s => s.Study_id == st.Id).Select(s => s.id).ToArray();
            Assert.Equal(3, ids.Length);
            // todayModels is stored as a string of ids. Once parsed, they must come in the same
            // order in which the models are read back.
            Assert.Equal(ids, utility.convertStringToIntArray(saved.todayModels));
            Assert.Equal(new object[] { 0, 3, 3 }, new object[] { saved.currentModel_Index, saved.todayavailableNew, saved.totalCards });
        }

        [Fact]
        public void MultiPackStudyNarrowsByTagAndCountsItsCards()
        {
            // Pack a has tag x on its first card and pack b on its second. The tags are taken from
            // pack a only, yet the tagged study over both packs expects two cards, one from each
            // pack.
            int a = ImportPack(1, new[] { "x" }, null);
            int b = ImportPack(2, null, new[] { "x" });
            var whole = new StudyMaker().makeStudy(new List<int> { a, b }, Settings(learningModel.simpleStudy), "both");
            Assert.Equal(4, new StudyCrud().Find(whole.Id).totalCards);
            Assert.Equal(4, new simpleCrud().Where(s => s.Study_id == whole.Id).Count());

            var tagged = new StudyMaker().makeStudy(new List<int> { a, b }, Settings(learningModel.superWelvivik, TagsNamed(a, "x")), "x");
            var saved = new StudyCrud().Find(tagged.Id);
            Assert.Equal(new object[] { 2, 2, learningModel.superWelvivik }, new object[] { saved.totalCards, saved.todayavailableNew, saved.learningType });
        }

        [Fact]
        public void CacheRowsAddedAndUpdatedWithoutAutosaveAllLandOnSave()
        {
            // Both adds and the update pass false, so nothing is expected in storage until
            // saveChanges. A new cacheCrud must then see type ids 2 and 3, which shows that the
            // renamed row 1 and the second add were both written.
            var cc = new cacheCrud();
            Assert.True(cc.Add(new cache { type_id = 1, CacheType = cacheType.packIcon, dateOfCache = DateTime.Now }, false));
            Assert.True(cc.Add(new cache { type_id = 2, CacheType = cacheType.packIcon, dateOfCache = DateTime.Now }, false));
            var first = cc.Where(c => c.type_id == 1).Single();
            first.type_id = 3;
            Assert.True(cc.Update(first, false));
            cc.saveChanges();
            Assert.Equal(new[] { 2, 3 }, new cacheCrud().Select().ToList().Select(c => c.type_id).OrderBy(t => t));
        }

        [Fact]
        public void TodaysQueueTakesCappedNewCardsThenDueReviews()
        {
            // Six untagged cards, with daily caps of 2 new cards and 1 review.
            int id = ImportPack(1, null, null, null, null, null, null);
            var st = new StudyMaker().makeStudy(id, Settings(learningModel.superWelvivik, null, 2, 1), "s", false);
            var syc = new superWelvivikCrud();
            var all = syc.Where(m => m.Study_id == st.Id).ToList();
            // Three cards in review: two due (yesterday, today) and one due tomorrow.
            for (int i = 0; i < 3; i++)
            {
                all[i].status = algorithmEnum.reviewing;
                // Since i - 1 runs from -1 to 1, cards 0, 1 and 2 fall due yesterday, today and
                // tomorrow.
                all[i].NextShow = DateTime.Now.AddDays(i - 1);
                syc.Update(all[i]);
            }

            var sm = new StudyMaker();
            var study = new StudyCrud().Find(st.Id);
            Assert.Equal(StudyStatusForNow.readyForStudy, sm.ProvideSuperWelvivikModelsForToday(study));
            // Reads the row again so that the assertions see what was stored after the queue was
            // built.
            study = new StudyCrud().Find(st.Id);
            // Expected queue: new cards 3 and 4, with card 5 cut by the new cap of 2, then card 0
            // as the one review allowed. The review cap of 1 keeps card 1 out, and card 2 is not
            // due until tomorrow.
            Assert.Equal(new[] { all[3].id, all[4].id, all[0].id }, utility.convertStringToIntArray(study.todayModels));
            Assert.Equal(new object[] { 2, 1, 0 }, new object[] { study.todayavailableNew, study.todayavailableReview, study.currentModel_Index });
            // A second call on the same day, after the queue is built, must report the daily
            // limit.
            Assert.Equal(StudyStatusForNow.todayLimit, new StudyMaker().ProvideSuperWelvivikModelsForToday(study));
        }

        [Fact]
        public void NothingNewOrDueIsNoCard()
        {
            // The cast makes the null one card's tag array. A bare null would be taken as the
            // whole params array.
            int id = ImportPack(1, (string[])null);
            var st = new StudyMaker().makeStudy(id, Settings(learningModel.superWelvivik), "s", false);
            var syc = new superWelvivikCrud();
            var m = syc.Where(x => x.Study_id == st.Id).First();
            m.status = algorithmEnum.reviewing;
            // The only card is no longer new and is not due for three days, so nothing can be
            // queued and LastTodayLoadHit must stay before today.
            m.NextShow = DateTime.Now.AddDays(3);
            syc.Update(m);
            var study = new StudyCrud().Find(st.Id);
            Assert.Equal(StudyStatusForNow.noCard, new StudyMaker().ProvideSuperWelvivikModelsForToday(study));
            Assert.True(new StudyCrud().Find(st.Id).LastTodayLoadHit.Date < DateTime.Now.Date);
        }
    }
}
