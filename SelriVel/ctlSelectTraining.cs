/*
 * A combo box of trainings from Trainings.List with an optional none entry. Init subscribes the
 * parameterless Requery to the training sync. That overload opens a connection and passes the
 * current selection and the stored none text into the three-argument overload. The three-argument
 * overload saves the none text, rebuilds the list and reselects the wanted key or falls back to
 * the first item.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectTraining.
	/// </summary>
	public class ctlSelectTraining : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;
		Global m_oGlobal;
		private string m_tNone = "";
		#region Constructor/Destructor
		public ctlSelectTraining()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( m_oGlobal != null )
				{
					m_oGlobal.Syncs.TrainingSync.Unsubscribe( new VoidDelegate( Requery ) );
				}
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion //Constructor/Destructor
		#region Public Methods
		public void Init( Global global )
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.TrainingSync.Subscribe( new VoidDelegate( Requery ) );
		}

		public override void Requery()
		{
			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				Requery( cnn, this.SelectedID, m_tNone );
			}
		}

		public void Requery( SqlConnection openConnection, NullableInt TrainingID, string noneText )
		{
			// Stored first so that the next sync-triggered refresh reuses the same none text.
			m_tNone = noneText;
			IListItem[] trainings = Trainings.List( openConnection );

			// A null TrainingID keeps the current selection; a given one overrides it.
			NullableInt training = TrainingID.IsNull ? SelectedID : TrainingID;
			bool selected = false;
			this.Clear();
			if( noneText.Length > 0 )
			{
				AddItem( noneText );
			}
			foreach( IListItem trainingItem in trainings )
			{
				this.AddItem( trainingItem.Text, trainingItem.Key );
				if( !training.IsNull && trainingItem.Key == training.ID )
				{
					selected = true;
				}
			}

 			if( selected )
			{
				this.SelectedInt = training.ID;
			}
			else
			{
				// Reached when the wanted key was not listed; index 0 is the none entry when
				// noneText is not empty.
				if( this.Items.Count > 0 )
				{
					this.SelectedIndex = 0;
				}
			}

		}
		#endregion //Public Methods

		#region Private Methods
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion //Private Methods
	}
}
