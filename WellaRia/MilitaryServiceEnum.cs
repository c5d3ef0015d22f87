/*
 * Bit flags for military service that can be combined; None (0) means no bits are set.
 */
using System;

namespace WellaRia {
	[Flags]
	public enum MilitaryServiceEnum {
		None = 0x00,
		IraqiWar = 0x01,
		GulfWar = 0x02,
		KoreanWar = 0x04,
		VietnamVeteran = 0x08,
		OtherVeteran = 0x10,
		DisabledVeteran = 0x20,
		NationalGuard = 0x40,
	}
}
