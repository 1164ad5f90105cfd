using System;
using SQLite;

namespace flash.Model.Table
{
    /// <summary>
    /// A study over a pack; todayModels holds today's queue of model ids and currentModel_Index
    /// the position in it.
    /// </summary>
    [Table("STUDY")]
    public class Study
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string name { get; set; }
        public DateTime startdate { get; set; }
        public int packId { get; set; }
        public learningModel learningType { get; set; }
        public int DailyNewCard { get; set; }
        public int DailyReviewCard { get; set; }
        public int totalCards { get; set; }
        public int todayavailableNew { get; set; }
        public int todayavailableReview { get; set; }
        public int todayReviewRead { get; set; }
        public string todayModels { get; set; }
        public int currentModel_Index { get; set; }
        public DateTime LastTodayLoadHit { get; set; }
    }
}
