using SQLite;

namespace flash.Model.Table
{
    /// <summary>
    /// One card of a tip-review study; notBaladHit counts the "don't know" answers.
    /// </summary>
    [Table("SIMPLE")]
    public class simple
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public int Study_id { get; set; }
        public int Card_id { get; set; }
        public int notBaladHit { get; set; }
    }
}
