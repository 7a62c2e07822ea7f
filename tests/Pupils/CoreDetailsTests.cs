/*
 * Tests the pupil core-detail entities by building each one from in-memory DataTables and then
 * checking its Valid results, change flags and save XML. The entities covered are cultural details
 * with their ethnicity history, additional information, medical events, linked doctors and
 * contacts. Each test calls Load() first. Later steps in a test depend on the state left by
 * earlier edits to the same entity, so the asserts within a test must keep their order.
 */
using System;
using System.Collections;
using System.Data;
using SYMETRO.Entities;
using SYMETRO.Entities.GroupManagement;
using Xunit;
using static SYMETRO.Tests.Pupils.CoreData;
using static SYMETRO.Tests.Tables;

namespace SYMETRO.Tests.Pupils
{
    /// <summary>The pupil's cultural details, additional information, medical details and contacts.</summary>
    public class CoreDetailsTests
    {
        static StudentCulturalDetails Cultural()
        {
            // One open ethnicity membership and one on-roll row both start on 2019-09-01, so a new
            // ethnicity range is checked against that on-roll start.
            StudentCulturalDetails details = new StudentCulturalDetails(
                Tables.Make("group_type_code, base_group_id, base_group_type_id, start_date, end_date", Tables.Row("Ethnic", WhiteBritish, 7, D(2019, 9, 1), DBNull.Value)),
                Tables.Make("doa, dol", Tables.Row(D(2019, 9, 1), DBNull.Value)));
            details.PersonID = Pupil7;
            details.InitialiseCulturalDetails();
            return details;
        }

        [Fact]
        public void CulturalDetailsKeepTheirHistory()
        {
            Load();
            StudentCulturalDetails details = Cultural();
            Assert.Equal("WBRI", details.Ethnicity.Code);
            // Nothing has been edited yet, so the save XML is empty.
            Assert.Equal("<data />", details.ToXml());
            Assert.True(details.Valid(new ValidationErrors()));

            details.SetEthnicty(GroupCache.Ethnicities.ItemByID(Other), At(D(2021, 1, 4)), At(null));
            Assert.Equal(StudentHistoryMembershipErrorsEnum.NoError, details.Valid().Result);
            // The open 2019 membership is deleted and then inserted again ending 2021-01-03T23:59,
            // just before the new ethnicity starts on 2021-01-04.
            Assert.Equal("<data><membership><base_group_id>401</base_group_id><person_id>7</person_id><start_date>2019-09-01T00:00:00</start_date><action>D</action></membership>"
                + "<membership><base_group_id>401</base_group_id><person_id>7</person_id><start_date>2019-09-01T00:00:00</start_date><end_date>2021-01-03T23:59:00</end_date><action>I</action></membership>"
                + "<membership><base_group_id>402</base_group_id><person_id>7</person_id><start_date>2021-01-04T00:00:00</start_date><action>I</action></membership></data>", details.ToXml());
            // The range 2018-01-04 to 2018-02-04 ends before the on-roll start of 2019-09-01, so
            // it is reported as OutsideOnRoll.
            details.SetEthnicty(GroupCache.Ethnicities.ItemByID(Other), At(D(2018, 1, 4)), At(D(2018, 2, 4)));
            Assert.Equal(StudentHistoryMembershipErrorsEnum.OutsideOnRoll, details.Valid().Result);

            // Setting the flag without a date of entry makes Valid fail with the NEWBES message.
            details.PrevEducatedNEWBES = true;
            ValidationErrors errors = new ValidationErrors();
            Assert.False(details.Valid(errors));
            Assert.Equal("The Date of Entry NEWBES should have a value if the student has been previously educated in a NEWBES", errors.Item(0).Message);
            DatabaseXMLParameter wales = new DatabaseXMLParameter();
            details.GenerateWalesDataInXML(wales);
            Assert.Equal("<ROOT><ROW welshMedium=\"F\" prevEducatedNEWBES=\"T\" /></ROOT>", wales.XMLContent(StudentCulturalDetails.GetWalesXMLColumnNames()));
        }

        [Fact]
        public void NEWBESDateIsOnlyNeededWhenEducatedThere()
        {
            Load();
            StudentCulturalDetails details = Cultural();
            details.PrevEducatedNEWBES = false;
            details.DateOfEntryNEWBES = D(2018, 5, 1);
            // With the flag false, a date of entry alone does not make the details invalid.
            Assert.True(details.Valid(new ValidationErrors()));
        }

        [Fact]
        public void LeavingDateEndsTheTimeOnRoll()
        {
            Load();
            StudentCulturalDetails details = new StudentCulturalDetails();
            // Passing a leaving date of 2020-07-20 is expected to set the MaxDOL of the on-roll
            // ranges to that date.
            details.UpdateDol(D(2020, 7, 20), D(2019, 9, 1));
            Assert.Equal(D(2020, 7, 20), details.OnRollRanges.MaxDOL);
        }

        static StudentAdditionalInformation Additional()
        {
            DataTable membership = Tables.Make("base_group_id, base_group_type_id, start_date, end_date", Tables.Row(9, 2, D(2020, 1, 6), DBNull.Value));
            StudentAdditionalInformation information = new StudentAdditionalInformation { PersonID = Pupil7 };
            information.Populate(Pupil(0, Tables.Make("Route, LEATransport", Tables.Row(DBNull.Value, "T")),
                21, Tables.Make("base_group_id, base_group_type_id, start_date, end_date, code, description", Tables.Row(12, 3, D(2019, 10, 1), DBNull.Value, "LAC", "Looked after")),
                22, membership, 23, membership.Copy(), 39, membership.Copy(),
                29, Tables.Make("record_id, start_date, end_date", Tables.Row(31, D(2019, 11, 1), DBNull.Value)),
                30, Tables.Make("record_id, contributor_id, role", Tables.Row(31, 50, "Social worker")),
                31, Tables.Make("record_id, document_id, document_type_id")));
            return information;
        }

        [Fact]
        public void AdditionalInformationGivesItsSaveXml()
        {
            Load();
            StudentAdditionalInformation information = Additional();
            Assert.True(information.LEATransport);
            Assert.False(information.Changed());
            Assert.Equal("<ROOT><ROW Base_Group_id=\"12\" Base_Group_Type_id=\"3\" start_date=\"2019-10-01T00:00:00\" Description=\"Looked after\" code=\"LAC\" PersonID=\"7\" /></ROOT>",
                information.GetInCareDetailsXML());
            // Free meals, milk and transport are filled from copies of the same membership row, so
            // all three give the same XML.
            string membership = "<ROOT><ROW BaseGroupId=\"9\" PersonId=\"7\" StartDate=\"2020-01-06T00:00:00\" /></ROOT>";
            Assert.Equal(membership, information.GetFreeMealDetailsXML());
            Assert.Equal(membership, information.GetFreeMilkDetailsXML());
            Assert.Equal(membership, information.GetFreeSchoolTransportXML());
            Hashtable pep = information.GetPEPSaveXML();
            Assert.Equal("<ROOT><ROW RecordId=\"31\" PersonId=\"7\" StartDate=\"2019-11-01\" /></ROOT>", pep["pepXML"]);
            Assert.Equal("<ROOT><ROW RecordId=\"31\" PersonId=\"7\" ContributorId=\"50\" Role=\"Social worker\" /></ROOT>", pep["pepContributorsXML"]);
            Assert.Equal("<ROOT />", pep["pepDocumentsXML"]);

            // Two meal groups, PACK and HOT, break the one-meal-type rule.
            information.Meals = new Meals(Groups(1, "PACK", 2, "HOT"));
            Assert.False(information.Valid());
            Assert.Equal("Only one meal type can be selected", information.ValidationErrors.Item(0).Message);
        }

        [Fact]
        public void AdditionalInformationIsUnchangedOnceSaved()
        {
            Load();
            StudentAdditionalInformation information = Additional();
            information.FreeMealDetails.Add(new StudentMembership { BaseGroupID = 9 });
            Assert.True(information.Changed());
            information.ClearChangeFlags();
            Assert.False(information.Changed());
            // Removing an entry also counts as a change, just as adding one does.
            information.FreeSchoolTransport.RemoveAt(0);
            Assert.True(information.Changed());
            information.ClearChangeFlags();
            Assert.False(information.Changed());
        }

        [Fact]
        public void TheYouthSupportAgreementIsReadFromItsLookup()
        {
            Load();
            LoadCache();
            StudentAdditionalInformation information = new StudentAdditionalInformation();
            information.Populate(Pupil(0, Tables.Make("yssa_id", Tables.Row(6))));
            Assert.Equal("Agreed", information.Yssa.Description);
        }

        [Fact]
        public void AdditionalInformationIsCopiedFromAnother()
        {
            Load();
            StudentAdditionalInformation copy = new StudentAdditionalInformation();
            copy.Assign(Additional());
            Assert.Equal(Pupil7, copy.PersonID);
            Assert.True(copy.LEATransport);
        }

        [Fact]
        public void SameAgentTwiceIsRefused()
        {
            Load();
            StudentAdditionalInformation information = new StudentAdditionalInformation();
            DataTable agents = Tables.Make("agent_id, start_date, end_date", Tables.Row(1, D(2020, 1, 6), DBNull.Value), Tables.Row(2, D(2020, 1, 6), DBNull.Value));
            information.LinkedAgents.Add(new AgentLinkedStudent(agents.Rows[0]));
            information.LinkedAgents.Add(new AgentLinkedStudent(agents.Rows[1]));
            Assert.True(information.Valid());
            // Adding agent row 1 a second time gives two entries for the same agent with
            // overlapping dates, which Valid refuses.
            information.LinkedAgents.Add(new AgentLinkedStudent(agents.Rows[1]));
            Assert.False(information.Valid());
            Assert.Equal("Same Agent with overlapping data is found more than once", information.ValidationErrors.Item(0).Message);
        }

        static StudentMedicalEvent Event(int id, int eventId, int typeId, DateTime date)
        {
            // Giving the event an explicit ID means StudentMedicalEvents.Add keeps that ID instead
            // of handing out a negative temporary one. Status New makes the event count as changed
            // and puts it into the save XML.
            return new StudentMedicalEvent { PerMedicalEventId = id, PersonId = Pupil7, EventDate = date, Status = MedicalEventStatus.New,
                EventDescription = (MedicalEvent)LookupCache.GetMedicalEvents().ItemByID(eventId), EventTypeDescription = (MedicalEventType)LookupCache.GetMedicalEventTypes().ItemByID(typeId) };
        }

        [Fact]
        public void MedicalEventsAreCheckedAndSaved()
        {
            Load();
            // Table index 17 is the one StudentMedicalDetails.Populate reads medical events from,
            // so this row becomes event 0 with Status Unchanged.
            Student pupil = Loaded(17, Tables.Make("per_medical_event_id, person_id, EventId, EventTypeId, EventDate", Tables.Row(1, Pupil7, 61, 71, D(2020, 3, 2))));
            StudentMedicalEvents events = pupil.MedicalEvents;
            Assert.Equal("Asthma attack", events.Item(0).EventDescription.Description);
            Assert.True(events.Valid());
            // Row-loaded events clear their change flags and start Unchanged, and Populate clears
            // flags last, so a fresh load reports no change.
            Assert.False(pupil.MedicalDetails.Changed());

            // The new event matches event 0 on person 7, description 61, type 71 and date
            // 2020-03-02. HasSameMedicalEvent is therefore true, and the pairwise search reports a
            // duplicate on the later event.
            events.Add(Event(2, 61, 71, D(2020, 3, 2)));
            Assert.False(events.Valid());
            Assert.Equal("Same Medical Event is found more than once", events.ValidationErrors.Item(0).Message);
            // Deleted events are skipped both by per-event validation and by the duplicate search,
            // so the pair no longer clashes.
            events.Item(1).Status = MedicalEventStatus.Deleted;
            Assert.True(events.Valid());
            events.Item(1).Status = MedicalEventStatus.New;
            // With type 72 the pair is no longer a duplicate. However, description 61 belongs to
            // another event type, so MedicalEventSupplied fails. Because of that failure the
            // duplicate search never runs.
            events.Item(1).EventTypeDescription = (MedicalEventType)LookupCache.GetMedicalEventTypes().ItemByID(72);
            Assert.False(events.Valid());
            Assert.Equal("The Description selected does not belong to the Event Type", events.ValidationErrors.Item(0).Message);
            // The new date, together with description 62 that fits type 72, makes every rule pass.
            events.Item(1).EventDate = D(2020, 3, 3);
            events.Item(1).EventDescription = (MedicalEvent)LookupCache.GetMedicalEvents().ItemByID(62);
            Assert.True(events.Valid());
            // Event 0 is Unchanged and is left out of the XML. Event 2 is written with Status New
            // as 1, and its null follow-up date gives no attribute.
            Assert.Equal("<ROOT><ROW per_medical_event_id=\"2\" person_id=\"7\" medical_event_id=\"62\" medical_event_type_id=\"72\" event_date=\"2020-03-03\" Status=\"1\" /></ROOT>",
                events.GetSaveXMLContent());
        }

        [Fact]
        public void MedicalEventsAreFoundByType()
        {
            Load();
            StudentMedicalEvents events = new StudentMedicalEvents();
            events.Add(Event(1, 61, 71, D(2020, 3, 2)));
            events.Add(Event(2, 62, 72, D(2020, 3, 2)));
            events.Add(Event(3, 61, 71, D(2020, 4, 2)));
            // The filter compares only EventTypeDescription with ==, so events 1 and 3 match the
            // type of query event 4 even though their dates differ. That gives a count of 2.
            Assert.Equal(2, events.GetEventCollectionsbyEventType(Event(4, 61, 71, D(2021, 1, 1))).Value.Count);
        }

        [Fact]
        public void ChangingTheDoctorsChangesTheMedicalDetails()
        {
            Load();
            Student pupil = Loaded();
            // The LinkedDoctors setter sets the doctor-changed flag, so any assignment, even an
            // empty collection, marks the details as changed. ClearChangeFlags then resets the
            // flag.
            pupil.MedicalDetails.LinkedDoctors = new AgentSummaryCollection();
            Assert.True(pupil.MedicalDetails.Changed());
            pupil.MedicalDetails.ClearChangeFlags();
            Assert.False(pupil.MedicalDetails.Changed());
        }

        [Fact]
        public void ContactsAreCheckedCopiedAndSaved()
        {
            Load();
            StudentContacts contacts = new StudentContacts(Tables.Make("relation_id, student_id, relation_type_id, priority, correspondence, person_id, surname, forename",
                Tables.Row(5, Pupil7, 11, 1, "T", 40, "Lee", "Jo"), Tables.Row(6, Pupil7, 12, 2, "F", 41, "Lee", "Sam")));
            Assert.True(contacts.Valid());
            Assert.Equal("<ROOT />", contacts.GetSaveXMLContent());

            // The sibling's contact 40 is already one of the pupil's contacts, and contact 42 is
            // new.
            StudentContacts sibling = new StudentContacts(Tables.Make("relation_id, student_id, relation_type_id, priority, person_id, surname, forename",
                Tables.Row(9, 8, 11, 1, 40, "Lee", "Jo"), Tables.Row(10, 8, 11, 3, 42, "Moss", "Kim")));
            contacts.CopyContacts(sibling, Pupil7);
            Assert.Equal(3, contacts.Value.Count);
            Assert.True(contacts.Changed());
            // Only the added contact 42 is saved, with RelationId 0 and Status 1. The two loaded
            // contacts are left out.
            Assert.Equal("<ROOT><ROW RelationId=\"0\" StudentId=\"7\" ContactId=\"42\" RelationTypeId=\"11\" Priority=\"3\" Status=\"1\" /></ROOT>", contacts.GetSaveXMLContent());

            // Pointing contact 2 at contact 0's person creates a duplicate, which Valid reports.
            contacts.Item(2).ContactPerson = contacts.Item(0).ContactPerson;
            Assert.False(contacts.Valid());
            Assert.Equal("Same contact is found more than once", contacts.ValidationErrors.Item(0).Message);
        }
    }
}
