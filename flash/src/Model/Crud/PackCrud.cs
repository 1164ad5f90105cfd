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
			// Both connections open the same file in the app's personal folder.
			var dpPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "database.db3");
            db = new SQLiteConnection(dpPath, true);
            dbAsync = new SQLiteAsyncConnection(dpPath, true);
        }

        public List<Tags> getAllTags(int pkgid)
        {
            List<Tags> l = new List<Tags>();
            var ele = db.Table<Card>().Where(p => p.Pack_Id == pkgid);
            foreach (var item in ele)
            {
                var t = db.Table<Tag_Card>().Where(p => p.Card_Id == item.Id);
                foreach (var item2 in t)
                {
                    // The list is searched once per tag link, so each tag is added once no matter
                    // how many cards carry it.
                    if (l.Where(p => p.Id == item2.Tag_Id).FirstOrDefault() == null)
                    {
                        l.Add(db.Find<Tags>(item2.Tag_Id));
                    }

                }
                


            }

            return l;
        }

        public int packCount()
        {

			return db.Table<flash.Model.Table.Pack>().Count();
				
		}

        /// <summary>
        /// Each tag appears once, with a count of the pack's cards that carry it. For example,
        /// three cards tagged A and one tagged B give A=3 and B=1.
        /// </summary>
        public List<flash.Model.ViewModel.TagAndCardCount> getTagsAndCardCount(int pkgid)
        {
            List<flash.Model.ViewModel.TagAndCardCount> l = new List<flash.Model.ViewModel.TagAndCardCount>();
            var ele = db.Table<Card>().Where(p => p.Pack_Id == pkgid);

            foreach (var item in ele)
            {
                var t = db.Table<Tag_Card>().Where(p => p.Card_Id == item.Id);
                foreach (var item2 in t)
                {

                    // The first time a tag id is seen it gets a new entry with count 1; every
                    // later card with that tag adds one to the count.
                    if (l.Where(p => p.tag.Id == item2.Tag_Id).FirstOrDefault() != null)
                    {
                        //exists
                        l.Where(p => p.tag.Id == item2.Tag_Id).First().cardCount++;


                    }
                    else
                    {

                        l.Add(new flash.Model.ViewModel.TagAndCardCount { cardCount = 1,tag = db.Find<Tags>(p => p.Id == item2.Tag_Id)});
                    }

                }


            }

            return l;
        }

        public Task<List<Tags>> getAllTagsAsync(int pkgid)
        {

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
					return Convert.ToBoolean(db.Update(entity));
				}
				catch { return false; }
            }
        }

		public async Task<bool> UpdateAsync(Pack entity)
		{
			try
			{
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

        /// <summary>
        /// Deletes the pack's cards, then its study records, then the pack. Each delete runs on its
        /// own with no surrounding transaction, so a failure partway leaves earlier deletes in
        /// place and returns false.
        /// </summary>
        public bool Delete(Pack entity)
        {
            lock (dbLock)
            {
                try
                {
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
        /// Only the pack row is removed; cards and study records that refer to this id are left in
        /// the database.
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
                   

                    // Get throws when no row has this id, so a missing pack comes back as null.
                    var pkg = db.Get<Pack>(id);

                  


                    return pkg;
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

                    var x = db.Table<Pack>().ToList();
                    


                    return x;
                }
                // Every caller enumerates the list, so a read error goes up with its cause, not as null.
                catch { throw; }
            }

        }

        public Task<List<Pack>> getAllAsync()
        {

			return Task.Run(() => getAll());
		}


        /// <summary>
        /// The returned query is not run yet. It runs when enumerated, outside the try, so its
        /// errors reach the caller.
        /// </summary>
        public IQueryable<Pack> Select()
        {
            lock (dbLock)
            {
                try
                {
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

                if (db.Table<Pack>().Any())
                {
                    var idx = db.Table<Pack>().OrderByDescending(p => p.Id).First().Id;
                    return idx;
                }
                return 0;
            }
            catch { return -1; }
        }
    }
}
