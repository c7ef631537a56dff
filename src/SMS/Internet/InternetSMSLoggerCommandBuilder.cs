/*
 * Builds commands for an internet SMS logger, reusing the SMS builder's behaviour unchanged.
 */
namespace Valmebex.Logger.SMS.Internet
{
  public class InternetSMSLoggerCommandBuilder : SMSLoggerCommandBuilder
  {
    public InternetSMSLoggerCommandBuilder(InternetSMSLogger objLogger) : base(objLogger)
    {
    }

  }
}
