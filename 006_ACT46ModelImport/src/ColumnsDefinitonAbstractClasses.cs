/*
 * Defines the column model shared by import and export. ColumnsDefinition keeps an ordered list of
 * ColumnDescription objects and can bind each one, through reflection, to a public property of a
 * data object that has the same name as its ExportFieldName. Each abstract description class fixes
 * one column kind by overriding ItemType and, in most cases, NumericDescription and FieldLength.
 * Every constructor passes a GlobalColumnOptions on to the base class. Concrete column sets add
 * their descriptions with Add, and that order becomes the field order used by the header line and
 * by the indexer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ACT46ModelImport
{
  public abstract class ColumnsDefinition
  {
    /// <summary>
    /// The order of this list is the file's field order; the indexer and Count read it directly.
    /// </summary>
    private readonly List<ColumnDescription> columnsDefinitions = new List<ColumnDescription>();
    /// <summary>
    /// Сопоставление свойств столбцов свойства данных для экспорта
    /// </summary>
    private readonly Dictionary<string, ColumnDescription> dataToColumnsMap = new Dictionary<string, ColumnDescription>();
    /// <summary>
    /// опции столбцов
    /// </summary>
    protected readonly GlobalColumnOptions globalColumnOptions = new GlobalColumnOptions();

    public abstract bool DuplicatesAllowed { get; }

    /// <summary>
    /// Undoes InitDataMap by clearing ExternalDataProperty on the mapped columns and emptying the
    /// map. InitDataMap will not bind again until the map is empty.
    /// </summary>
    public void ClearDataMap()
    {
      foreach (var dataPro in dataToColumnsMap)
      {
        ColumnDescription columnDefinition = dataPro.Value;
        columnDefinition.ExternalDataProperty = null;
      }
      dataToColumnsMap.Clear();
    }


    /// <summary>
    /// карта свойств столбцов
    /// </summary>
    public void InitDataMap(object export)
    {
      if (export == null)
      {
        throw new ArgumentNullException("export");
      }
      // Binding runs only once, so a later call with a different object does nothing until
      // ClearDataMap has emptied the map.
      if (dataToColumnsMap.Count > 0)
      {
        return;
      }
      Type exportType = export.GetType();
      PropertyInfo[] exportProps = exportType.GetProperties();
      int iProp = 0;
      for (; iProp < columnsDefinitions.Count; iProp++)
      {
        ColumnDescription columnDefinition = columnsDefinitions[iProp];
        // The map is keyed by ExportFieldName. When two columns share a name, the later one
        // replaces the earlier, so only the later column gets a property and only it is reset by
        // ClearDataMap.
        dataToColumnsMap[columnDefinition.ExportFieldName] = columnDefinition;
      }
      iProp = 0;
      // Names are matched with the dictionary's default ordinal, case-sensitive comparison. A
      // column with no property of its name keeps whatever ExternalDataProperty it already had.
      for (; iProp < exportProps.Length; iProp++)
      {
        PropertyInfo prop = exportProps[iProp];
        if (dataToColumnsMap.ContainsKey(prop.Name))
        {
          ColumnDescription columnDefinition = dataToColumnsMap[prop.Name];
          columnDefinition.ExternalDataProperty = prop;
        }
      }
    }

    public void Add(ColumnDescription column)
    {
      columnsDefinitions.Add(column);
    }

    /// <summary>
    /// Joins the names in list order; for example, columns "A" and "B" with ";" give "A;B", and an
    /// empty set gives an empty string.
    /// </summary>
    public string GetHeaderLine(string delimiter)
    {
      string result = "";
      foreach (ColumnDescription column in columnsDefinitions)
      {
        if (result.Length > 0)
        {
          result += delimiter;
        }
        result += column.ExportFieldName;
      }
      return result;
    }

    public int Count
    {
      get { return columnsDefinitions.Count; }
    }

    /// <summary>
    /// The index follows the order of Add calls, and an out-of-range index throws from the
    /// underlying list.
    /// </summary>
    public ColumnDescription this[int index]
    {
      get { return columnsDefinitions[index]; }
    }

    /// <summary>
    /// The same options object is returned on every call, so changes made through it persist, as
    /// when the AHW exporter's constructor sets the value used for undefined data.
    /// </summary>
    public GlobalColumnOptions ColumnsOptions
    {
      get { return globalColumnOptions; }
    }
  }

  /// <summary>
  /// Описание фиксированной строкового столбца
  /// </summary>
  public abstract class FixedStringСolumnDescription : ColumnDescription
  {
    /// <summary>
    /// Unlike the other string description, this one leaves FieldLength to the concrete column.
    /// </summary>
    protected FixedStringСolumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.String; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }
  }

  /// <summary>
  /// Описание строкового столбца
  /// </summary>
  public abstract class StringСolumnDescription : ColumnDescription
  {
    protected StringСolumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.String; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }

    public override int FieldLength
    {
      get { return -1; }
    }
  }

  /// <summary>
  /// Описание столбца decimal(7,3)
  /// </summary>
  public abstract class Decimal73ColumnDescription : ColumnDescription
  {
    /// <summary>
    /// Has the same 7.3 digit description as DecimalFixedColumnDescription; the two differ only in
    /// ItemType, Decimal versus DecimalFixed.
    /// </summary>
    protected Decimal73ColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.Decimal; }
    }

    /// <summary>
    /// Описание числа - целая и дробная часть   
    /// </summary>
    public override float NumericDescription
    {
      get { return 7.3f; }
    }
    public override int FieldLength
    {
      get { return -1; }
    }
  }

  /// <summary>
  /// Описание столбца decimal(a,b)
  /// </summary>
  public abstract class DecimalFixedColumnDescription : ColumnDescription
  {
    protected DecimalFixedColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.DecimalFixed; }
    }

    /// <summary>
    /// Описание числа - целая и дробная часть   
    /// </summary>
    public override float NumericDescription
    {
      get { return 7.3f; }
    }

    public override int FieldLength
    {
      get { return -1; }
    }
  }

  /// <summary>
  /// Описание столбца decimal без форматирования
  /// </summary>
  public abstract class DecimalColumnDescription : ColumnDescription
  {
    /// <summary>
    /// Does not override NumericDescription, so each concrete decimal column supplies its own digit
    /// description.
    /// </summary>
    protected DecimalColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.Decimal; }
    }
    public override int FieldLength
    {
      get { return -1; }
    }
  }

  /// <summary>
  /// Описание столбца MeasuringРesult
  /// </summary>
  public abstract class MeterValuelColumnDescription : ColumnDescription
  {
    protected MeterValuelColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.MeverValue; }
    }

    public override int FieldLength
    {
      get { return -1; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }
  }

  /// <summary>
  /// Описание целочисленного столбца
  /// </summary>
  public abstract class IntegerColumnDescription : ColumnDescription
  {
    protected IntegerColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.Integer; }
    }

    public override float NumericDescription
    {
      // Read in the integer.fraction form documented on the decimal descriptions, 5.0 means five
      // integer digits and none after the point.
      get { return 5.0f; }
    }
    public override int FieldLength
    {
      get { return -1; }
    }
  }

  /// <summary>
  /// Описание целочисленного столбца с дополнением * в случае пустого поля
  /// </summary>
  public abstract class IntegerWithNullFillColumnDescription : ColumnDescription
  {
    protected IntegerWithNullFillColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.IntegerWithNullFill; }
    }

    public override float NumericDescription
    {
      // In the same form, 8.0 means up to eight integer digits with no fraction.
      get { return 8.0f; }
    }
    public override int FieldLength
    {
      get { return -1; }
    }
  }

  /// <summary>
  /// Описание столбца даты - вид 1
  /// </summary>
  public abstract class DateColumnDescription : ColumnDescription
  {
    /// <summary>
    /// The three date kinds report FieldLength 8 and NumericDescription 0; they differ only in
    /// ItemType: DateFormat1, DateTime and DateFormat2.
    /// </summary>
    protected DateColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.DateFormat1; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }
    public override int FieldLength
    {
      get { return 8; }
    }
  }

  /// <summary>
  /// Описание столбца даты и времени
  /// </summary>
  public abstract class DateTimeColumnDescription : ColumnDescription
  {
    protected DateTimeColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.DateTime; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }
    public override int FieldLength
    {
      get { return 8; }
    }
  }

  /// <summary>
  /// Описание столбца даты - вид 2 с пустыми значениями
  /// </summary>
  public abstract class DateWithEmptyFillColumnDescription : ColumnDescription
  {
    protected DateWithEmptyFillColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.DateFormat2; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }
    public override int FieldLength
    {
      get { return 8; }
    }
  }

  /// <summary>
  /// Описание столбца времени - вид 1
  /// </summary>
  public abstract class TimeColumnDescription : ColumnDescription
  {
    protected TimeColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.TimeFormat1; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }
    /// <summary>
    /// Time columns report a FieldLength of 5, and the seconds variants below keep the same value.
    /// </summary>
    public override int FieldLength
    {
      get { return 5; }
    }
  }

  /// <summary>
  /// Описание столбца времени с секундами и с пустыми значениями
  /// </summary>
  public abstract class TimeWithSecondsAndEmtyFillColumnDescription : TimeColumnDescription
  {
    /// <summary>
    /// Derives from TimeColumnDescription instead of ColumnDescription, so it inherits FieldLength
    /// 5 and NumericDescription 0 and changes only ItemType.
    /// </summary>
    protected TimeWithSecondsAndEmtyFillColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.TimeWithSecond2; }
    }
  }

  /// <summary>
  /// Описание столбца времени с секундами
  /// </summary>
  public abstract class TimeWithSecondsColumnDescription : ColumnDescription
  {
    /// <summary>
    /// Unlike the variant above, this one derives directly from ColumnDescription and repeats the
    /// same length and digit values.
    /// </summary>
    protected TimeWithSecondsColumnDescription(GlobalColumnOptions globalColumnOptions)
      : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.TimeWithSecond1; }
    }
    public override float NumericDescription
    {
      get { return 0.0f; }
    }
    public override int FieldLength
    {
      get { return 5; }
    }
  }


  /// <summary>
  /// Описание столбца иерархии.
  /// </summary>
  public abstract class HierarchyColumnDescription : ColumnDescription
  {
    protected HierarchyColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.Hierarchy; }
    }

    public override int FieldLength
    {
      // Hierarchy and object columns report FieldLength 0, not the -1 used by the string and
      // number kinds.
      get { return 0; }
    }

    /// <summary>
    /// имя столбца. должно соответствовать выгружаемому
    /// </summary>
    public override string ExportFieldName
    {
      // Because the name is fixed, InitDataMap binds this column only to a property named
      // Hierarchy, and GetHeaderLine writes Hierarchy for it.
      get { return "Hierarchy"; }
    }
    public override float NumericDescription
    {
      get { return 0.0f; }
    }
  }

  /// <summary>
  /// Описание столбца Name, SHort Name...
  /// </summary>
  public abstract class ObjectColumnDescription : ColumnDescription
  {
    /// <summary>
    /// Has the same length and digit values as the hierarchy kind, but leaves ExportFieldName to
    /// the concrete column.
    /// </summary>
    protected ObjectColumnDescription(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.Object; }
    }
    public override int FieldLength
    {
      get { return 0; }
    }
    public override float NumericDescription
    {
      get { return 0.0f; }
    }
  }
}
