using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Puts the values of a result-set row into attributes. A column the row lacks leaves the
	/// attribute as it was; a DBNull makes it null.
	/// </summary>
	public static class SqlBinding
	{
		private static bool missing(DataRow row, string column)
		{
			return row == null || !row.Table.Columns.Contains(column);
		}

		public static void BindAttribute(DataRow row, string column, AbstractAttribute attribute)
		{
			if (missing(row, column))
				return;
			BindAttribute(row, row.Table.Columns[column], attribute);
		}

		/// <summary>The column may be null, when the result set lacks it.</summary>
		public static void BindAttribute(DataRow row, DataColumn column, AbstractAttribute attribute)
		{
			if (row == null || column == null)
				return;
			object value = row[column];
			if (value == DBNull.Value)
				attribute.IsNull = true;
			else
				attribute.SetDatabaseValue(value);
		}

		/// <summary>A missing column or a DBNull gives the attribute nullValue.</summary>
		public static void BindAttribute(DataRow row, string column, AbstractAttribute attribute, object nullValue)
		{
			if (missing(row, column) || row[column] == DBNull.Value)
				attribute.SetDatabaseValue(nullValue);
			else
				BindAttribute(row, column, attribute);
		}

		/// <summary>A value that names no entity of the collection gives the fallback entity.</summary>
		public static void BindAttribute(DataRow row, string column, EntityAttribute attribute, IIDCodeDescriptionEntity fallback)
		{
			BindAttribute(row, column, attribute);
			if (!missing(row, column) && row[column] != DBNull.Value && attribute.Value == null)
				attribute.Value = fallback;
		}

		/// <summary>A DBNull gives nullValue, a missing column gives missingValue.</summary>
		public static void BindAttribute(DataRow row, string column, StringAttribute attribute, string nullValue, string missingValue)
		{
			if (missing(row, column))
				attribute.Value = missingValue;
			else
				BindAttribute(row, column, attribute, nullValue);
		}

		/// <summary>The database's text for a flag: "T" or "F".</summary>
		public static string BoolToTF(bool value)
		{
			return value ? "T" : "F";
		}
	}
}
