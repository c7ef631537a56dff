/*
 * Settings helper whose DetermineSettings returns true and leaves the referenced SMS properties
 * unchanged.
 */
using System.Windows.Forms;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.SMS.Internet
{
	public class SettingsWizard
	{
		#region Construction
		public SettingsWizard()
		{
		}
		#endregion

		#region Methods
		public bool DetermineSettings( ref SMSProperties a_objSMSProperties )
		{
			return true;
		}
		#endregion
	}
}
