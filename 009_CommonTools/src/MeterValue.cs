namespace CommonTools
{
    /// <summary>
    /// class, holding a meter value
    /// </summary>
    public class MeterValue
    {
        /// <summary>
        /// default MeterValue, having no value
        /// </summary>
        public static MeterValue Default = new MeterValue(-2e+31, 0, Metric.EMetricPrefix.None, 0);

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="value">the metric value </param>
        /// <param name="decimalPoints">decimal points of the value, meter is able to send</param>
        /// <param name="metricPrefix">the metric value</param>
        /// <param name="maxValue"></param>
        public MeterValue(double value, int decimalPoints, Metric.EMetricPrefix metricPrefix, uint maxValue)
        {
	        this.value = value;
	        this.maxValue = maxValue;
	        this.decimalPlaces = decimalPoints;
            this.metricPrefix = metricPrefix;	
        }

        /// <summary>
        /// a meter value from a number (e.g. Convertor.ToDouble), with as many decimal places as the number needs
        /// </summary>
        public static implicit operator MeterValue(double value)
        {
            int decimals = 0;
            while (decimals < 15 && System.Math.Round(value, decimals) != value)
            {
                decimals++;
            }
            return new MeterValue(value, decimals, Metric.EMetricPrefix.None, 0);
        }

        public bool IsDefined
        {
	        get
	        {
		        return value != -2e+31;
	        }
        }

        /// <summary>
        /// the metric value 
        /// </summary>
        public double Value
        {
	        get
	        {
		        return value;
	        }
        }

        /// <summary>
        /// decimal points of the value, meter is able to send
        /// </summary>
        public int DecimalPlaces
        {
	        get
	        {
		        return decimalPlaces;
	        }
        }
   
        /// <summary>
        /// the metric value
        /// </summary>
        public Metric.EMetricPrefix MetricPrefix
        {
	        get
	        {
		        return metricPrefix;
	        }
        }

        public uint MaxValue
        {
	        get
	        {
		        return maxValue;
	        }
        }

        public int MultiplierAdditional
        {
	        get
	        {
		        return multiplierAdditional;
	        }
	        set
	        {
		        multiplierAdditional = (value & 7);
	        }
        }

        readonly Metric.EMetricPrefix metricPrefix;

        double value = -2e+31;
        int decimalPlaces = 0;
        uint maxValue = 0;
        int multiplierAdditional = 0;


    }
}
