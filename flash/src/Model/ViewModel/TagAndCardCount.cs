/*
 * Couples a Tags row with its card count and formats both as one display string.
 */
using flash.Model.Table;

namespace flash.Model.ViewModel
{
    public class TagAndCardCount
    {
        public Tags tag {set;get;}
        public int cardCount { get; set; }

        public override string ToString()
        {
            // Joins the tag title, a dash and the count, followed by a fixed suffix.
            return tag.title + " - " + cardCount + " کارت";
        }
    }
}
