// Stand-in for the school's server: an ADO.NET connection to its SQL Server database. The database is
// the file <server>/<database>.xml; a stored-procedure call runs over its tables (StoredProcedures),
// saves them when the call changed them and answers through a DataTableReader over its result sets.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace SYMETROServerStandIn
{
    public class ServerConnection : IDbConnection
    {
        public ServerConnection(string server, string database)
        {
            FileName = ServerDatabase.FileName(server, database);
        }

        internal string FileName { get; private set; }

        public ConnectionState State { get; private set; }

        /// <summary>
        /// Opening a connection that is already open just sets Open again here, where SqlConnection
        /// throws InvalidOperationException.
        /// </summary>
        public void Open()
        {
            if (!File.Exists(FileName))
                throw new InvalidOperationException("Cannot open database: no file " + FileName);
            State = ConnectionState.Open;
        }

        public void Close() { State = ConnectionState.Closed; }
        public void Dispose() { Close(); }
        public IDbCommand CreateCommand() { return new ServerCommand { Connection = this }; }

        /// <summary>
        /// ConnectionString, ConnectionTimeout and Database throw here, where SqlConnection returns
        /// their values.
        /// </summary>
        public string ConnectionString { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public int ConnectionTimeout { get { throw new NotSupportedException(); } }
        public string Database { get { throw new NotSupportedException(); } }
        public IDbTransaction BeginTransaction() { throw new NotSupportedException(); }
        public IDbTransaction BeginTransaction(IsolationLevel il) { throw new NotSupportedException(); }
        public void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
    }

    /// <summary>A stored-procedure call on a ServerConnection.</summary>
    public class ServerCommand : IDbCommand
    {
        readonly ServerParameters parameters = new ServerParameters();

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public IDbConnection Connection { get; set; }
        public IDataParameterCollection Parameters { get { return parameters; } }

        public IDbDataParameter CreateParameter() { return new SqlParameter(); }
        public IDataReader ExecuteReader() { return new DataTableReader(Execute()); }
        /// <summary>
        /// The behavior argument is ignored, so CommandBehavior.CloseConnection leaves the
        /// connection open when the reader closes, unlike SqlCommand.
        /// </summary>
        public IDataReader ExecuteReader(CommandBehavior behavior) { return ExecuteReader(); }

        public int ExecuteNonQuery()
        {
            Execute();
            return -1;
        }

        DataTable[] Execute()
        {
            ServerConnection connection = Connection as ServerConnection;
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open connection");
            if (CommandType != CommandType.StoredProcedure)
                throw new NotSupportedException("The stand-in runs stored procedures only");
            DataSet data = ServerDatabase.Read(connection.FileName);
            data.AcceptChanges();
            DataTable[] results = new StoredProcedures(CommandText, data, parameters).Run();
            if (data.HasChanges())
                ServerDatabase.Write(data, connection.FileName);
            return results;
        }

        public void Dispose() { }
        public void Cancel() { throw new NotSupportedException(); }
        public object ExecuteScalar() { throw new NotSupportedException(); }
        public void Prepare() { throw new NotSupportedException(); }
        public IDbTransaction Transaction { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public UpdateRowSource UpdatedRowSource { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    }

    class ServerParameters : List<IDataParameter>, IDataParameterCollection
    {
        public object this[string parameterName]
        {
            // A name that is not in the list gives null here, unlike SqlParameterCollection, which
            // throws IndexOutOfRangeException.
            get { return Find(p => p.ParameterName == parameterName); }
            set { throw new NotSupportedException(); }
        }

        public bool Contains(string parameterName) { return IndexOf(parameterName) >= 0; }
        public int IndexOf(string parameterName) { return FindIndex(p => p.ParameterName == parameterName); }
        public void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
    }
}
