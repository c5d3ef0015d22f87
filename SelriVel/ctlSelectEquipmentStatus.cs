/*
 * Offers three fixed equipment availability choices and converts between the selected index and
 * EquipmentAvailabilityEnum in both directions.
 */
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;

namespace SelriVel
{
	public class ctlSelectEquipmentStatus : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;

		public ctlSelectEquipmentStatus()
		{
			this.InitializeComponent();
			// DropDownList stops free typing, and the list is cleared first so only the three
			// items below remain, at indexes 0, 1 and 2 as SelectedStatus expects.
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.Items.Clear();
			this.Items.Add("Equipment");
			this.Items.Add("Available Equipment");
			this.Items.Add("Checked Out Equipment");
		}

		public WellaRia.EquipmentAvailabilityEnum SelectedStatus
		{
			get
			{
				switch (this.SelectedIndex)
				{
					case 0:
						return EquipmentAvailabilityEnum.All;
					case 1:
						return EquipmentAvailabilityEnum.Available;
					case 2:
						return EquipmentAvailabilityEnum.CheckedOut;
					// No selection, index -1, also reads as All.
					default:
						return EquipmentAvailabilityEnum.All;
				}
			}
			set
			{
				EquipmentAvailabilityEnum e = value;
				// A value outside these three cases leaves the selection unchanged.
				switch (e)
				{
					case EquipmentAvailabilityEnum.All:
						this.SelectedIndex = 0;
						break;
					case EquipmentAvailabilityEnum.Available:
						this.SelectedIndex = 1;
						break;
					case EquipmentAvailabilityEnum.CheckedOut:
						this.SelectedIndex = 2;
						break;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
