/*
 * Callback signature taking a logger and its response arguments, returning bool.
 */
namespace Valmebex.Logger
{
	public delegate bool LoggerResponseArgs( Logger logger,
		LoggerResponseEventArgs responseArgs );
}
