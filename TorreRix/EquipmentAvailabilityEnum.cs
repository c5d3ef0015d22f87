/*
 * Equipment filter choices: everything, checked-out only, or available only.
 */
namespace TorreRix
{
	public enum EquipmentAvailabilityEnum
	{
		All = 0,
		CheckedOut = 1,
		Available = 2,
	}
}
