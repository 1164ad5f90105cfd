/*
 * Row class for the SQLite SUPERWELVIVIK table, holding per-card state tied to a Study_id and a
 * Card_id, including when the card is next shown. The constructor sets the values a new row starts
 * with.
 */
using System;
using SQLite;

namespace flash.Model.Table
{
    [Table("SUPERWELVIVIK")]
    public class superWelvivik
    {
        /// <summary>
        /// Unlike the other tables, the key property here is the lowercase id.
        /// </summary>
        [PrimaryKey,AutoIncrement]
        public int id { get; set; }
        /// <summary>
        /// sqlite-net stores enum columns such as status, againDays and previousSelection as their
        /// integer values.
        /// </summary>
        public algorithmEnum status { get; set; }
        public int Study_id { get; set; }
        public int Card_id { get; set; }
        public int step { get; set; }
        public double EF { get; set; }
        public int Q { get; set; }
        public int MI { get; set; }
        public double freviewEF { set; get; }
        public int fhardDays { set; get; }
        public int fgoodDays { set; get; }
        public int feasyDays { set; get; }
        public timestatus againDays { get; set; }
        public int hardDays { get; set; }
        public int goodDays { get; set; }
        public timestatus goodDaysStatus { get; set; }
        public int easyDays { get; set; }
        public DateTime NextShow { get; set; }
        public bool isSeen { get; set; }
        public btnSelect previousSelection { get; set; }

        /// <summary>
        /// Start values: step 1, EF 2.5, MI 1, easyDays 2 (written 02, a plain decimal literal),
        /// status learning, NextShow now and not seen; the other int and double fields stay 0.
        /// </summary>
        public superWelvivik()
        {
            step = 1;
            EF = 2.5;
            againDays = timestatus.OneMinutes;
            goodDaysStatus = timestatus.TenMinutes;
            easyDays = 02;
            status = algorithmEnum.learning;
            MI = 1;
            NextShow = DateTime.Now;
            isSeen = false;
            previousSelection = btnSelect.nothing;
        }
    }
}
