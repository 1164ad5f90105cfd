using SQLite;

namespace flash.Model.Table
{
    /// <summary>
    /// A pack in the library; globalId is its id on the shop server.
    /// </summary>
    [Table("PACK")]
    public class Pack
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int globalId { get; set; }
        public byte[] img { get; set; }
        public int cardsCount { get; set; }
    }
}
