using System.Xml;

namespace SYMETRO.Entities
{
	/// <summary>
	/// An XML document that makes elements from attributes.
	/// </summary>
	public class SYMETROXmlDocument : XmlDocument
	{
		/// <summary>An element holding the attribute's value as text; null when the attribute is unset.</summary>
		public XmlElement CreateElement(string name, AbstractAttribute attribute)
		{
			string value = XMLServices.XmlSupport.XmlDatabaseParameter(attribute);
			if (value == null)
				return null;
			XmlElement element = CreateElement(name);
			element.InnerText = value;
			return element;
		}
	}
}
