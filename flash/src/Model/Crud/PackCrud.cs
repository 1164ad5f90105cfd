/*
 * Reads and writes Pack rows in a SQLite file in the user's personal folder, and gathers tag data
 * across a pack's cards. The constructor opens a synchronous and an asynchronous connection to the
 * same file. Most synchronous Pack methods share one per-instance lock. The Async variants either
 * run the synchronous method on a pool thread or use the async connection. Most failures become
 * sentinel results such as false, -1 or null, while getAll rethrows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SQLite;
using flash.Model.Table;
using System.Threading.Tasks;

namespace flash.Model.Crud
{
    public class PackCrud
    {
        SQLiteConnection db;
        readonly object dbLock = new object();
        SQLiteAsyncConnection dbAsync;
        public PackCrud()
        {
			var dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "database.db3");
            db = new SQLiteConnection(dbPath, true);
            dbAsync = new SQLiteAsyncConnection(dbPath, true);
        }

        /// <summary>
        /// Collects each distinct tag linked to any card of the pack, in first-seen order. Each
        /// card runs its own Tag_Card query, and each new tag costs one Find. A pack with no cards
        /// gives an empty list.
        /// </summary>
        public List<Tags> getAllTags(int pkgid)
        {
            List<Tags> tags = new List<Tags>();
            var cards = db.Table<Card>().Where(p => p.Pack_Id == pkgid);
            foreach (var item in cards)
            {
                var tagCards = db.Table<Tag_Card>().Where(p => p.Card_Id == item.Id);
                foreach (var item2 in tagCards)
                {
                    // A linear scan of the tags gathered so far keeps out duplicates; for example,
                    // two cards both tagged 5 add tag 5 once.
                    if (tags.Where(p => p.Id == item2.Tag_Id).FirstOrDefault() == null)
                    {
                        tags.Add(db.Find<Tags>(item2.Tag_Id));
                    }

                }
                


            }

            return tags;
        }

        public int packCount()
        {

			return db.Table<flash.Model.Table.Pack>().Count();
				
		}

        /// <summary>
        /// Counts, per tag, the link rows on the pack's cards that point at it; for example, if
        /// cards A and B both carry tag 3, tag 3 ends with cardCount 2. A card linked twice to one
        /// tag counts twice.
        /// </summary>
        public List<flash.Model.ViewModel.TagAndCardCount> getTagsAndCardCount(int pkgid)
        {
            List<flash.Model.ViewModel.TagAndCardCount> counts = new List<flash.Model.ViewModel.TagAndCardCount>();
            var cards = db.Table<Card>().Where(p => p.Pack_Id == pkgid);

            foreach (var item in cards)
            {
                var tagCards = db.Table<Tag_Card>().Where(p => p.Card_Id == item.Id);
                foreach (var item2 in tagCards)
                {

                    if (counts.Where(p => p.tag.Id == item2.Tag_Id).FirstOrDefault() != null)
                    {
                        //exists
                        counts.Where(p => p.tag.Id == item2.Tag_Id).First().cardCount++;


                    }
                    else
                    {

                        // The first link seen for a tag starts its count at 1.
                        counts.Add(new flash.Model.ViewModel.TagAndCardCount { cardCount = 1,tag = db.Find<Tags>(p => p.Id == item2.Tag_Id)});
                    }

                }


            }

            return counts;
        }

        public Task<List<Tags>> getAllTagsAsync(int pkgid)
        {

			// Runs getAllTags on a pool thread; that method doesn't take dbLock.
			return Task.Run(() => getAllTags(pkgid));
		}

		public bool Update(Pack entity)
        {
            // One lock per instance, so calls that share this connection, getAllAsync's pool
            // thread included, run one at a time.
            lock (dbLock)
            {
                try
                {
					// Update returns the number of changed rows, so 0, when no row has that key,
					// becomes false.
					return Convert.ToBoolean(db.Update(entity));
				}
				catch { return false; }
            }
        }

		public async Task<bool> UpdateAsync(Pack entity)
		{
			try
			{
				// Uses the separate async connection rather than dbLock, so this call isn't
				// ordered against the locked synchronous calls.
				return Convert.ToBoolean(await dbAsync.UpdateAsync(entity));
			}
			catch { return false; }
		}
        /// <summary>
        /// return number of inserted rows, -1 if error
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
		public int Add(Pack entity)
		{
			lock (dbLock)
			{
				try
				{
					return db.Insert(entity);
				}
				catch { return -1; }
			}
		}

        public bool Delete(Pack entity)
        {
            lock (dbLock)
            {
                try
                {
                    // Cards and studies of the pack are removed before the pack itself. If a step
                    // fails midway, false is returned but the earlier deletes stay applied,
                    // because no transaction wraps them.
                    foreach (var item in db.Table<Card>().Where(p=>p.Pack_Id == entity.Id))
                    {
                        db.Delete<Card>(item.Id);

                    }

                    foreach (var item in db.Table<Study>().Where(p=>p.packId == entity.Id))
                    {
                        db.Delete<Study>(item.Id);

                    }

                    return Convert.ToBoolean(db.Delete<Pack>(entity.Id));
                }
                catch { return false; }
            }
        }



        /// <summary>
        /// Removes only the Pack row, leaving its Card and Study rows in place.
        /// </summary>
        public bool Delete(int id)
        {
            lock (dbLock)
            {
                try
                {
                    return Convert.ToBoolean(db.Delete<Pack>(id));
                }
                catch { return false; }
            }
        }



        public Pack Find(int id)
        {
            lock (dbLock)
            {
                try
                {
                   

                    // Get throws when no row matches, and the catch turns that into null.
                    return db.Get<Pack>(id);
                }
                catch { return null; }
            }
        }

        public List<Pack> getAll()
        {
            lock (dbLock)
            {
                try
                {

                    return db.Table<Pack>().ToList();
                }
                // Every caller enumerates the list, so a read error goes up with its cause, not as null.
                catch { throw; }
            }

        }

        public Task<List<Pack>> getAllAsync()
        {

			return Task.Run(() => getAll());
		}


        public IQueryable<Pack> Select()
        {
            lock (dbLock)
            {
                try
                {
					// The query is lazy: it runs when enumerated, after the lock has been
					// released.
					return db.Table<Pack>().AsQueryable();
                }
                catch { return null; }
            }
        }

        public IQueryable<Pack> Where(System.Linq.Expressions.Expression<Func<Pack, bool>> predicate)
        {


            lock (dbLock)
            {
                try
                {
					return db.Table<Pack>().Where(predicate).AsQueryable();
                }
                catch { return null; }
            }
        }
        /// <summary>
        /// return last inerted id
        /// </summary>
        /// <returns></returns>
        public int GetLastIdentity()
        {
            try
            {

                // Returns the highest Id, or 0 for an empty table. This equals the last inserted
                // id only while ids grow with each insert.
                if (db.Table<Pack>().Any())
                {
                    return db.Table<Pack>().OrderByDescending(p => p.Id).First().Id;
                }
                return 0;
            }
            catch { return -1; }
        }
    }
}
