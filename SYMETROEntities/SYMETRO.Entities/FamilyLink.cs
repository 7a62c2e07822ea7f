#region Using directives

using System;
using System.Data;

using SYMETRO.Entities;

#endregion

namespace SYMETRO.Entities
{
	/// <summary>
	/// Family link to a sibling.
	/// </summary>
	public class FamilyLink
	{
		/// <summary>
		/// Holds the sibling's person id, which is bound from the "PersonId" column. mainPersonId
		/// is never bound from a row, so callers must set it.
		/// </summary>
		protected IntegerAttribute familyLinkId = new IntegerAttribute(InformationDomainEnum.enDomainNone);
		protected IntegerAttribute mainPersonId = new IntegerAttribute(InformationDomainEnum.enDomainNone);

		protected StringAttribute siblingSurname = new StringAttribute( true, InformationDomainEnum.enDomainNone);
		protected StringAttribute siblingForename = new StringAttribute( true, InformationDomainEnum.enDomainNone);
		protected StringAttribute siblingReg = new StringAttribute( true, InformationDomainEnum.enDomainNone);
		protected StringAttribute siblingYear = new StringAttribute( true, InformationDomainEnum.enDomainNone);
		/// <summary>
		/// The gender lookup entry is resolved through LookupCache.GetGenders.
		/// </summary>
		protected EntityAttribute siblingGender = new EntityAttribute( InformationDomainEnum.enDomainNone, new AbstractCollectionReference(LookupCache.GetGenders), true);
		protected DateAttribute siblingDOB = new DateAttribute( InformationDomainEnum.enDomainNone);
		protected DateAttribute siblingDOA = new DateAttribute( InformationDomainEnum.enDomainNone);
		protected DateAttribute siblingDOL = new DateAttribute( InformationDomainEnum.enDomainNone);
		protected StringAttribute siblingStatus = new StringAttribute( true, InformationDomainEnum.enDomainNone);

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLink"/> class. 
		/// </summary>
		public FamilyLink()
		{
			// With no domain given, every attribute falls under the family-link domain.
			this.setDefaultInformationDomain();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLink"/> class. 
		/// </summary>
		/// <param name="infoDomain">The info domain.</param>
		public FamilyLink(InformationDomainEnum infoDomain)
		{
			this.setInformationDomain(infoDomain);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLink"/> class. 
		/// </summary>
		/// <param name="row">The row.</param>
		public FamilyLink( DataRow row)
		{
			this.setDefaultInformationDomain();
			// The domain is set before populate, so bound values carry the right domain from the
			// start.
			this.populate( row);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FamilyLink"/> class. 
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="infoDomain">The info domain.</param>
		public FamilyLink( DataRow row, InformationDomainEnum infoDomain)
		{
			this.setInformationDomain(infoDomain);
			this.populate(row);
		}

		/// <summary>
		/// Populates the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		private void populate( DataRow row)
		{
			// Column names here are PascalCase, unlike the snake_case columns used for e-mails.
			SqlBinding.BindAttribute( row, "PersonId", this.familyLinkId);
			SqlBinding.BindAttribute( row, "Surname", this.siblingSurname);
			SqlBinding.BindAttribute( row, "Forename", this.siblingForename);
			SqlBinding.BindAttribute( row, "Reg", this.siblingReg);
			SqlBinding.BindAttribute( row, "Year", this.siblingYear);
			SqlBinding.BindAttribute( row, "Gender", this.siblingGender);
			SqlBinding.BindAttribute( row, "DOB", this.siblingDOB);
			SqlBinding.BindAttribute( row, "DOA", this.siblingDOA);
			SqlBinding.BindAttribute( row, "DOL", this.siblingDOL);
			SqlBinding.BindAttribute( row, "Status", this.siblingStatus);
		}

		/// <summary>
		/// Gets the sibling id attribute.
		/// </summary>
		/// <value>The sibling id attribute.</value>
		public IntegerAttribute SiblingIdAttribute { get{ return this.familyLinkId;}}

		/// <summary>
		/// Gets the main person id attribute.
		/// </summary>
		/// <value>The main person id attribute.</value>
		public IntegerAttribute MainPersonIdAttribute { get{ return this.mainPersonId;}}

		/// <summary>
		/// Gets the siblingforename attribute.
		/// </summary>
		/// <value>The siblingforename attribute.</value>
		public StringAttribute SiblingforenameAttribute { get{ return this.siblingForename;}}

		/// <summary>
		/// Gets the name of the sibling surname attribute.
		/// </summary>
		/// <value>The name of the sibling surname attribute.</value>
		public StringAttribute SiblingSurnameAttribute { get{ return this.siblingSurname;}}

		/// <summary>
		/// Gets the sibling reg attribute.
		/// </summary>
		/// <value>The sibling reg attribute.</value>
		public StringAttribute SiblingRegAttribute { get{ return this.siblingReg;}}

		/// <summary>
		/// Gets the sibling year attribute.
		/// </summary>
		/// <value>The sibling year attribute.</value>
		public StringAttribute SiblingYearAttribute { get{ return this.siblingYear;}}

		/// <summary>
		/// Gets the sibling gender attribute.
		/// </summary>
		/// <value>The sibling gender attribute.</value>
		public EntityAttribute SiblingGenderAttribute { get{ return this.siblingGender;}}

		/// <summary>
		/// Gets the sibling DOB attribute.
		/// </summary>
		/// <value>The sibling DOB attribute.</value>
		public DateAttribute SiblingDOBAttribute {get{return this.siblingDOB;}}

		/// <summary>
		/// Gets the sibling DOA attribute.
		/// </summary>
		/// <value>The sibling DOA attribute.</value>
		public DateAttribute SiblingDOAAttribute {get{return this.siblingDOA;}}

		/// <summary>
		/// Gets the sibling DOL attribute.
		/// </summary>
		/// <value>The sibling DOL attribute.</value>
		public DateAttribute SiblingDOLAttribute {get{return this.siblingDOL;}}

		/// <summary>
		/// Gets the sibling status attribute.
		/// </summary>
		/// <value>The sibling status attribute.</value>
		public StringAttribute SiblingStatusAttribute {get{return this.siblingStatus;}}

		/// <summary>
		/// Gets or sets the family link id.
		/// </summary>
		/// <value>The family link id.</value>
		public int FamilyLinkId
		{
			get	{return this.familyLinkId.Value;}
			set	{this.familyLinkId.Value = value;}
		}

		/// <summary>
		/// Gets or sets the main person id.
		/// </summary>
		/// <value>The main person id.</value>
		public int MainPersonId
		{
			get	{return this.mainPersonId.Value;}
			set	{this.mainPersonId.Value = value;}
		}

		/// <summary>
		/// Gets the name of the sibling.
		/// </summary>
		/// <value>The name of the sibling.</value>
		public string SiblingName
		{
			// Formatted as "Surname, Forename". An empty part still leaves the ", " separator.
			get{ return this.siblingSurname.Value + ", " + this.siblingForename.Value; }
		}

		/// <summary>
		/// Gets or sets the sibling reg.
		/// </summary>
		/// <value>The sibling reg.</value>
		public string SiblingReg
		{
			get{ return this.siblingReg.Value;}
			set{ this.siblingReg.Value = value;}
		}

		/// <summary>
		/// Gets or sets the sibling year.
		/// </summary>
		/// <value>The sibling year.</value>
		public string SiblingYear
		{
			get{ return this.siblingYear.Value;}
			set{ this.siblingYear.Value = value;}
		}

		/// <summary>
		/// Gets or sets the sibling gender.
		/// </summary>
		/// <value>The sibling gender.</value>
		public Gender SiblingGender
		{
			get{ return this.siblingGender.Value as Gender;}
			set{ this.siblingGender.Value = value;}
		}

		/// <summary>
		/// Gets or sets the sibling DOB.
		/// </summary>
		/// <value>The sibling DOB.</value>
		public DateTime SiblingDOB
		{
			get{ return this.siblingDOB.Value;}
			set{ this.siblingDOB.Value = value;}
		}

		/// <summary>
		/// Gets or sets the sibling DOA.
		/// </summary>
		/// <value>The sibling DOA.</value>
		public DateTime SiblingDOA
		{
			get{ return this.siblingDOA.Value;}
			set{ this.siblingDOA.Value = value;}
		}

		/// <summary>
		/// Gets or sets the sibling DOL.
		/// </summary>
		/// <value>The sibling DOL.</value>
		public DateTime SiblingDOL
		{
			get{ return this.siblingDOL.Value;}
			set{ this.siblingDOL.Value = value;}
		}

		/// <summary>
		/// Gets or sets the sibling status.
		/// </summary>
		/// <value>The sibling status.</value>
		public string SiblingStatus
		{
			get{ return this.siblingStatus.Value;}
			set{ this.siblingStatus.Value = value;}
		}

		/// <summary>
		/// Sets the information domain.
		/// </summary>
		/// <param name="infoDomain">The info domain.</param>
		private void setInformationDomain( InformationDomainEnum infoDomain)
		{
			// mainPersonId is not given a domain and keeps enDomainNone.
			this.familyLinkId.InformationDomain = infoDomain;
			this.siblingSurname.InformationDomain = infoDomain;
			this.siblingForename.InformationDomain = infoDomain;
			this.siblingReg.InformationDomain = infoDomain;
			this.siblingYear.InformationDomain = infoDomain;
			this.siblingGender.InformationDomain = infoDomain;
			this.siblingDOB.InformationDomain = infoDomain;
			this.siblingDOA.InformationDomain = infoDomain;
			this.siblingDOL.InformationDomain = infoDomain;
			this.siblingStatus.InformationDomain = infoDomain;
		}

		/// <summary>
		/// Sets the default information domain.
		/// </summary>
		private void setDefaultInformationDomain()
		{
			this.setInformationDomain( InformationDomainEnum.AtrMainPersonFamilyLink);
		}
	}
}
