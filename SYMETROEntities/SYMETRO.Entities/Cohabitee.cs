/*
 * Holds one person's residence record (resider, residence, address, address type, start and end
 * dates, relationship and an update-applicant flag) as change-tracked attributes, and writes
 * pending changes as one row of a save XML parameter. A fresh instance gets a negative temporary
 * residence id from a shared counter and status New. A row-built instance binds the base person
 * fields and its own columns, then clears change flags, which marks it Existing. Status is
 * derived: an Existing record whose attributes report a change reads as Updated. Only non-Existing
 * records are emitted, with values in the same order as GetSaveXMLColumnNames. Cohabitees is a
 * list of them filled from a DataTable.
 */
#region Using directives

using System;
using System.Data;
using System.Collections;

#endregion

namespace SYMETRO.Entities {
	public class Cohabitee : PersonSummary {

        /// <summary>
        /// Static, so it is shared by every instance. It starts at 0 and only ever goes down, so
        /// temporary ids run -1, -2, -3 and never collide with positive stored ids.
        /// </summary>
        private static int nextId;
		private AttributesCollection attributes;

        private IntegerAttribute resider = new IntegerAttribute(InformationDomainEnum.HomeEducation);
        private IntegerAttribute residenceId = new IntegerAttribute(InformationDomainEnum.HomeEducation);
        private IntegerAttribute addressId = new IntegerAttribute(InformationDomainEnum.HomeEducation);
        private IntegerAttribute addressType = new IntegerAttribute(InformationDomainEnum.HomeEducation);
        private DateTimeAttribute startDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.HomeEducation);
        private DateTimeAttribute endDate = new DateTimeAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.HomeEducation);
        private BoolAttribute updateApplicant = new BoolAttribute(InformationDomainEnum.HomeEducation);
        private StringAttribute relationship = new StringAttribute(InformationDomainEnum.Default);

        private ResidencyStatus status;

        public Cohabitee() {
			// Built first because ClearChangeFlag, Status and Assign all iterate this collection.
			attributes = new AttributesCollection(this);

            // A negative placeholder marks a residence not yet stored. populate may overwrite it
            // from the residence_id column.
            residenceId.Value = GetNextID();
            updateApplicant.Value = false;
            // The record stays New until ClearChangeFlag runs, so an unsaved record is written
            // with the insert code.
            status = ResidencyStatus.New;

		}

        public Cohabitee(DataRow row)
            : this() {
            populate(row);
        }

        public void Assign(Cohabitee cohab) {
            // Status is assigned after the values, through the property setter. Copying Updated
            // onto a target that is still New is therefore ignored, and the target keeps
            // inserting.
            Attributes.CloneValues(cohab.Attributes, true);
            Status = cohab.Status;
        }

        private void populate(DataRow row) {
            doPopulate(row);
            SqlBinding.BindAttribute(row, "resider", resider);
            SqlBinding.BindAttribute(row, "residence_id", residenceId);
            SqlBinding.BindAttribute(row, "address_id", addressId);
            SqlBinding.BindAttribute(row, "residence_type_id", addressType);
            SqlBinding.BindAttribute(row, "start_date", startDate);
            SqlBinding.BindAttribute(row, "end_date", endDate);
            SqlBinding.BindAttribute(row, "relationship", relationship);

            // Without this, the values just loaded would count as user edits, and Status would
            // read Updated straight after loading.
            ClearChangeFlag();
        }


        /// <summary>
        /// Resets every attribute's flag and forces Existing whatever the prior status, so a New or
        /// Deleted record becomes a plain stored one.
        /// </summary>
        public void ClearChangeFlag() {
            foreach (AbstractAttribute attribute in Attributes) {
                attribute.ClearChangeFlag();
            }
            status = ResidencyStatus.Existing;
        }

        /// <summary>
        /// Returns the attribute object itself. Resider below returns only its integer value.
        /// </summary>
        public IntegerAttribute Residener {
            get { return resider; }
        }

        public IntegerAttribute ResidenceIdAttribute {
            get { return residenceId; }
        }

        public IntegerAttribute AddressIdAttribute {
            get { return addressId; }
        }

        public IntegerAttribute AddressTypeAttribute {
            get { return addressType; }
        }

        public DateTimeAttribute StartDateAttribute {
            get { return startDate; }
        }

        public DateTimeAttribute EndDateAttribute {
            get { return endDate; }
        }

        public BoolAttribute UpdateApplicantAttribute {
            get { return updateApplicant; }
        }

        public int Resider {
            get { return resider.Value; }
        }

        /// <summary>
        /// Decrements before returning: the first call gives -1, the second -2.
        /// </summary>
        public static int GetNextID() {
            nextId -= 1;
            return nextId;
        }

        public int ResidenceId {
            get { return residenceId.Value; }
            set { residenceId.Value = value; }
        }

        public int AddressId {
            get { return addressId.Value; }
            set { addressId.Value = value; }
        }

        public int AddressType {
            get { return addressType.Value; }
            set { addressType.Value = value; }
        }

        public DateTime StartDate {
            get { return startDate.Value; }
            set { startDate.Value = value; }
        }

        public DateTime EndDate {
            get { return endDate.Value; }
            set { endDate.Value = value; }
        }

        public bool UpdateApplicant {
            get { return updateApplicant.Value; }
            set { updateApplicant.Value = value; }
        }

        public string MatchedPeopleRelationship {
            get { return relationship.Value; }
            set { relationship.Value = value; }
        }

        public AttributesCollection Attributes {
            get { return attributes; }
        }

        public ResidencyStatus Status {
            get {
                // Only a stored record is checked for edits. For example, if an Existing record's
                // StartDate is changed, this returns Updated while the field still holds Existing.
                // New and Deleted are returned as stored.
                if (status == ResidencyStatus.Existing) {
                    foreach (AbstractAttribute atr in Attributes) {
                        if (atr.Changed()) {
                            return ResidencyStatus.Updated;
                        }
                    }
                }
                return status;
            }
            set {
                // This reads the derived Status, not the field, and refuses to turn a New record
                // into Updated, so it is still inserted rather than updated.
                if (ResidencyStatus.Updated == value && ResidencyStatus.New == Status) {
                    return;
                }
                status = value;
            }
        }

        public void BuildCohabiteeSaveXML(DatabaseXMLParameter xmlParameter) {
            // An unchanged stored record produces no row.
            if (Status != ResidencyStatus.Existing) {
                // This reduces to "not an applicant, or New": an applicant row is written only
                // when it is being inserted, never for an update or delete.
                if ((RoleText != "Applicant") || ((RoleText == "Applicant") && (Status == ResidencyStatus.New))) {
                    // Arguments pair by position with GetSaveXMLColumnNames, from PersonID for
                    // person_id to the state code for status. The start date is formatted without
                    // time, the end date with hours and minutes, and a null end date becomes an
                    // empty string.
                    xmlParameter.AppendData(
                         PersonID, ResidenceId, AddressId, AddressType,
                        StartDate.ToString("yyyy-MM-dd"),
                        (EndDateAttribute.IsNull ? "" : EndDate.ToString("yyyy-MM-dd HH:mm")),
                        Role, UpdateApplicant, StateToString());
                }
            }
        }

        /// <summary>
        /// Column names must stay in the same order as the values appended in
        /// BuildCohabiteeSaveXML. Reordering one without the other shifts every value into the
        /// wrong column.
        /// </summary>
        public static string[] GetSaveXMLColumnNames() {
            return new string[] { "person_id", "residence_id", "address_id", "type", "start_date", "end_date","aggregate_role", "update_applicant", "status" };
        }

        /// <summary>
        /// Uses a new parameter holding at most this one record. Nothing is appended when the
        /// record is Existing or is an applicant not being inserted.
        /// </summary>
        public string getSaveXMLContent() {
            DatabaseXMLParameter saveData = new DatabaseXMLParameter();
            BuildCohabiteeSaveXML(saveData);
            return saveData.XMLContent(GetSaveXMLColumnNames());
        }

        private string StateToString() {
			switch (Status) {
				case ResidencyStatus.Deleted : return "D";
				case ResidencyStatus.New : return "I";
				case ResidencyStatus.Updated : return "U";
			}
			return "";  //no change
		}
	}
    
	///<summary>
	/// A strongly-typed collection of <see cref="Cohabitee"/> objects.
	///</summary>
	[Serializable]
    public class Cohabitees : CollectionBase {

        public Cohabitees() {
        }

        public void Populate(DataTable table) {
            // Clearing first makes repeated calls replace the contents rather than append.
            Clear();

            foreach (DataRow row in table.Rows) {
                // Each row becomes a Cohabitee that is already flagged Existing, and each one uses
                // up one temporary id from the shared counter.
                Add(new Cohabitee(row));
            }
        }

        public int Add(Cohabitee item) {
            return List.Add(item);
        }

        public int IndexOf(Cohabitee item) {
            return List.IndexOf(item);
        }

        /// <summary>
        /// An out-of-range index is silently ignored rather than thrown; RemoveAt below behaves
        /// identically.
        /// </summary>
        public void Remove(int index) {
            if ((index > -1) && (index < Count)) {
                List.RemoveAt(index);
            }
        }

        public void RemoveAt(int index) {
            if ((index > -1) && (index < Count)) {
                List.RemoveAt(index);
            }
        }

        public void Remove(Cohabitee item) {
            List.Remove(item);
        }

        public Cohabitee this[int index] {
            get {
                // Unlike the removers this has no range guard, so a bad index throws. The "as"
                // cast yields null for any element that is not a Cohabitee.
                return (List[index] as Cohabitee);
            }
        }
	}
}
