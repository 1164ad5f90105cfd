/*
 * Advances one card's spaced-repetition state by one rating. In learning, step 1 "good" moves to
 * step 2 with short fixed intervals, while "easy" at step 1, or "good" or "easy" at step 2, moves
 * the card into reviewing. In reviewing, each rating lowers EF through a quality score Q and
 * derives the next hard, good and easy intervals from the interval just chosen, while "again"
 * restores the values saved when reviewing began. Every path marks the model seen and returns it.
 */
using flash.Model.Table;
using System;

namespace flash.bll
{
    /// <summary>
    /// Moves a superWelvivik model one step along from the rating button and returns it, usually the
    /// same instance changed in place.
    /// </summary>
    public static class SuperWelvivikCalculator
    {
        /// <summary>
        /// A learning model whose step is neither 1 nor 2, or a rating with no branch here (hard
        /// while learning, again at step 1), changes only isSeen.
        /// </summary>
        public static superWelvivik goToNextStep(btnSelect btn,superWelvivik model)
        {
            // id, Card_id and Study_id are saved first because "again" in learning step 2 replaces
            // the model with a new one.
            int id = model.id;
            int cardId = model.Card_id;
            int studyId = model.Study_id;
            if (model.status == algorithmEnum.learning)
            {
                if (model.step == 1)
                {
                    if (btn == btnSelect.good)
                    {
                        // The card stays in learning, and easyDays=2 set here is what the step 2
                        // "easy" path scales later.
                        model.step = 2;
                        model.againDays = timestatus.OneMinutes;
                        model.goodDays = 1;
                        model.goodDaysStatus = timestatus.XDays;
                        model.easyDays = 2;
                    }
                    if (btn == btnSelect.easy)
                    {
                        model.status = algorithmEnum.reviewing;
                        model.Q = 3;
                        // EF update with EF - 0.8 + 0.28Q - 0.02Q², floored at 1.3. With Q=3 this
                        // adds 0.84 - 0.18 - 0.8 = -0.14, so 2.5 becomes 2.36.
                        model.EF = ((model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q)) < 1.3 ? 1.3 : (model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q);
                        // From here the intervals are derived from easyDays: with easyDays=2 and
                        // EF=2.36, hard=3, good=ceil(4.72)=5, easy=ceil(6.136)=7.
                        model.hardDays = model.easyDays + 1;
                        model.goodDays = (int)Math.Ceiling(model.EF * model.easyDays);
                        model.goodDaysStatus = timestatus.XDays;
                        model.easyDays = (int)Math.Ceiling(model.EF * model.easyDays * 1.3);
                        model.againDays = timestatus.TenMinutes;
                        // The bumps keep intervals apart when rounding makes two of them equal;
                        // e.g. easyDays=1 and EF=1.3 give hard=2 and good=ceil(1.3)=2, so good
                        // becomes 3.
                        if (model.hardDays == model.goodDays)
                            ++model.goodDays;
                        if (model.goodDays == model.easyDays)
                            ++model.easyDays;
                        // The f* fields snapshot the first review values; a later "again" in
                        // reviewing restores from them.
                        model.freviewEF = model.EF;
                        model.fhardDays = model.hardDays;
                        model.fgoodDays = model.goodDays;
                        model.feasyDays = model.easyDays;
                    }
                }
                else if (model.step == 2)
                {
                    // Only "again" replaces the object; the later checks test btn, not the model,
                    // so none of them runs on the new model.
                    if (btn == btnSelect.again)
                    {
                        // A fresh model restarts learning with default fields in the same study.
                        model = new superWelvivik();
                        // The saved keys carry over so the replaced record keeps its identity and
                        // its card and study links.
                        model.id = id;
                        model.Card_id = cardId;
                        model.Study_id = studyId;
                    }
                    if (btn == btnSelect.good)
                    {
                        model.status = algorithmEnum.reviewing;
                        model.step = 1;
                        model.Q = 2;
                        // With Q=2 the update adds 0.56 - 0.08 - 0.8 = -0.32, so an EF of 2.5
                        // becomes 2.18.
                        model.EF = ((model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q)) < 1.3 ? 1.3 : (model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q);

                        // Here the intervals scale model.MI rather than easyDays; e.g. MI=1 and
                        // EF=2.18 give good=ceil(2.18)=3, hard=2 and easy=ceil(2.834)=3, which the
                        // bump below raises to 4.
                        model.goodDays = (int)Math.Ceiling(model.EF * model.MI);
                        model.hardDays = model.MI + 1;
                        model.easyDays = (int)Math.Ceiling(model.EF * model.MI * 1.3);
                        model.againDays = timestatus.TenMinutes;
                        if (model.hardDays == model.goodDays)
                            ++model.goodDays;
                        if (model.goodDays == model.easyDays)
                            ++model.easyDays;
                        model.freviewEF = model.EF;
                        model.fhardDays = model.hardDays;
                        model.fgoodDays = model.goodDays;
                        model.feasyDays = model.easyDays;
                    }
                    if (btn == btnSelect.easy)
                    {
                        model.status = algorithmEnum.reviewing;
                        model.step = 1;
                        model.Q = 3;
                        model.EF = ((model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q)) < 1.3 ? 1.3 : (model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q);

                        // hardDays and goodDays read easyDays before it is overwritten two lines
                        // down, so these three lines must keep this order.
                        model.hardDays = model.easyDays + 1;
                        model.goodDays = (int)Math.Ceiling(model.EF * model.easyDays);
                        model.easyDays = (int)Math.Ceiling(model.EF * model.easyDays * 1.3);
                        model.againDays = timestatus.TenMinutes;
                        if (model.hardDays == model.goodDays)
                            ++model.goodDays;
                        if (model.goodDays == model.easyDays)
                            ++model.easyDays;
                        model.freviewEF = model.EF;
                        model.fhardDays = model.hardDays;
                        model.fgoodDays = model.goodDays;
                        model.feasyDays = model.easyDays;
                    }
                }
            }//end learning
            else //reviewing
            {
                if (btn == btnSelect.good)
                {
                    // "good" bases the next intervals on the current goodDays, and easyDays is
                    // computed before goodDays is overwritten; e.g. goodDays=5 and EF=2.36 give
                    // EF=2.04, hard=6, easy=ceil(13.26)=14, good=ceil(10.2)=11.
                    model.step = model.step + 1;
                    model.Q = 2;
                    // Since Q is at most 3 here, every rating lowers EF, by 0.54, 0.32 or 0.14 for
                    // Q=1, 2 or 3, until it reaches the 1.3 floor.
                    model.EF = ((model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q)) < 1.3 ? 1.3 : (model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q);
                    model.againDays = timestatus.TenMinutes;
                    model.hardDays = model.goodDays + 1;
                    model.easyDays = (int)Math.Ceiling(model.EF * model.goodDays * 1.3);
                    model.goodDays = (int)Math.Ceiling(model.EF * model.goodDays);
                    if (model.hardDays == model.goodDays)
                        ++model.goodDays;
                    if (model.goodDays == model.easyDays)
                        ++model.easyDays;
                }
                if (btn == btnSelect.easy)
                {
                    model.step = model.step + 1;
                    model.Q = 3;
                    model.EF = ((model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q)) < 1.3 ? 1.3 : (model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q);
                    model.againDays = timestatus.TenMinutes;
                    model.hardDays = model.easyDays + 1;
                    model.goodDays = (int)Math.Ceiling(model.EF * model.easyDays);
                    model.easyDays = (int)Math.Ceiling(model.EF * model.easyDays * 1.3);
                    if (model.hardDays == model.goodDays)
                        ++model.goodDays;
                    if (model.goodDays == model.easyDays)
                        ++model.easyDays;
                }
                if (btn == btnSelect.hard)
                {
                    model.step = model.step + 1;
                    // Good and easy are scaled from the old hardDays before hardDays grows by one;
                    // e.g. hardDays=3 and EF=2.5 give EF=1.96, good=ceil(5.88)=6,
                    // easy=ceil(7.644)=8, hard=4.
                    model.Q = 1;
                    model.EF = ((model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q)) < 1.3 ? 1.3 : (model.EF - 0.8) + (0.28 * model.Q) - (0.02 * model.Q * model.Q);
                    model.againDays = timestatus.TenMinutes;
                    model.goodDays = (int)Math.Ceiling(model.EF * model.hardDays);
                    model.easyDays = (int)Math.Ceiling(model.EF * model.hardDays * 1.3);
                    model.hardDays = model.hardDays + 1;
                    if (model.hardDays == model.goodDays)
                        ++model.goodDays;
                    if (model.goodDays == model.easyDays)
                        ++model.easyDays;
                }
                if (btn == btnSelect.again)
                {
                    // "again" returns to step 1 with the snapshot taken when reviewing began,
                    // discarding the EF and interval growth since then; status stays reviewing.
                    model.step = 1;
                    model.EF = model.freviewEF;
                    model.hardDays = model.fhardDays;
                    model.goodDays = model.fgoodDays;
                    model.easyDays = model.feasyDays;
                    model.againDays = timestatus.TenMinutes;
                }
            }
            // isSeen is set on whichever instance is returned, including a replaced one, so
            // callers must use the return value.
            model.isSeen = true;
            return model;
            
        }
    }
}
