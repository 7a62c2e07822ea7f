using System;

namespace SYMETRO.Entities.GroupManagement
{
	/// <summary>
	/// Whether a group is in use: code "A" for an active group.
	/// </summary>
	public class ActiveState : IIDCodeDescriptionEntity
	{
		public ActiveState(int id, string code, string description, bool isActive)
		{
			ID = id;
			Code = code;
			Description = description;
			IsActive = isActive;
		}

		public int ID { get; private set; }

		public string Code { get; private set; }

		public string Description { get; set; }

		public bool IsActive { get; private set; }
	}
}
