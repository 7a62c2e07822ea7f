using System;
using System.Collections.Generic;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A role a person can hold (student, contact, staff, applicant ...): a person's aggregate role
	/// is the sum of the bits of the roles held.
	/// </summary>
	[Serializable]
	public class Role : AbstractDataLookup
	{
		/// <summary>The code of the student role.</summary>
		public const string StudentCode = "STUDENT";

		private IntegerAttribute roleBit = new IntegerAttribute(InformationDomainEnum.NotSet);

		/// <summary>The lookup columns plus role_bit.</summary>
		public Role(DataRow row) : base(row)
		{
			SqlBinding.BindAttribute(row, "role_bit", roleBit);
		}

		public int RoleBit
		{
			get { return roleBit.Value; }
		}
	}

	/// <summary>
	/// The roles, found by code, and the text of an aggregate role.
	/// </summary>
	[Serializable]
	public class Roles : AbstractCollection
	{
		public Role this[string code]
		{
			get { return (Role)ItemByCode(code); }
		}

		/// <summary>The descriptions of the roles whose bits the aggregate role holds, joined by ", ".</summary>
		public string ToString(int aggregateRole)
		{
			List<string> held = new List<string>();
			foreach (Role role in this)
			{
				if (role.RoleBit != 0 && (aggregateRole & role.RoleBit) == role.RoleBit)
					held.Add(role.Description);
			}
			return string.Join(", ", held.ToArray());
		}
	}
}
