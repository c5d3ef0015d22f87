/*
 * Defines how a background task reports its total, current step and text, any exception, and a
 * cancel request.
 */
using System;
using System.Data.SqlClient;

namespace WelleFen
{
	public interface IAsyncProgress
	{
		int Total { get ; }
		bool Cancel { get ; set ; }
		void GetCurrent( out string text , out int current );
		Exception Exception { get ; }
	}
}
