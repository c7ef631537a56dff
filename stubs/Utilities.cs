// Stand-in for the maker's utility library (Valmebex.Utilities): resource lookup and the
// settings file, kept as an INI file ("[Section]" lines, then "Key=Value" lines).
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Valmebex.Utilities
{
	public class ResourceManagerEx : ResourceManager
	{
		/// <summary>
		/// Looks the resources up in the assembly that creates this manager.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ResourceManagerEx(string a_strBaseName)
			: base(a_strBaseName, Assembly.GetCallingAssembly()) { }

		public ResourceManagerEx(string a_strBaseName, Assembly a_objAssembly)
			: base(a_strBaseName, a_objAssembly) { }
	}

	public class ConfigFile
	{
		/// <summary>
		/// The settings file that every ConfigFile reads and writes.
		/// </summary>
		public static string FileName = "settings.ini";

		public string GetString(string a_strSection, string a_strKey, string a_strDefault)
		{
			List<string> lstLines = ReadLines();
			int intIndex = FindKey(lstLines, a_strSection, a_strKey);
			return intIndex < 0 ? a_strDefault : lstLines[intIndex].Substring(lstLines[intIndex].IndexOf('=') + 1).Trim();
		}

		public void SetString(string a_strSection, string a_strKey, string a_strValue)
		{
			List<string> lstLines = ReadLines();
			int intIndex = FindKey(lstLines, a_strSection, a_strKey);
			if (intIndex < 0)
			{
				intIndex = lstLines.IndexOf("[" + a_strSection + "]") + 1;
				if (intIndex == 0)
				{
					lstLines.Add("[" + a_strSection + "]");
					intIndex = lstLines.Count;
				}
				lstLines.Insert(intIndex, "");
			}
			lstLines[intIndex] = a_strKey + "=" + a_strValue;
			File.WriteAllLines(FileName, lstLines);
		}

		private static List<string> ReadLines()
		{
			return File.Exists(FileName) ? new List<string>(File.ReadAllLines(FileName)) : new List<string>();
		}

		/// <summary>
		/// The index of the key's line in its section, or -1.
		/// </summary>
		private static int FindKey(List<string> a_lstLines, string a_strSection, string a_strKey)
		{
			bool blnInSection = false;
			for (int i = 0; i < a_lstLines.Count; i++)
			{
				string strLine = a_lstLines[i].Trim();
				if (strLine.StartsWith("["))
					blnInSection = strLine == "[" + a_strSection + "]";
				else if (blnInSection && strLine.StartsWith(a_strKey + "="))
					return i;
			}
			return -1;
		}
	}
}
