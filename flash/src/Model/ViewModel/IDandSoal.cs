/*
 * Pairs an integer ID with a SOAL string for one record.
 */
namespace flash.Model.ViewModel
{
    public class IDandSoal
    {
        public int ID { get; set; }
        public string SOAL { get; set; }
    }
}
