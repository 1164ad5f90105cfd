/*
 * Gives the app create, read, update and delete access to the cache table in a SQLite file named
 * database.db3 in the app's personal folder. The constructor flags decide which of two connections
 * exist: a synchronous one used by the methods without the Async suffix, and an asynchronous one
 * used by the Async methods. Sync writes can be batched by passing autosave false to Add or Update
 * and then calling saveChanges to commit the open transaction. Every method except saveChanges
 * catches all exceptions and returns false, -1 or null instead, so a call on a connection that was
 * never created also ends in that fallback.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using SQLite;
using System.IO;
using System.Linq.Expressions;
using Android.Content;
using System.Threading.Tasks;
using System.Collections.Generic;
using flash.Model.Table;
namespace flash.Model.Crud
{
    public class cacheCrud
    {
        /// <summary>
        /// Synchronous connection, left null when AsyncOnly is true; the sync methods that lock use
        /// dbLock around it.
        /// </summary>
        private SQLiteConnection db;
        private readonly object dbLock = new object();
        /// <summary>
        /// Async connection, null unless AsyncEnabled is true.
        /// </summary>
        private SQLiteAsyncConnection dbAsync;
        /// <summary>
        /// With the defaults only the sync connection exists; new cacheCrud(true, true) gives an
        /// async-only instance and new cacheCrud(true) gives both.
        /// </summary>
        public cacheCrud(bool AsyncEnabled = false,bool AsyncOnly = false)
        {
            var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "database.db3");
            if (!AsyncOnly)
            {
                 db = new SQLiteConnection(dbPath);
            }
            if(AsyncEnabled)
            {
                dbAsync = new SQLiteAsyncConnection(dbPath);
            }
        }
        /// <summary>
        /// sqlite-net's Update returns the count of changed rows, and Convert.ToBoolean maps 1 to
        /// true and 0, for a key not in the table, to false.
        /// </summary>
        public bool Update(cache entity, bool autosave)
        {
            // One lock per instance, so calls that share this connection run one at a time.
            lock (dbLock)
            {
                try
                {
                    if (autosave)
                        return Convert.ToBoolean(db.Update(entity));
                    else
                    {
                        // With autosave false a transaction is opened if none is open yet and left
                        // open; the row is written only once saveChanges commits it.
                        if (!db.IsInTransaction)
                            db.BeginTransaction();
                        return Convert.ToBoolean(db.Update(entity));
                    }
                }
                catch
                {
                    return false;
                }
            }
        }
        public async Task<bool> UpdateAsync(cache entity)
        {
            try
            {
                return Convert.ToBoolean(await dbAsync.UpdateAsync(entity));
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The row count for the whole list is reduced to a bool, so any nonzero count gives true
        /// even if some entities matched no row.
        /// </summary>
        public async Task<bool> UpdateAsync(List<cache> entitys)
        {
            try
            {
                return Convert.ToBoolean(await dbAsync.UpdateAllAsync(entitys));
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// With autosave true the row is written at once; the result is true when the insert count
        /// is nonzero.
        /// </summary>
        public bool Add(cache entity,bool autosave)
        {
            lock (dbLock)
            {
                try
                {
                    if (autosave)
                        return Convert.ToBoolean(db.Insert(entity));
                    else
                    {
                        // Same pattern as Update: rows stay pending until saveChanges; a second
                        // call here joins the transaction already open.
                        if (!db.IsInTransaction)
                            db.BeginTransaction();
                        return Convert.ToBoolean(db.Insert(entity));
                    }
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns the inserted row count, or -1 when the insert throws, so callers can tell a
        /// failure from zero rows.
        /// </summary>
        public async Task<int> AddAsync(cache entity)
        {
            try
            {
                return await dbAsync.InsertAsync(entity);
            }
            catch
            {
                return -1;
            }
        }
        public async Task<int> AddAsync(List<cache> entitys)
        {
            try
            {
                return await dbAsync.InsertAllAsync(entitys);
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Deletes by primary key only, so the other fields of entity are ignored; a null entity
        /// throws inside the try and yields false.
        /// </summary>
        public bool Delete(cache entity)
        {
            lock (dbLock)
            {
                try
                {
                    return Convert.ToBoolean(db.Delete<cache>(entity.Id));
                }
                catch
                {
                    return false;
                }
            }
        }
        public async Task<bool> DeleteAsync(cache entity)
        {
            try
            {
                return Convert.ToBoolean(await dbAsync.DeleteAsync(entity));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null both when no row has this Id and when the query fails.
        /// </summary>
        public cache Find(int id)
        {
            lock (dbLock)
            {
                try
                {
                    return db.Table<cache>().Where(x=>x.Id==id).FirstOrDefault();
                }
                catch
                {
                    return null;
                }
            }
        }
        public async Task<cache> FindAsync(int id)
        {
            try
            {
                return await dbAsync.FindAsync<cache>(id);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// No lock is taken, and the table query is only built here; rows are read when the caller
        /// enumerates the result.
        /// </summary>
        public IQueryable<cache> Select()
        {
            try
            {
                return db.Table<cache>().AsQueryable();
            }
            catch
            {
                return null;
            }
        }
        public async Task<List<cache>> SelectAsync()
        {
            try
            {
                return await dbAsync.Table<cache>().ToListAsync();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Commits the transaction opened by Add or Update with autosave false; it has no try, so a
        /// failure reaches the caller.
        /// </summary>
        public void saveChanges()
        {
            db.Commit();
        }
        /// <summary>
        /// The predicate must be an expression sqlite-net can translate to SQL, otherwise the catch
        /// returns null.
        /// </summary>
        public IQueryable<cache> Where(Expression<Func<cache, bool>> predicate)
         {
            lock (dbLock)
            {
                try
                {
                    return db.Table<cache>().Where(predicate).AsQueryable();
                }
                catch
                {
                    return null;
                }
            }
          }
        public async Task<List<cache>> WhereAsync(Expression<Func<cache, bool>> predicate)
        {
            try
            {
                return await dbAsync.Table<cache>().Where(predicate).ToListAsync();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the highest Id, 0 for an empty table and -1 if a query fails; it runs two
        /// queries, Any and then the ordered First.
        /// </summary>
        public int GetLastIdentity()
        {
            try
            {
                if (db.Table<cache>().Any())
                {
                    return db.Table<cache>().OrderByDescending(p => p.Id).First().Id;
                }
                else
                    return 0;
            }catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Without the emptiness check of GetLastIdentity, an empty table makes FirstAsync throw,
        /// so the result is -1, the same as a failure.
        /// </summary>
        public async Task<int>GetLastIdentityAsync()
        {
            try
            {
                return ((await dbAsync.Table<cache>().OrderByDescending(p => p.Id).FirstAsync()).Id);
            }
            catch
            {
                return -1;
            }
        }
    }
}
