/*
 * Writes rows to a semicolon-separated AHW text file. WriteHeader emits the column names as the
 * first line, and ExportLine is then called once per data row to join that row's item values in
 * column order. Both flush the writer after the line they write. A failure inside ExportLine is
 * raised through InvokeOnError with the line number and then reaches the caller as an
 * ApplicationException. ShowErrorNothingToExport raises the NothingToExport code and can store a
 * file name, which ErrorCodeToString later puts in front of that message.
 */
using CommonTools;
using System;
using System.IO;

namespace ACT46ModelImport
{
  /// <summary>
  /// Экспортер аве файлов
  /// </summary>
  public class AhwExport : ExportTextFile
  {
    public enum Errors { ErrorByExportLine = 0, NothingToExport = 1 }

    private const string Delimiter = ";";
    /// <summary>
    /// The same instance is returned by GetColumnsDefinition, so the empty-value option set in the
    /// constructor stays with that definition.
    /// </summary>
    private readonly Ahw.AhwColumnsDefinition ahwColumns = new Ahw.AhwColumnsDefinition();
    /// <summary>
    /// Only ShowErrorNothingToExport sets this, and the value is kept for later calls; a later call
    /// that passes no file name does not clear it.
    /// </summary>
    private string _fileName = string.Empty;

    public AhwExport()
    {
      //для АВЕ пустые поля пропускаем...
      ahwColumns.ColumnsOptions.ValueForNotDefinedData = "";
    }

    public override ColumnsDefinition GetColumnsDefinition
    {
      get { return ahwColumns; }
    }

    public override string GetFilterString()
    {
      return MultiLang.ml.ml_string(20, "AHW-Dateien *.ahw|*.ahw");
    }

    public override string ErrorCodeToString(int errorId)
    {
      string result = MultiLang.ml.ml_string(3, "unbekannt");
      switch ((Errors)errorId)
      {
        case Errors.ErrorByExportLine: result = MultiLang.ml.ml_string(10, "Fehler beim Export "); break;
        // The prefix stays empty until ShowErrorNothingToExport has been given a file name; with
        // "a.ahw" the message becomes "a.ahw: " followed by the translated text.
        case Errors.NothingToExport: result = _fileName + MultiLang.ml.ml_string(11, "Nichts zu exportieren"); break;
        default: throw new ArgumentOutOfRangeException();
      }
      return result;
    }

    public override int LoadType
    {
      get { return 0; }
    }

    public override int ReportId
    {
      get { return 1; }
    }

    public override bool ExportLine(int lineNumber, StreamWriter streamWriter, ExportDataRow dataRow)
    {
      if (streamWriter == null)
      {
        throw new ArgumentNullException("streamWriter");
      }
      bool result = false;
      ColumnsDefinition columns = null;
      if (dataRow != null)
      {
        columns = dataRow.Columns;
      }
      else
      {
        // This is thrown before the try block, so a missing row is not reported through
        // InvokeOnError.
        throw new ArgumentNullException("dataRow");
      }
      try
      {
        if (dataRow != null)
        {
          string line = "";
          for (int i = 0; i < dataRow.Count; i++)
          {
            ExportItem exportItem = dataRow[i];
            // Every item adds a field, even when it is invalid or empty, so positions stay aligned
            // with the header. For example, items "A", an invalid one, "" and "B" give "A;;;B".
            if (i > 0)
            {
              line += Delimiter;
            }
            if (exportItem.Valid)
            {
              string itemValue = exportItem.ItemValue;
              if (itemValue == null)
              {
                itemValue = string.Empty;
              }
              if (itemValue.Length > 0)
              {
                line += itemValue;
              }
            }
          }
          streamWriter.WriteLine(line);
          streamWriter.Flush();
          result = true;
        }
      }
      catch (Exception e)
      {
        // The line number is passed as text together with the ErrorByExportLine code, so the error
        // identifies which row failed.
        CommonTools.ErrorEventArgs errorEventArgs = new CommonTools.ErrorEventArgs(e, (int)Errors.ErrorByExportLine, lineNumber.ToString(), CommonTools.ErrorEventArgs.Severity.NONCRITICAL);
        InvokeOnError(errorEventArgs);
        //искусственно выбрасываем эксепшен, для нормальной обработку ошибок
        throw new ApplicationException();
      }

      return result;
    }

    protected override void ShowErrorNothingToExport(string fileName_ = "")
    {
      if (fileName_.Length > 0)
      {
        _fileName = fileName_ + ": ";
      }
      CommonTools.ErrorEventArgs errorEventArgs = new CommonTools.ErrorEventArgs((int)Errors.NothingToExport, CommonTools.ErrorEventArgs.Severity.NONCRITICAL);
      InvokeOnError(errorEventArgs);
    }

    /// <summary>
    /// формирует содержимое первой строки в ave-файле
    /// </summary>
    /// <param name="lineNumber"></param>
    /// <param name="streamWriter"></param>
    /// <param name="columnsDefinition"></param>
    protected override void WriteHeader(ref int lineNumber, StreamWriter streamWriter, ColumnsDefinition columnsDefinition)
    {
      if (streamWriter == null) throw new ArgumentNullException("streamWriter");
      if (columnsDefinition == null) throw new ArgumentNullException("columnsDefinition");
      string line = "";
      for (int i = 0; i < columnsDefinition.Count; i++)
      {
        ColumnDescription column = columnsDefinition[i];
        if (line.Length > 0)
        {
          line += Delimiter;
        }
        line += column.ExportFieldName;
      }
      streamWriter.WriteLine(line);
      streamWriter.Flush();
      // The counter is passed by reference, so the caller's count already includes the header when
      // the first data row is written.
      lineNumber++;
    }
  }
}
