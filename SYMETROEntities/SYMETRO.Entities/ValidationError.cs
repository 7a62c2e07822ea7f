using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// One reason an entity cannot be saved.
	/// </summary>
	[Serializable]
	public class ValidationError
	{
		public ValidationError() : this(string.Empty)
		{
		}

		public ValidationError(string message) : this(message, string.Empty, null)
		{
		}

		public ValidationError(string message, string attributeName) : this(message, attributeName, null)
		{
		}

		public ValidationError(string message, string attributeName, object source)
		{
			Message = message;
			AttributeName = attributeName;
			Source = source;
		}

		public string Message { get; set; }

		/// <summary>The name of the attribute at fault, if any.</summary>
		public string AttributeName { get; private set; }

		/// <summary>The attribute or entity at fault, if any.</summary>
		public object Source { get; private set; }

		public override string ToString()
		{
			return Message;
		}
	}
}
