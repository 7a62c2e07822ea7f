/*
 * Wraps a single text line of a detailed tidy report, bound from the "detail_row" column. It is
 * written to XML as an element whose attributes come from its AbstractAttribute-typed properties
 * found by reflection. Populate fills the line. GenerateXml, ConstructXmlElement, SetXmlContents
 * and SetXmlContent turn it into an element.
 */
using System;
using System.Data;
using System.Xml;
using System.Reflection;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	public class TidyAddressInDetail
	{
		/// <summary>
		/// The only data this class carries. It is exposed both as the attribute object and as its
		/// string Value.
		/// </summary>
		protected StringAttribute reportLine = new StringAttribute();
		private AttributesCollection attributes;
		public StringAttribute ReportLineAttribute { get { return this.reportLine; } }
		public string ReportLine { get { return this.reportLine.Value; } }
		public TidyAddressInDetail()
		{
			this.attributes = new AttributesCollection(this); 
		}
		public TidyAddressInDetail(DataRow row)
		{
			this.Populate(row);
		}
		protected void Populate(DataRow row)
		{
			// The source column is "detail_row", while the XML attribute is named after the
			// property, ReportLineAttribute. Column name and output name therefore differ.
			SqlBinding.BindAttribute(row, "detail_row", this.reportLine);
		}
		/// <summary>
		/// Uses the runtime type name, TidyAddressInDetail here, as the element tag.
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
			// Attribute order in the output follows reflection order, which .NET does not
			// guarantee.
			PropertyInfo[] allProperties = type.GetProperties();
			xmlWriter.WriteStartElement(elementTag);
			// Runs between start and end element because attributes can only be added to an open
			// start tag.
			this.SetXmlContents(xmlWriter, allProperties);
			xmlWriter.WriteEndElement();
		}
		protected virtual void SetXmlContents(XmlTextWriter xmlWriter, PropertyInfo[] properties)
		{
			Type baseType = typeof(AbstractAttribute);
			foreach (PropertyInfo property in properties)
			{
				// The ReportLine string property fails this test, so only the attribute-typed
				// property can be written.
				if(property.PropertyType.IsSubclassOf(baseType))
					this.SetXmlContent(xmlWriter, property);
			}
		}
		protected virtual void SetXmlContent(XmlTextWriter xmlWriter, PropertyInfo property)
		{
			object attribute = property.GetValue(this,null);
			if (attribute != null)
			{
				// Nothing is written when the property value or its converted string is null.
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
