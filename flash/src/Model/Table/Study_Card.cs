/*
 * Table row that links a study to one card through their ids.
 */
using SQLite;

namespace flash.Model.Table
{
    [Table("STUDY_CARD")]
    public class Study_Card
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Study_Id { get; set; }
        public int Card_Id { get; set; }
    }
}
