/*
 * Abstract base that ties each command builder to one Logger, set once.
 */
namespace Valmebex.Logger
{
	public abstract class LoggerCommandBuilder
	{
		public readonly Logger Logger;

		public LoggerCommandBuilder(	Logger objLogger)
		{
			Logger = objLogger;
		}
	}
}
