/*
 * Bit flags: AnyResponse sets bits 1 to 31, and Any adds bit 0.
 */
using System;

namespace Valmebex.Logger
{
	[Flags()]
	public enum LoggerCommandFlags:ulong
	{
		None = 0,
		InheritedCommandsStart = (1 << 0),
		AnyResponse = 0xFFFFFFFE,
		Any = AnyResponse | 1
	}
}
