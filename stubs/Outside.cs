// Stand-ins for the host's smaller libraries: its database (kept in memory as a DataSet), its
// application log (written to standard error) and its comms types.
using System;
using System.Data;

namespace PrimeWorks.DataBaseLibrary
{
	public class DataBase : DataSet { }
}

namespace PrimeWorks.ExceptionHandler
{
	public class ApplicationLog
	{
		public static readonly ApplicationLog Instance = new ApplicationLog();

		public void Error(Exception a_objException)
		{
			Console.Error.WriteLine(a_objException);
		}
	}
}

namespace PrimeWorks.Comms
{
	public enum enProgressType { }
}
