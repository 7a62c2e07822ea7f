using System;
using System.Data;
using System.Linq;
using System.Xml;
using SYMETRO.Entities.GroupManagement;
using SYMETRO.Entities.CoreUI;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Encapsulates a Student's Registration in the system
	/// </summary>
	public class StudentRegistrationDetails
	{
		readonly StudentMembershipCollection attendanceModes =
			new StudentMembershipCollection();
		readonly StudentEarlyYearsAttPatterns earlyYearsAttPatterns =
			new StudentEarlyYearsAttPatterns(InformationDomainEnum.EarlyYearsAttendancePattern);

		readonly StudentAlternativeProvisionPlacements studentAlternativeProvisionPlacements = new StudentAlternativeProvisionPlacements(InformationDomainEnum.EarlyYearsAttendancePattern);

		DateTime effectiveDate = DateTime.Today;

		readonly StudentMembershipCollection houses =
			new StudentMembershipCollection();

		readonly StudentMembershipCollection m_EducatedInAnotherSites =
			new StudentMembershipCollection();

		// Part Time
		StudentMembershipCollection partTimeDetails =
			new StudentMembershipCollection();

		StudentExceptionalTeachingArrangements studentExceptionalTeachingArrangements =
			new StudentExceptionalTeachingArrangements();

		public StudentExceptionalTeachingArrangements StudentExceptionalTeachingArrangements
		{
			get { return studentExceptionalTeachingArrangements; }
			set { studentExceptionalTeachingArrangements = value; }
		}

		StudentOnRollRanges onRollRanges = new StudentOnRollRanges();

		private int PartTimeDetailsCount;

		/// <summary> Index of the membership table in the data set. </summary>
		private const int TABLE_MEMBERSHIP = 0;
		/// <summary> 'A' for AM </summary>
		private const string AM = "A";
		/// <summary> 'P' for PM </summary>
		private const string PM = "P";


		/// <summary> The NCYear Membership Collection we're operating on. </summary>
		private const string NCYEAR = "NCYear";
		/// <summary> The YearGp Membership Collection we're operating on. </summary>
		private const string YEARGP = "YearGp";
		/// <summary> The RegGrp Membership Collection we're operating on. </summary>
		private const string REGGRP = "RegGrp";
		/// <summary> The House Membership Collection we're operating on. </summary>
		private const string HOUSE = "House";
		/// <summary> The Boarder Membership Collection we're operating on. </summary>
		private const string BOARDER = "Boarder";
		/// <summary> The Miscell Membership Collection we're operating on. </summary>
		private const string MISCELL = "Miscell";
		/// <summary> The EduSite Membership Collection we're operating on. </summary>
		private const string EDUSITE = "EduSite";

		/// <summary> NCYears. </summary>
		readonly StudentMembershipCollection ncyears =
			new StudentMembershipCollection();
		/// <summary> Year Groups. </summary>
		readonly StudentMembershipCollection yearGroups =
			new StudentMembershipCollection();
		/// <summary> Registration Groups. </summary>
		readonly StudentMembershipCollection regGroups =
			new StudentMembershipCollection();
		/// <summary> Boarder Status (not really concurrent, but treated as such). </summary>
		readonly StudentMembershipCollection boarderStatusCollection =
			new StudentMembershipCollection();

		/// <summary>
		/// Simple default constructor
		/// </summary>
		public StudentRegistrationDetails()
		{
			// Overwrite default concurrency type to make concurrency checking efficient
			foreach (StudentMembershipCollection membership in this.RegistrationMembers)
			{
				membership.MemberConcurrencyType = MembershipConcurrencyType.Best;
			}
			// A default roll range spanning the whole database date range gives validation and
			// placeholder creation at least one range to work with.
			this.OnRollRanges.Add(new StudentOnRollRange(Cache.DBMinDate,
				Cache.DBMaxDate));
		}

		/// <summary>
		/// Constructor, accepting a DataSet
		/// </summary>
		public StudentRegistrationDetails(DataSet data) : this()
		{
			Initialise(data, null);
		}

		/// <summary>
		/// Constructor, accepting a DataSet, base groups and on roll ranges
		/// </summary>
		public StudentRegistrationDetails(DataSet data,
			BaseGroups baseGroups, StudentOnRollRanges srcRanges) : this()
		{
			// The source ranges are copied before Initialise, because the placeholder memberships
			// are built from OnRollRanges during loading. The default full range added by this()
			// is still in the collection at this point.
			srcRanges.CopyTo(this.OnRollRanges);

			Initialise(data, baseGroups);
		}

		public StudentRegistrationDetails(DataTable registrationDetails, DataTable schoolHistory) : this()
		{
			// History comes from the separate school-history table, not from the DataSet path, so
			// it is flagged as not loaded.
			this.HistoryLoaded = false;

			// Groups are loaded without base groups, so no placeholders are added and change flags
			// are left as they are. The school history then replaces the default roll range.
			LoadGroups(registrationDetails, null);
			LoadSchoolHistory(schoolHistory);
		}

		public StudentRegistrationDetails(DataTable registrationDetails, DataTable schoolHistory, DataTable partTime, DataTable attendancePatterns, DataTable APPlacements) : this(registrationDetails, schoolHistory)
		{
			// The part-time memberships take the PersonID when their XML is built, as it is set
			// only after construction.
			LoadPartTimeDetails(partTime);
			loadEarlyYearsAttendancePatterns(attendancePatterns);
			loadAlternativeProvisionPlacements(APPlacements);
		}

		static BaseGroup allDays;
		public static BaseGroup AllDays
		{
			get
			{
				// The template is looked up lazily by attendance-mode code "X". If the cache has
				// no such item, null is returned and the lookup is tried again on the next call.
				if (allDays == null)
				{
					AbstractGroup template =
						GroupCache.AttendanceModes.ItemByCode("X")
						as AbstractGroup;
					if (template != null)
					{
						allDays = new BaseGroup();
						allDays.BaseGroupIdAttribute.Value = template.BaseGroupID;
						allDays.GroupCodeAttribute.Value = template.CodeAttribute.Value;
						allDays.BaseGroupDescriptionAttribute.Value = template.Description;
						allDays.BaseGroupShortNameAttribute.Value = template.Description;
						allDays.GroupTypeIDAttribute.Value = template.BaseGroupTypeID;

						// add the state 
						allDays.ActiveStateAttribute.Value = new ActiveState(1, "A", "Active", true);
					}
				}
				return allDays;
			}
		}

		public DateTime EffectiveDate
		{
			get
			{
				return effectiveDate;
			}
			set
			{
				effectiveDate = value;
			}
		}

		/// <summary> Whether the history has been loaded </summary>
		public bool HistoryLoaded { get; set; }

		public StudentOnRollRanges OnRollRanges
		{
			get
			{
				return onRollRanges;
			}
			set
			{
				onRollRanges = value;
			}
		}

		public int PersonID { get; set; }

		/// <summary> NCY Years </summary>
		public StudentMembershipCollection NCYears
		{
			get
			{
				return ncyears;
			}
		}

		/// <summary> YearGroups. </summary>
		public StudentMembershipCollection YearGroups
		{
			get
			{
				return yearGroups;
			}
		}

		/// <summary> RegGroups. </summary>
		public StudentMembershipCollection RegGroups
		{
			get
			{
				return regGroups;
			}
		}

		/// <summary> EducatedInAnotherSites. </summary>
		public StudentMembershipCollection EducatedInAnotherSites
		{
			get
			{
				return m_EducatedInAnotherSites;
			}
		}

		/// <summary> Boarder Status </summary>
		public StudentMembershipCollection BoarderStatusCollection
		{
			get
			{
				return boarderStatusCollection;
			}
		}

		/// <summary> Houses </summary>
		public StudentMembershipCollection Houses
		{
			get
			{
				return houses;
			}
		}

		/// <summary> AttendanceModes </summary>
		public StudentMembershipCollection AttendanceModes
		{
			get
			{
				return attendanceModes;
			}
		}

		public StudentMembershipCollection PartTimeDetails
		{
			get
			{
				return partTimeDetails;
			}
			set
			{
				partTimeDetails = value;
			}
		}

		public AbstractGroup CurrentNcYear
		{
			get
			{
				int baseGroupID = 0;
				// With no membership at the effective date, ID 0 is looked up, so the result
				// depends on what the cache returns for 0.
				if (NCYears[effectiveDate] != null)
				{
					baseGroupID = NCYears[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.NationalCurriculumYears.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public AbstractGroup CurrentHouse
		{
			get
			{
				int baseGroupID = 0;
				if (houses[effectiveDate] != null)
				{
					baseGroupID = houses[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.Houses.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public AbstractGroup CurrentRegGroup
		{
			get
			{
				int baseGroupID = 0;
				if (RegGroups[effectiveDate] != null)
				{
					baseGroupID = RegGroups[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.RegistrationGroups.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public AbstractGroup CurrentYearGroup
		{
			get
			{
				int baseGroupID = 0;
				if (YearGroups[effectiveDate] != null)
				{
					baseGroupID = YearGroups[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.YearGroups.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public AbstractGroup CurrentEducatedInAnotherSite
		{
			get
			{
				int baseGroupID = 0;
				if (m_EducatedInAnotherSites[effectiveDate] != null)
				{
					baseGroupID = m_EducatedInAnotherSites[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.EducatedInAnotherSites.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public AbstractGroup CurrentBoarderStatus
		{
			get
			{
				int baseGroupID = 0;
				if (BoarderStatusCollection[effectiveDate] != null)
				{
					baseGroupID = BoarderStatusCollection[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.Boarders.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public AbstractGroup CurrentAttendanceMode
		{
			get
			{
				int baseGroupID = 0;
				if (attendanceModes[effectiveDate] != null)
				{
					baseGroupID = attendanceModes[effectiveDate].BaseGroupID;
				}
				return
					GroupCache.AttendanceModes.ItemByID(baseGroupID) as AbstractGroup;
			}
		}

		public StudentEarlyYearsAttPatterns EarlyYearsAttPatterns
		{
			get
			{
				return earlyYearsAttPatterns;
			}
		}

		public StudentAlternativeProvisionPlacements StudentAlternativeProvisionPlacements
		{
			get
			{
				return studentAlternativeProvisionPlacements;
			}
		}

		/// <summary>
		/// A new array is built on each call, listing the collections in a fixed order. That order
		/// is the order ToXml writes them in. Part-time details, early-years patterns and
		/// placements are not included.
		/// </summary>
		public StudentMembershipCollection[] RegistrationMembers
		{
			get
			{
				return new[]
				{
					this.YearGroups, this.RegGroups, this.NCYears, this.Houses, 
					this.BoarderStatusCollection, this.AttendanceModes, this.EducatedInAnotherSites
				};
			}
		}


		/// <summary>
		/// Update the start date of the correct range
		/// </summary>
		/// <param name="newDoa">new DOA</param>
		/// <param name="existingDol">DOL that identifies the range to update</param>
		public void UpdateDoa(DateTime newDoa, DateTime existingDol)
		{
			// ignore if defaults
			if (newDoa != Cache.DBMinDate || existingDol != Cache.DBMaxDate)
			{

				StudentOnRollRange range;
				// The range is identified by its current leaving date. If none matches, a new
				// open-ended range is added and then given the new start date.
				range = OnRollRanges.FindFromDol(existingDol);
				if (range == null)
				{
					range = new StudentOnRollRange(newDoa, Cache.DBMaxDate);
					OnRollRanges.Add(range);
				}
				range.StartDateAttribute.Value = newDoa;
				// Minimum and maximum admission and leaving dates are recalculated after every
				// change to a range start.
				OnRollRanges.CalculateMinMaxDOADOL();
			}
		}

		/// <summary>
		/// Update the end date of the correct range
		/// </summary>
		/// <param name="newDol">new DOL</param>
		/// <param name="existingDoa">DOA that identifies the range to update</param>
		public void UpdateDol(DateTime newDol, DateTime existingDoa)
		{
			// ignore if defaults
			if (existingDoa != Cache.DBMinDate || newDol != Cache.DBMaxDate)
			{
				// The range is identified by its current admission date. If none matches, a new
				// range is added running from the database minimum date to the new leaving date.
				StudentOnRollRange range = OnRollRanges.FindFromDoa(existingDoa);
				if (range == null)
				{
					range = new StudentOnRollRange(Cache.DBMinDate, newDol);
					OnRollRanges.Add(range);
				}
				else
				{
					range.EndDateAttribute.Value = newDol;
				}
				// Minimum and maximum admission and leaving dates are recalculated after the
				// range's end date changes.
				OnRollRanges.CalculateMinMaxDOADOL();
			}
		}


		/// <summary>
		/// Initialise all entities from database.
		/// </summary>
		private void Initialise(DataSet data, BaseGroups baseGroups)
		{
			// Only the DataSet path marks history as loaded. The membership table is read from
			// TABLE_MEMBERSHIP.
			HistoryLoaded = true;
			// Now populate history
			LoadGroups(data.Tables[TABLE_MEMBERSHIP], baseGroups);
		}

		/// <summary>
		/// Clears all the current data
		/// </summary>
		public void Clear()
		{
			PersonID = 0;
			NCYears.Clear();
			this.YearGroups.Clear();
			this.RegGroups.Clear();
			this.Houses.Clear();
			this.BoarderStatusCollection.Clear();
			this.AttendanceModes.Clear();
			this.EducatedInAnotherSites.Clear();
		}

		/// <summary>
		/// clears all the current data, but leaves the personid in place
		/// </summary>
		public void ClearForReadmit()
		{
			NCYears.Clear();
			this.YearGroups.Clear();
			this.RegGroups.Clear();
			this.Houses.Clear();
			this.BoarderStatusCollection.Clear();
			this.AttendanceModes.Clear();
			this.EducatedInAnotherSites.Clear();
			this.setAntiMembers();
		}

		public BaseGroup BaseGroupForThisMembership(string baseGroupId, BaseGroups memBaseGroups = null)
		{
			if (memBaseGroups == null)
			{
				return null;
			}

			// The base group ID is compared as a string against the row's base_group_id text. The
			// first match wins; with no match, null is returned.
			return memBaseGroups.Cast<BaseGroup>().FirstOrDefault(baseGrp => baseGrp.BaseGroupIdAttribute.Value.ToString() == baseGroupId);
		}

		/// <summary>
		/// Loading historical registration off the wire
		/// </summary>
		private void LoadSchoolHistory(DataTable schoolHistory)
		{
			OnRollRanges = new StudentOnRollRanges(schoolHistory);
		}

		/// <summary>
		/// Loading up the membership collections
		/// </summary>
		/// <param name="data">table to load</param>
		private void LoadGroups(DataTable data, BaseGroups memBaseGroups = null)
		{
			// Clearing first means reloading into the same instance replaces the memberships
			// instead of adding to them.
			Clear();

			// The all-days attendance placeholders, one for each roll range, are added only when
			// base groups are supplied. They are added before the rows, and so from the roll
			// ranges in place at that moment.
			if (memBaseGroups != null)
			{
				this.addFakeMemberships();
			}


			// Rows with a group type code not listed here are ignored.
			foreach (DataRow row in data.Rows)
			{
				string type = row["group_type_code"].ToString();

				BaseGroup memBaseGroup;
				string groupID = row["base_group_id"].ToString();

				if (type.Equals(NCYEAR))
				{
					memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
					this.NCYears.Add(new StudentMembership(row, memBaseGroup));
				}
				else if (type.Equals(YEARGP))
				{
					memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
					this.YearGroups.Add(new StudentMembership(row, memBaseGroup));
				}
				else if (type.Equals(REGGRP))
				{
					memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
					this.RegGroups.Add(new StudentMembership(row, memBaseGroup));
				}
				else if (type.Equals(HOUSE))
				{
					memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
					this.Houses.Add(new StudentMembership(row, memBaseGroup));
				}
				else if (type.Equals(BOARDER))
				{
					memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
					// Boarder status, attendance modes and off-site education go through
					// AddNonConcurrent. Year, NC year, registration group and house go through
					// plain Add.
					this.BoarderStatusCollection.AddNonConcurrent(new StudentMembership(row, memBaseGroup));
				}
				else if (type.Equals(MISCELL))
				{
					string code = row["code"].ToString();
					// Only the AM and PM codes are kept from miscellaneous groups; other
					// miscellaneous codes are dropped.
					if (code.Equals(AM) || code.Equals(PM))
					{
						memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
						this.AttendanceModes.AddNonConcurrent(new StudentMembership(row, memBaseGroup));
					}
				}
				else if (type.Equals(EDUSITE))
				{
					memBaseGroup = BaseGroupForThisMembership(groupID, memBaseGroups);
					this.EducatedInAnotherSites.AddNonConcurrent(new StudentMembership(row, memBaseGroup));
				}
			}

			// Clear the membership change flags
			if (memBaseGroups != null)
			{
				this.ClearChangedFlags();
			}

			// Anti-memberships are built last so that they see every loaded membership.
			setAntiMembers();
		}


		private void LoadPartTimeDetails(DataTable tablePartTime)
		{
			// Before loading, the row count is recorded so that Changed can detect added or
			// deleted rows, which per-item change flags alone would miss.
			this.partTimeDetails.Clear();

			foreach (DataRow row in tablePartTime.Rows)
			{
				StudentMembership membership = new StudentMembership(row);
				membership.Member.Assign(new Person(this.PersonID));
				this.partTimeDetails.Add(membership);
			}
			// This count is the baseline Changed compares against.
			PartTimeDetailsCount = this.partTimeDetails.Count;
		}

		/// <summary>
		/// Call to load the collection of early years attendance patterns for a student
		/// </summary>
		/// <param name="dataTable">table to load from</param>
		private void loadEarlyYearsAttendancePatterns(DataTable dataTable)
		{
			this.earlyYearsAttPatterns.Clear();
			this.earlyYearsAttPatterns.Populate(InformationDomainEnum.EarlyYearsAttendancePattern, dataTable);
		}

		private void loadAlternativeProvisionPlacements(DataTable dataTable)
		{
			this.StudentAlternativeProvisionPlacements.Clear();
			this.StudentAlternativeProvisionPlacements.Populate(InformationDomainEnum.EarlyYearsAttendancePattern, dataTable);
		}

		/// <summary>
		/// Copies state back into passed object
		/// </summary>
		/// <param name="dest">Object to populate</param>
		public void CopyTo(StudentRegistrationDetails dest)
		{
			// Copy collections
			this.NCYears.CopyTo(dest.NCYears);
			this.Houses.CopyTo(dest.Houses);
			this.YearGroups.CopyTo(dest.YearGroups);
			this.RegGroups.CopyTo(dest.RegGroups);
			this.EducatedInAnotherSites.CopyTo(dest.EducatedInAnotherSites);
			this.BoarderStatusCollection.CopyTo(dest.BoarderStatusCollection);
			this.AttendanceModes.CopyTo(dest.AttendanceModes);
			this.OnRollRanges.CopyTo(dest.OnRollRanges);

			// pass history loaded flag
			dest.HistoryLoaded = HistoryLoaded;
			dest.EffectiveDate = EffectiveDate;

			this.partTimeDetails.CopyTo(dest.PartTimeDetails);

			// If dest took no count yet, the current size becomes its baseline.
			if (dest.PartTimeDetailsCount == 0)
				dest.PartTimeDetailsCount = this.partTimeDetails.Count;

			// Copying can mark the destination as changed. When the source has no changes, the
			// destination's flags are reset so the copy also reads as unchanged.
			if (!Changed())
				dest.ClearChangedFlags();
		}

		/// <summary>
		/// Sets the reg group added in the UI
		/// </summary>
		/// <param name="baseGroup">The reg group added</param>
		/// <param name="startDate">the start date</param>
		/// <param name="endDate">end date</param>
		public void SetRegGroup(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.RegGroups.AddNonConcurrent(new StudentMembership(baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Sets the Year group added in the UI
		/// </summary>
		/// <param name="baseGroup">The Year group added</param>
		/// <param name="startDate">the start date</param>
		/// <param name="endDate">end date</param>
		public void SetYearGroup(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.YearGroups.AddNonConcurrent(new StudentMembership(baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Sets the Educated In Another Site group added in the UI
		/// </summary>
		/// <param name="baseGroup">The Educated In Another Site group added</param>
		/// <param name="startDate">the start date</param>
		/// <param name="endDate">end date</param>
		public void SetEducatedInAnotherSite(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.m_EducatedInAnotherSites.AddNonConcurrent(new StudentMembership(baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Sets the NC Year group added in the UI
		/// </summary>
		/// <param name="baseGroup">The NC Year group added</param>
		/// <param name="startDate">the start date</param>
		/// <param name="endDate">end date</param>
		public void SetNCYearGroup(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.NCYears.AddNonConcurrent(new StudentMembership(baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Sets the House Group added in the UI
		/// </summary>
		/// <param name="baseGroup">The House Group added</param>
		/// <param name="startDate">the start date</param>
		/// <param name="endDate">end date</param>
		public void SetHouseGroup(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.Houses.AddNonConcurrent(new StudentMembership(baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Sets the Attendance Mode added in the UI
		/// </summary>
		/// <param name="baseGroup">The Attendance Mode added</param>
		/// <param name="startDate">The start date</param>
		/// <param name="endDate">The end date</param>
		public void SetAttModeGroup(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.AttendanceModes.AddNonConcurrent(new StudentMembership(baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Sets the Boarder Status added in the UI
		/// </summary>
		/// <param name="baseGroup">The Boarder Status added</param>
		/// <param name="startDate">the start date</param>
		/// <param name="endDate">end date</param>
		public void SetBoarderGroup(IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute startDate, DateTimeAttribute endDate)
		{
			this.BoarderStatusCollection.AddNonConcurrent(
				new StudentMembership(
					baseGroup, startDate, endDate));
		}

		/// <summary>
		/// Grabs current membership for all current registration
		/// </summary>
		/// <returns>StudentMembershipCollection</returns>
		public StudentMembershipCollection GetAllCurrent()
		{
			// Boarder status is not included in this snapshot.
			StudentMembershipCollection membership = new StudentMembershipCollection();
			membership.Add(this.RegGroups.GetEffectiveMembership(effectiveDate));
			membership.Add(this.YearGroups.GetEffectiveMembership(effectiveDate));
			membership.Add(this.NCYears.GetEffectiveMembership(effectiveDate));
			membership.Add(this.Houses.GetEffectiveMembership(effectiveDate));
			membership.Add(this.AttendanceModes.GetEffectiveMembership(effectiveDate));
			membership.Add(this.EducatedInAnotherSites.GetEffectiveMembership(effectiveDate));
			return membership;
		}

		/// <summary>
		/// Reapplies the current records on top of existing
		/// </summary>
		/// <param name="currents">Records to restore</param>
		public void ReApplyCurrent(StudentMembershipCollection currents)
		{
		}

		public StudentMembershipCollection MembershipFromType(StudentHistoryMembershipTypeEnum membershipType)
		{
			// Types not listed in the switch return null.
			StudentMembershipCollection membership = null;

			switch (membershipType)
			{
				case StudentHistoryMembershipTypeEnum.RegGrp:
					membership = this.RegGroups;
					break;
				case StudentHistoryMembershipTypeEnum.YearGp:
					membership = this.YearGroups;
					break;
				case StudentHistoryMembershipTypeEnum.NCYear:
					membership = this.NCYears;
					break;
				case StudentHistoryMembershipTypeEnum.House:
					membership = this.Houses;
					break;
				case StudentHistoryMembershipTypeEnum.Boarders:
					membership = this.BoarderStatusCollection;
					break;
				case StudentHistoryMembershipTypeEnum.AttendanceModes:
					membership = this.AttendanceModes;
					break;
				case StudentHistoryMembershipTypeEnum.EducatedInAnotherSite:
					membership = this.EducatedInAnotherSites;
					break;
			}
			return membership;
		}


		/// <summary>
		/// Validates all date ranges
		/// </summary>
		/// <returns>Validation result</returns>
		/// We need to be able to ignore the "early" part of the History - use this new method.
		public DateRangeValidation Valid()
		{
			return Valid(Cache.DBMinDate);
		}



		/// <summary>
		/// Validate that each membership date range lies within the OnRollRange
		/// and that the memberships for any particular collection are contiguous
		/// </summary>
		/// <returns>Validation result</returns>
		/// We need to be able to ignore the "early" part of the History
		public DateRangeValidation Valid(DateTime dtIgnoreBefore)
		{
			DateTime maxDate = Cache.DBMaxDate;

			foreach (StudentMembership mbr in this.YearGroups)
			{
				DateRangeValidation valid = mbr.Valid(OnRollRanges, dtIgnoreBefore);
				if (valid.Result != StudentHistoryMembershipErrorsEnum.NoError)
				{
					valid.Tag = mbr;
					return valid;
				}
			}
			// Sorting is needed by the coverage check below, which walks year groups in order and
			// expects each one to start one minute after the previous one ends. The sort comes
			// after the per-membership checks, so any error returned by those checks refers to the
			// order the year groups were stored in.
			this.YearGroups.Sort();

			// Check Membership factrors against RollRanges
			for (int rangeIndex = 0; rangeIndex < this.OnRollRanges.Count; rangeIndex++)
			{
				int previousIndex = -1;
				StudentMembership firstMbr = null;
				StudentMembership previousMbr = null;

				StudentOnRollRange range = this.OnRollRanges[rangeIndex];
				DateTime startDate = range.StartDate;
				DateTime endDate = range.EndDateAttribute.IsNull ? maxDate : range.EndDate;

				// If a roll range straddles the ignore date, only the part from that date onward
				// is checked. For example, a range from 1 Sep 2015 to open end with an ignore date
				// of 1 Jan 2020 is checked from 1 Jan 2020.
				if (startDate < dtIgnoreBefore && endDate > dtIgnoreBefore)
					startDate = dtIgnoreBefore;

				// After clamping, a start still before the ignore date means the whole range ended
				// before it, so the range is skipped.
				if (startDate < dtIgnoreBefore)
				{
					// Nothing to validate
					continue;
				}

				// Seek matching membership
				for (int index = 0;
					index < this.YearGroups.Count && firstMbr == null;
					++index)
				{
					StudentMembership membership = this.YearGroups[index];
					DateTime mStartDate = membership.StartDate;
					DateTime mEndDate = membership.EndDateAttribute.IsNull ? maxDate : membership.EndDate;

					// Memberships that straddle the ignore date are clamped the same way as the
					// range, so the two starts can be compared directly.
					if (mStartDate < dtIgnoreBefore && mEndDate > dtIgnoreBefore)
						mStartDate = dtIgnoreBefore; // ignore part overlapping date.

					if (mStartDate == startDate)
					{
						firstMbr = membership;
						previousIndex = index;
					}
				}

				if (firstMbr == null)
				{
					return new DateRangeValidation(startDate, endDate,
						StudentHistoryMembershipErrorsEnum.GapInMembership);
				}

				// Check that memberships cover the whole of the range
				previousMbr = firstMbr;
				StudentHistoryMembershipErrorsEnum error =
					StudentHistoryMembershipErrorsEnum.NoError;
				// Each later year group must start exactly one minute after the previous one ends.
				// For example, a membership ending 31 Aug 23:59 must be followed by one starting 1
				// Sep 00:00. Running past the range end is also reported as a gap.
				for (int index = previousIndex + 1;
					index < this.YearGroups.Count && error == StudentHistoryMembershipErrorsEnum.NoError;
					++index)
				{
					StudentMembership mbr = this.YearGroups[index];
					// The list is sorted, so once a start lies beyond this range, no later
					// membership can belong to it.
					if (mbr.StartDate > endDate)
					{
						// All the rest are outside of this Range.
						break;
					}
					else
					{
						if (mbr.StartDate != previousMbr.EndDate.AddMinutes(1.0))
						{
							error = StudentHistoryMembershipErrorsEnum.GapInMembership;
						}
						DateTime mbrEndDate = mbr.EndDateAttribute.IsNull ? maxDate : mbr.EndDate;
						if (mbrEndDate > endDate)
						{
							error = StudentHistoryMembershipErrorsEnum.GapInMembership;
						}
						else if (mbrEndDate == endDate)
						{
							// The range is fully covered. Setting the index to Count ends the loop
							// without flagging an error.
							index = this.YearGroups.Count;
						}
						previousMbr = mbr;
					}
				}
				if (error != StudentHistoryMembershipErrorsEnum.NoError)
				{
					// The reported span is the last membership looked at, which is the one that
					// broke contiguity or overran the range.
					return new DateRangeValidation(previousMbr.StartDate, previousMbr.EndDate, StudentHistoryMembershipErrorsEnum.GapInMembership);
				}
			}


			// Only year groups must cover every roll range with no gaps. Registration groups and
			// the other collections are only checked one membership at a time against the roll
			// ranges.
			foreach (StudentMembership mbr in this.RegGroups)
			{
				DateRangeValidation valid = mbr.Valid(OnRollRanges, dtIgnoreBefore);
				if (valid.Result != StudentHistoryMembershipErrorsEnum.NoError)
				{
					valid.Tag = mbr;
					return valid;
				}
			}

			foreach (StudentMembershipCollection members in new[]
			{
				this.NCYears, this.Houses, 
				this.BoarderStatusCollection, this.AttendanceModes, 
				this.EducatedInAnotherSites
			})
			{
				foreach (StudentMembership mbr in members)
				{
					DateRangeValidation valid = mbr.Valid(OnRollRanges, dtIgnoreBefore);
					if (valid.Result != StudentHistoryMembershipErrorsEnum.NoError)
					{
						valid.Tag = mbr;
						return valid;
					}
				}
			}

			// The default result means no error was found.
			return new DateRangeValidation();
		}


		/// <summary>
		/// Determines if any relevant data has changed since loading.
		/// </summary>
		/// <returns>True if so</returns>
		public bool Changed()
		{
			// Comparing the count catches deleted or added part-time rows even when no remaining
			// item is flagged as changed.
			return RegistrationMembers.Any(m => m.Changed())
					|| this.partTimeDetails.Changed()
					|| this.PartTimeDetailsCount != this.partTimeDetails.Count
					|| this.earlyYearsAttPatterns.Changed()
					|| this.studentAlternativeProvisionPlacements.Changed()
					|| this.studentExceptionalTeachingArrangements.Changed();
		}

		/// <summary>
		/// Creates the XML representation of the StudentRegistration.
		/// </summary>
		/// <returns>XML content of StudentRegistration</returns>
		public string ToXml()
		{
			SYMETROXmlDocument doc = new SYMETROXmlDocument();

			XmlElement root = doc.CreateElement("data");
			doc.AppendChild(root);
			// For each
			foreach (StudentMembershipCollection group in this.RegistrationMembers)
			{
				// Only changed collections are written. The current PersonID is stamped on each
				// one just before it is serialised, so a PersonID set after loading is still used.
				if (group.Changed())
				{
					group.UpdatePersonId(PersonID);
					group.ToXML(doc, root);
				}
			}
			return doc.OuterXml;
		}

		/// <summary>
		/// Creates the XML representation of the StudentRegistration.
		/// </summary>
		/// <returns>XML content of StudentRegistration</returns>
		public string ToXml(SYMETROXmlDocument doc, XmlElement elem)
		{
			// For each
			foreach (StudentMembershipCollection group in this.RegistrationMembers)
			{
				// Same rule as above. Output is appended to the caller's element, and the whole
				// document is returned.
				if (group.Changed())
				{
					group.UpdatePersonId(PersonID);
					group.ToXML(doc, elem);
				}
			}
			return doc.OuterXml;
		}

		private void setAntiMembers()
		{
			foreach (StudentMembershipCollection groups in this.RegistrationMembers)
			{
				groups.CreateAntiMemberships();
			}
		}

		/// <summary>
		/// Clears the changed flags on all collections.
		/// </summary>
		public void ClearChangedFlags()
		{
			foreach (StudentMembershipCollection groups in this.RegistrationMembers)
			{
				groups.ClearChangedFlags();
			}
			// Part-time details, patterns, placements and teaching arrangements are reset here,
			// along with the registration collections.
			this.partTimeDetails.ClearChangedFlags();
			this.earlyYearsAttPatterns.ClearChangeFlags();
			this.studentAlternativeProvisionPlacements.ClearChangeFlags();
			this.studentExceptionalTeachingArrangements.ClearChangeFlag();
		}

		private void addFakeMemberships()
		{
			// One all-days attendance membership is created for each roll range, with the same
			// start and end as that range.
			foreach (StudentOnRollRange range in OnRollRanges)
			{
				StudentMembership membership = new StudentMembership(
					GroupCache.AttendanceModes.ItemByCode("X"),
					range.StartDateAttribute, range.EndDateAttribute)
				{
					MemBaseGroup = AllDays
				};

				attendanceModes.Add(membership);
			}
		}

		/// <summary>
		/// Builds the XML for the part time details collection
		/// </summary>
		public string GetPartTimeDetailsXML()
		{
			DatabaseXMLParameter databaseXML = new DatabaseXMLParameter();
			this.partTimeDetails.UpdatePersonId(PersonID);

			foreach (StudentMembership membership in this.partTimeDetails)
			{
				// Dates outside [DBMinDate, DBMaxDate) are written as null. This sets the
				// attributes on the stored memberships themselves, so they remain null afterwards.
				if (membership.EndDateAttribute.Value < Cache.DBMinDate ||
					membership.EndDateAttribute.Value >= Cache.DBMaxDate)
				{
					membership.EndDateAttribute.IsNull = true;
				}

				if (membership.StartDateAttribute.Value < Cache.DBMinDate ||
					membership.StartDateAttribute.Value >= Cache.DBMaxDate)
				{
					membership.StartDateAttribute.IsNull = true;
				}

				databaseXML.AppendData(membership.BaseGroupIDAttribute,
					membership.Member.PersonIDAttribute,
					membership.StartDateAttribute,
					membership.EndDateAttribute);
			}

			// The column names must stay in the same order as the values passed to AppendData:
			// group, person, start, end.
			return databaseXML.XMLContent(
				new string[] { "BaseGroupId", "PersonId", "StartDate", "EndDate" });
		}
	}
}
