/*
 * Runs dbAccess through a full row life cycle on a database file in a new temporary folder. It
 * covers creating a table, inserting rows, selecting by column value, updating by id, deleting and
 * reading the whole table. Integer columns come back as long values.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

public class DbAccessTests
{
	[Fact]
	public void CreatesInsertsSelectsUpdatesAndDeletesRows()
	{
		// The random folder name means each run opens test.db in a folder that has only just been
		// created.
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "dbaccess-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Engine.DataPath);
		dbAccess db = new dbAccess();
		db.OpenDB("test.db");
		db.CreateTable("pets", new Array("petsID", "name", "age"), new Array("integer", "text", "integer"));
		db.InsertInto("pets", new Array(1, "ted", 3));
		// The apostrophe in this value means insert and select must both handle quoting.
		db.InsertInto("pets", new Array(2, "it's", 5));

		ArrayList found = db.SelectWhere("pets", "name", "it's");
		Assert.Single(found);
		Assert.Equal(2L, ((ArrayList)found[0])[0]);

		// Ids and new values are passed as strings. Column 2, age, of row 1 then reads back as 4L.
		db.UpdateValue("pets", "1", "age", "4");
		Assert.Equal(4L, ((ArrayList)db.GetByID("pets", "1")[0])[2]);

		db.DeleteRecord("pets", "2");
		Assert.Single(db.ReadFullTable("pets"));
		db.CloseDB();
	}
}
