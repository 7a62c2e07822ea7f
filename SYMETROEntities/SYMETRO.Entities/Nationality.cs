#region Using directives

using System;
using System.Data;

#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// Nationality
	/// </summary>
	public class Nationality
	{
		/// <summary>
		/// Range 0 to Int32.MaxValue, so negative ids fail validation.
		/// </summary>
		protected IntegerAttribute nationID = new IntegerAttribute(0, Int32.MaxValue, InformationDomainEnum.enDomainNone);
		protected StringAttribute nationCode = new StringAttribute(0, 10, InformationDomainEnum.enDomainNone);
		protected StringAttribute nationDesc = new StringAttribute(0, 100, InformationDomainEnum.enDomainNone);

		/// <summary>
		/// Initializes a new instance of the <see cref="Nationality"/> class. 
		/// </summary>
		public Nationality()
		{
			this.setDefaultInformationDomain();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Nationality"/> class. 
		/// </summary>
		/// <param name="informationDomain">The information domain.</param>
		public Nationality(InformationDomainEnum informationDomain)
		{
			// Only code and description take the domain. The id keeps enDomainNone.
			this.setInformationDomain(informationDomain);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Nationality"/> class. 
		/// </summary>
		/// <param name="thisRow">The this row.</param>
		public Nationality(DataRow thisRow)
		{
			this.setDefaultInformationDomain();
			this.populate(thisRow);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Nationality"/> class. 
		/// </summary>
		/// <param name="thisRow">The this row.</param>
		/// <param name="infoDomain">The info domain.</param>
		public Nationality(DataRow thisRow, InformationDomainEnum infoDomain)
		{
			this.setInformationDomain(infoDomain);
			this.populate(thisRow);
		}

		/// <summary>
		/// Gets the nation ID attribute.
		/// </summary>
		/// <value>The nation ID attribute.</value>
		public IntegerAttribute NationIDAttribute {	get	{return this.nationID;}}

		/// <summary>
		/// Gets the nation code attribute.
		/// </summary>
		/// <value>The nation code attribute.</value>
		public StringAttribute NationCodeAttribute {get {return this.nationCode;}}

		/// <summary>
		/// Gets the nation desc attribute.
		/// </summary>
		/// <value>The nation desc attribute.</value>
		public StringAttribute NationDescAttribute {get	{return this.nationDesc;}}

		/// <summary>
		/// Gets or sets the nation ID.
		/// </summary>
		/// <value>The nation ID.</value>
		public int NationID
		{
			get	{return this.nationID.Value;}
			set	{this.nationID.Value = value;}
		}

		/// <summary>
		/// Gets or sets the nation code.
		/// </summary>
		/// <value>The nation code.</value>
		public string NationCode
		{
			get	{return this.nationCode.Value;}
			set	{this.nationCode.Value = value;}
		}

		/// <summary>
		/// Gets or sets the nation desc.
		/// </summary>
		/// <value>The nation desc.</value>
		public string NationDesc
		{
			get	{return this.nationDesc.Value;}
			set	{this.nationDesc.Value = value;}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Shows the description, so lists display the nation name.
			return this.NationDesc;
		}

		/// <summary>
		/// Populates the specified this row.
		/// </summary>
		/// <param name="thisRow">The this row.</param>
		private void populate(DataRow thisRow)
		{
			// The description is bound from "nation_name", not a "description" column.
			SqlBinding.BindAttribute(thisRow, "lookup_value_id", this.NationIDAttribute);
			SqlBinding.BindAttribute(thisRow, "nation_code", this.NationCodeAttribute);
			SqlBinding.BindAttribute(thisRow, "nation_name", this.NationDescAttribute);

		}

		/// <summary>
		/// Sets the information domain.
		/// </summary>
		/// <param name="infoDomain">The info domain.</param>
		private void setInformationDomain(InformationDomainEnum infoDomain)
		{
			this.nationCode.InformationDomain = infoDomain;
			this.nationDesc.InformationDomain = infoDomain;
		}

		/// <summary>
		/// Sets the default information domain.
		/// </summary>
		private void setDefaultInformationDomain()
		{
			// By default nationalities fall under the country-of-birth domain.
			this.setInformationDomain( InformationDomainEnum.AtrCountryOfBirth);
		}


	}
}
