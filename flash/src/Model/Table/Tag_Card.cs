/*
 * Row class for the SQLite TAG_CARD table, pairing a Tag_Id with a Card_Id.
 */
using SQLite;

namespace flash.Model.Table
{
    [Table("TAG_CARD")]
    public class Tag_Card
    {
        [PrimaryKey, AutoIncrement]
        public int Id { set; get; }
        public int Tag_Id { get; set; }
        public int Card_Id { get; set; }
    }
}
