/*
 * Extends TimeImportSettings2 with three import options: an optional comment column, whether
 * unknown employees are skipped, and whether inserts share one transaction. These options are
 * carried through custom serialization and CopyTo.
 */
using System;
using System.Runtime.Serialization;
using WelleFen;

namespace WellaRia {
    [Serializable()]
    public class TimeImportSettings3 : TimeImportSettings2 {
        /// <summary>
        /// Null means the file has no comment column.
        /// </summary>
        public NullableInt ColumnComment = NullableInt.Null;
        public bool IgnoreMissingEmployees = false;
        public bool UseTransaction = true;

        public TimeImportSettings3 () {}

        /// <summary>
        /// Reads the three keys that GetObjectData writes, so the key names in both methods must
        /// stay the same. The base constructor restores the inherited values first.
        /// </summary>
        protected TimeImportSettings3(SerializationInfo info, StreamingContext context) : base (info, context) {
            ColumnComment = (NullableInt)info.GetValue("ColumnComment",typeof(NullableInt));
            IgnoreMissingEmployees = info.GetBoolean("IgnoreMissingEmployees");
            UseTransaction = info.GetBoolean("UseTransaction");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("ColumnComment",ColumnComment,typeof(NullableInt));
            info.AddValue("IgnoreMissingEmployees",IgnoreMissingEmployees);
            info.AddValue("UseTransaction",UseTransaction);
            base.GetObjectData(info,context);
        }

        /// <summary>
        /// Copies the inherited settings first, then the three added ones.
        /// </summary>
        public virtual void CopyTo(TimeImportSettings3 target) {
            base.CopyTo(target);
            // Passes the target's own ColumnComment to NullableInt.CopyTo rather than assigning
            // the field.
            ColumnComment.CopyTo(target.ColumnComment);
            target.IgnoreMissingEmployees = IgnoreMissingEmployees;
            target.UseTransaction = UseTransaction;
        }
    }
}
