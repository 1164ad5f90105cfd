using System;
using SQLite;

namespace flash.Model.Table
{
    /// <summary>
    /// A picture fetched from the server, kept by its server id and kind.
    /// </summary>
    [Table("CACHE")]
    public class cache
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int type_id { get; set; }
        public cacheType CacheType { get; set; }
        public byte[] photo { get; set; }
        public DateTime dateOfCache { get; set; }
    }
}
