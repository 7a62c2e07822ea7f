using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.EntityCommon
{
	/// <summary>
	/// A local authority, read from a row's lea_id, lea_code and lea_description columns.
	/// </summary>
	public class LocalAuthority : AbstractDataLookup
	{
		public LocalAuthority(DataRow row)
		{
			SqlBinding.BindAttribute(row, "lea_id", id);
			SqlBinding.BindAttribute(row, "lea_code", code);
			SqlBinding.BindAttribute(row, "lea_description", description);
		}
	}
}
