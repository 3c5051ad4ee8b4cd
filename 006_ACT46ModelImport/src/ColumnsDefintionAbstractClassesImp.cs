/*
 * Adds validation to the import column kinds. Each IsValid override chains checks from the base
 * class, such as the mandatory, maximum length, decimal, integer, range, date and time checks. It
 * stops at the first failure, and the errorType of that check is what ImportLine then describes.
 * The integer kinds also accept a "*" placeholder for any column other than the station number.
 * The date-time and empty-fill date kinds have no IsValid override and keep the base class's
 * validation.
 */
using System;

namespace ACT46ModelImport
{
  /// <summary>
  /// Описание фиксированного строкового столбца
  /// </summary>
  public abstract class FixedStringСolumnDescriptionImport : ColumnDescriptionImport
  {
    /// <summary>
    /// Unlike the plain string kind below, this kind does not fix FieldLength.
    /// </summary>
    protected FixedStringСolumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.String; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }

    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      // The mandatory check runs first, and the length check runs only if it passes. Only then can
      // the second errorType replace the first.
      bool result = CheckMandatory(inputValue, out errorType);
      if (result)
      {
        result = CheckLengthMax(inputValue, out errorType);
      }
      return result;
    }
  }

  /// <summary>
  /// Описание строкового столбца
  /// </summary>
  public abstract class StringСolumnDescriptionImport : ColumnDescriptionImport
  {
    protected StringСolumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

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

    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      bool result = CheckMandatory(inputValue, out errorType);
      if (result)
      {
        result = CheckLengthMax(inputValue, out errorType);
      }
      return result;
    }
  }

  /// <summary>
  /// Описание столбца decimal(7,3)
  /// </summary>
  public abstract class Decimal73ColumnDescriptionImport : ColumnDescriptionImport
  {
    protected Decimal73ColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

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

    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      bool result = CheckMandatory(inputValue, out errorType);
      if (result)
      {
        result = CheckDecimal(inputValue, out errorType);
      }
      return result;
    }
  }

  /// <summary>
  /// Описание целочисленного столбца с дополнением * в случае пустого поля
  /// </summary>
  public abstract class IntegerWithNullFillColumnDescriptionImport : ColumnDescriptionImport
  {
    protected IntegerWithNullFillColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.IntegerWithNullFill; }
    }

    public override float NumericDescription
    {
      get { return 8.0f; }
    }

    public override int FieldLength
    {
      get { return -1; }
    }

    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      // "*" passes without further checks for every column except the station number, whose value
      // goes through the integer checks instead.
      if (Id != (int)Types.StationNumber && inputValue == "*")
      {
        errorType = ErrorType.None;
        return true; //разрешаем '*'
      }

      // The order is the reverse of the string kinds: integer format first, then mandatory. A
      // malformed value therefore reports the integer error.
      bool result = CheckInteger(inputValue, out errorType);
      if (result)
      {
        result = CheckMandatory(inputValue, out errorType);
      }
      return result;
    }
  }

  /// <summary>
  /// Описание целочисленного столбца размером в байт с дополнением в случае пустого поля
  /// </summary>
  public abstract class ByteIntegerWithNullFillColumnDescriptionImport : IntegerWithNullFillColumnDescriptionImport
  {
    protected ByteIntegerWithNullFillColumnDescriptionImport(GlobalColumnOptions globalColumnOptions)
      : base(globalColumnOptions) { }

    public override int FieldLength
    {
      get { return -1; }
    }

    public override float NumericDescription
    {
      // In the integer.fraction form, 3.0 means three digits, which fits the 0 to 255 range
      // checked below.
      get { return 3.0f; }
    }

    /// <summary>
    /// в случае '*' устанавливает поведение по умолчанию
    /// </summary>
    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      // The base check runs first, so only values it accepts reach the length and range tests.
      bool result = base.IsValid(inputValue, out errorType);
      if (result)
      {
        // Outside the station number, any accepted one-character value skips the range test, so
        // "*" and "7" pass directly. "300" goes to CheckIntegerRange with the limits 0 and 255.
        if (inputValue.Length == 1 && Id != (int)Types.StationNumber) //потому что, номер ячейки при '*' равен 0
        {
          result = true;
          errorType = ErrorType.None;
        }
        else
        {
          result = CheckIntegerRange(inputValue, out errorType, 0, 255);
        }
      }
      return result;
    }
  }

  /// <summary>
  /// Описание столбца даты
  /// </summary>
  public abstract class DateColumnDescriptionImport : ColumnDescriptionImport
  {
    protected DateColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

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
    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      bool result = CheckMandatory(inputValue, out errorType);
      if (result)
      {
        // If the mandatory check fails, its errorType is returned and CheckDate is not called.
        result = CheckDate(inputValue, out errorType);
      }
      return result;
    }
  }

  /// <summary>
  /// Описание столбца даты и времени
  /// </summary>
  public abstract class DateTimeColumnDescriptionImport : ColumnDescriptionImport
  {
    /// <summary>
    /// There is no IsValid override, so date-time values are validated only by what the base
    /// ColumnDescriptionImport provides.
    /// </summary>
    protected DateTimeColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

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
  /// Описание столбца даты с пустыми значениями
  /// </summary>
  public abstract class DateWithEmptyFillColumnDescriptionImport : ColumnDescriptionImport
  {
    /// <summary>
    /// Also has no IsValid override. This kind and the plain date column share FieldLength 8; they
    /// differ in ItemType and validation.
    /// </summary>
    protected DateWithEmptyFillColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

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
  /// Описание столбца времени
  /// </summary>
  public abstract class TimeColumnDescriptionImport : ColumnDescriptionImport
  {
    protected TimeColumnDescriptionImport(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

    public override EItemType ItemType
    {
      get { return EItemType.TimeFormat1; }
    }

    public override float NumericDescription
    {
      get { return 0.0f; }
    }

    public override int FieldLength
    {
      get { return 5; }
    }

    public override bool IsValid(string inputValue, out ErrorType errorType)
    {
      bool result = CheckMandatory(inputValue, out errorType);
      if (result)
      {
        // Follows the same mandatory-then-format order as the date column, with CheckTime as the
        // second step.
        result = CheckTime(inputValue, out errorType);
      }
      return result;
    }
  }
}
