/*
 * Wraps one SQLite connection to a database file in the user's personal folder and offers insert,
 * update, delete and query operations for superWelvivik rows. Update, Add, Delete, Find, Select
 * and Where run under one shared lock object. All of these except Find catch any exception and
 * return false, zero or null instead. Add with autosave false opens a transaction if none is
 * active, so those inserts stay pending until save commits them.
 */
using System;
using SQLite;
using flash.Model.Table;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using Android.Graphics;

namespace flash.Model.Crud
{
    public class superWelvivikCrud
    {
        SQLiteConnection db;
        readonly object dbLock = new object();

        public superWelvivikCrud()
        {
            string fileDb = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "database.db3");
            // The true argument makes sqlite-net store DateTime values as ticks.
            db = new SQLite.SQLiteConnection(fileDb, true);
        }

        public bool Update(superWelvivik entity)
        {
            lock (dbLock)
            {
                try
                {
                    // Update returns the count of changed rows, so a zero count (no row with a
                    // matching key) maps to false and any other count maps to true.
                    return Convert.ToBoolean(db.Update(entity));
                }
                catch
                {
                    return false;
                }
            }
        }

        public int Add(superWelvivik entity, bool autosave = true)
        {
            if (autosave)
            {

                lock (dbLock)
                {
                    try
                    {
                        // Returns the number of rows inserted, normally 1, not the new id.
                        return db.Insert(entity);
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
            else
            {
                // Begins a transaction only when none is open, so several Add calls with autosave
                // false share one transaction until save commits it.
                if (!db.IsInTransaction)
                {
                    db.BeginTransaction();
                }
                lock (dbLock)
                {
                    try
                    {
                        return db.Insert(entity);
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
        }

        public void save()
        {
            // Commits the transaction opened by Add with autosave false.
            db.Commit();
        }

        public bool Delete(superWelvivik entity)
        {
            lock (dbLock)
            {
                try
                {
                    // Only the entity's id is used, so its other field values do not affect which
                    // row is deleted.
                    return Convert.ToBoolean(db.Delete<superWelvivik>(entity.id));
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
                    return Convert.ToBoolean(db.Delete<superWelvivik>(id));
                }
                catch
                {
                    return false;
                }
            }
        }

        public superWelvivik Find(int id)
        {
            lock (dbLock)
            {
                // Yields null when no row has this id; exceptions here are not caught.
                return
                (from x in db.Table<superWelvivik>()
                 where x.id == id
                 select x).FirstOrDefault();
            }
        }

        public IQueryable<superWelvivik> Select()
        {
            lock (dbLock)
            {
                try
                {
                    // The query is deferred, so it runs when the caller enumerates it, after the
                    // lock has been released.
                    return db.Table<superWelvivik>().AsQueryable();
                }
                catch
                {
                    return null;
                }
            }
        }


        public IQueryable<superWelvivik> Where(Expression<Func<superWelvivik, bool>> predicate)
        {
            lock (dbLock)
            {
                try
                {
                    // sqlite-net turns the predicate into SQL when the result is enumerated.
                    return db.Table<superWelvivik>().Where(predicate).AsQueryable(); 
                }
                catch
                {
                    return null;
                }
            }
        }

        public void Dispose()
        {
            //Close the connection
            db.Close();
            db.Dispose();
        }

        ~superWelvivikCrud()
        {
            //Close the connection
            Dispose();
        }
       
    }
}
