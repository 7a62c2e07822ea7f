using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using DatabaseCommandCreator;
using SYMETRO.Entities;

namespace SYMETRO.Processes
{
  /// <summary>
  /// A process over the database; each method that calls the database names its stored procedure
  /// with [DatabaseCommand].
  /// </summary>
  public abstract class ProcessBase
  {
    /// <summary>A command on Cache.CurrentDatabase running the procedure named by the calling method's [DatabaseCommand].</summary>
    protected IDbCommand createDatabaseCommandFromAttribute([CallerMemberName] string caller = null)
    {
      MethodInfo method = GetType().GetMethod(caller, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
      return Cache.CurrentDatabase.CreateCommand(method.GetCustomAttribute<DatabaseCommandAttribute>().CommandText);
    }
  }
}
