/*
 * Describes a logger by its text identifiers and response list, and makes command builders for it.
 */
namespace Valmebex.Logger
{
	public interface ILogger
	{
		// Logger Identifiers
		string LoggerDescription { get; }
		string LoggerFamilyName { get; }
		LoggerResponse[] LoggerResponses{ get; }
		string SiteDesc { get; }

		LoggerCommandBuilder CreateCommandBuilder();
	}
	public delegate bool LoggerResponseReceivedHandler( 
		object sender, LoggerResponseEventArgs e );
}
