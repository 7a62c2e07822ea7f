using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// An error the database reports for a save; each kind is known by its ExceptionID.
	/// </summary>
	public abstract class DatabaseException : Exception
	{
	}
}
