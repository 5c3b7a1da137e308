/*
 * Wraps a DataSet that derived classes rebuild as a schema. InitializeIt empties it, then
 * protected helpers add tables and non-nullable typed columns, set primary keys, and later look up
 * tables and rows. Rows are found or created by primary-key values, or filtered by a text
 * expression built from key values. Both of those match keys to columns by position, so key
 * columns must come first and in key order. The DataSet passed to the constructor is held by
 * reference and changed in place.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace QuoteEvaluation
{
	public abstract class FinancialDataSet
	{
		protected DataSet dataSet;

		protected FinancialDataSet(DataSet dataSet)
		{
			this.dataSet = dataSet;
		}

		/// <summary>
		/// Empties the DataSet in three steps: rows, then relations, then each table. Relations go
		/// before tables because CanRemove refuses a table that still takes part in one.
		/// </summary>
		public virtual void InitializeIt()
		{
			dataSet.Clear();
			dataSet.Relations.Clear();

			// The tables are copied into an array so that removing them does not change the
			// collection being looped over.
			DataTable[] tables = new DataTable[dataSet.Tables.Count];
			dataSet.Tables.CopyTo(tables, 0);

			foreach (DataTable dt in tables)
			{
				if (dataSet.Tables.CanRemove(dt))
				{
					dataSet.Tables.Remove(dt);
				}
				else
				{
					throw new Exception("" + "Unable to remove the Table: '" + dt.TableName + "' in the 'FinancialDataSet.InitializeIt()' method.");
				}
			}
	    }

		protected DataTable addTableToDataSet(string tableName) 
		{			
			DataTable dataTable = new DataTable(tableName);
			dataSet.Tables.Add(dataTable);

			return dataTable;
		}

		/// <summary>
		/// Every column helper sets AllowDBNull to false. The bool, int, double and date helpers
		/// also give a DefaultValue so new rows are valid, but this string helper only caps the
		/// length, so a string column must be filled before its row is added.
		/// </summary>
		protected DataColumn addColumnToTable_String(DataTable datatable, string columnName, int maxLength)
		{
			DataColumn dataColumn = new DataColumn(columnName, Type.GetType("System.String"));
			dataColumn.AllowDBNull = false;
			dataColumn.MaxLength = maxLength;
			datatable.Columns.Add(dataColumn);

			return dataColumn;
		}
		protected DataColumn addColumnToTable_Bool(DataTable datatable, string columnName, bool defaultValue)
		{
			DataColumn dataColumn = new DataColumn(columnName, Type.GetType("System.Boolean"));
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = defaultValue;
			datatable.Columns.Add(dataColumn);

			return dataColumn;
		}
		protected DataColumn addColumnToTable_Int(DataTable datatable, string columnName, int defaultValue)
		{
			DataColumn dataColumn = new DataColumn(columnName, Type.GetType("System.Int32"));
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = defaultValue;
			datatable.Columns.Add(dataColumn);

			return dataColumn;
		}
		protected DataColumn addColumnToTable_Double(DataTable datatable, string columnName, double defaultValue)
		{
			DataColumn dataColumn = new DataColumn(columnName, Type.GetType("System.Double"));
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = defaultValue;
			datatable.Columns.Add(dataColumn);

			return dataColumn;
		}
		protected DataColumn addColumnToTable_DateTime(DataTable datatable, string columnName, System.DateTime defaultValue)
		{
			DataColumn dataColumn = new DataColumn(columnName, Type.GetType("System.DateTime"));
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = defaultValue;
			datatable.Columns.Add(dataColumn);

			return dataColumn;
		}

		/// <summary>
		/// Must be called before the row lookup helpers, since Rows.Contains and Rows.Find need a
		/// primary key on the table.
		/// </summary>
		protected void setPrimaryKeyToTable(DataTable datatable, DataColumn[] dataColumns)
		{
			datatable.PrimaryKey = dataColumns;
		}

		/// <summary>
		/// Throws instead of returning null when the name is absent.
		/// </summary>
		protected DataTable pointToTheDataTableNamed(string dataTableName)
		{
			if (dataSet.Tables.Contains(dataTableName))
			{
				return dataSet.Tables[dataTableName];
			}
			else
			{
				throw new Exception("Unable to find the DataTable : '" + dataTableName + "' in the FinancialDataSet of the bank.");
			}
		}

		/// <summary>
		/// Returns the row whose primary key equals keys, or adds a new one. keys must hold one
		/// value per key column, in key order.
		/// </summary>
		protected DataRow pointToDataRowByKeysOrCreateIt(DataTable dataTable, object[] keys)
		{
			DataRow currentDataRow;

			try
			{
				// Search the index of the current DataRow (quoteID) in the 'dataTable' (QuoteTable)
				if (dataTable.Rows.Contains(keys))
				{
					currentDataRow = dataTable.Rows.Find(keys);
				}
				else
				{
					DataRow newDataRow = dataTable.NewRow();

					// The new row takes keys in its first columns by position, so the key columns
					// must be the table's leading columns; other columns take their defaults. For
					// example, keys {"Q1"} sets column 0 to "Q1".
					for (int i = 0; i < keys.Length; i++)
					{
						newDataRow[i] = keys[i]; // cf. 'newRow["QuoteID"] = quoteID;'
					}

					dataTable.Rows.Add(newDataRow);
					currentDataRow = newDataRow;
				}
			}
			catch(Exception exception)
			{
				// A failure is written to the trace before it is raised again to the caller.
				Trace.WriteLine(exception.Message);
				throw exception;
			}

			return currentDataRow;
		}

		protected DataRow pointToDataRowByKeyOrCreateIt(DataTable dataTable, Object key)
		{
			return pointToDataRowByKeysOrCreateIt(dataTable, new Object[] {key});
		}

		/// <summary>
		/// Unlike the lookup above, this needs no primary key: it filters with DataTable.Select on
		/// the first keys.Length columns.
		/// </summary>
		protected DataRow[] selectDataRowsByWellRankedPrimaryKeys(DataTable dataTable, object[] keys)
		{
			// Search for previous existing item(s) with the same WellRankedKey (e.g. AssetID) ; normally only one, to my opinion
			string expression = "";

			for (int i = 0; i < keys.Length; i++)
			{
				string keyAsString;

				if (keys[i] is string)
				{
					keyAsString = (string)keys[i];
				}
				else if (keys[i] is bool)
				{
					keyAsString = ((bool)keys[i] == true ? "TRUE" : "FALSE");
				}
				else if (keys[i] is int)
				{
					keyAsString = ((int)keys[i]).ToString();
				}
				else if (keys[i] is double)
				{
					// Double and DateTime values use invariant formats so the expression text does
					// not depend on the current culture.
					keyAsString = ((double)keys[i]).ToString(NumberFormatInfo.InvariantInfo);
				}
				else if (keys[i] is System.DateTime)
				{
					keyAsString = ((System.DateTime)keys[i]).ToString(DateTimeFormatInfo.InvariantInfo);
				}
				else
				{
					throw new Exception("Unexpected type of column in FinancialDataSet.SelectDataRowsByKeys(...): '" + keys[i].GetType().ToString() + "'.");
				}

				// Every value is quoted and its inner single quotes are doubled. For example, keys
				// {"AB", 3} on columns AssetID and Rank give "AssetID = 'AB' AND Rank = '3'" after
				// trimming.
				expression = expression + dataTable.Columns[i].ColumnName + " = '" + keyAsString.Replace("'", "''") + "' AND ";
			}

			// Drops the final " AND " (five characters). With no keys the string is empty and
			// Substring throws.
			expression = expression.Substring(0, expression.Length-5);

			return dataTable.Select(expression);
		}
	}
}
