using System;
using System.Data;

namespace SYMETRO.Processes
{
  /// <summary>
  /// Adds parameters to database commands. It lives here rather than in the namespace
  /// DatabaseCommandCreator: there the namespace's own name would hide the class from the callers.
  /// </summary>
  public static class DatabaseCommandCreator
  {
    /// <summary>Adds a parameter with the value (DBNull for null) to the command.</summary>
    public static void addCommandParameter(IDbCommand command, string name, object value)
    {
      IDbDataParameter parameter = command.CreateParameter();
      parameter.ParameterName = name;
      parameter.Value = value ?? DBNull.Value;
      command.Parameters.Add(parameter);
    }
  }
}
