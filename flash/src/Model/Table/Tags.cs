/*
 * Row class for the SQLite TAGS table: an auto-numbered Id and a title.
 */
using SQLite;

namespace flash.Model.Table
{
    [Table("TAGS")]
    public class Tags
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string title { get; set; }
    }
}
