/*
 * Describes the eighteen statistic value columns. One meter-value base class derives Name and all
 * three header variants from a month number, and eighteen small subclasses fix that number at 1 to
 * 18 and give each its own Id and Position, 19 to 36. A subclass passes its month only through the
 * base constructor, so the header and Name strings change with it, while Id and Position come from
 * each subclass's own overrides.
 */
namespace ACT46ModelImport.Rep2
{
    /// <summary>
    /// Itself this class answers Id and Position 15. RepColumnsDefinitionPart2 adds only the
    /// subclasses, which override both.
    /// </summary>
    public class StatValueColumn : MeterValuelColumnDescription
    {
        /// <summary>
        /// The constructor sets this field once, always replacing the initializer's 0.
        /// ExportFieldName and Name read it on every access, so nothing is cached.
        /// </summary>
        readonly int month = 0;

        public StatValueColumn(GlobalColumnOptions globalColumnOptions, int month) : base(globalColumnOptions)
        {
            this.month = month;
        }

        public override int Id => 15;

        public override int Position => 15;

        public override string ExportFieldName
        {
            get
            {
                // This is the default header: month 7, for example, gives "StatValue7". Header
                // types other than 1 and 2 return it unchanged.
                string result = string.Format("StatValue{0}", month);
                if (ColumnOptions.HeaderNameType == 1)
                {
                    // The MultiLang text is used as a composite format string, so the month fills
                    // its {0} placeholder. Any other unescaped brace in that text would make
                    // string.Format throw FormatException.
                    result = string.Format(MultiLang.ml.ml_string(51, "Stat. Wert{0}"), month);
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    // Months 1 to 12 get a numeric suffix of 120 plus the month: month 3 gives
                    // "CVxStat3Val123" and month 12 gives "CVxStat12Val132".
                    if (month <= 12)
                    {
                        result = string.Format("CVxStat{0}Val{1}", month, 120 + month);
                    }
                    else
                    {
                        // Months above 12, that is StatValue13 to StatValue18, end in "Val" with
                        // no number; month 15, for example, gives "CVxStat15Val".
                        result = string.Format("CVxStat{0}Val", month);
                    }

                }
                return result;
            }
        }

        /// <summary>
        /// Name ignores HeaderNameType and always equals the default header, for example
        /// "StatValue18" for month 18.
        /// </summary>
        public override string Name => string.Format("StatValue{0}", month);

        public override bool IsMandatory => true;
    }

    /// <summary>
    /// Month 1 sits at Id and Position 19. Each later subclass adds one to the month and one to
    /// both numbers, so Id always equals month plus 18.
    /// </summary>
    public class StatValue1Column : StatValueColumn
    {
        public StatValue1Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 1)
        {
        }

        public override int Id => 19;

        public override int Position => 19;
    }

    public class StatValue2Column : StatValueColumn
    {
        public StatValue2Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 2)
        {
        }

        public override int Id => 20;

        public override int Position => 20;
    }

    public class StatValue3Column : StatValueColumn
    {
        public StatValue3Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 3)
        {
        }

        public override int Id => 21;

        public override int Position => 21;
    }

    public class StatValue4Column : StatValueColumn
    {
        public StatValue4Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 4)
        {
        }

        public override int Id => 22;

        public override int Position => 22;
    }
    public class StatValue5Column : StatValueColumn
    {
        public StatValue5Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 5)
        {
        }

        public override int Id => 23;

        public override int Position => 23;
    }

    public class StatValue6Column : StatValueColumn
    {
        public StatValue6Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 6)
        {
        }

        public override int Id => 24;

        public override int Position => 24;
    }

    public class StatValue7Column : StatValueColumn
    {
        public StatValue7Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 7)
        {
        }

        public override int Id => 25;

        public override int Position => 25;
    }

    public class StatValue8Column : StatValueColumn
    {
        public StatValue8Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 8)
        {
        }

        public override int Id => 26;

        public override int Position => 26;
    }

    public class StatValue9Column : StatValueColumn
    {
        public StatValue9Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 9)
        {
        }

        public override int Id => 27;

        public override int Position => 27;
    }

    public class StatValue10Column : StatValueColumn
    {
        public StatValue10Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 10)
        {
        }

        public override int Id => 28;

        public override int Position => 28;
    }

    public class StatValue11Column : StatValueColumn
    {
        public StatValue11Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 11)
        {
        }

        public override int Id => 29;

        public override int Position => 29;
    }

    public class StatValue12Column : StatValueColumn
    {
        public StatValue12Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 12)
        {
        }

        public override int Id => 30;

        public override int Position => 30;
    }

    /// <summary>
    /// Month 13 is the first whose type-2 header drops the numeric suffix, giving "CVxStat13Val".
    /// </summary>
    public class StatValue13Column : StatValueColumn
    {
        public StatValue13Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 13)
        {
        }

        public override int Id => 31;

        public override int Position => 31;
    }

    public class StatValue14Column : StatValueColumn
    {
        public StatValue14Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 14)
        {
        }

        public override int Id => 32;

        public override int Position => 32;
    }

    public class StatValue15Column : StatValueColumn
    {
        public StatValue15Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 15)
        {
        }

        public override int Id => 33;

        public override int Position => 33;
    }

    public class StatValue16Column : StatValueColumn
    {
        public StatValue16Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 16)
        {
        }

        public override int Id => 34;

        public override int Position => 34;
    }

    public class StatValue17Column : StatValueColumn
    {
        public StatValue17Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 17)
        {
        }

        public override int Id => 35;

        public override int Position => 35;
    }

    /// <summary>
    /// This is the last of the series: month 18 at Id and Position 36, followed in
    /// RepColumnsDefinitionPart2 by DimOfStat at 37.
    /// </summary>
    public class StatValue18Column : StatValueColumn
    {
        public StatValue18Column(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions, 18)
        {
        }

        public override int Id => 36;

        public override int Position => 36;
    }
}
