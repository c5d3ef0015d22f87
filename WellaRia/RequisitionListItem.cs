/*
 * A requisition's ID paired with its display text for lists.
 */
namespace WellaRia {
	public class RequisitionListItem {
        public int RequisitionID;
		public string ListAs;
	}
}
