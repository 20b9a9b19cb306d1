// Stand-in for SQL-DMO (SQL Server's COM management objects): there is no COM and no SQL Server
// here, so the members the program calls hand the work to PostgreSQL through Npgsql. Every
// failure reaches the caller as a COMException carrying the server's own message.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

namespace SQLDMO
{
	public enum SQLDMO_EXEC_TYPE
	{
		SQLDMOExec_Default = 0, SQLDMOExec_ContinueOnError = 64
	}

	public interface SQLServer
	{
		bool LoginSecure { get; set; }
		Databases Databases { get; }
		void Connect(object ServerName, object Login, object Password);
		void Close();
	}

	public interface Database2
	{
		void ExecuteImmediate(string Command, SQLDMO_EXEC_TYPE ExecType, int Length);
	}

	// One login to one server: Connect opens a session on the maintenance database "postgres",
	// where Databases.Item looks databases up; Close ends it.
	public class SQLServerClass : SQLServer
	{
		internal const int E_FAIL = unchecked((int)0x80004005);

		private NpgsqlConnection mcnnServer;
		private Databases mclsDatabases;

		public bool LoginSecure { get; set; }

		public Databases Databases { get { return mclsDatabases; } }

		// The server name is the host (a name, an address or a socket directory). With LoginSecure
		// the login is the operating-system user with no password.
		public void Connect(object ServerName, object Login, object Password)
		{
			NpgsqlConnectionStringBuilder cnsLogin = new NpgsqlConnectionStringBuilder();
			cnsLogin.Host = Convert.ToString(ServerName);
			cnsLogin.Username = LoginSecure ? Environment.UserName : Convert.ToString(Login);
			cnsLogin.Password = LoginSecure ? null : Convert.ToString(Password);
			cnsLogin.Database = "postgres";
			cnsLogin.Timeout = 5;
			cnsLogin.Pooling = false;

			Close();
			NpgsqlConnection cnnServer = new NpgsqlConnection();
			try
			{
				cnnServer.ConnectionString = cnsLogin.ConnectionString;
				cnnServer.Open();
			}
			catch (Exception objException) when (!(objException is ThreadAbortException))
			{
				cnnServer.Dispose();
				throw new COMException(MessageOf(objException), E_FAIL);
			}
			mcnnServer = cnnServer;
			mclsDatabases = new Databases { mcnnServer = cnnServer, mstrLogin = cnsLogin.ConnectionString };
		}

		public void Close()
		{
			if (mcnnServer != null)
			{
				mcnnServer.Dispose();
				mcnnServer = null;
				mclsDatabases = null;
			}
		}

		// The server's own message for a server error, else that of the socket, login or timeout.
		internal static string MessageOf(Exception vobjException)
		{
			if (vobjException is PostgresException)
			{
				return ((PostgresException)vobjException).MessageText;
			}
			if (vobjException is NpgsqlException && vobjException.InnerException != null)
			{
				return MessageOf(vobjException.InnerException);
			}
			return vobjException.Message;
		}
	}

	public class Databases
	{
		internal NpgsqlConnection mcnnServer;
		internal string mstrLogin;

		// The named database, when the server has it. The owner is not used.
		public object Item(object Index, object Owner)
		{
			string strName = Convert.ToString(Index);
			try
			{
				using (NpgsqlCommand cmdFind = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datname = @name", mcnnServer))
				{
					cmdFind.Parameters.AddWithValue("name", strName);
					if (cmdFind.ExecuteScalar() == null)
					{
						throw new COMException("database \"" + strName + "\" does not exist", SQLServerClass.E_FAIL);
					}
				}
			}
			catch (Exception objException) when (!(objException is ThreadAbortException || objException is COMException))
			{
				throw new COMException(SQLServerClass.MessageOf(objException), SQLServerClass.E_FAIL);
			}

			NpgsqlConnectionStringBuilder cnsDatabase = new NpgsqlConnectionStringBuilder(mstrLogin);
			cnsDatabase.Database = strName;
			cnsDatabase.CommandTimeout = 0;
			return new DatabaseClass { mstrConnection = cnsDatabase.ConnectionString };
		}
	}

	internal class DatabaseClass : Database2
	{
		internal string mstrConnection;

		// Runs the script batch by batch (a line holding only GO ends a batch). With ContinueOnError
		// the later batches still run and the failures are reported together at the end.
		public void ExecuteImmediate(string Command, SQLDMO_EXEC_TYPE ExecType, int Length)
		{
			string strScript = (Length > 0 && Length < Command.Length) ? Command.Substring(0, Length) : Command;
			bool blnContinue = (ExecType & SQLDMO_EXEC_TYPE.SQLDMOExec_ContinueOnError) != 0;
			List<string> lstErrors = new List<string>();

			try
			{
				using (NpgsqlConnection cnnDatabase = new NpgsqlConnection(mstrConnection))
				{
					cnnDatabase.Open();
					foreach (string strBatch in Regex.Split(strScript, @"^[^\S\n]*GO[^\S\n]*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
					{
						if (strBatch.Trim().Length == 0)
						{
							continue;
						}
						try
						{
							using (NpgsqlCommand cmdBatch = new NpgsqlCommand(strBatch, cnnDatabase))
							{
								cmdBatch.ExecuteNonQuery();
							}
						}
						catch (PostgresException objException)
						{
							lstErrors.Add(objException.MessageText);
							if (!blnContinue)
							{
								break;
							}
						}
					}
				}
			}
			catch (Exception objException) when (!(objException is ThreadAbortException))
			{
				lstErrors.Add(SQLServerClass.MessageOf(objException));
			}

			if (lstErrors.Count > 0)
			{
				throw new COMException(string.Join("\n", lstErrors.ToArray()), SQLServerClass.E_FAIL);
			}
		}
	}
}
