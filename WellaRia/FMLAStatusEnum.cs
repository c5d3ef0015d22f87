/*
 * Three possible states of an FMLA record: pending, approved or denied.
 */
namespace WellaRia {
	public enum FMLAStatusEnum {
		Pending,
		Approved,
		Denied
	}
}
