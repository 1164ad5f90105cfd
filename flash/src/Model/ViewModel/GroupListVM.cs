/*
 * Pairs a title with raw thumbnail image bytes for one list entry.
 */
namespace flash.Model.ViewModel
{
    public class GroupListVM
    {
        public string title { get; set; }
        public byte[] thumb { get; set; }
    }
}
