/*
 * Parses one line of a semicolon-separated AHW file into an ImportDataRow. ImportLine strips
 * quotes, splits the line into at most 32 fields, shortens selected fields, and then requires
 * exactly 32 fields and as many columns. Each field is then validated against its
 * ColumnDescriptionImport and added trimmed. The first line of the file is treated as the header
 * and yields no data. Count errors are kept in lastError, other errors are raised at once through
 * InvokeOnError, and most failures end in an ApplicationException thrown to the caller. A value
 * its column rejects instead gets a detailed message, and the method returns false. Number and
 * date formats come from the culture passed at construction or to SetCultureInfo.
 */
using System;
using System.Globalization;
using CommonTools;

namespace ACT46ModelImport
{
  public class AhwImport : ImportFileBase
  {
    /// <summary>
    /// The values run from 0 to 5 in declaration order. ErrorInLine is 0, which is also the code
    /// ImportLine uses for per-field errors.
    /// </summary>
    public enum Errors { ErrorInLine, WrongLineFormat, WrongColumnsCount, MandatoryFieldAbsent, WrongDate, WrongNumericFormat }
    
    private static readonly char[] Delimiters = { ';' };
    /// <summary>
    /// This field is static, so calling SetCultureInfo on any instance changes what DateInfo and
    /// NumberFormatInfo return for every instance.
    /// </summary>
    private static NumberFormatInfo numberFormatInfo;
    private static readonly int[] mandatoryFieldsPosition = { 0, 8, 9, 10, 13, 23 };
    private static DateTimeFormatInfo dateFormatInfo;

    /// <summary>
    /// Unlike the static format fields, this is kept per instance. It is assigned to each import
    /// column before that column validates its value.
    /// </summary>
    private CultureInfo cultureInfo = null;
    private Ahw.AhwColumnsDefinition ahwColumns = new Ahw.AhwColumnsDefinition();
    /// <summary>
    /// Holds an error prepared by a row-level check, and it is raised only when IsValid fails.
    /// ImportLine resets it for each line so that an earlier line's error is not raised again.
    /// </summary>
    private ErrorEventArgs lastError = null;

    /// <summary>
    /// текущая строка импорта
    /// </summary>
    private string lastImportLine = "";

    public AhwImport(CultureInfo cultureInfo)
    {
      SetCultureInfo(cultureInfo);
    }

    public AhwImport()
    {
      // AHW files hold German numbers and dates, which ImportItem converts as German
      CultureInfo ci = new CultureInfo("de-DE");
      SetCultureInfo(ci);
    }

    public void SetCultureInfo(CultureInfo cultureInfo)
    {
      this.cultureInfo = cultureInfo;
      numberFormatInfo = cultureInfo.NumberFormat;
      dateFormatInfo = cultureInfo.DateTimeFormat;
    }

    public DateTimeFormatInfo DateInfo
    {
      get { return dateFormatInfo; }
    }

    public NumberFormatInfo NumberFormatInfo
    {
      get { return numberFormatInfo; }
    }

    public override bool ImportLine(int lineNumber, string line, ref ImportDataRow dataRow)
    {
      bool result = false;

      // Splitting and shortening run before the header check, so they also run on the first line.
      string[] stringArr = SplitLine(line);
      stringArr = CutFields(stringArr);

      // Combines the header text with the raw line; this text is reused by each row-level error
      // raised for this line.
      lastImportLine = string.Format(MultiLang.ml.ml_string(2, "Zeile {0}\n'{1}'"), lineNumber, line);
      ColumnsDefinition columns = null;
      if (dataRow != null)
      {
        columns = dataRow.Columns;
      }
      else
      {
        throw new ArgumentNullException("dataRow");
      }
      lastError = null;

      // The header line returns false with no error raised, and nothing is added to dataRow.
      if (lineNumber == 1)
      {
        return false;
      }
      else
      {
        if (IsValid(stringArr))
        {
          try
          {
            int index = 0;
            if (columns != null)
            {
              // IsValid already demanded 32 fields, so this check fails when the column definition
              // does not have exactly 32 columns.
              if (columns.Count != stringArr.Length)
              {
                ErrorEventArgs errorEventArgs = new ErrorEventArgs((int)Errors.WrongColumnsCount, lastImportLine, ErrorEventArgs.Severity.NONCRITICAL);
                InvokeOnError(errorEventArgs);
                //искусственно выбрасываем эксепшен, для нормальной обработку ошибок
                throw new ApplicationException();
              }
              foreach (string str in stringArr)
              {
                // A column that is not an import description adds no item but still advances
                // index, so the row can hold fewer items than there were fields.
                ColumnDescriptionImport column = columns[index] as ColumnDescriptionImport;
                if (column != null)
                {
                  column.CultureInfo = cultureInfo;
                  ColumnDescriptionImport.ErrorType errorType;
                  ImportItem importItem = new ImportItem(column);
                  importItem.Valid = true;
                  string trim = str.Trim();
                  importItem.ItemValue = trim;
                  if (column.IsValid(trim, out errorType))
                  {
                    importItem.Valid = true;
                    importItem.ItemValue = trim;
                  }
                  else
                  {
                    // A sequential number that its column rejects is still kept if it parses as an
                    // int. For example, "12" is accepted even if the column's own check refuses
                    // it.
                    if (column.Name == "SequentialNumber" && int.TryParse(trim, out _))
                    {
                        importItem.Valid = true;
                        importItem.ItemValue = trim;
                    }
                    else
                    {
                      importItem.Valid = false;
                      string errorDetail = DescribeColumnError(errorType, column.ExportFieldName);
                      string errorText = string.Format(MultiLang.ml.ml_string(69, "Zeile {0}\n'{1}'\n'{2}' - {3}"), lineNumber, line, str, errorDetail);
                      ErrorEventArgs errorEventArgs = new ErrorEventArgs(0, errorText, ErrorEventArgs.Severity.NONCRITICAL);
                      InvokeOnError(errorEventArgs);
                      // This returns without an exception, and the items already added for earlier
                      // fields stay in dataRow.
                      return false;
                    }

                  }
                  dataRow.Add(importItem);
                }
                index++;
              }
              result = true;
            }
          }
          catch (ApplicationException)
          {
            // Rethrows the deliberate exceptions unchanged so they are not reported a second time
            // as ErrorInLine below. This clause must stay ahead of the general one.
            throw;
          }
          catch (Exception e)
          {
            ErrorEventArgs errorEventArgs = new ErrorEventArgs(e, (int)Errors.ErrorInLine, lastImportLine, ErrorEventArgs.Severity.NONCRITICAL);
            InvokeOnError(errorEventArgs);
            //искусственно выбрасываем эксепшен, для нормальной обработку ошибок
            throw new ApplicationException();
          }
        }
        else
        {
          // CheckCountFields sets lastError when the field count is wrong; without a stored error,
          // only the exception is thrown.
          if (lastError != null)
          {
            InvokeOnError(lastError);
          }
          //искусственно выбрасываем эксепшен, для нормальной обработку ошибок
          throw new ApplicationException();
        }
      }
      return result;
    }

    public override string GetFilterString()
    {
      return MultiLang.ml.ml_string(20, "AHW-Dateien *.ahw|*.ahw");
    }

    public override ColumnsDefinition GetColumnsDefinition
    {
      get { return ahwColumns; }
    }

    public override string ErrorCodeToString(int errorId)
    {
      string result = MultiLang.ml.ml_string(3, "unbekannt");
      // Each enum value maps to its own translated resource id, from 4 to 9. Any other code throws
      // ArgumentOutOfRangeException.
      switch ((Errors)errorId)
      {
        case Errors.ErrorInLine: result = MultiLang.ml.ml_string(4, "Fehler in der Zeile"); break;
        case Errors.WrongLineFormat: result = MultiLang.ml.ml_string(5, "Falsches Zeilenformat"); break;
        case Errors.WrongColumnsCount: result = MultiLang.ml.ml_string(6, "Falschen Spaltenanzahl "); break;
        case Errors.MandatoryFieldAbsent: result = MultiLang.ml.ml_string(7, "Pflichtfeld fehlt"); break;
        case Errors.WrongDate: result = MultiLang.ml.ml_string(8, "Falsches Datum "); break;
        case Errors.WrongNumericFormat: result = MultiLang.ml.ml_string(9, "Falsches numerisches Format "); break;
        default: throw new ArgumentOutOfRangeException();
      }
      return result;
    }

    private bool IsValid(String[] str)
    {
      // Only the field count is checked here; the 32 matches the split limit used in SplitLine.
      return (CheckCountFields(str, 32));
    }

    private string[] CutFields(string[] arr)
    {
      if (arr == null)
      {
        return arr;
      }
      // Each pair is a field index and its maximum length, for example field 0 with 25 and field 8
      // with 4. Fields not listed are left as they are.
      int[,] positionLenght = { 
                                { 0, 25 },
                                { 1, 30 },
                                { 2, 40 },
                                { 3, 40 },
                                { 4, 40 },
                                { 5, 15 },
                                { 6, 15 },
                                { 7, 15 },
                                { 8, 4 },
                                { 10, 6 },
                                { 12, 1 },
                                { 14, 26 },
                                { 16, 5 },
                                { 17, 5 },
                                { 19, 5 },
                                { 22, 1 },
                                { 23, 11 },
                              };
      try
      {
        for (int i = 0; i < positionLenght.GetLength(0); i++)
        {
          // Each listed field is replaced by the result of ImportTools.CutLongerAs applied with
          // that field's limit.
          arr[positionLenght[i, 0]] = ImportTools.CutLongerAs(arr[positionLenght[i, 0]], positionLenght[i, 1]);
        }
      }
      catch
      {
        // A line with 23 fields or fewer throws at the first missing index. The fields changed up
        // to that point keep their new values, and the array is returned for the count check to
        // reject.
        return arr;
      }
      return arr;
    }

    private string[] SplitLine(string s)
    {
      if (s != null)
      {
        // Double quotes are removed anywhere in the line, including inside values, before the line
        // is split.
        string input = s.Replace("\"", "");
        // The limit of 32 puts any extra delimiters into the last piece. A line with 33 fields
        // that ends in "x;y" yields 32 pieces, and the last one is "x;y".
        string[] words1 = input.Split(Delimiters, 32, StringSplitOptions.None);
        // Removing the delimiters from that last piece merges the extra fields, so "x;y" becomes
        // "xy" and the line still passes the 32-field check.
        words1[words1.Length - 1] = RemoveFieldDelimiterFromLastFieldValue(words1[words1.Length - 1]);
        return words1;
      }
      return null;
    }

    private string RemoveFieldDelimiterFromLastFieldValue(String lastField)
    {
      return lastField.Replace(Delimiters[0].ToString(), "");
    }

    private bool CheckCountFields(string[] str, int anzahl)
    {
      bool result = (str.Length == anzahl);
      if (result == false)
      {
        // The error is stored here rather than raised; ImportLine raises it after IsValid fails.
        lastError = new ErrorEventArgs((int)Errors.WrongColumnsCount, lastImportLine, ErrorEventArgs.Severity.NONCRITICAL);
      }
      return result;
    }

    private string FormatInputFields(string[] str)
    {
      string output = "";
      int i = 0;
      foreach (String item in str)
      {
        output += string.Format("{0,2} :{1}\n", i, item);
        i++;
      }
      return output;
    }
        
    private bool CheckMandatoryFields(string[] str)
    {
      bool result = true;

      int i = -1;

      try
      {
        for (int iCounter = 0; iCounter < mandatoryFieldsPosition.Length; iCounter++)
        {
          i = mandatoryFieldsPosition[iCounter];
          if (str[i] == "")
          {
            result = false;
            break;
          }
        }
      }
      catch
      {
        result = false;
      }
      if (result == false)
      {
        //error
        string formatString = FormatInputFields(str);
        lastError = new ErrorEventArgs((int)Errors.MandatoryFieldAbsent, 
          string.Format(MultiLang.ml.ml_string(66, "Feld Pos. {0}\n{1}\n{2}"), i, lastImportLine, formatString), ErrorEventArgs.Severity.NONCRITICAL);
      }
      return result;
    }
        
    private bool CheckDateFileds(string[] s)
    {
      int[] mandatoryFieldsPosition = {15, 18, 28, 30} ;
      bool result = true;
      for (int i = 0; i < mandatoryFieldsPosition.GetLength(0); i++)
      {
        int position = mandatoryFieldsPosition[i];
        if (s[position] != "")
        {
          if (!ImportTools.IsDateTime(s[position], DateInfo))
          {
            result = false;
            break;
          }
        }
        else
        {
          s[position] = (new DateTime()).ToString();
        }
      }
      if (result == false)
      {
        lastError = new ErrorEventArgs((int)Errors.WrongDate, lastImportLine, ErrorEventArgs.Severity.NONCRITICAL);
      }

      return result;
    }
    
    private bool CheckNumericFields(string[] str)
    {
      bool result = true;
      int[,] list_nCountBefore_nCountAfter_PosInLine = {
                                                              {9,3,0},
                                                              {11,7,3},
                                                              {13,8,4},
                                                              {24,10,0},
                                                              {25,10,0},
                                                              {26,7,3},
                                                              {27,7,3},
                                                              {29,7,3},
                                                              {31,7,3},
                                                           };

      string checkedValue = "";
      int iCheckedPosInLine = -1;
      int i = 0;
      while (i< list_nCountBefore_nCountAfter_PosInLine.GetLength(0))
      {
        try
        {

          iCheckedPosInLine = list_nCountBefore_nCountAfter_PosInLine[i,0];
          checkedValue = str[iCheckedPosInLine];

          checkedValue = checkedValue.Trim();
          checkedValue = checkedValue.TrimStart(' ');
          if (checkedValue != "")
          {
            bool isValid = ImportTools.CheckNumericFormat(checkedValue, list_nCountBefore_nCountAfter_PosInLine[i, 1], list_nCountBefore_nCountAfter_PosInLine[i, 2], NumberFormatInfo);
            if (!isValid)
            {
              result = false;
              break;
            }
          }
        }
        catch
        {
          result = false;
        }
        i++;
      }
      if (result == false && checkedValue.Length > 0)
      {
        //error
        lastError = new ErrorEventArgs((int)Errors.WrongNumericFormat, 
          string.Format(MultiLang.ml.ml_string(64, "Feld '{0}' an Pos {1}\n{2}"), checkedValue, iCheckedPosInLine, lastImportLine), ErrorEventArgs.Severity.NONCRITICAL);
      }
      return result;
    }
  }
}
