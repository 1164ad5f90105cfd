/*
 * Stores and queries flashcards in a SQLite file and links cards to tags through a Tag_Card join
 * table. The constructor opens one connection that every method shares. Updates, deletes, adds,
 * Find and the query builders take a private lock, while the tag, pack and identity queries run
 * without it. Add inserts a card, reads last_insert_rowid to get its id, and links each tag title,
 * creating tag rows that are missing. With autosave off, Add leaves a transaction open that save()
 * must commit. Compare treats cards with the same Id as equal, so merged results can be
 * deduplicated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using flash.Model.Table;
using System.IO;
namespace flash.Model.Crud
{
    public class CardCrud
    {
        /// <summary>
        /// The single connection used by every method, including the Task.Run wrappers that query
        /// from pool threads.
        /// </summary>
        private SQLiteConnection db;
        /// <summary>
        /// Only the methods that lock on this object are serialized with each other; the
        /// getCardsByTag overloads, getTagsOfThisCard, getCardsOfThisPack, GetLastIdentity and save
        /// do not take it.
        /// </summary>
        private readonly object dbLock = new object();
        public CardCrud()
        {
            var databasePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var path = Path.Combine(databasePath, "database.db3");
            // Opens database.db3 in the personal folder, creating the file if it is absent; the
            // true flag makes sqlite-net store DateTime values as ticks.
            db = new SQLiteConnection(path, true);
        }

        public bool Update(Card entity)
        {
            lock (dbLock)
            {
                try
                {
                    // db.Update returns the number of rows changed, so a card whose Id matches no
                    // row gives 0 and therefore false; any exception also yields false.
                    return Convert.ToBoolean(db.Update(entity));
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Each tag is queried separately, so a card can be collected several times. Example: tags
        /// 3 and 5 are both on card 10, and card 10 is a favorite, giving three entries; Distinct
        /// with Compare keeps one. Empty tgs with favorite false returns an empty list.
        /// </summary>
        public List<Card> getCardsByTag(List<Tags> tgs,int pkgid,bool favorite)
        {
            List<Card> ls = new List<Card>();
            foreach(Tags tag in tgs)
            {
                ls.AddRange(getCardsByTag(tag.Id,pkgid));
            }
            if (favorite)
            {
                ls.AddRange(db.Table<Card>().Where(p => p.Pack_Id == pkgid && p.favorite));
            }
            return ls.Distinct(new Compare()).ToList();
        }

        /// <summary>
        /// Loads the whole Tag_Card and Card tables into memory, then joins tag id to link and link
        /// to card, keeping cards in pack pkgid. Each card is one object from the single ToList, so
        /// Distinct drops a card reached through several tags.
        /// </summary>
        public List<Card> getCardsByTag(List<int> tgs, int pkgid)
        {
            return (from cr in
                        (from e in (from tags in tgs
                                    join tagCard in (from t in db.Table<Tag_Card>() select t).ToList() on tags equals tagCard.Tag_Id
                                    select new { tags, tagCard })
                         join card in (from c in db.Table<Card>() select c).ToList() on e.tagCard.Card_Id equals card.Id
                         where card.Pack_Id == pkgid
                         select new { e, card }
                                      )
                    select cr.card
                    ).Distinct().ToList();
        }

        /// <summary>
        /// Every card linked to the tag is fetched one by one. The pack filter is applied only
        /// afterwards, in memory, and skips links whose card was deleted with its pack.
        /// </summary>
        public List<Card> getCardsByTag(int tagId,int pkgId)
        {
            List<Card> ls = new List<Card>();
            foreach(Tag_Card tagCard in db.Table<Tag_Card>().Where(p => p.Tag_Id == tagId))
            {
                // Find returns null when no card has that id, so links to deleted cards add nulls
                // that the filter below removes.
                ls.Add(db.Find<Card>(tagCard.Card_Id));
            }

            return ls.Where(p => p != null && p.Pack_Id == pkgId).ToList();
        }

        public Task<List<Card>> getCardsByTagAsync(int tagId, int pkgId)
        {
            // Runs the synchronous query on a thread-pool thread, without taking dbLock.
            return Task.Run(()=> getCardsByTag(tagId,pkgId));
        }

        /// <summary>
        /// Unlike the overloads above, this neither filters by pack nor deduplicates: a card linked
        /// to two of the given tags appears twice.
        /// </summary>
        public List<Card> getCardsByTag(List<Tags> tgs)
        {
            var cards = db.Table<Card>();
            var tagCards = db.Table<Tag_Card>();
            return cards.Join(tagCards,
                                c => c.Id,
                                tc => tc.Card_Id,
                                (card, tagCard) => new { card, tagCard })
                            .Join(tgs,
                                e => e.tagCard.Tag_Id,
                                tags => tags.Id,
                                (e, tags) => e.card)
                            .ToList();
        }

        /// <summary>
        /// Makes one Find per link in link order. A link whose tag row is gone adds a null entry as
        /// it is.
        /// </summary>
        public List<Tags> getTagsOfThisCard(int cardId)
        {
            List<Tags> ls = new List<Tags>();
            foreach (Tag_Card tagCard in db.Table<Tag_Card>().Where(p => p.Card_Id == cardId))
            {
                ls.Add(db.Find<Tags>(tagCard.Tag_Id));
            }

            return ls;
        }

        //Insert the new Card in the database  
        //autosave dice se salvare tutto nel database subito o se fare tante query e salvare alla fine
        //cio' è necessario per il salvataggio di tanti oggetti se si salva uno alla volta classico si incorre in un ritardo
        public bool Add(Card entity, List<String> tags,bool autosave = true)
        {
            if (autosave)
            {
                lock (dbLock)
                {
                    db.Insert(entity);
                    // Read inside the lock right after the insert, so this is the card's own rowid
                    // on this connection; it becomes Card_Id for every link below.
                    int id = db.ExecuteScalar<int>("SELECT last_insert_rowid()");

                    //adding tags
                    if (tags != null)
                    {
                        // The transaction covers only the tag and link writes; the card row
                        // inserted above is already stored.
                        db.BeginTransaction();
                        // The tag is looked up again for each title, so a tag created earlier in
                        // this loop is reused. Example: titles ["a","a"] with no tag "a" create it
                        // once and add two links.
                        foreach (String item in tags)
                        {
                            //getting the tags that is in the database
                            Tags tg = db.Table<Tags>().Where(p => p.title == item).FirstOrDefault();
                            Tag_Card tc = new Tag_Card();
                            if (tg != null)
                            {
                                tc.Tag_Id = tg.Id;
                                tc.Card_Id = id;
                                //inseriamo le relazioni tra il tags esistente e la card
                                db.Insert(tc);
                            }
                            else
                            {
                                tg = new Tags();
                                tg.title = item;
                                db.Insert(tg);
                                // The rowid of the tag just inserted, used as the link's Tag_Id.
                                tc.Tag_Id = db.ExecuteScalar<int>("SELECT last_insert_rowid()");
                                tc.Card_Id = id;
                                db.Insert(tc);
                            }
                        }
                        db.Commit();
                    }
                    return true;
                }
            }
            else
            {//SE autosave è falso devi chiamare sulla fine "save()" per salvare le modifiche
                // Begun outside the lock, and only when none is open, so a run of calls with
                // autosave false shares one transaction until save() commits it.
                if (!db.IsInTransaction)
                    db.BeginTransaction();
                lock (dbLock)
                {
                    //getting all current tags
                    // The tag titles are read once, before any inserts. Tags created later in this
                    // call are not part of this list.
                    List<Tags> tgs = db.Table<Tags>().ToList();
                    db.Insert(entity);
                    int cardId = db.ExecuteScalar<int>("SELECT last_insert_rowid()");

                    //adding tags
                    if (tags != null)
                    {
                        // Because tgs is not refreshed, a new title repeated in the same call is
                        // inserted again. Example: ["x","x"] with no tag "x" creates two tag rows
                        // titled x, each with one link.
                        foreach (String item in tags)
                        {
                            //getting the tags that is in the database
                            Tags tg = tgs.Where(p => p.title == item).FirstOrDefault();
                            Tag_Card tc = new Tag_Card();
                            if (tg != null)
                            {
                                tc.Tag_Id = tg.Id;
                                tc.Card_Id = cardId;
                                //inserting relazioni between tag and the card
                                db.Insert(tc);
                            }
                            else
                            {
                                tg = new Tags();
                                tg.title = item;
                                db.Insert(tg);
                                tc.Tag_Id = db.ExecuteScalar<int>("SELECT last_insert_rowid()");
                                tc.Card_Id = cardId;
                                db.Insert(tc);
                            }
                        }
                    }
                    // Nothing is committed yet; the rows are visible on this connection but
                    // persist only after save().
                    return true;
                }
            }
        }

        //save all
        public void save()
        {
            // Ends the batch transaction opened by Add with autosave false; runs without dbLock.
            db.Commit();
        }

        //Delete a specific Card by passed object  
        public bool Delete(Card entity)
        {
            lock (dbLock)
            {
                try
                {
                    // Deletes by primary key only. Tag_Card links to the card stay, which is why
                    // getCardsByTag(int,int) skips cards that Find cannot locate.
                    return Convert.ToBoolean(db.Delete<Card>(entity.Id));

                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        //Delete a specific Card by passed id 
        public bool Delete(int id)
        {
            lock (dbLock)
            {
                try
                {
                    // Zero rows deleted (unknown id) and exceptions both return false.
                    return Convert.ToBoolean(db.Delete<Card>(id));
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        public Card Find(int id)
        {
            lock (dbLock)
            {
                try
                {
                    // sqlite-net Find returns null when no row has this key; exceptions are also
                    // turned into null.
                    return db.Find<Card>(id);
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        //Here we return the dtabase table as IQueryable to quickly convert them to a List  
        public System.Linq.IQueryable<Card> Select()
        {
            lock (dbLock)
            {
                try
                {
                    // The query is deferred: the lock covers only building it, and the rows are
                    // read later when the caller enumerates, outside the lock.
                    return db.Table<Card>().AsQueryable();
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        public System.Linq.IQueryable<Card> Where(Expression<Func<Card, bool>> predicate)
        {
            lock (dbLock)
            {
                try
                {
                    // sqlite-net turns the predicate into SQL when the result is enumerated, again
                    // outside the lock.
                    return db.Table<Card>().Where(predicate).AsQueryable();
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        public Task<List<Card>> getCardsOfThisPackAsync(int packId)
        {
            return Task.Run(() => getCardsOfThisPack(packId));
        }

        public List<Card> getCardsOfThisPack(int packId)
        {
            // The pack filter is translated into a SQL WHERE, so only that pack's rows are loaded.
            return db.Table<Card>().Where(p=>p.Pack_Id == packId).ToList();
        }

        /// <summary>
        /// Returns 0 for an empty table and -1 on any error; otherwise Last() enumerates the table
        /// and returns the Id of the final row read.
        /// </summary>
        public int GetLastIdentity()
        {
            try
            {
                if (db.Table<Card>().Any())
                {
                    return db.Table<Card>().Last().Id;
                }
                return 0;
            }
            catch(Exception ex)
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Equality by Id alone, used by getCardsByTag(List&lt;Tags&gt;,int,bool) to merge per-tag
    /// results with favorites.
    /// </summary>
    public class Compare : IEqualityComparer<Card>
    {
        //You can use this class to compare specific cards
        public bool Equals(Card x, Card y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(Card obj)
        {
            // Hashing the same Id that Equals compares keeps equal cards in one bucket, which
            // Distinct relies on.
            return obj.Id.GetHashCode();
        }
    }
}
