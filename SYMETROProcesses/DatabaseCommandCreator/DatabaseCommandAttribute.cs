using System;

namespace DatabaseCommandCreator
{
  /// <summary>
  /// Names the stored procedure a process method runs (see ProcessBase.createDatabaseCommandFromAttribute).
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class DatabaseCommandAttribute : Attribute
  {
    public DatabaseCommandAttribute(string commandText)
    {
      CommandText = commandText;
    }

    public string CommandText { get; private set; }
  }
}
