/*
 * Dated per-person record linking a traveller type and a data source, both looked up through
 * StudentCache. PersonalDatedRecord supplies the id, person and dates. This class adds the two
 * references, binds them from a row, copies them in ApplyChanges, and gives field names and values
 * in matching order for TravellerDetails to write as XML.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	public class TravellerDetail : PersonalDatedRecord, ITravelDetail
	{

        /// <summary>
        /// Field initialisers run before any constructor body, so both attributes exist in the
        /// plain, row and clone constructors alike.
        /// </summary>
        private EntityAttribute travellerType = new EntityAttribute(InformationDomainEnum.STUDENT_TRAVELLER_ITEM, new AbstractCollectionReference(StudentCache.GetTravellerTypes));
        private EntityAttribute datasource = new EntityAttribute(InformationDomainEnum.STUDENT_TRAVELLER_ITEM, new AbstractCollectionReference(StudentCache.GetTravellerDataSources));

        public TravellerDetail(int personIdentifier) : base(personIdentifier)
        {
            travellerType.Required=true;
            datasource.Required=true;
            // Both references are set to bind by Code when reading; the clone constructor repeats
            // these settings, and any new constructor must do the same.
            travellerType.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Code;
            datasource.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Code;
        }

        public TravellerDetail(int personIdentifier, System.Data.DataRow row) : this(personIdentifier)
        {
            Populate(row);
        }

        public TravellerDetail(int personIdentifier, TravellerDetail valueToClone) : base(personIdentifier, valueToClone)
        {
            travellerType.Required=true;
            datasource.Required=true;
            travellerType.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Code;
            datasource.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.Code;
        }
        public override void Populate(System.Data.DataRow row)
        {
            base.Populate(row);
            SqlBinding.BindAttribute(row, "traveller_type_id", travellerType);
            SqlBinding.BindAttribute(row, "traveller_datasource_id", datasource);
            // Change flags are cleared after binding so that a record freshly loaded from a row
            // does not count as changed.
            ClearChangeFlags();
        }

        #region Attribute retrieval methods for collection writing
        public EntityAttribute TravellerTypeAttribute
        {
            get {return travellerType;}
        }
        public EntityAttribute DatasourceAttribute
        {
            get {return datasource;}
        }
        public IIDCodeDescriptionEntity TravellerType
        {
            get {return travellerType.Value;}
        }
        public IIDCodeDescriptionEntity Datasource
        {
            get {return datasource.Value;}
        }

        #endregion Attribute retrieval methods for collection writing

        #region XML collection access members
        /// <summary>
        /// The six names must stay in the same order as the values from FieldValues, because they
        /// are paired by position.
        /// </summary>
        public static string[] GetFieldNames()
        {
            return new String[6]{"RecordId", "PersonId", "StartDate", "EndDate", "TravellerTypeId", "DatasourceId"};
        }

        public override object[] FieldValues()
        {
            // Reading Value.ID needs both references to be set; a record with either one null
            // cannot be written.
            return new object[6]{ID, PersonId, StartDateAttribute, EndDateAttribute, travellerType.Value.ID, datasource.Value.ID };
        }
        #endregion XML collection access members

        public override void ApplyChanges(PersonalDatedRecord record)
        {
            // The cast throws InvalidCastException if the record passed in is not a
            // TravellerDetail.
            TravellerDetail detail = (TravellerDetail)record;
            base.ApplyChanges(detail);
            travellerType.Value = detail.travellerType.Value;
            datasource.Value = detail.datasource.Value;
        }

        #region ITravelDetail Interface implementation
        /// <summary>
        /// These explicit members expose the inherited values through ITravelDetail.
        /// </summary>
        int ITravelDetail.ID { get { return ID; } }
        int ITravelDetail.PersonId { get { return PersonId; } }
        DateTime ITravelDetail.StartDate { get { return StartDate; } }
        DateTime ITravelDetail.EndDate { get { return EndDate; } }
        DateAttribute ITravelDetail.StartDateAttribute { get { return StartDateAttribute; } }
        DateAttribute ITravelDetail.EndDateAttribute { get { return EndDateAttribute; } }
        #endregion ITravelDetail Interface implementation

    }
}
