using UnityEngine;
using System.Collections;
using Mono.Data.Sqlite;
using System;

[System.Serializable]
public class dbAccess{
	
	private string connection;
	private SqliteConnection dbcon;
	private SqliteCommand dbcmd;
	private SqliteDataReader reader;
	
	//load a database
	public virtual void OpenDB(string fileName){
		// No separator is inserted, so the documents path must end with one or fileName must begin
		// with one.
		connection = "URI=file:" + ApplicationPath.GetDocumentsPath() + fileName; // we set the path to wherever the database is
		
		dbcon = new SqliteConnection(connection);
		dbcon.Open();

	}
	
	//Query with the text query
	public virtual SqliteDataReader BasicQuery(string query, bool r){
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		reader = dbcmd.ExecuteReader();
		return reader;
	}
			
	//read the full table tablename	
	public virtual ArrayList ReadFullTable(string tableName){
		
		string query;
		
		//the line of text we will execute
		query = "SELECT * FROM " + tableName;
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		reader = dbcmd.ExecuteReader();
		
		//an Arraylist of Arraylists where the data is stored
		ArrayList rows = new ArrayList();
		
		//loop through every entry and save it into an Arraylist
		//then append this Arraylist to the primary one
		while(reader.Read()){
			ArrayList row= new ArrayList();
			int i;
			for(i=0;  i < reader.FieldCount; i++){
				row.Add(reader.GetValue(i));
			}
			rows.Add(row);
		}
		return rows;
	}
	
	//delete the entire content of table tableName
	public virtual void DeleteTableContents(string tableName){
		string query;
		query = "DELETE FROM " + tableName;
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		reader = dbcmd.ExecuteReader();
	}
	
	//delete a specific record, specified by ID
	public virtual void DeleteRecord(string tableName, string id){
		string query;
		// The key column is the table name plus "ID", so table "Player" matches column "PlayerID".
		// A null id is bound as an empty string.
		query = "DELETE FROM " + tableName + " WHERE " + tableName + "ID = @id";
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		dbcmd.Parameters.AddWithValue("@id", id ?? "");
		reader = dbcmd.ExecuteReader();
	}
		
	//create a new table tableName with given fields and their types
	public virtual void CreateTable(string name, UnityScript.Lang.Array col, UnityScript.Lang.Array colType){
		string query;
		// col and colType are parallel, col needs at least one entry and colType needs as many as
		// col. For example, col ["a","b"] and colType ["INT","TEXT"] give "CREATE TABLE t(a INT, b
		// TEXT)".
		query = "CREATE TABLE " + name + "(" + col[0] + " " + colType[0];
		for(int j=1; j <col.length; j++){
			query += ", " + col[j] + " " + colType[j];
		}
		query += ")";
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		reader = dbcmd.ExecuteReader();
	}
	
	//insert 'value'  into table 'tableName' in column colName
	public virtual void InsertIntoSingle(string tableName, string colName, string value){
		string query;
		query = "INSERT INTO " + tableName + "(" + colName + ") " + "VALUES (@value)";
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		dbcmd.Parameters.AddWithValue("@value", value ?? "");
		reader = dbcmd.ExecuteReader();
	}
	
	//insert values into the fields specified in col
	public virtual void InsertIntoSpecific(string tableName, UnityScript.Lang.Array col, UnityScript.Lang.Array values){
		string query;
		query = "INSERT INTO " + tableName + "(" + col[0];
		for(int j=1; j < col.length; j++){
			query = query + ", " + col[j];
		}
		// The placeholder count follows values while the column count follows col, so both arrays
		// must be the same length. Two values give "VALUES (@v0, @v1)".
		query = query + ") VALUES (@v0";
		for(int j=1; j < values.length; j++){
			query = query + ", @v" + j;
		}
		query = query + ")";
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		for(int j=0; j < values.length; j++){
			dbcmd.Parameters.AddWithValue("@v" + j, values[j]);
		}
		reader = dbcmd.ExecuteReader();

	}
	
	//insert 'values' into table 'tableName', need to be in the right order
	public virtual void InsertInto(string tableName, UnityScript.Lang.Array values){
		string query;
		// Without a column list, values must cover every column in table order.
		query = "INSERT INTO " + tableName + " VALUES (@v0";
		for(int j=1; j <values.length; j++){
			query = query + ", @v" + j;
		}
		query = query + ")";
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		for(int j=0; j < values.length; j++){
			// A "NULL" value (a default ID) stays SQL NULL, so an integer primary key numbers the row.
			dbcmd.Parameters.AddWithValue("@v" + j, "NULL".Equals(values[j]) ? (object)DBNull.Value : values[j]);
		}
		reader = dbcmd.ExecuteReader();
	}
	
	//select the colomn or columns where field has the value value
	public virtual ArrayList SelectWhere(string tableName, string field, string value){
		string query;
		query = "SELECT * FROM "+ tableName + " WHERE " + field + " = @value";

		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		dbcmd.Parameters.AddWithValue("@value", value ?? "");

		reader = dbcmd.ExecuteReader();
		
		ArrayList rows = new ArrayList();
		
		while(reader.Read()){
			ArrayList row= new ArrayList();
			int i;
			for(i=0;  i < reader.FieldCount; i++){
				row.Add(reader.GetValue(i));
			}
			rows.Add(row);
		}
		return rows;
	}
	
	public virtual ArrayList SelectLike(string tableName, string field, string value){
		string query;
		// This matches value anywhere in the field, and a % or _ inside value still acts as a LIKE
		// wildcard.
		query = "SELECT * FROM "+ tableName + " WHERE " + field + " LIKE '%' || @value || '%'";

		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		dbcmd.Parameters.AddWithValue("@value", value ?? "");

		reader = dbcmd.ExecuteReader();
		
		ArrayList rows = new ArrayList();
		
		while(reader.Read()){
			ArrayList row= new ArrayList();
			int i;
			for(i=0;  i < reader.FieldCount; i++){
				row.Add(reader.GetValue(i));
			}
			rows.Add(row);
		}
		return rows;
	}
	
	/// <summary>
	/// Returns a list of rows, which is empty when no record has this ID.
	/// </summary>
	public virtual ArrayList GetByID(string tableName, string id){
		string query;
		query = "SELECT * FROM "+ tableName + " WHERE " + tableName + "ID = @id";
		
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		dbcmd.Parameters.AddWithValue("@id", id ?? "");
		
		reader = dbcmd.ExecuteReader();
		
		ArrayList rows = new ArrayList();
		
		while(reader.Read()){
			ArrayList row = new ArrayList();
			int i;
			for(i=0; i<reader.FieldCount; i++){
				row.Add(reader.GetValue(i));
			}
			rows.Add(row);
		}
		return rows;
	}
	
	//closes the database
	public virtual void CloseDB(){
		// Close the reader, then the command, then the connection. dbcon is used unchecked, so
		// OpenDB must have run since the last CloseDB.
		if(reader != null) reader.Close();
		reader = null;
		
		if(dbcmd != null) dbcmd.Dispose();
		dbcmd = null;
		dbcon.Close();
		dbcon = null;
	}
	
	//update the record with ID recordID with values
	// field - value pairs stored in to seperate arrays
	public virtual void UpdateRecord(string tableName, string recordID, UnityScript.Lang.Array fieldNames, UnityScript.Lang.Array values){
		string query;
		query = "UPDATE " + tableName + " SET ";
		// fieldNames and values are parallel, so ["hp","xp"] gives "SET hp = @v0,xp = @v1". The
		// row is found by the tableName + "ID" column, as in DeleteRecord.
		for(var i=0; i < fieldNames.length; i++){
			query = query + fieldNames[i] + " = @v" + i;
			if(i < (fieldNames.length -1)){
				query = query + ",";
			}
		}
		query = query + " WHERE " + tableName + "ID = @id";
		
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		for(var i=0; i < fieldNames.length; i++){
			dbcmd.Parameters.AddWithValue("@v" + i, values[i]);
		}
		dbcmd.Parameters.AddWithValue("@id", recordID ?? "");
		reader = dbcmd.ExecuteReader();
	}
	
	//update the value colName in table tableName where ID = recordID to value
	public virtual void UpdateValue(string tableName, string recordID, string colName, string value){
		string query;
		query = "UPDATE " + tableName + " SET " + colName + "=@value WHERE " + tableName + "ID = @id";
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		dbcmd.Parameters.AddWithValue("@value", value ?? "");
		dbcmd.Parameters.AddWithValue("@id", recordID ?? "");
		reader = dbcmd.ExecuteReader();
	}
}
