/*
 * A lookup entry built from explicit id, code, description and active values rather than from a
 * data row.
 */
namespace SYMETRO.Entities
{
	/// <summary>
	/// ConcessionActiveStatus is an IIDCodeDescriptionEntity.
	/// </summary>
	public class ConcessionActiveStatus : AbstractDataLookup 
	{
		public ConcessionActiveStatus()
		{}

		public ConcessionActiveStatus(int id, string code,string description, bool active)
		{
			this.IDAttribute.Value = id;
			this.CodeAttribute.Value = code;
			this.DescriptionAttribute.Value = description;
			this.ActiveAttribute.Value=active;
		}
	}
}
