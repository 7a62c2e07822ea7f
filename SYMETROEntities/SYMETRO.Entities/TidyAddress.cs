/*
 * Holds one tidied address row as eleven string attributes and serialises it as one XML element. A
 * row-based instance is filled by Populate through SqlBinding, column by column. The string
 * properties read each attribute's Value. GenerateXml chooses the element name and
 * ConstructXmlElement wraps the reflected attribute output. SetXmlContents keeps only properties
 * whose type derives from AbstractAttribute, and SetXmlContent writes each one that converts to a
 * non-null value.
 */
using System;
using System.Data;
using System.Xml;
using System.Reflection;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	public class TidyAddress
	{
		/// <summary>
		/// Every attribute is allocated when the object is created, so the attribute fields are
		/// non-null even when no row has been bound.
		/// </summary>
		protected StringAttribute address_Type = new StringAttribute();
		protected StringAttribute apartment = new StringAttribute();
		protected StringAttribute house_Name = new StringAttribute();
		/// <summary>
		/// The house number has only the House_NumberAttribute accessor; no plain string property
		/// reads it.
		/// </summary>
		protected StringAttribute house_Number = new StringAttribute();
		protected StringAttribute street_Description = new StringAttribute();
		protected StringAttribute district = new StringAttribute();
		protected StringAttribute town = new StringAttribute();
		protected StringAttribute county = new StringAttribute();
		protected StringAttribute postCode = new StringAttribute();
		protected StringAttribute country = new StringAttribute();
		protected StringAttribute residents = new StringAttribute();
		private AttributesCollection attributes;
		public StringAttribute Address_TypeAttribute { get { return this.address_Type; } }
		public StringAttribute ApartmentAttribute { get { return this.apartment; } }
		public StringAttribute House_NameAttribute { get { return this.house_Name; } }
		public StringAttribute House_NumberAttribute { get { return this.house_Number; } }
		public StringAttribute Street_DescriptionAttribute { get { return this.street_Description; } }
		public StringAttribute DistrictAttribute { get { return this.district; } }
		public StringAttribute TownAttribute { get { return this.town; } }
		public StringAttribute CountyAttribute { get { return this.county; } }
		public StringAttribute PostCodeAttribute { get { return this.postCode; } }
		public StringAttribute CountryAttribute { get { return this.country; } }
		public StringAttribute ResidentsAttribute { get { return this.residents; } }
		public string Address_Type { get { return this.address_Type.Value; } }
		public string Apartment { get { return this.apartment.Value; } }
		public string House_Name { get { return this.house_Name.Value; } }
		public string Street_Description { get { return this.street_Description.Value; } }
		public string District { get { return this.district.Value; } }
		public string Town { get { return this.town.Value; } }
		public string County { get { return this.county.Value; } }
		public string PostCode { get { return this.postCode.Value; } }
		public string Country { get { return this.country.Value; } }
		public string Residents { get { return this.residents.Value; } }
		public TidyAddress()
		{
			this.attributes = new AttributesCollection(this); 
		}
		public TidyAddress(DataRow row)
		{
			this.Populate(row);
		}
		/// <summary>
		/// Column names are matched as written here, mixed-case apart from "residents". A rename in
		/// the source query must be reflected in these lines.
		/// </summary>
		protected void Populate(DataRow row)
		{
			SqlBinding.BindAttribute(row, "Address_Type", this.address_Type);
			SqlBinding.BindAttribute(row, "Apartment", this.apartment);
			SqlBinding.BindAttribute(row, "House_Name", this.house_Name);
			SqlBinding.BindAttribute(row, "House_Number", this.house_Number);
			SqlBinding.BindAttribute(row, "Street_Description", this.street_Description);
			SqlBinding.BindAttribute(row, "District", this.district);
			SqlBinding.BindAttribute(row, "Town", this.town);
			SqlBinding.BindAttribute(row, "County", this.county);
			SqlBinding.BindAttribute(row, "PostCode", this.postCode);
			SqlBinding.BindAttribute(row, "Country", this.country);
			SqlBinding.BindAttribute(row, "residents", this.residents);
		}
		/// <summary>
		/// Defaults the element name to the runtime class name, for example TidyAddress for this
		/// class.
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
			// GetProperties on the runtime type includes public properties of any subclass. Its
			// order, which .NET does not guarantee, sets the order of the XML attributes.
			PropertyInfo[] allProperties = type.GetProperties();
			xmlWriter.WriteStartElement(elementTag);
			// This step must run before WriteEndElement because XML attributes belong to the
			// still-open start tag.
			this.SetXmlContents(xmlWriter, allProperties);
			xmlWriter.WriteEndElement();
		}
		protected virtual void SetXmlContents(XmlTextWriter xmlWriter, PropertyInfo[] properties)
		{
			Type baseType = typeof(AbstractAttribute);
			foreach (PropertyInfo property in properties)
			{
				// Strict subclass test: string-typed properties such as PostCode fail it, and so
				// does a property typed exactly as AbstractAttribute. Only the attribute-object
				// properties are considered.
				if(property.PropertyType.IsSubclassOf(baseType))
					this.SetXmlContent(xmlWriter, property);
			}
		}
		protected virtual void SetXmlContent(XmlTextWriter xmlWriter, PropertyInfo property)
		{
			// Null index arguments are used because none of these properties is an indexer.
			object attribute = property.GetValue(this,null);
			if (attribute != null)
			{
				// A null property value or a null converted string writes nothing. Otherwise the
				// XML attribute carries the property name, such as PostCodeAttribute.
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
