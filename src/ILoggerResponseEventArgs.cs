/*
 * Response arguments can be cleared, or filled by parsing another response for a given logger.
 */
using Valmebex.SerialComms;

namespace Valmebex.Logger
{
	public interface ILoggerResponseEventArgs
	{
		#region Methods
		void Clear();
		bool ParseResponse( LoggerResponseEventArgs objLoggerResponseEventArgs,
			Logger objLogger );
		#endregion
	}
}
