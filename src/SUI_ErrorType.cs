/*
 * Four error types valued 0 to 3; None is first and so is the default.
 */
using System;

public enum SUI_ErrorType
{
	None,
	Initial,
	Version,
	Login
}
