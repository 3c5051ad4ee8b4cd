/*
 * Holds the ordered transfer items for one row. It is typed by the concrete row class through
 * TThis, so IsEqual accepts only rows of that same type. Columns returns the definition the row
 * was built with.
 */
using System.Collections.Generic;

namespace ACT46ModelImport
{
  public class DataRow<TThis, TItem> where TThis : DataRow<TThis, TItem> where TItem : TransferDataItem
  {
    private readonly ColumnsDefinition columnsDefinition;
    protected readonly List<TItem> dataRow = new List<TItem>();

    public DataRow(ColumnsDefinition columnsDefinition)
    {
      this.columnsDefinition = columnsDefinition;
    }

    /// <summary>
    /// Compares items position by position and returns true only when the counts match and every
    /// item is equal; two empty rows count as equal.
    /// </summary>
    public bool IsEqual(TThis compareObj)
    {
      bool result = false;
      int i = 0;
      if (compareObj.Count == Count)
      {
        for (int iColumn = 0; iColumn < Count; iColumn++)
        {
          TItem exportRowItem = dataRow[iColumn];
          if (exportRowItem.IsEqual(compareObj[iColumn]))
          {
            i++;
          }
        }

        result = i == Count;
      }
      return result;
    }

    public void Add(TItem column)
    {
      dataRow.Add(column);
    }

    public ColumnsDefinition Columns
    {
      get { return columnsDefinition; }
    }

    public int Count
    {
      get { return dataRow.Count; }
    }

    public TItem this[int index]
    {
      get
      {
        return dataRow[index];
      }
    }
  }
}
