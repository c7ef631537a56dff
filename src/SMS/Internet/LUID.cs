/*
 * Two ints in sequential layout, low part first, for native interop.
 */
using System.Runtime.InteropServices;

namespace Valmebex.Logger.SMS.Internet
{
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	struct LUID
	{
		private int LowPart;
		private int HighPart;
	}
}
