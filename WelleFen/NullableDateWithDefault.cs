/*
 * Formats a nullable date relative to a reference Default date, showing only as much of the date
 * as differs from it. ToString gives an empty string when null; otherwise GetFormat builds the
 * pattern from culture settings returned by NullableDate.CheckCulture. Default is serialized and
 * copied along with the inherited state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace WelleFen
{
    /// <summary>
    /// Class NullableDateWithDefault.
    /// </summary>
    public class NullableDateWithDefault : NullableDate, ISerializable
    {
        public DateTime Default;
        public NullableDateWithDefault(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the same "Default" key that GetObjectData writes, after the base constructor
            // has restored the inherited state.
            Default = info.GetDateTime("Default");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Default", Default);
            base.GetObjectData(info, context);
        }

        public NullableDateWithDefault()
            : base()
        {
        }

        public NullableDateWithDefault(NullableDateWithDefault s)
        {
            // Copies Default and then the inherited fields through CopyTo.
            s.CopyTo(this);
        }

        public void CopyTo(NullableDateWithDefault t)
        {

            t.Default = this.Default;
            base.CopyTo(t);
        }

        public override string ToString()
        {
            if (this.IsNull)
                return "";
            else
                return this.Date.ToString(GetFormat());
        }

        string GetFormat()
        {
            string s, t;
            bool monthFirst;
            string hourPattern, suffix;
            NullableDate.CheckCulture(out monthFirst, out hourPattern, out suffix);
            // A date on the same calendar day as Default drops the date part, so only the time
            // shows; comparing .Date ignores the time of day.
            if (this.IsNull || Default.Date == Date.Date)
            {
                s = "";
            }
            else if (Default.Year == Date.Year)
            {
                if (monthFirst)
                {
                    s = "M/dd ";
                }
                else
                {
                    s = "d/M ";
                }
            }
            else
            {
                if (monthFirst)
                {
                    s = "M/dd/yyyy ";
                }
                else
                {
                    s = "yyyy-MM-dd ";
                }
            }

            // For example, the same year in a month-first culture gives "M/dd " followed by the
            // hour pattern and ":mm".
            t = s + hourPattern + ":mm";

            // Seconds are added only when nonzero, so a time with zero seconds prints without
            // them.
            if (Date.Second != 0)
                t += ":ss";

            return t + suffix;
        }
    }
}
