/*
 * Defines a callback receiving a ReportColumns object and a DataColumnCollection.
 */
using System.Data;

namespace TorvaTor
{
    public delegate void MatrixLayoutDelegate(ReportColumns engine, DataColumnCollection columns);
}
