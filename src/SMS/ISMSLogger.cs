/*
 * SMS loggers expose a text description of their SMS listener.
 */
using Valmebex.Logger;

using PrimeWorks.CommonLib;
using PrimeWorks.CommonData;

namespace Valmebex.Logger.SMS
{
	public interface ISMSLogger
	{
		#region Properties
		string SMSListenerDescription{ get; }
		#endregion
	}
}
