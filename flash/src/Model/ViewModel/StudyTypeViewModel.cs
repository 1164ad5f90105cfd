/*
 * Holds a title, a description and an integer iconResource for one study type entry.
 */
using System.Web;

namespace flash.Model.ViewModel
{
    public class StudyTypeViewModel
    {
        public string title { get; set; }
        public string description { get; set; }
        public int iconResource { get; set; }
    }
}
