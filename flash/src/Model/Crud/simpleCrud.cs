/*
 * Wraps one SQLite connection to database.db3 in the personal folder and inserts, updates, deletes
 * and queries simple rows under a shared lock, turning exceptions into false, 0 or null.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using flash.Model.Table;
using SQLite;
using System.Linq.Expressions;

namespace flash.Model.Crud
{
public class simpleCrud
{
	private SQLiteConnection db;
	private readonly object dbLock = new object();
	
	public simpleCrud()
	{
		var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "database.db3");
		db = new SQLiteConnection(dbPath, true);
		
	}
	
	/// <summary>
	/// Convert.ToBoolean turns the affected-row count into a result, so a row that matches nothing
	/// gives false.
	/// </summary>
	public bool Update(simple entity)
	{
		lock (dbLock)
		{
		try
		{
		return Convert.ToBoolean(db.Update(entity));
		}
		catch {
		return false;
		}
	}
	}
	
	/// <summary>
	/// With autosave false, a transaction is opened if none is active, and later inserts join it
	/// until save() commits.
	/// </summary>
	public int Add(simple entity,bool autosave = true)
	{
		if (autosave) { lock (dbLock) { try {return db.Insert(entity);}catch { return 0; } } }
		
		if(!db.IsInTransaction){db.BeginTransaction();}

		lock (dbLock) {  try{
		return db.Insert(entity);
		}
		catch {
		return 0;
		}
		};

		
	}
	
	/// <summary>
	/// Commits the transaction opened by Add with autosave false.
	/// </summary>
	public void save()
	{
			db.Commit();
	}
	
	public bool Delete(simple entity)
	{
		lock (dbLock)
		{
		try
		{
		return Convert.ToBoolean(db.Delete<simple>(entity.id));
		}
		catch {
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
		return Convert.ToBoolean(db.Delete<simple>(id));
		}
		catch {
		return false;
		}
	}
	}
	
	/// <summary>
	/// Returns null when no row has this id.
	/// </summary>
	public simple Find(int id)
	{
		lock (dbLock)
		{
		return db.Table<simple>().FirstOrDefault(x => x.id == id);
	}
	}

	public IQueryable<simple> Select()
	{
		lock (dbLock) { try {
		
		return db.Table<simple>().AsQueryable();    
		
		} catch { 
		return null;
		} }
	}

	/// <summary>
	/// Exceptions raised while the query is being built return null.
	/// </summary>
	public IQueryable<simple> Where(Expression<Func<simple, bool>> predicate)
	{
		lock (dbLock) { try {
		
		return db.Table<simple>().Where(predicate).AsQueryable();    
		
		} catch { 
		return null;
		} }
	}
	
	public  void Dispose()
	{
		db.Close();
		db.Dispose();
	}
	
	~simpleCrud()
	{
		Dispose();
	}
	
	
	}
}
