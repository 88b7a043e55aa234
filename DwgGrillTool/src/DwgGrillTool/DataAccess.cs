/*
 * Wraps one SQL Server connection and at most one pending transaction for callers that pass raw
 * SQL text. A connection must be opened first: each query method tests the connection field and
 * returns its empty result (false, null, an empty string or int.MaxValue) while it is null. Most
 * failures are caught, stored in ErrorMessage and raised through FireErrorProcedure with a command
 * tag, a source and the message. The two scalar helpers swallow errors silently, and GetDataReader
 * lets them escape.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DwgGrillTool
{
	public class DataAccess
	{
		/// <summary>
		/// Set by Open or OpenReturnInt and cleared by Close; query methods test it only for null,
		/// not for an open state.
		/// </summary>
		private SqlConnection daSqlConnection;
		/// <summary>
		/// Non-null from a successful BeginTransaction until CommitTransaction, the failure path of
		/// ExecuteSQLTran or Close clears it; while it is set, BeginTransaction will not start
		/// another.
		/// </summary>
		private SqlTransaction daSqlTransaction = null;
		private SqlDataAdapter daSqlDataAdapter;
		private string daErrorMessage = "";
		public event evDBConnectionError FireErrorProcedure;
		/// <summary>
		/// Reading returns the stored text and clears it, so a second read gives an empty string;
		/// most operations also reset it on entry.
		/// </summary>
		public string ErrorMessage {
			get {
				string result = this.daErrorMessage;
				this.daErrorMessage = "";
				return result;
			}
			set {
				this.daErrorMessage = value;
			}
		}
		public string daConnectionString = "";
		private void DAInit ()
		{
			this.ErrorMessage = "";
			this.daSqlDataAdapter = new SqlDataAdapter ();
		}
		public DataAccess (bool pbOpenConnection)
		{
			this.DAInit ();
			if (pbOpenConnection) {
				this.Open ();
			}
		}
		public DataAccess ()
		{
			this.DAInit ();
		}
		private void DataAccessErrorLog (string pcCommand, string pcSource, string pcErrorMessage)
		{
			if (this.FireErrorProcedure != null) {
				this.FireErrorProcedure (pcCommand, pcSource, pcErrorMessage);
			}
		}
		public bool Open ()
		{
			return this.Open (this.daConnectionString);
		}
		/// <summary>
		/// An already open connection is reused and the argument is ignored. A blank string stores
		/// a fixed message and returns false; otherwise a new SqlConnection replaces the field
		/// before opening.
		/// </summary>
		public bool Open (string pcConnectionString)
		{
			bool result;
			if (this.daSqlConnection != null) {
				if (this.daSqlConnection.State == ConnectionState.Open) {
					result = true;
					return result;
				}
			}
			result = false;
			this.ErrorMessage = "";
			if (pcConnectionString.Trim ().Length == 0) {
				this.ErrorMessage = "没有可用的连接字符串！";
			} else {
				try {
					this.daSqlConnection = new SqlConnection (pcConnectionString);
					this.daSqlConnection.Open ();
					result = true;
				} catch (Exception ex) {
					this.ErrorMessage = ex.Source + " -> " + ex.Message;
					this.DataAccessErrorLog ("OPENCONNECTION", "ESTABLISHING CONNECTION", ex.Message);
				}
			}
			return result;
		}
		/// <summary>
		/// Unlike Open, it disposes any existing connection, open or not, before reconnecting. It
		/// returns 0 for a blank string and 1 on success; on failure it returns 3 or 2 when the
		/// message starts with one of two fixed prefixes, else 5. str receives the text to show.
		/// </summary>
		public int OpenReturnInt (string pcConnectionString, out string str)
		{
			int result = 1;
			this.ErrorMessage = "";
			if (pcConnectionString.Trim ().Length == 0) {
				this.ErrorMessage = "没有可用的连接字符串！";
				result = 0;
				str = this.ErrorMessage;
			} else {
				try {
					if (this.daSqlConnection != null) {
						this.daSqlConnection.Dispose ();
					}
					this.daSqlConnection = new SqlConnection (pcConnectionString);
					this.daSqlConnection.Open ();
					result = 1;
					str = "连接成功！";
				} catch (Exception ex) {
					this.ErrorMessage = ex.Source + " -> " + ex.Message;
					this.DataAccessErrorLog ("OPENCONNECTION", "ESTABLISHING CONNECTION", ex.Message);
					str = this.ErrorMessage;
					if (ex.Message.StartsWith ("用户")) {
						result = 3;
					} else {
						if (ex.Message.StartsWith ("无法打开")) {
							result = 2;
						} else {
							result = 5;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Disposes the connection and then any transaction, ignoring errors from either, nulls the
		/// stored message and detaches every FireErrorProcedure handler, so handlers must be
		/// attached again after reopening.
		/// </summary>
		public void Close ()
		{
			if (this.daSqlConnection != null) {
				try {
					this.daSqlConnection.Dispose ();
					this.daSqlConnection = null;
				} catch {
				}
			}
			if (this.daSqlTransaction != null) {
				try {
					this.daSqlTransaction.Dispose ();
					this.daSqlTransaction = null;
				} catch {
				}
			}
			this.daErrorMessage = null;
			this.FireErrorProcedure = null;
		}
		/// <summary>
		/// Returns false quietly with no connection or with a transaction already pending; only
		/// SqlException is caught, so other errors reach the caller.
		/// </summary>
		public bool BeginTransaction ()
		{
			bool result = false;
			this.ErrorMessage = "";
			if (this.daSqlConnection != null && this.daSqlTransaction == null) {
				try {
					this.daSqlTransaction = this.daSqlConnection.BeginTransaction ();
					result = true;
				} catch (SqlException ex) {
					this.ErrorMessage = ex.Source + " > " + ex.Message;
					this.DataAccessErrorLog ("BEGINTRANS", "START TRANSACTION ERROR!", ex.Message);
				}
			}
			return result;
		}
		/// <summary>
		/// After a commit that succeeded or raised a SqlException (then rolled back, with both
		/// messages joined), the transaction is disposed and the field cleared, so a new one can
		/// begin.
		/// </summary>
		public bool CommitTransaction ()
		{
			this.ErrorMessage = "";
			bool result = false;
			if (this.daSqlTransaction != null) {
				try {
					this.daSqlTransaction.Commit ();
					result = true;
				} catch (SqlException ex) {
					this.ErrorMessage = ex.Source + "  >  " + ex.Message;
					this.DataAccessErrorLog ("COMMITTRANS", "COMMIT TRANSACTION ERROR!", ex.Message);
					try {
						this.daSqlTransaction.Rollback ();
					} catch (SqlException ex2) {
						this.ErrorMessage = string.Concat (new string[] {
							this.ErrorMessage,
							" ___>>> ",
							ex2.Source,
							"  >  ",
							ex2.Message
						});
						this.DataAccessErrorLog ("ROLLBACKTRANS", "ROLLBACK TRANSACTION ERROR", ex2.Message);
					}
				}
				try {
					this.daSqlTransaction.Dispose ();
					this.daSqlTransaction = null;
				} catch {
				}
			}
			return result;
		}
		/// <summary>
		/// Does nothing when BeginTransaction refuses, for example with a transaction already
		/// pending. If the command throws, the transaction is disposed uncommitted, which SqlClient
		/// rolls back, and the log carries the SQL text.
		/// </summary>
		public bool ExecuteSQLTran (string pcSQLCommand)
		{
			bool result = false;
			this.ErrorMessage = "";
			if (this.daSqlConnection != null && this.BeginTransaction ()) {
				try {
					SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection, this.daSqlTransaction);
					sqlCommand.ExecuteNonQuery ();
					result = this.CommitTransaction ();
				} catch (Exception ex) {
					try {
						if (this.daSqlTransaction != null) {
							this.daSqlTransaction.Dispose ();
							this.daSqlTransaction = null;
						}
						this.ErrorMessage = ex.Source + " > " + ex.Message;
						this.DataAccessErrorLog ("EXECUTESQL TRANSACTION ERROR", "", "[" + pcSQLCommand + "] " + ex.Message);
					} catch {
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Runs without a transaction, so while one is pending SqlClient rejects the command and
		/// the error lands in ErrorMessage.
		/// </summary>
		public bool ExecuteSQL (string pcSQLCommand)
		{
			bool result = false;
			this.ErrorMessage = "";
			if (this.daSqlConnection != null) {
				try {
					SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection);
					sqlCommand.ExecuteNonQuery ();
					result = true;
				} catch (Exception ex) {
					this.ErrorMessage = ex.Source + " > " + ex.Message;
					this.DataAccessErrorLog ("EXECUTESQL", "", "[" + pcSQLCommand + "] " + ex.Message);
				}
			}
			return result;
		}
		/// <summary>
		/// Non-negative prices pass through unchanged. A negative one is shifted, divided by 3 and
		/// offset, e.g. -3000 gives (-3000 + 15000) / 3 + 10000009 = 10004009.
		/// </summary>
		public decimal Price_Open (decimal price)
		{
			decimal d = 15000m;
			decimal d2 = 10000009m;
			if (price < 0m) {
				decimal result = (price + d) / 3m + d2;
				return result;
			} else {
				return price;
			}
		}
		public DataSet GetDataSet (string pcSQLCommand)
		{
			return this.GetDataSet (pcSQLCommand, "");
		}
		/// <summary>
		/// A blank table name lets Fill use its default table name. The 60-second timeout covers
		/// this query only; on failure the result is null and ErrorMessage holds the SQL and the
		/// full exception text.
		/// </summary>
		public DataSet GetDataSet (string pcSQLCommand, string pcTableName)
		{
			this.ErrorMessage = "";
			DataSet result = null;
			if (this.daSqlConnection != null) {
				SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection);
				sqlCommand.CommandTimeout = 60;
				this.daSqlDataAdapter.SelectCommand = sqlCommand;
				try {
					result = new DataSet ();
					if (pcTableName.Trim ().Length == 0) {
						this.daSqlDataAdapter.Fill (result);
					} else {
						this.daSqlDataAdapter.Fill (result, pcTableName);
					}
					sqlCommand.Dispose ();
					sqlCommand = null;
				} catch (Exception ex) {
					result = null;
					this.ErrorMessage = pcSQLCommand + "   >   " + ex.ToString ();
					this.DataAccessErrorLog ("OPENDATASET", "", "[" + pcSQLCommand + "] " + ex.Message);
				}
			}
			return result;
		}
		/// <summary>
		/// Succeeds only when the query yields exactly one table; otherwise the ref strings keep
		/// their values.
		/// </summary>
		public bool GetXMLData (string pcSQLCommand, ref string pcXMLData, ref string pcXMLDataSchema)
		{
			bool result = false;
			DataSet dataSet = this.GetDataSet (pcSQLCommand);
			if (dataSet != null && dataSet.Tables.Count == 1) {
				pcXMLData = dataSet.GetXml ();
				pcXMLDataSchema = dataSet.GetXmlSchema ();
				result = true;
			}
			return result;
		}
		public DataTable GetDataTable (string pcSQLCommand)
		{
			DataTable result = null;
			if (this.daSqlConnection != null) {
				SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection);
				sqlCommand.CommandTimeout = 60;
				this.daSqlDataAdapter.SelectCommand = sqlCommand;
				try {
					result = new DataTable ();
					this.daSqlDataAdapter.Fill (result);
					sqlCommand.Dispose ();
					sqlCommand = null;
				} catch (Exception ex) {
					result = null;
					this.ErrorMessage = "OPENDATATABLE " + pcSQLCommand + "   >   " + ex.Message;
					this.DataAccessErrorLog ("OPENDATATABLE", "", "[" + pcSQLCommand + "] " + ex.Message);
				}
			}
			return result;
		}
		public DataView GetDataView (string pcSQLCommand)
		{
			DataTable dataTable = this.GetDataTable (pcSQLCommand);
			DataView result = null;
			if (dataTable != null) {
				result = dataTable.DefaultView;
			}
			return result;
		}
		/// <summary>
		/// Unguarded, so query errors reach the caller, who owns the reader and must close it;
		/// SqlClient allows one open reader per connection unless multiple active result sets are
		/// enabled.
		/// </summary>
		public SqlDataReader GetDataReader (string pcSQLCommand)
		{
			SqlDataReader result = null;
			if (this.daSqlConnection != null) {
				SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection);
				result = sqlCommand.ExecuteReader ();
			}
			return result;
		}
		/// <summary>
		/// A null scalar, DBNull (whose ToString is empty) and any exception all yield an empty
		/// string, and nothing is logged.
		/// </summary>
		public string ExecuteSQLReturnStr (string pcSQLCommand)
		{
			string result = "";
			if (this.daSqlConnection != null) {
				try {
					SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection);
					object obj = sqlCommand.ExecuteScalar ();
					if (obj != null) {
						result = obj.ToString ();
					}
				} catch {
				}
			}
			return result;
		}
		/// <summary>
		/// int.MaxValue stands for no connection, no row or any failure, including a scalar that is
		/// not a boxed int: a bigint, decimal or DBNull value makes the cast throw.
		/// </summary>
		public int ExecuteSQLReturnInt (string pcSQLCommand)
		{
			int result = int.MaxValue;
			if (this.daSqlConnection != null) {
				try {
					SqlCommand sqlCommand = new SqlCommand (pcSQLCommand, this.daSqlConnection);
					object obj = sqlCommand.ExecuteScalar ();
					if (obj != null) {
						result = (int)obj;
					}
				} catch {
				}
			}
			return result;
		}
	}
}
