/*
 * Static lookup of localized strings from Valmebex.Logger.Language resources.
 */
using Valmebex.Utilities;

namespace Valmebex.Logger
{
	internal class ResMan
	{
		private ResMan() { }

		private static ResourceManagerEx m_ResMan 
			= new ResourceManagerEx("Valmebex.Logger.Language");

		public static string GetString(string id)
		{
			try
			{
				return m_ResMan.GetString(id);
			}
			catch
			{
				// Any lookup failure returns the id itself instead of throwing.
				return id;
			}
		}
	}
}
