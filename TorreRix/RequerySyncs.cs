/*
 * Holds one long-lived hub per kind of shared data, so code that changes a kind of data and code
 * that shows it meet on the same object. Leave uses RequeryLeaveSync for its entry-level
 * callbacks; every other kind is a plain RequerySync. Each hub is created with this instance and
 * exposed only through a read-only property, so callers cannot replace a hub and lose its
 * subscribers.
 */
namespace TorreRix
{
	public class RequerySyncs
	{
		/// <summary>
		/// The only hub whose listeners receive RequeryLeaveArgs for added or changed entries
		/// rather than a bare requery.
		/// </summary>
		private RequeryLeaveSync m_oLeaveSync = new RequeryLeaveSync(); 
		/// <summary>
		/// Fifteen general hubs follow; each keeps its own subscriber list, so a requery on one
		/// reaches none of the others.
		/// </summary>
		private RequerySync m_oEquipmentSync = new RequerySync(); 
		private RequerySync m_oPositionsSync = new RequerySync(); 
		private RequerySync m_oStagesSync = new RequerySync(); 
		/// <summary>
		/// Separate from m_oLeaveSync; subscribers here get only the plain Requery call.
		/// </summary>
		private RequerySync m_oLeavePlanSync = new RequerySync(); 
		private RequerySync m_oLocationsSync = new RequerySync(); 
		private RequerySync m_oDepartmentsSync = new RequerySync(); 
		private RequerySync m_oDivisionsSync = new RequerySync(); 
		private RequerySync m_oShiftsSync = new RequerySync(); 		
		private RequerySync m_oFMLASync = new RequerySync(); 
		private RequerySync m_oSkillSync = new RequerySync(); 
		private RequerySync m_oUnionSync = new RequerySync(); 
		private RequerySync m_oTrainingSync = new RequerySync(); 
		private RequerySync m_oTestSync = new RequerySync(); 
		private RequerySync m_oCertificationSync = new RequerySync(); 
		private RequerySync m_oTasksSync = new RequerySync(); 
		
		public RequerySyncs()
		{

		}

		public RequeryLeaveSync LeaveSync
		{
			get
			{
				return m_oLeaveSync;
			}
		}

		public RequerySync FMLASync
		{
			get
			{
				return m_oFMLASync;
			}
		}

		public RequerySync EquipmentSync
		{
			get
			{
				return m_oEquipmentSync;
			}
		}

		public RequerySync PositionsSync
		{
			get
			{
				return m_oPositionsSync;
			}
		}

		public RequerySync StagesSync
		{
			get
			{
				return m_oStagesSync;
			}
		}


		public RequerySync LeavePlanSync
		{
			get
			{
				return m_oLeavePlanSync;
			}
		}


		public RequerySync LocationsSync
		{
			get
			{
				return m_oLocationsSync;
			}
		}

		public RequerySync DepartmentsSync
		{
			get
			{
				return m_oDepartmentsSync;
			}
		}

		public RequerySync DivisionsSync
		{
			get
			{
				return m_oDivisionsSync;
			}
		}

		public RequerySync ShiftsSync
		{
			get
			{
				return m_oShiftsSync;
			}
		}

		public RequerySync SkillSync
		{
			get
			{
				return m_oSkillSync;
			}
		}

		public RequerySync UnionSync
		{
			get
			{
				return m_oUnionSync;
			}
		}

		public RequerySync TrainingSync
		{
			get
			{
				return m_oTrainingSync;
			}
		}

		public RequerySync TestSync
		{
			get
			{
				return m_oTestSync;
			}
		}

		public RequerySync CertificationSync
		{
			get
			{
				return m_oCertificationSync;
			}
		}

		public RequerySync TasksSync
		{
			get
			{
				return m_oTasksSync;
			}
		}

	}
}
