// Stand-in for the host program's plug-in interface (PrimeWorks.PlugIn and PrimeWorks.UI):
// only the members that this library and its example call.
using System;

namespace PrimeWorks.PlugIn
{
	public interface IPlugBI
	{
		IHostBI Host { get; set; }
		void Init();
		void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
	}

	public interface IHostBI
	{
		AppInfo GetAppInfo();
		void ErrorMessage(bool a_blnShow, string a_strMessage);
		void Message(string a_strMessage);
	}

	public interface IPlugInForm
	{
		void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
		IPlugBI SourcePlugIn { get; }
		bool CloseAfterCreate { get; }
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
		PWTabPage[] PropertyPages { get; }
	}

	/// <summary>
	/// What the host tells a plug-in about itself: its database and its SMS server.
	/// </summary>
	public class AppInfo
	{
		public object Database;
		public SMSServer SMSServer;
	}

	public class PlugCmd { }
	public class PlugInPropertiesEventArgs : EventArgs { }
	public class PWTabPage { }
	public class PWStatusBarPanel { }
	public class PWToolBar { }
}

namespace PrimeWorks.UI
{
	public class PWMenuItem { }
	public class PWContextMenuItem { }
}
