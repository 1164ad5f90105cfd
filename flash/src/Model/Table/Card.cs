using SQLite;

namespace flash.Model.Table
{
    /// <summary>
    /// One card of a library pack: question and answer texts with up to five pictures each.
    /// </summary>
    [Table("CARD")]
    public class Card
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int Pack_Id { get; set; }
        public int globalId { get; set; }
        public bool favorite { get; set; }
        public string soal { get; set; }
        public string javab { get; set; }
        public byte[] soalAx { get; set; }
        public byte[] soalAx2 { get; set; }
        public byte[] soalAx3 { get; set; }
        public byte[] soalAx4 { get; set; }
        public byte[] soalAx5 { get; set; }
        public byte[] javabAx { get; set; }
        public byte[] javabAx2 { get; set; }
        public byte[] javabAx3 { get; set; }
        public byte[] javabAx4 { get; set; }
        public byte[] javabAx5 { get; set; }
    }
}
