/*
 * Builds the app's SQLite schema in database.db3 under the Personal folder, with one CreateTable
 * call per table class, all on a single connection that is disposed at the end.
 */
using System;
using System.IO;
using SQLite;
using flash.Model.Table;

namespace flash.bll
{
    /// <summary>
    /// Creates every table of database.db3 in the Personal folder; tables that exist are kept.
    /// </summary>
    public static class dbmaker
    {
        public static void make()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "database.db3");
            // The true argument tells sqlite-net to store DateTime values as ticks.
            using (var db = new SQLiteConnection(path, true))
            {
                db.CreateTable<Pack>();
                db.CreateTable<Card>();
                db.CreateTable<Tags>();
                db.CreateTable<Tag_Card>();
                db.CreateTable<Study>();
                db.CreateTable<Study_Card>();
                db.CreateTable<superWelvivik>();
                db.CreateTable<simple>();
                db.CreateTable<cache>();
            }
        }
    }
}
