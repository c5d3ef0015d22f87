/*
 * Describes a network terminal by IPv4 address, port, numeric password, flag bits and source text.
 * Insert and Update save it through spTerminalInsert or spTerminalUpdate; flags are sent from
 * server version 117 and source from 142. TerminalSelect adds the last result, last update time
 * and a bit field, plus tests on Flags.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class Terminal
	{
		public int			TerminalID;
		public byte[]		IP=new byte[4];
		public int			Port;
		public int			Password;
		public TerminalFlagEnum	Flags;
		public string		Source="";

	        public string	GetIPString()
	        {
		        return FormatOctet(IP[0])+"."+
			        FormatOctet(IP[1])+"."+
			        FormatOctet(IP[2])+"."+
			        FormatOctet(IP[3]);
	        }

	        public bool	ParseIP(string ip)
	        {
		        {
			        //parse the port first
			        string[]	sp=ip.Split(':');

			        if (sp.Length>1)
			        {
				        try{
					        Port=int.Parse(sp[1]);}
					        catch {return false;}
			        }

			        string[]	ips=sp[0].Split('.');
			        if (ips.Length!=4)
				        return false;
			        try{
				        IP[0]=byte.Parse(ips[0]);
				        IP[1]=byte.Parse(ips[1]);
				        IP[2]=byte.Parse(ips[2]);
				        IP[3]=byte.Parse(ips[3]);
			        }catch{return false;}
		        }
		        return true;
	        }	
	
	        //in case they change this
	        private string	FormatOctet(byte b)
	        {
		        return b.ToString();
	        }

	        private void	FillParameters(int version, SqlParameterCollection parameters)
	        {
		
		        parameters.Add("@terminal_id", SqlDbType.Int).Value=TerminalID;
		        // The four IP bytes go to the database as one fixed-length binary(4) value.
		        parameters.Add("@ip", SqlDbType.Binary, 4).Value=IP;
		        parameters.Add("@port", SqlDbType.Int).Value=Port;
		        parameters.Add("@password", SqlDbType.Int).Value=Password;

		        if (version>=117)
		        	parameters.Add("@flags",SqlDbType.Int).Value=(int)Flags;
		        if (version>=142)
		        	parameters.Add("@source",SqlDbType.VarChar, 50).Value=Source;
	        }

		public void	Insert(SqlConnection openConnection)
		{
			MyExec(Company.GetServerVersion(openConnection), Data.CreateSqlCommand("spTerminalInsert", openConnection));
		}

		public void	Insert(SqlTransaction transaction)
		{
			MyExec(Company.GetServerVersion(transaction), Data.CreateSqlCommand("spTerminalInsert", transaction));
		}

		public void	Update(SqlConnection openConnection)
		{
			MyExec(Company.GetServerVersion(openConnection), Data.CreateSqlCommand("spTerminalUpdate", openConnection));
		}

		public void	Update(SqlTransaction transaction)
		{
			MyExec(Company.GetServerVersion(transaction), Data.CreateSqlCommand("spTerminalUpdate", transaction));
		}

		private void	MyExec(int version, SqlCommand command)
		{
			FillParameters(version, command.Parameters);
			command.ExecuteNonQuery();
		}

		public string		CachedFirmwareVersion=null;		//run-time only
		public TriState		CachedTFT=TriState.Null;		//run-time only; lazy assignment
	}

	[Serializable]
	public class TerminalSelect: Terminal
	{
		public string		LastResult="";
		public NullableDate	LastUpdated=NullableDate.Null;
		public int			UniqueBit;

		public bool IsMaster()
		{
			return (Flags&TerminalFlagEnum.Master)!=0;
		}

		public bool	UseV10Algorithm()
		{
			// Tests the bit through int values; this gives the same result as IsMaster's test as
			// long as the flag value stays positive.
			return ((int)Flags & (int)TerminalFlagEnum.UseV10Algorithm) > 0;
		}

		public bool AreFingerprintsEnabled()
		{
			// Fingerprints count as enabled whenever the FingerprintsDisabled bit is clear.
			return (Flags&TerminalFlagEnum.FingerprintsDisabled)==0;
		}
	}
}
