using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This indexer hides Dictionary's only when the object is typed as DataRow. Reading a missing
/// column returns null instead of throwing, and writing adds or replaces.
/// </summary>
public class DataRow : Dictionary<string, object>
{
    /// <summary>
    /// Returns the column value by column key
    /// </summary>
    /// <param name="column"></param>
    public new object this[string column]
    {
        get
        {
            if (base.ContainsKey(column)) {
                return base[column];
            } else {
                return null;
            }
        }
        set
        {
            if(base.ContainsKey(column)) {
                base[column] = value;
            } else {
                base.Add(column, value);
            }
        }
    }
}

public class DataTable
{
    public DataTable()
    {
        this.Columns = new List<string>();
        this.Rows = new List<DataRow>();
    }

    public List<string> Columns { get; set; }

    /// <summary>
    /// Stores the data retrieved from the query
    /// </summary>
    public List<DataRow> Rows { get; set; }

    /// <summary>
    /// Returns the row by a specific row position
    /// </summary>
    /// <param name="row"></param>
    public DataRow this[int row]
    {
        get
        {
            // An out-of-range row throws ArgumentOutOfRangeException from List.
            return this.Rows[row];
        }
    }

    /// <summary>
    /// Add a row
    /// </summary>
    public void AddRow(object[] values)
    {
        // A count mismatch throws before anything is added, so Rows never gets a partial row.
        if (values.Length != this.Columns.Count)
        {
            throw new System.IndexOutOfRangeException("The number of values in the row must match the number of column");
        }

        DataRow row = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            // Values map by position: values[0] goes to Columns[0], and so on. A repeated column
            // name keeps the later value.
            row[Columns[i]] = values[i];
        }

        this.Rows.Add(row);
    }
}

public class SqliteException : Exception
{
    public SqliteException(string message)
        : base(message)
    {
    }
}
