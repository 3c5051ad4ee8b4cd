namespace MBusInteractionLib
{
	/// <summary>
	/// 
	/// </summary>
	internal class  StateData
	{
		#region +++ Constructor +++
		
		/// <summary>
		/// 
		/// </summary>
		public StateData()
		{
		}
		#endregion +++ Constructor +++
	}
}
