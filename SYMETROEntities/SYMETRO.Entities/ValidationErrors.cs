using System;
using System.Collections;

namespace SYMETRO.Entities
{
	/// <summary>
	/// The validation errors of an entity, in the order found.
	/// </summary>
	[Serializable]
	public class ValidationErrors : CollectionBase
	{
		public void Add(ValidationError error)
		{
			List.Add(error);
		}

		public void Add(ValidationErrors errors)
		{
			foreach (ValidationError error in errors)
				List.Add(error);
		}

		public ValidationError Item(int index)
		{
			return (ValidationError)List[index];
		}

		/// <summary>A new list holding the errors of both.</summary>
		public static ValidationErrors operator +(ValidationErrors first, ValidationErrors second)
		{
			ValidationErrors all = new ValidationErrors();
			all.Add(first);
			all.Add(second);
			return all;
		}

		public override string ToString()
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (ValidationError error in this)
				text.AppendLine(error.Message);
			return text.ToString();
		}
	}
}
