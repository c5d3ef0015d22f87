/*
 * A flags enum with one bit, PostionsForEmployee, valued 0x01.
 */
using System;

namespace WellaRia {
	[Flags]
	public enum ListPositionsEvenWhenInactiveEnum {
		PostionsForEmployee = 0x01
	}
}
