/*
 * Declares the link operations: wake a logger, read the next response under a timeout flag, and
 * recognise or strip echoed commands.
 */
using Valmebex.SerialComms;

namespace Valmebex.Logger
{
	public interface ILoggerComms
	{
		#region Public Interface
		bool SendLoggerWakeUp();
		byte[] GetNextResponse( ref TimeoutFlag objTimeoutFlag,
			bool a_blnKnownResponseSize );
		byte[] GetNextResponse( TimeoutFlag objTimeoutFlag );
		bool IsCommandResponse( byte[] arResponse );
		/// <summary>
		/// The ref parameter lets an implementation hand back a different array.
		/// </summary>
		bool RemoveSendCommand( ref byte[] arResponse );
		#endregion
	}
}
