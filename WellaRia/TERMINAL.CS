using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
}
