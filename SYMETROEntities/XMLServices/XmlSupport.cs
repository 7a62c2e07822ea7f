using System;
using System.Globalization;
using SYMETRO.Entities;

namespace XMLServices
{
	/// <summary>
	/// The text a value takes in the XML handed to the database.
	/// </summary>
	public static class XmlSupport
	{
		/// <summary>
		/// Null for a null value or an unset attribute (the value is then left out); an attribute gives
		/// its value, an entity its ID, an enum its number, a flag "T" or "F", a date ISO 8601 text.
		/// </summary>
		public static string XmlDatabaseParameter(object value)
		{
			AbstractAttribute attribute = value as AbstractAttribute;
			if (attribute != null)
				value = attribute.ObjectValue;
			if (value == null || value == DBNull.Value)
				return null;
			if (value is IIDCodeDescriptionEntity)
				return ((IIDCodeDescriptionEntity)value).ID.ToString(CultureInfo.InvariantCulture);
			if (value is Enum)
				return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
			if (value is bool)
				return SqlBinding.BoolToTF((bool)value);
			if (value is DateTime)
				return ((DateTime)value).ToString(attribute is DateAttribute ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			if (value is TimeSpan)
				return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
