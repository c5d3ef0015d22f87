/*
 * Holds a mutable, serializable pair of public integers, X and Y.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Security.Principal;
using System.Data.SqlClient;
using System.Management;
using System.DirectoryServices;
using System.Web;

namespace WelleFen
{
    [Serializable]
    public class IntInt
    {
        public int X;
        public int Y;
        
        /// <summary>
        /// Leaves X and Y at their default of zero.
        /// </summary>
        public IntInt() 
        {
        
        } 
        public IntInt(int x, int y) 
        {
            this.X = x;
            this.Y = y;
        }
    }
}
