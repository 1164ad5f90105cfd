/*
 * Reads and writes Study rows, and the Study_Card rows linking studies to cards, through one
 * SQLite connection opened in the constructor and closed in Dispose or the finalizer. Insert,
 * update, delete and lookup by id run under a per-instance lock, and the write methods turn
 * exceptions into false or 0. Card membership is one Study_Card row per pair, and getCardsByStudy
 * resolves those ids into Card rows.
 */
using System;
using SQLite;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using flash.Model.Table;
using System.IO;

namespace flash.Model.Crud
{

    public class StudyCrud : IDisposable
    {
        private SQLiteConnection db;
        /// <summary>
        /// Serializes use of this instance's connection only; other instances open their own
        /// connections.
        /// </summary>
        private readonly object dbLock = new object();

        public StudyCrud()
        {
            // Every instance opens the same database.db3 in the personal folder, and DateTime
            // values are stored as tick counts.
            string dbPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "database.db3");
            db = new SQLiteConnection(dbPath, storeDateTimeAsTicks: true);
        }

        public bool Update(Study entity)
        {
            lock (dbLock)
            {
                try
                {
                    // sqlite-net returns the number of rows updated, so 1 becomes true and 0 (no
                    // row with that key) becomes false.
                    return Convert.ToBoolean(db.Update(entity));
                }
                catch
                {
                    return false;
                }
            }
        }

        public int Add(Study entity)
        {
            lock (dbLock)
            {
                try
                {
                    // Returns the count of rows inserted, normally 1, rather than the new Id; a
                    // failure gives 0.
                    return db.Insert(entity);
                }
                catch
                {
                    return 0;
                }
            }
        }

        public int studyCount()
        {
            return db.Table<Study>().Count();
        }

        public bool addCardToStudy(Study stud, Card card)
        {
            // Each call writes one link row for the pair as given, without looking for an existing
            // one.
            Study_Card item = new Study_Card();
            item.Card_Id = card.Id;
            item.Study_Id = stud.Id;
            lock (dbLock)
            {
                try
                {
                    return Convert.ToBoolean(db.Insert(item));
                }
                catch
                {
                    return false;
                }
            }
        }

        public List<Card> getCardsByStudy(Study stud)
        {
            List<Card> result = new List<Card>();
            List<int> cardIds = (from p in db.Table<Study_Card>() where p.Study_Id == stud.Id select p.Card_Id).ToList();
            foreach (int item in cardIds)
            {

                // Runs one query per linked id: links to cards 3 and 7 mean two lookups and two
                // entries, and a missing card row adds null.
                result.Add((from p in db.Table<Card>() where p.Id == item select p).FirstOrDefault());
            }

            return result;
        }

        public List<int> getCardsIdByStudy(Study stud)
        {
            return (from p in (from p in db.Table<Study_Card>() where p.Study_Id == stud.Id select p).ToList() select p.Card_Id).ToList();
        }

        public bool Delete(Study entity)
        {
            lock (dbLock)
            {
                try
                {
                    return Convert.ToBoolean(db.Delete<Study>(entity.Id));
                }
                catch
                {
                    return false;
                }
            }
        }

        public bool Delete(int id)
        {
            lock (dbLock)
            {
                try
                {
                    // Deletes by primary key; no matching Study affects 0 rows and gives false.
                    return Convert.ToBoolean(db.Delete<Study>(id));
                }
                catch
                {
                    return false;
                }
            }
        }

        public int GetLastIdentity()
        {
            try
            {
                if (db.Table<Study>().Any())
                {
                    // Highest existing Id, so with Ids 1 to 5 this returns 5; an empty table gives
                    // 0 and an error gives -1.
                    return db.Table<Study>().OrderByDescending(p => p.Id).First().Id;
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return -1;
            }
        }

        public Study Find(int id)
        {
            lock (dbLock)
            {
                return (from x in db.Table<Study>() where x.Id == id select x).FirstOrDefault();
            }
        }
        
        public IQueryable<Study> Select()
        {
            lock (dbLock)
            {
                try
                {
                    // The query runs only when the caller enumerates it, after the lock is
                    // released.
                    return db.Table<Study>().AsQueryable();
                }
                catch
                {
                    return null;
                }
            }
        }

        public IQueryable<Study> Where(Expression<Func<Study, bool>> predicate)
        {
            lock (dbLock)
            {
                try
                {
                    return db.Table<Study>().Where(predicate).AsQueryable();
                }
                catch
                {
                    return null;
                }
            }
        }

        public void Dispose()
        {
            db.Close();
            db.Dispose();
        }

        ~StudyCrud()
        {
            Dispose();
        }
    }
}
