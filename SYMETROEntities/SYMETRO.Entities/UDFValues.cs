using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The kinds of entity that user-defined fields belong to.
	/// </summary>
	public static class UDFSubEntityType
	{
		public const string PERSON_STUDENT_CODE = "PERSON_STUDENT";
	}

	/// <summary>
	/// The value of one user-defined field.
	/// </summary>
	public class UDFValue
	{
		private readonly IntegerAttribute udfId = new IntegerAttribute(InformationDomainEnum.NotSet);
		private readonly StringAttribute value = new StringAttribute(0, 255, InformationDomainEnum.NotSet);

		public UDFValue(DataRow row)
		{
			SqlBinding.BindAttribute(row, "udf_id", udfId);
			SqlBinding.BindAttribute(row, "udf_value", value);
		}
	}

	/// <summary>
	/// The values of the user-defined fields of one entity.
	/// </summary>
	public class UDFValues : CollectionBase
	{
		/// <summary>The kind of entity the values belong to (a UDFSubEntityType code).</summary>
		public string SubEntityType { get; private set; }

		/// <summary>Replaces the values by those of the table's rows (udf_id, udf_value), as loaded.</summary>
		public void Populate(string subEntityType, DataTable table)
		{
			SubEntityType = subEntityType;
			Clear();
			foreach (DataRow row in table.Rows)
				List.Add(new UDFValue(row));
			ClearChangeFlags();
		}

		public bool Valid(ValidationErrors errors)
		{
			return AbstractAttribute.Valid(this, errors);
		}

		public bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		public void SetReadOnly()
		{
			foreach (AbstractAttribute attribute in AbstractAttribute.AttributesOf(this))
				attribute.ReadOnly = true;
		}
	}
}
