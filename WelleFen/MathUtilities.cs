/*
 * Stateless numeric helpers: a single-bit test, packing two ints into a ulong, converting
 * fractional units to whole seconds, overlap tests for ranges, IPv4 parsing, flag bit edits,
 * least-squares line fitting and clamping. All the DoRaysIntersect overloads reduce to the long
 * version.
 */
using System;
using System.Collections;

namespace WelleFen
{
    public class MathUtilities
    {
        /// <summary>
        /// True only when exactly one of bits 0 to 30 is set. Zero, negative values (bit 31 set)
        /// and values with several bits set return false; for example, 0x40 gives true and 0x41
        /// gives false.
        /// </summary>
        public static bool IsSingleBitSelected (int flags)
        {
            switch (flags)
            {
                case 0x00000001:
                case 0x00000002:
                case 0x00000004:
                case 0x00000008:
                case 0x00000010:
                case 0x00000020:
                case 0x00000040:
                case 0x00000080:
                case 0x00000100:
                case 0x00000200:
                case 0x00000400:
                case 0x00000800:
                case 0x00001000:
                case 0x00002000:
                case 0x00004000:
                case 0x00008000:
                case 0x00010000:
                case 0x00020000:
                case 0x00040000:
                case 0x00080000:
                case 0x00100000:
                case 0x00200000:
                case 0x00400000:
                case 0x00800000:
                case 0x01000000:
                case 0x02000000:
                case 0x04000000:
                case 0x08000000:
                case 0x10000000:
                case 0x20000000:
                case 0x40000000:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Puts a in the low 32 bits and b in the high 32 bits, so ULong(5, 1) is
        /// 0x0000000100000005. A negative value v becomes 0xFFFFFFFF + v in its half; for example,
        /// -1 gives 0xFFFFFFFE.
        /// </summary>
        public static ulong ULong (int a, int b)
        {
            ulong ua;
            if (a < 0)
                ua = 0xffffffff + (ulong) a;
            else
                ua = (ulong) a;
            ulong ub;
            if (b < 0)
                ub = 0xffffffff + (ulong) b;
            else
                ub = (ulong) b;
            ub <<= 32;
            return ua | ub;
        }

        /// <summary>
        /// Converts a decimal count of units into rounded whole seconds. With roundThirds,
        /// two-digit fractions such as .33, .08 or .13 are first snapped to the exact twelfth or
        /// eighth: 1.33 units at 3600 gives 4800 instead of 4788.
        /// </summary>
        public static int Multiply (decimal units, int secondsPerUnit, bool roundThirds)
        {
            // Caps at Int32.MaxValue so the casts below do not overflow for large values.
            if (units >= NullableDate.MaxHours)
                return Int32.MaxValue;
            if(roundThirds)
            {
                // whole truncates toward zero and part is the fraction rounded to hundredths; for
                // example, 2.666 gives 2 and 67, which becomes 2.66667. Negative units give a
                // negative part, so no branch matches.
                int whole = (int) units;
                int part = (int)Math.Round (units * 100) % 100;
                if (part == 8)
                    units = whole + 0.08333M;
                else if (part == 12 || part == 13)
                    units = whole +  0.125M;
                else if (part == 16 || part == 17)
                    units = whole + 0.16667M;
                else if (part == 33)
                    units = whole + 0.33333M;
                else if (part == 37 || part == 38)
                    units = whole + 0.375M;
                else if (part == 41 || part == 42)
                    units = whole + 0.41667M;
                else if (part == 58)
                    units = whole + 0.58333M;
                else if (part == 62 || part == 63)
                    units = whole + 0.625M;
                else if (part == 66 || part == 67)
                    units = whole + 0.66667M;
                else if (part == 83)
                    units = whole + 0.83333M;
                else if (part == 87 || part == 88)
                    units = whole + 0.875M;
                else if (part == 91 || part == 92)
                    units = whole + 0.91667M;
            }
            // Math.Round on decimal rounds exact halves to even, so 0.5 seconds becomes 0.
            int value = (int) Math.Round (units * secondsPerUnit);
            return value;
        }

        public static bool DoRaysIntersect (DateTime a1, DateTime a2, DateTime b1, DateTime b2)
        {
            return DoRaysIntersect (a1.Ticks, a2.Ticks, b1.Ticks, b2.Ticks);
        }
        public static bool DoRaysIntersect (DateTime a1, NullableDate a2, DateTime b1, NullableDate b2)
        {
            return DoRaysIntersect (a1.Ticks, a2.ToDateTime (DateTime.MaxValue).Ticks, b1.Ticks, b2.ToDateTime (DateTime.MaxValue).Ticks);
        }

        /// <summary>
        /// Parses dotted IPv4 text into four bytes. Fewer than four parts, or a part that
        /// Byte.Parse rejects such as "256", gives null, or an ApplicationException when
        /// throwErrorIfInvalid is set. Parts past the fourth are ignored, so "10.0.0.1.7" gives
        /// {10,0,0,1}.
        /// </summary>
        public static byte [] ConvertIPStringToByteArray (string ip, bool throwErrorIfInvalid)
        {
            if(ip == null)
            {
                if(throwErrorIfInvalid)
                    throw new ApplicationException ("ConvertIPStringToByteArray was passed a null ip address.");
                return null;
            }
            byte[] remoteIP = null;

            string [] parts = ip.Split ('.');
            if (parts.Length >= 4)
            {
                byte[] Octets = new byte [4];
                try
                {
                    Octets[0] = Byte.Parse (parts[0]);
                    Octets[1] = Byte.Parse (parts[1]);
                    Octets[2] = Byte.Parse (parts[2]);
                    Octets[3] = Byte.Parse (parts[3]);
                    // remoteIP is assigned only after all four parses succeed, so any failure
                    // leaves it null.
                    remoteIP = Octets;
                }
                catch
                {
                }
            }
            if(remoteIP == null)
            {
                if(throwErrorIfInvalid)
                    throw new ApplicationException ("ConvertIPStringToByteArray could not convert '" + ip + "' to an IP address.");
            }
            return remoteIP;
        }

        public static bool DoRaysIntersect (int a1, int a2, int b1, int b2)
        {
            return DoRaysIntersect ((long)a1, (long)a2, (long)b1, (long)b2);
        }
        /// <summary>
        /// Treats each pair as a closed range, swapping the ends so their order does not matter,
        /// and reports whether the ranges share any point. Touching ends count: [1,5] and [5,9]
        /// give true, while [1,4] and [5,9] give false. The third check catches b lying entirely
        /// inside a.
        /// </summary>
        public static bool DoRaysIntersect (long a1, long a2, long b1, long b2)
        {
            long p;
            bool doIntersect = false;
            if (a2 < a1)
            {
                p = a1;
                a1 = a2;
                a2 = p;
            }
            if (b2 < b1)
            {
                p = b1;
                b1 = b2;
                b2 = p;
            }
            doIntersect = (a1 >= b1 && a1 <= b2);
            if(doIntersect == false)
                doIntersect = (a2 >= b1 && a2 <= b2);
            if(doIntersect == false)
                doIntersect = (b1 >= a1 && b1 <= a2);
            return doIntersect;
        }
        /// <summary>
        /// Returns 0 for null, empty, unparsable or out-of-range text such as "3000000000", so a
        /// real 0 and a failure look the same.
        /// </summary>
        public static int ParseInt32(string t)
        {
            if(t == null || t == "")
                return 0;
            try
            {
                return Int32.Parse (t);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// An empty array gives 0.
        /// </summary>
        public static int OrBits (int [] bits)
        {
            int flags = 0x00;
            foreach (int n in bits)
                flags |= n;
            return flags;
        }
        /// <summary>
        /// Clearing masks with 0x7fffffff ^ flag, which also clears bit 31 on every clear. For
        /// example, flags 0x80000003 with flag 1 and raise false gives 0x00000002.
        /// </summary>
        public static int SetFlag (int flags, int flag, bool raise)
        {
            if (raise)
                flags |= flag;
            else
                flags &= (0x7fffffff ^ flag);
            return flags;
        }
        /// <summary>
        /// Same rule as the value overload, applied to flags in place.
        /// </summary>
        public static void SetFlag (ref int flags, int flag, bool raise)
        {
            if (raise)
                flags = flags | flag;
            else
                flags = flags & (0x7fffffff ^ flag);
        }
        /// <summary>
        /// Least-squares fit of y = m x + b over entries stored as double[] {x, y}. For example,
        /// (0,1), (1,3), (2,5) give m 2 and b 1. With no points or all x equal, the denominator is
        /// 0; double division does not throw, so m is not a finite number.
        /// </summary>
        public static void BestFitLine(ArrayList data, out double m, out double b)
        {
            int n = data.Count;
            double sum_xy = 0.0;
            double sum_x = 0.0;
            double sum_y = 0.0;
            double sum_xx = 0.0;
            foreach (object o in data)
            {
                double [] pair = (double []) o;
                double x = pair[0];
                double y = pair[1];
                sum_xy += x * y;
                sum_x += x;
                sum_y += y;
                sum_xx += x * x;
            }
            m = (n * sum_xy - sum_x * sum_y) / (n * sum_xx - sum_x * sum_x);
            b = (sum_y - m * sum_x) / n;
        }

        /// <summary>
        /// Expects min &lt;= max; otherwise a v below min returns min before max is ever checked.
        /// </summary>
        public static decimal Bound(decimal min, decimal v, decimal max)
        {
            if(v < min)
                return min;
            if (v > max)
                return max;
            return v;
        }
    }
}
