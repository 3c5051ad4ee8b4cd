using StateMaschine;

namespace MBusInteractionLib
{
	public class MbusCondition : Condition
    {
        #region Condition-Konstanten
        /// <summary>
		/// Keine Daten empfangen, also kein ACK oder Daten
		/// </summary>
		public const int NO_DATA = 101;

		/// <summary>
		/// Daten empfangen und sind ok
		/// </summary>
		public const int DATA_OK = NO_DATA+1;

		/// <summary>
		/// Daten empfangen und sind nicht ok
		/// </summary>
		public const int DATA_NOT_OK = NO_DATA+2;

		/// <summary>
		/// Konstantenbeginn, für überladene Klassen die mehrere Ausgangsbedingungen haben
		/// zB. müssen bei ReqUD2/RspUD2 evtl auch noch der FCV und der Alarm in Betracht gezogen werden
		/// </summary>
		public const int USER_CONDITION_BEGIN = NO_DATA + 10;
        #endregion

        #region Exit-Condition-Pool
        public static Condition DefWaitData = new SlaveAnswerNoData();
		public static Condition DefDataOk = new SlaveAnswerDataOk();
		public static Condition DefDataNotOk = new SlaveAnswerDataNotOk();
        #endregion

		#region constructor
		public MbusCondition(int id) : base (id)
		{
		}
		#endregion
	}

	internal class SlaveAnswerNoData : MbusCondition
	{
		public SlaveAnswerNoData() : base(NO_DATA)
		{
		}
        
        public override string ToString()
        {
            return ("Answer No Data " + base.ToString());
        }
	}

	internal class SlaveAnswerDataOk : MbusCondition
	{
		public SlaveAnswerDataOk() : base(DATA_OK)
        {
        }

        public override string ToString()
        {
            return ("Answer Ok " + base.ToString()); 
        }
    }

	internal class SlaveAnswerDataNotOk : MbusCondition
	{
		public SlaveAnswerDataNotOk() : base(DATA_NOT_OK)
        {
        }

        public override string ToString()
        {
            return ("Answer Not Ok " + base.ToString());
        }
    }
}
