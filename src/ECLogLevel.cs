/*
 * Ordered log verbosity levels, from None at zero up to All at five.
 */
using System;

public enum ECLogLevel
{
	None = 0,
	Exception = 1,
	Error = 2,
	Warning = 3,
	Log = 4,
	All = 5
}
