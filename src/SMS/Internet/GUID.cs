using System;
using System.Runtime.InteropServices;

namespace Valmebex.Logger.SMS.Internet
{
	/// <summary>
	/// Sequential layout with Data4 marshalled inline as eight bytes gives the 16-byte native
	/// shape: 4 + 2 + 2 + 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		public struct GUID
	{
		/// <summary>
		///   Field Data1 to wrap structure field of System.Guid type.
		/// </summary>
		public uint Data1;
		/// <summary>
		///   Field Data2 to wrap structure field of System.Guid type.
		/// </summary>
		public ushort Data2;
		/// <summary>
		///   Field Data3 to wrap structure field of System.Guid type.
		/// </summary>
		public ushort Data3;
		/// <summary>
		///   Field Data4 to wrap structure field of System.Guid type.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
		public byte[] Data4;
	}
}
