/*
 * Holds one address that could not be matched, as the raw address text and its residents, both
 * bound from a DataRow. It renders the address as an XML element. As in the other address
 * entities, Populate fills the two attributes through SqlBinding. GenerateXml names the element,
 * and the reflective helpers write each AbstractAttribute-typed property whose value converts to a
 * non-null string.
 */
using System;
using System.Data;
using System.Xml;
using System.Reflection;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	public class UnmatchableAddress
	{
		/// <summary>
		/// Both attributes exist from construction, so the attribute accessors are non-null even
		/// before any binding.
		/// </summary>
		protected StringAttribute unmatchedAddress = new StringAttribute();
		protected StringAttribute residents = new StringAttribute();
		private AttributesCollection attributes;
		public StringAttribute UnmatchedAddressAttribute { get { return this.unmatchedAddress; } }
		public StringAttribute ResidentsAttribute { get { return this.residents; } }
		public string UnmatchedAddress { get { return this.unmatchedAddress.Value; } }
		public string Residents { get { return this.residents.Value; } }
		public UnmatchableAddress()
		{
			this.attributes = new AttributesCollection(this); 
		}
		public UnmatchableAddress(DataRow row)
		{
			this.Populate(row);
		}
		protected void Populate(DataRow row)
		{
			// Column names are "unmatchedAddress" and "residents", exactly as spelled here.
			SqlBinding.BindAttribute(row, "unmatchedAddress", this.unmatchedAddress);
			SqlBinding.BindAttribute(row, "residents", this.residents);
		}
		/// <summary>
		/// The element tag is the runtime class name, UnmatchableAddress for this class.
		/// </summary>
		public virtual void GenerateXml(XmlTextWriter xmlWriter)
		{
			this.ConstructXmlElement(xmlWriter, this.GetType().Name);
		}
		public virtual void GenerateXml(XmlTextWriter xmlWriter, string elementTag)
		{
			this.ConstructXmlElement(xmlWriter, elementTag);
		}
		private void ConstructXmlElement(XmlTextWriter xmlWriter, string elementTag)
		{
			Type type = this.GetType();
			// Reflection order, which .NET does not guarantee, decides the order of the two XML
			// attributes.
			PropertyInfo[] allProperties = type.GetProperties();
			xmlWriter.WriteStartElement(elementTag);
			// Has to come before WriteEndElement because the attributes attach to the open start
			// tag.
			this.SetXmlContents(xmlWriter, allProperties);
			xmlWriter.WriteEndElement();
		}
		protected virtual void SetXmlContents(XmlTextWriter xmlWriter, PropertyInfo[] properties)
		{
			Type baseType = typeof(AbstractAttribute);
			foreach (PropertyInfo property in properties)
			{
				// The string properties UnmatchedAddress and Residents fail this test. Only the
				// attribute-typed properties are passed on.
				if(property.PropertyType.IsSubclassOf(baseType))
					this.SetXmlContent(xmlWriter, property);
			}
		}
		protected virtual void SetXmlContent(XmlTextWriter xmlWriter, PropertyInfo property)
		{
			object attribute = property.GetValue(this,null);
			if (attribute != null)
			{
				// The XML attribute takes the property name, for example ResidentsAttribute. It is
				// written only if the converted value is not null.
				string xmlValue = this.XmlDatabaseParameter(attribute);
				if (xmlValue != null)
					xmlWriter.WriteAttributeString(property.Name, xmlValue);
			}
		}
		private string XmlDatabaseParameter(object attribute)
		{
			return XMLServices.XmlSupport.XmlDatabaseParameter(attribute);
		}
	}
}
