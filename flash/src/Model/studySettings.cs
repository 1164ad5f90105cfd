using System.Collections.Generic;
using flash.Model.Table;

namespace flash.Model
{
    /// <summary>
    /// What StudyMaker builds a study from: the chosen tags (null for the whole pack), the daily
    /// counts and the study kind.
    /// </summary>
    public class studySettings
    {
        public List<Tags> tags { get; set; }
        public int newCard { get; set; }
        public int reviewCard { get; set; }
        public learningModel learningType { get; set; }
    }
}
