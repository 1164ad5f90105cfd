/*
 * Creates a Study record plus one scheduling row per selected card, and builds each day's study
 * queue. makeStudy gathers cards from several packs or from one, optionally filtered by tags. It
 * adds the Study to obtain its id, adds a superWelvivik or simple row per card, then updates the
 * Study with its counts. ProvideSuperWelvivikModelsForToday builds a queue at most once per
 * calendar day: it picks new learning rows and due reviewing rows up to the daily limits and
 * stores their ids in todayModels. Both makeStudy overloads call Dispose on the StudyCrud that the
 * other methods share.
 */
using flash.Model;
using flash.Model.Crud;
using flash.Model.Table;
using System;
using System.Collections.Generic;
using System.Linq;

namespace flash.bll
{
    /// <summary>
    /// Builds a study over one or more packs and fills today's queue of superWelvivik models, plus
    /// the interval steps a rating leads to.
    /// </summary>
    public class StudyMaker
    {
        /// <summary>
        /// These data access objects are created once per StudyMaker and shared by all its methods.
        /// </summary>
        StudyCrud sc;
        CardCrud cc;
        superWelvivikCrud syc;
        simpleCrud simc;
        public StudyMaker()
        {
            sc = new StudyCrud();
            cc = new CardCrud();
            syc = new superWelvivikCrud();
            simc = new simpleCrud();
        }

        /// <summary>
        /// Multi-pack overload: cards from every id in packId are gathered, and with tags set each
        /// pack's tagged and favourite cards are kept.
        /// </summary>
        public Study makeStudy(List<int> packId, studySettings setting, String name)
        {
            List<Card> cards = new List<Card>();
            foreach (int item in packId)
                cards.AddRange(cc.Where(p => p.Pack_Id == item).ToList());

            // With tags, any card missing from the tag results is dropped; without tags, every
            // card of the listed packs is kept.
            if (setting.tags != null)
            {
                List<Card> cardByTag = new List<Card>();
                // The tag lookup reads each pack in turn.
                foreach (int item in packId)
                    cardByTag.AddRange(cc.getCardsByTag(setting.tags, item, true));
                // Looping over a copy lets cards be removed from the original list during the
                // loop.
                foreach (var item in cards.ToList())
                    if (!cardByTag.Exists(p => p.Id == item.Id))
                        cards.Remove(item);
            }
            Study st = new Study();
            st.name = name;
            st.startdate = DateTime.Now;
            st.currentModel_Index = 0;
            st.DailyNewCard = setting.newCard;
            st.DailyReviewCard = setting.reviewCard;
            // The Study is added before GetLastIdentity is read so the card rows can point at the
            // new study id.
            sc.Add(st);
            st.Id = sc.GetLastIdentity();
            if (setting.learningType == learningModel.superWelvivik)
            {
                st.learningType = learningModel.superWelvivik;
                foreach (Card item in cards)
                {
                    superWelvivik syd = new superWelvivik();
                    syd.Card_id = item.Id;
                    syd.Study_id = st.Id;
                    // Rows are added with false and written together by the save() after the loop.
                    syc.Add(syd, false);
                }
                syc.save();
            }
            else if (setting.learningType == learningModel.simpleStudy)
            {
                st.learningType = learningModel.simpleStudy;
                foreach (Card item in cards)
                {
                    simple spl = new simple();
                    spl.Card_id = item.Id;
                    spl.Study_id = st.Id;
                    simc.Add(spl, false);
                }
                simc.save();
            }
            // This overload does not set todayModels or LastTodayLoadHit, unlike the single-pack
            // overload.
            st.totalCards = cards.Count;
            st.todayavailableNew = cards.Count;
            sc.Update(st);
            sc.Dispose();
            return st;
        }
        /// <summary>
        /// favorite is passed only to the tag lookup; without tags, the whole pack is used.
        /// </summary>
        public  Study makeStudy(int packId,studySettings setting,String name,bool favorite)
        {
            List<Card> cards;
            if (setting.tags != null)
                cards=cc.getCardsByTag(setting.tags,packId,favorite);
            else
                cards = cc.Where(p => p.Pack_Id == packId).ToList();
            Study st = new Study();
            st.name = name;
            st.startdate = DateTime.Now;
            st.packId = packId;
            st.currentModel_Index = 0;
            st.DailyNewCard = setting.newCard;
            st.DailyReviewCard = setting.reviewCard;
            sc.Add(st);
            st.Id = sc.GetLastIdentity();
            if (setting.learningType == learningModel.superWelvivik)
            {
                st.learningType = learningModel.superWelvivik;
                foreach (Card item in cards)
                {
                    superWelvivik syd = new superWelvivik();
                    syd.Card_id = item.Id;
                    syd.Study_id = st.Id;
                    syc.Add(syd, false);
                }
                syc.save();
            }
            else if (setting.learningType == learningModel.simpleStudy)
            {
                st.learningType = learningModel.simpleStudy;
                foreach (Card item in cards)
                {
                    simple spl = new simple();
                    spl.Card_id = item.Id;
                    spl.Study_id = st.Id;
                    simc.Add(spl, false);
                }
                simc.save();
                // For simple studies, the queue is filled right away with every simple row of this
                // study, read back after save() so their ids exist.
                st.todayModels = utility.convertIntArrayToString(simc.Where(p=>p.Study_id==st.Id).Select(p => p.id).ToArray());
                st.currentModel_Index = 0;
                st.todayavailableNew = cards.Count;
            }
            st.totalCards = cards.Count;
            // Setting the last load two days back makes the first
            // ProvideSuperWelvivikModelsForToday call see a past date and build today's queue.
            st.LastTodayLoadHit = DateTime.Now - new TimeSpan(2, 0, 0, 0);
            sc.Update(st);
            sc.Dispose();
            return st;
        }

        /// <summary>
        /// Returns todayLimit if a queue was already built today; otherwise it builds one and
        /// returns readyForStudy. If nothing qualifies it returns noCard and leaves
        /// LastTodayLoadHit unchanged, so the next call tries again.
        /// </summary>
        public StudyStatusForNow ProvideSuperWelvivikModelsForToday(Study stud)
        {
            if (stud.LastTodayLoadHit.Date < DateTime.Now.Date)
            {
                stud.todayReviewRead = 0;
                List<superWelvivik> yad = syc.Where(p => p.Study_id == stud.Id).ToList();
                // New cards are learning rows taken in list order, up to DailyNewCard; e.g. 30
                // learning rows with DailyNewCard=20 give 20.
                yad = yad.Where(p => p.status == algorithmEnum.learning).ToList().
                 Take(stud.DailyNewCard > yad.Count ? yad.Count : stud.DailyNewCard).ToList();
                stud.todayavailableNew = yad.Count;
                List<superWelvivik> yadreview = syc.Where(p => p.Study_id == stud.Id).ToList();
                // A reviewing row is due when its NextShow date is today or earlier, ignoring time
                // of day.
                yadreview =
                yadreview.Where(p => p.status == algorithmEnum.reviewing
                    && p.NextShow.Date <= DateTime.Now.Date).ToList();
                // todayReviewRead is the smaller of DailyReviewCard and the due count; e.g. 12 due
                // with a limit of 50 gives 12.
                stud.todayReviewRead =  stud.DailyReviewCard <= yadreview.Count ? stud.DailyReviewCard : yadreview.Count;
                yadreview = yadreview.Take(stud.todayReviewRead).ToList();
                stud.todayavailableReview = yadreview.Count;
                // New-card ids come first in the queue, followed by the reviews.
                yad.AddRange(yadreview);
                if (yad.Count > 0)
                {
                    // The index restarts at 0 for the new id list, and the load time is saved so
                    // that a second call today returns todayLimit.
                    stud.todayModels = utility.convertIntArrayToString(yad.Select(p=>p.id).ToArray());
                    stud.currentModel_Index = 0;
                    stud.LastTodayLoadHit = DateTime.Now;
                    sc.Update(stud);
                    return StudyStatusForNow.readyForStudy;
                }
                return StudyStatusForNow.noCard;
            }//end todays
            else
            {
                return StudyStatusForNow.todayLimit;
            }
        }
        public List<int> runStudy(Study stud)
        {
            // Passes the study to StudyCrud, which returns the card ids.
            return sc.getCardsIdByStudy(stud);
        }
    }
}
