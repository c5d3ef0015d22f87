/*
 * Bundles a Type, an object, two strings and a string array into public fields, which the
 * constructor sets straight from its arguments.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using System.Windows.Forms;

namespace WellaRia
{
    public class TypeValueLabelMethod
    {
        public Type T;
        public object V;
        public string L;
        public string M;
        public string[] Items;

        public TypeValueLabelMethod(Type t, object v, string l, string m, string[] items)
        {
            V = v;
            T = t;
            L = l;
            M = m;
            Items = items;
        }
    }
}
