using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Information about a student's newcomer status.
	/// </summary>
	public class StudentNewcomer : IValidateable
	{
		#region Constructor & Member Declaration

    /// <summary>
    /// Defines the allowable values for the entity status
    /// </summary>
		public enum EnumNewcomerStatus
		{
			/// <summary>
			/// The numeric values are part of the status contract: Unchanged is -1, then Updated,
			/// New and Deleted are 0, 1 and 2.
			/// </summary>
			Unchanged = -1,
			Updated=0, 
			New=1, 
			Deleted=2
		}

		/// <summary>
		/// New comer start date attribute
		/// </summary>
		private DateAttribute newcomerStartDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.CE);
		/// <summary>
		/// New comer end date attribute
		/// </summary>
		private DateAttribute newcomerEndDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.CE);

		/// <summary>
		/// Entity status
		/// </summary>
		public EnumNewcomerStatus EntityStatus = EnumNewcomerStatus.Unchanged;

		#endregion

		#region Public Properties

		/// <summary>
		/// Returns the newcomer start date attribute
		/// </summary>
		public DateAttribute NewcomerStartDateAttribute
		{
			// Both dates are constrained to the range from Cache.DBMinDate to Cache.DBMaxDate.
			get
			{ 
				return this.newcomerStartDate;
			}
		}

		/// <summary>
		/// Returns the newcomer end date attribute
		/// </summary>
		public DateAttribute NewcomerEndDateAttribute
		{
			get 
			{
				return this.newcomerEndDate;
			}
		}

		/// <summary>
		/// Gets and sets the newcomer start date
		/// </summary>
		public DateTime NewcomerStartDate
		{
			get 
			{ 
				return newcomerStartDate.Value;
			}
			set
			{ 
				newcomerStartDate.Value = value;
			}
		}

		/// <summary>
		/// Gets and sets the newcomer end date
		/// </summary>
		public DateTime NewcomerEndDate
		{
			get
			{ 
				return newcomerEndDate.Value;
			}
			set
			{ 
				newcomerEndDate.Value = value;
			}
		}

		#endregion

		#region Constructor methods
		/// <summary>
		/// Default constructor of StudentNewcomer.
		/// </summary>
		public StudentNewcomer()
		{
		}

		/// <summary>
		/// Constructor which uses row content to populate the values
		/// </summary>
		/// <param name="dataRow"></param>
		public StudentNewcomer(DataRow dataRow)
		{
			Populate(dataRow);
		}
		#endregion

		#region Populate and Save Methods
		/// <summary>
		/// Populate the class instance with data from DataRow
		/// </summary>
		/// <param name="dataRow">DataRow containing the data</param>
		private void Populate(DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "newcomer_start_date", newcomerStartDate);  
			SqlBinding.BindAttribute(dataRow, "newcomer_end_date", newcomerEndDate);
		}

		/// <summary>
		/// Generate Save script for Student Newcomer data
		/// </summary>
		/// <param name="xmlParam"></param>
		public void GenerateSaveXML(DatabaseXMLParameter xmlParam)
		{
			xmlParam.AppendData(this.NewcomerStartDateAttribute, this.NewcomerEndDateAttribute);
		}

		/// <summary>
		/// Generate string array for column names for save script generation
		/// </summary>
		/// <returns></returns>
		public static string[] GetSaveColumnNames()
		{
			return new string[] {"newcomer_start_date", "newcomer_end_date"};
		}
		#endregion

		#region Copying Methods

		/// <summary>
		/// Assigns attributes of StudentNewcomer class.
		/// </summary>
		/// <param name="other"></param>
		public void CopyFrom(StudentNewcomer other)
		{
			// IsNull is copied after Value so a null source also leaves this attribute null.
			this.NewcomerStartDateAttribute.Value	= other.NewcomerStartDateAttribute.Value;
			this.NewcomerStartDateAttribute.IsNull	= other.NewcomerStartDateAttribute.IsNull;

			this.NewcomerEndDateAttribute.Value		= other.NewcomerEndDateAttribute.Value;
			this.NewcomerEndDateAttribute.IsNull	= other.NewcomerEndDateAttribute.IsNull;
		}
		#endregion

		#region Valid, Changed, ClearChange, SetReadOnly Methods

		/// <summary>
		/// Clear the change flags of the attributes 
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
			// Resets the status as well as the flags, so a New or Deleted entity reverts to
			// Unchanged.
			this.EntityStatus = EnumNewcomerStatus.Unchanged;
		}

		/// <summary>
		/// Returns true if all attributes are Valid
		/// </summary>
		public bool Valid() 
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Returns true if any attribute has changed or the entity status is not unchanged.
		/// </summary>
		public bool Changed()
		{
			// Has side effects: it moves EntityStatus between Unchanged and Updated to follow the
			// attribute flags, but New and Deleted are left alone.
			bool statusChanged = false;
			if (AbstractAttribute.Changed(this) && this.EntityStatus == EnumNewcomerStatus.Unchanged)
			{
				this.EntityStatus = EnumNewcomerStatus.Updated;
			}
			else if (!AbstractAttribute.Changed(this) && this.EntityStatus == EnumNewcomerStatus.Updated)
			{
				this.EntityStatus = EnumNewcomerStatus.Unchanged;
			}

			if (this.EntityStatus != EnumNewcomerStatus.Unchanged)
			{
				statusChanged = true;
			}
			// Non-short-circuit OR; true for attribute changes or for any status other than
			// Unchanged.
			return (AbstractAttribute.Changed(this) | statusChanged);
		}
		#endregion
	}
}
