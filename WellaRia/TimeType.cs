/*
 * Describes a time type with pay and billing rates, multipliers, optional fixed amounts and a flag
 * set, and writes it through stored procedures. Insert and Update each look up the server version
 * first and pass it to FillParameters, which picks the parameter set that version's procedures
 * expect. The boolean properties each test one bit of Flags. TimeTypeX adds the key and list-item
 * members, and TimeTypeSelect adds the comp leave type name that the list and select calls read
 * back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class TimeType
	{
		public string Type = "";
		public string Abbreviation = "";
		/// <summary>
		/// Nullable rates and fixed amounts start as Null, the M multipliers and CompRate default
		/// to 1.0, and the B values default to 0.
		/// </summary>
		public NullableDecimal PayRate = NullableDecimal.Null;
		public decimal PayRateM = (decimal)1.0;
		public NullableDecimal BillingRate = NullableDecimal.Null;
		public decimal BillingRateM = (decimal)1.0;
		public NullableInt CompLeaveTypeID = NullableInt.Null;
        public NullableDecimal FixedPay = NullableDecimal.Null;
        public NullableDecimal FixedBilling = NullableDecimal.Null;
        public TimeTypeFlagEnum Flags;
        public decimal PayRateB;
        public decimal BillingRateB;
        public decimal CompRate = (decimal)1.0;

        public bool OTDisable
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.OTDisable) != 0;
            }
        }

        public bool OTEligible
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.OTEligible) != 0;
            }
        }

        public bool Regular
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.Regular) != 0;
            }
        }

        public bool OT
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.OT) != 0;
            }
        }

        public bool Holiday
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.Holiday) != 0;
            }
        }

        public bool DisableNonExemptLeaveCredit
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.DisableNonExemptLeaveCredit) != 0;
            }
        }

        /// <summary>
        /// Paid is inverted: it is true whenever the Unpaid bit is clear, so a type whose Flags is
        /// 0 counts as paid.
        /// </summary>
        public bool Paid
        {
            get
            {
                return (Flags & TimeTypeFlagEnum.Unpaid) == 0;
            }
        }

        public override string ToString()
        {
            return this.Type;
        }

        public int Insert(SqlConnection openConnection)
        {
            return MyInsert(Data.CreateSqlCommand("spTimeTypeInsert", openConnection), Company.GetServerVersion(openConnection));
        }

        public int Insert(SqlTransaction transaction)
        {
            return MyInsert(Data.CreateSqlCommand("spTimeTypeInsert", transaction), Company.GetServerVersion(transaction));
        }

        /// <summary>
        /// The type key comes back in an output parameter filled by the procedure; the cast to int
        /// needs it to have been set.
        /// </summary>
        private int MyInsert(SqlCommand command, int serverVersion)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, serverVersion);

            SqlParameter p = parameters.Add("@type_id", SqlDbType.Int);
            p.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)p.Value;
        }

        public void Update(SqlConnection openConnection, int typeID)
        {
            MyUpdate(Data.CreateSqlCommand("spTimeTypeUpdate", openConnection), typeID, Company.GetServerVersion(openConnection));
        }

        public void Update(SqlTransaction transaction, int typeID)
        {
            MyUpdate(Data.CreateSqlCommand("spTimeTypeUpdate", transaction), typeID, Company.GetServerVersion(transaction));
        }

        private void MyUpdate(SqlCommand command, int typeID, int serverVersion)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, serverVersion);
            parameters.Add("@type_id", SqlDbType.Int).Value = typeID;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Every field except the flags and comp rate is sent on all versions; nullable fields pass
        /// their Value property.
        /// </summary>
        private void FillParameters(SqlParameterCollection parameters, int serverVersion)
        {
            parameters.Add("@type", SqlDbType.NVarChar, 50).Value = this.Type;
            parameters.Add("@abbreviation", SqlDbType.NVarChar, 4).Value = this.Abbreviation;
            parameters.Add("@pay_rate", SqlDbType.Decimal).Value = this.PayRate.Value;
            parameters.Add("@pay_rate_m", SqlDbType.Decimal).Value = this.PayRateM;
            parameters.Add("@pay_rate_b", SqlDbType.Decimal).Value = this.PayRateB;
            parameters.Add("@billing_rate", SqlDbType.Decimal).Value = this.BillingRate.Value;
            parameters.Add("@billing_rate_m", SqlDbType.Decimal).Value = this.BillingRateM;
            parameters.Add("@billing_rate_b", SqlDbType.Decimal).Value = this.BillingRateB;
            
            parameters.Add("@comp_leave_type_id", SqlDbType.Int).Value = this.CompLeaveTypeID.Value;
            parameters.Add("@fixed_pay", SqlDbType.Decimal).Value = this.FixedPay.Value;
            parameters.Add("@fixed_billing", SqlDbType.Decimal).Value = this.FixedBilling.Value;

            // Servers before version 111 take separate OT eligible and regular bits and receive no
            // other flag; from 111 the whole set goes as one integer. For example, Flags of
            // OTEligible|Holiday sends ot_eligible 1 and regular 0 on version 110.
            if (serverVersion < 111)
            {
                parameters.Add("@ot_eligible", SqlDbType.Bit).Value = (Flags & TimeTypeFlagEnum.OTEligible) != 0;
                parameters.Add("@regular", SqlDbType.Bit).Value = (Flags & TimeTypeFlagEnum.Regular) != 0;
            }
            else
            {
                parameters.Add("@flags", SqlDbType.Int).Value = (int)Flags;
            }
            // Comp rate is sent only to version 198 and later.
            if (serverVersion >= 198)
            {
                parameters.Add("@comp_rate", SqlDbType.Decimal).Value = CompRate;
            }
        }
	}

	public class TimeTypeX : TimeType, IListItem
	{
		public int TypeID = 0;
		/// <summary>
		/// Explicit IListItem members expose TypeID as the key and Type as the editable text.
		/// </summary>
		int IListItem.Key { get { return this.TypeID; } }
		string IListItem.Text { get { return this.Type; } set { Type = value; } }

		/// <summary>
		/// These overloads update using the type's own TypeID.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			this.Update(openConnection, this.TypeID);
		}

		public void Update(SqlTransaction transaction)
		{
			this.Update(transaction, this.TypeID);
		}
	}


	public class TimeTypeSelect : TimeTypeX
	{
		/// <summary>
		/// Filled only by reads; Insert and Update never write it back.
		/// </summary>
		public string CompLeaveType;
	}
}
