using System;
using System.ComponentModel;
using System.Data;

namespace SYMETRO.Data
{
	/// <summary>
	/// The school's database: stored procedures run over an ADO.NET connection (SqlClient on a school's
	/// server), each call opening the connection for its own duration.
	/// </summary>
	public class Database
	{
		private readonly IDbConnection connection;

		public Database(IDbConnection connection)
		{
			this.connection = connection;
		}

		/// <summary>A stored-procedure command on this database.</summary>
		public IDbCommand CreateCommand(string procedureName)
		{
			IDbCommand command = connection.CreateCommand();
			command.CommandType = CommandType.StoredProcedure;
			command.CommandText = procedureName;
			return command;
		}

		private T run<T>(IDbCommand command, Func<IDbCommand, T> work)
		{
			lock (connection)
			{
				bool opened = connection.State != ConnectionState.Open;
				if (opened)
					connection.Open();
				try
				{
					command.Connection = connection;
					return work(command);
				}
				finally
				{
					if (opened)
						connection.Close();
				}
			}
		}

		/// <summary>The command's first result set.</summary>
		public DataTable RetrieveDataTable(IDbCommand command)
		{
			return run(command, c =>
			{
				DataTable table = new DataTable();
				using (IDataReader reader = c.ExecuteReader())
					table.Load(reader);
				return table;
			});
		}

		/// <summary>All the command's result sets, one table each.</summary>
		public DataSet RetrieveDataSet(IDbCommand command)
		{
			return run(command, c =>
			{
				DataSet data = new DataSet();
				// Each Load takes one result set and moves the reader on to the next, closing it after the last.
				using (IDataReader reader = c.ExecuteReader())
				{
					while (!reader.IsClosed)
						data.Tables.Add().Load(reader);
				}
				return data;
			});
		}

		public void ExecuteNoResult(IDbCommand command)
		{
			run(command, c => c.ExecuteNonQuery());
		}

		/// <summary>
		/// Runs the command on a background worker with the given timeout; the callback gets the outcome
		/// (Error set when the command failed).
		/// </summary>
		public void ExecuteNoResultAsync(IDbCommand command, Action<RunWorkerCompletedEventArgs> completed, int timeoutSeconds)
		{
			BackgroundWorker worker = new BackgroundWorker();
			command.CommandTimeout = timeoutSeconds;
			worker.DoWork += (sender, e) => ExecuteNoResult(command);
			worker.RunWorkerCompleted += (sender, e) => completed(e);
			worker.RunWorkerAsync();
		}
	}
}
