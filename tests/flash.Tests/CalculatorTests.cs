/*
 * Checks SuperWelvivikCalculator.goToNextStep one answer at a time. A learning card moves through
 * steps one and two and then enters reviewing with an ease factor and hard, good and easy
 * intervals, which later answers change or restore. Each test builds its input by chaining
 * goToNextStep from a new superWelvivik, so each expected number builds on the answers before it.
 */
using flash.bll;
using flash.Model.Table;
using Xunit;

namespace flash.Tests
{
    public class CalculatorTests
    {
        /// <summary>
        /// Puts the three intervals in hard, good, easy order so that one array comparison checks
        /// them all.
        /// </summary>
        static int[] Days(superWelvivik m) => new[] { m.hardDays, m.goodDays, m.easyDays };

        /// <summary>
        /// One good answer brings a card to step two of learning. Ids 4, 5 and 6 let the again test
        /// check that a restart keeps the card and its study.
        /// </summary>
        static superWelvivik Step2() => SuperWelvivikCalculator.goToNextStep(btnSelect.good, new superWelvivik { id = 4, Card_id = 5, Study_id = 6 });

        [Fact]
        public void LearningStepOneGoodGoesToStepTwo()
        {
            var m = Step2();
            Assert.Equal(new object[] { 2, timestatus.OneMinutes, 1, timestatus.XDays, 2, algorithmEnum.learning, true },
                new object[] { m.step, m.againDays, m.goodDays, m.goodDaysStatus, m.easyDays, m.status, m.isSeen });
        }

        [Fact]
        public void LearningStepOneEasyStartsReviewing()
        {
            // An easy answer on step one skips step two. The expected EF of 2.36 is 0.14 below the
            // 2.5 that a restart gives. The f-prefixed fields must hold the same 3, 5, 7 intervals
            // the card entered review with.
            var m = SuperWelvivikCalculator.goToNextStep(btnSelect.easy, new superWelvivik());
            Assert.Equal(algorithmEnum.reviewing, m.status);
            Assert.Equal(2.36, m.EF, 6);
            Assert.Equal(new[] { 3, 5, 7 }, Days(m));
            Assert.Equal(new[] { 3, 5, 7 }, new[] { m.fhardDays, m.fgoodDays, m.feasyDays });
            Assert.Equal(timestatus.TenMinutes, m.againDays);
        }

        [Fact]
        public void LearningStepTwoAgainRestartsTheCardInItsStudy()
        {
            var m = SuperWelvivikCalculator.goToNextStep(btnSelect.again, Step2());
            Assert.Equal(new object[] { 4, 5, 6, 1, 2.5, algorithmEnum.learning, true },
                new object[] { m.id, m.Card_id, m.Study_id, m.step, m.EF, m.status, m.isSeen });
        }

        [Fact]
        public void LearningStepTwoGoodAndEasy()
        {
            // Good on step two enters reviewing at EF 2.18, which is 0.32 below 2.5, with
            // intervals 2, 3, 4. Easy gives the same 2.36 and 3, 5, 7 as easy on step one.
            var good = SuperWelvivikCalculator.goToNextStep(btnSelect.good, Step2());
            Assert.Equal(new object[] { algorithmEnum.reviewing, 1 }, new object[] { good.status, good.step });
            Assert.Equal(2.18, good.EF, 6);
            Assert.Equal(new[] { 2, 3, 4 }, Days(good));
            var easy = SuperWelvivikCalculator.goToNextStep(btnSelect.easy, Step2());
            Assert.Equal(2.36, easy.EF, 6);
            Assert.Equal(new[] { 3, 5, 7 }, Days(easy));
        }

        /// <summary>
        /// Gives a card that has just entered reviewing with EF 2.18 and intervals 2, 3, 4, the
        /// starting point for the review tests.
        /// </summary>
        static superWelvivik Reviewing() => SuperWelvivikCalculator.goToNextStep(btnSelect.good, Step2());

        [Fact]
        public void ReviewingHardGoodEasy()
        {
            // From EF 2.18 the expected drops are 0.54 for hard (1.64), 0.32 for good (1.86) and
            // 0.14 for easy (2.04). These are the same good and easy drops as in learning, and
            // every answer lengthens all three intervals.
            var hard = SuperWelvivikCalculator.goToNextStep(btnSelect.hard, Reviewing());
            Assert.Equal(1.64, hard.EF, 6);
            Assert.Equal(new[] { 3, 4, 5 }, Days(hard));
            Assert.Equal(2, hard.step);
            var good = SuperWelvivikCalculator.goToNextStep(btnSelect.good, Reviewing());
            Assert.Equal(1.86, good.EF, 6);
            Assert.Equal(new[] { 4, 6, 8 }, Days(good));
            var easy = SuperWelvivikCalculator.goToNextStep(btnSelect.easy, Reviewing());
            Assert.Equal(2.04, easy.EF, 6);
            Assert.Equal(new[] { 5, 9, 11 }, Days(easy));
        }

        [Fact]
        public void ReviewingAgainRestoresTheValuesFromEnteringReview()
        {
            // Two more review answers move EF and the intervals away from their entry values.
            // Again must bring back EF 2.18 and intervals 2, 3, 4 from entering review, and reset
            // step to 1 with a ten-minute again time.
            var m = SuperWelvivikCalculator.goToNextStep(btnSelect.easy, SuperWelvivikCalculator.goToNextStep(btnSelect.good, Reviewing()));
            m = SuperWelvivikCalculator.goToNextStep(btnSelect.again, m);
            Assert.Equal(2.18, m.EF, 6);
            Assert.Equal(new[] { 2, 3, 4 }, Days(m));
            Assert.Equal(new object[] { 1, timestatus.TenMinutes }, new object[] { m.step, m.againDays });
        }

        [Fact]
        public void EaseFactorStopsAtOnePointThree()
        {
            var m = Reviewing();
            // From EF 1.4, a hard answer's 0.54 drop would give 0.86, but the test expects the
            // floor of 1.3.
            m.EF = 1.4;
            m = SuperWelvivikCalculator.goToNextStep(btnSelect.hard, m);
            Assert.Equal(1.3, m.EF, 6);
        }
    }
}
