using System;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A value of any type, such as a photo; an image column binds as a Bitmap.
	/// </summary>
	[Serializable]
	public class ObjectAttribute : AbstractAttribute
	{
		public ObjectAttribute(InformationDomainEnum informationDomain) : base(informationDomain)
		{
		}

		public object Value
		{
			get { return ObjectValue; }
			set { SetObjectValue(value); }
		}

		protected override object DefaultValue
		{
			get { return new object(); }
		}

		public override void SetDatabaseValue(object databaseValue)
		{
			byte[] image = databaseValue as byte[];
			if (image != null)
				databaseValue = new System.Drawing.Bitmap(new System.IO.MemoryStream(image));
			Value = databaseValue;
		}
	}
}
