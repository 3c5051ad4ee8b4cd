/*
 * Abstract base for decoded M-Bus values: subclasses supply the raw DataValue, unit strings, name
 * and object id, while the base turns a decimal multiplier code into scaling. ValuePowerIndex adds
 * multiplierCode, a subclass PowerOffset and, optionally, a 0 to 7 additional multiplier.
 * NumericValue scales DataValue by Utils.TenPower of that index. UpdateMeasurePrefix may move a
 * whole multiple of three into a metric prefix, so MultiplierCode has to be set before it is
 * called.
 */
using System;
using System.Reflection;
using CommonTools;

namespace MbusLib
{
	public abstract class MbusValue : IDataExchange
	{
		/// <summary>
		/// Flag values 0x10, 0x20 and 0x40 mark max, min and error-state readings;
		/// CreateValueObject sets one of them from the DIB function field.
		/// </summary>
		[Flags]
		public enum EValueSubType : byte
		{
			Instant							= 0x00,
			MaxValue						= 0x10,
			MinValue						= 0x20,
			ValueDuringError				= 0x40,

		}

        public enum EValueType : byte
        {
            NoData                  = 0x00,
            Integer                 = 0x01,
            BigInteger              = 0x02,
            Float                   = 0x03,
            String                  = 0x04,
            BytesSequence           = 0x05,
        }

        private readonly int			sizeInBytes;
		private int						multiplierCode				= 0;
		/// <summary>
		/// Keeps the code as last assigned through MultiplierCode, because SetMetrixPrefix later
		/// changes multiplierCode itself.
		/// </summary>
		private int						multiplierCodeIn			= 0;
		private int						multiplierAdditional		= 0;
		private bool					valueValid					= true;
		private EValueSubType			valueSubType				= EValueSubType.Instant;
		/// <summary>
		/// 0xff until a storage number is assigned.
		/// </summary>
		private byte					storageNumber				= 0xff;
		private Metric.EMetricPrefix	metricPrefix				= 0;
		/// <summary>
		/// Blocks re-entry into UpdateMeasurePrefix while it is running.
		/// </summary>
		private bool					disableRecursiveCall		= false;



		/// <summary>
		/// A zero byte size marks the value invalid from the start.
		/// </summary>
		public MbusValue(int sizeInBytes)
		{
			this.sizeInBytes	= sizeInBytes;
			if (sizeInBytes == 0)
			{
				valueValid		= false;
			}
		}


		public override string	ToString()
		{
			return NumericValue.ToString ();
		}


		public virtual string	ToExString	()
		{
			return Convertor.ToExString(NumericValue);
		}


		public virtual void		LoadFromString	(string data)
		{
			// values come from the telegram only
			throw new NotSupportedException();
		}
		
		
		protected virtual int	ValuePowerIndex	(bool useAdditionalMutiplier)
		{
			int retVal	= multiplierCode + PowerOffset;
			if (useAdditionalMutiplier)
			{
				retVal	+= multiplierAdditional;
			}
			return retVal;
		}


		protected void		CheckMultiplier	()
		{
			bool	useDivision;
			// The multiplier is discarded, so only the call's own effects, such as an exception,
			// matter.
			GetMultiplier(out useDivision);
		}


		public int	GetMultiplier	(out bool useDivision)
		{
			return Utils.TenPower(ValuePowerIndex(true), out useDivision);
		}


		public void	SetSubType	(EValueSubType valueSubType)
		{
			this.valueSubType = valueSubType;
		}


		public void	SetValid	(bool valid)
		{
			this.valueValid		= valid;
		}


		public virtual void UpdateMeasurePrefix	()
		{
			if (!disableRecursiveCall)
			{
				// Only a non-zero index divisible by three becomes a prefix, e.g. -3 or 6 but not
				// -2; the additional multiplier is left out of this index.
				int	idx	= ValuePowerIndex(false);
				disableRecursiveCall	= true;
				try
				{
					if ((idx != 0) && ((Math.Abs(idx) % 3) == 0))
					{
						idx	= SetMetrixPrefix(idx);
					}
				}
				finally
				{
					disableRecursiveCall	= false;
				}
			}
		}


		protected int	SetMetrixPrefix	(int power)
		{
			// For a defined EMetricPrefix power, the prefix takes it and multiplierCode drops by
			// it: with PowerOffset 0 and code -3 the prefix becomes -3 and the code 0. Undefined
			// powers are returned unchanged.
			if (Enum.IsDefined(typeof(Metric.EMetricPrefix), power))
			{
				metricPrefix	= (Metric.EMetricPrefix) power;
				multiplierCode	-= power;
				power			= multiplierCode + PowerOffset;
			}
			return power;
		}


		public virtual long	Normalize	(long data)
		{
			return data;
		}


		public abstract string		Name			{	get;	}
		
		public int					SizeInBytes		{	get { return sizeInBytes; } }

		public abstract string		MeasureUnit		{	get;	}
		
		public abstract string		MeasureUnitLong	{	get;	}

		public int					MultiplierCode
		{ 
			get
			{
				return multiplierCode;
			}

			set
			{
				// Sets both the working code and the incoming code before the multiplier check.
				multiplierCode		= value;
				multiplierCodeIn	= value;
				CheckMultiplier();
			}
		}


		public abstract EValueType	ValueType		{	get;	}

		public abstract object		DataValue		{	get;	}

		public EValueSubType		ValueSubType	{	get { return valueSubType; } }

		public byte					StorageNumber	{	get { return storageNumber; } set { storageNumber = value; } }

		public virtual bool			Valid			{	get { return valueValid; } }

		public virtual int			PowerOffset		{	get { return 0; } }

		public int					DecimalPlaces
		{
			get
			{
				// Negated power index without the additional multiplier, e.g. an index of -2 gives
				// 2 decimal places.
				int retVal	= ValuePowerIndex(false);
				retVal		= -retVal;
				return		retVal;
			}
		}


		/// <summary>
		/// Scales DataValue by the multiplier for the full power index, dividing when useDivision
		/// is set and multiplying otherwise. An int is multiplied as a long, so the product of two
		/// ints cannot overflow. Values that are neither int nor long give 0.
		/// </summary>
		public virtual double		NumericValue
		{
			get
			{
				double	retVal	= 0;

				object	valObj	= DataValue;
				int		valPower	= ValuePowerIndex(true);
				if (valPower != 0)
				{
					bool		useDivision;
					int			multiplier	= GetMultiplier(out useDivision);

					if (valObj is int)
					{
						if (useDivision)
						{
							retVal	= (double) Normalize((int) valObj) / multiplier;
						}
						else
						{
							retVal	= Normalize((int) valObj * (long) multiplier);
						}
					}
					else if (valObj is long)
					{
						if (useDivision)
						{
							retVal	= (double) Normalize((long) valObj) / multiplier;
						}
						else
						{
							retVal	= Normalize((long) valObj * multiplier);
						}
					}
				}
				else
				{
					if (valObj is int)
					{
						retVal	= Normalize((int) valObj);
					}
					else if (valObj is long)
					{
						retVal	= Normalize((long) valObj);
					}
				}
				return retVal;
			}
		}


		public abstract bool		IsDataContainer	{	get;	}


		public abstract MbusConst.EOBJECT_ID	Id		{	get;	}


		public Metric.EMetricPrefix	MetricPrefix
		{
			get { return metricPrefix; }
		}


		public int					MultiplierCodeIn
		{
			get
			{
				return multiplierCodeIn;
			}
		}


		public int					MultiplierAdditional
		{
			get
			{
				return multiplierAdditional;
			}

			set
			{
				// Only the low three bits are kept, so the range is 0 to 7, e.g. 9 becomes 1.
				multiplierAdditional	= value & 0x07;
			}
		}
	}
}
