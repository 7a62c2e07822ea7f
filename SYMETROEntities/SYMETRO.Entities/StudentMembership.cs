using System;
using System.Data;
using System.Xml;
using SYMETRO.Entities.GroupManagement;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A pupil's membership of a group for a span of time: the group, its type, the start and, unless
	/// still current, the end (to the minute), and the member.
	/// </summary>
	public class StudentMembership : IComparable
	{
		private readonly IntegerAttribute baseGroupID;
		private readonly IntegerAttribute baseGroupTypeID;
		private readonly DateTimeAttribute startDate;
		private readonly DateTimeAttribute endDate;
		private readonly PersonSummary member = new PersonSummary();

		public StudentMembership() : this(InformationDomainEnum.Default)
		{
		}

		public StudentMembership(InformationDomainEnum informationDomain)
		{
			baseGroupID = new IntegerAttribute(informationDomain);
			baseGroupTypeID = new IntegerAttribute(informationDomain);
			startDate = new DateTimeAttribute(informationDomain);
			endDate = new DateTimeAttribute(informationDomain);
		}

		public StudentMembership(IIDCodeDescriptionEntity baseGroup, DateTimeAttribute aStartDate, DateTimeAttribute aEndDate)
			: this(InformationDomainEnum.Default, baseGroup, aStartDate, aEndDate)
		{
		}

		/// <summary>A new membership of the group (none when null) between the dates, null dates leaving it open.</summary>
		public StudentMembership(InformationDomainEnum informationDomain, IIDCodeDescriptionEntity baseGroup,
			DateTimeAttribute aStartDate, DateTimeAttribute aEndDate) : this(informationDomain)
		{
			if (baseGroup != null)
			{
				baseGroupID.Value = baseGroup.ID;
				if (baseGroup is AbstractGroup)
					baseGroupTypeID.Value = ((AbstractGroup)baseGroup).BaseGroupTypeID;
			}
			startDate.CloneValue(aStartDate, false);
			endDate.CloneValue(aEndDate, false);
		}

		public StudentMembership(DataRow row) : this(InformationDomainEnum.Default, row)
		{
		}

		/// <summary>A stored membership: base_group_id, base_group_type_id, start_date, end_date; loaded unchanged.</summary>
		public StudentMembership(InformationDomainEnum informationDomain, DataRow row) : this(informationDomain)
		{
			SqlBinding.BindAttribute(row, "base_group_id", baseGroupID);
			SqlBinding.BindAttribute(row, "base_group_type_id", baseGroupTypeID);
			SqlBinding.BindAttribute(row, "start_date", startDate);
			SqlBinding.BindAttribute(row, "end_date", endDate);
			ClearChangeFlag();
		}

		public StudentMembership(DataRow row, BaseGroup baseGroup) : this(InformationDomainEnum.Default, row, baseGroup)
		{
		}

		public StudentMembership(InformationDomainEnum informationDomain, DataRow row, BaseGroup baseGroup) : this(informationDomain, row)
		{
			MemBaseGroup = baseGroup;
		}

		public IntegerAttribute BaseGroupIDAttribute
		{
			get { return baseGroupID; }
		}

		public IntegerAttribute BaseGroupTypeIDAttribute
		{
			get { return baseGroupTypeID; }
		}

		public DateTimeAttribute StartDateAttribute
		{
			get { return startDate; }
		}

		public DateTimeAttribute EndDateAttribute
		{
			get { return endDate; }
		}

		public int BaseGroupID
		{
			get { return baseGroupID.Value; }
			set { baseGroupID.Value = value; }
		}

		public int BaseGroupTypeID
		{
			get { return baseGroupTypeID.Value; }
		}

		public DateTime StartDate
		{
			get { return startDate.Value; }
		}

		public DateTime EndDate
		{
			get { return endDate.Value; }
		}

		/// <summary>The pupil; not part of the membership's change state.</summary>
		public PersonSummary Member
		{
			get { return member; }
		}

		/// <summary>The group, when the membership was loaded or made with one.</summary>
		public BaseGroup MemBaseGroup { get; set; }

		public AttributesCollection Attributes
		{
			get { return new AttributesCollection(this); }
		}

		/// <summary>The start, the database's earliest date when unset.</summary>
		internal DateTime From
		{
			get { return startDate.IsNull ? Cache.DBMinDate : startDate.Value; }
		}

		/// <summary>The end, the database's latest date when open.</summary>
		internal DateTime To
		{
			get { return endDate.IsNull ? Cache.DBMaxDate : endDate.Value; }
		}

		public virtual bool Changed()
		{
			return AbstractAttribute.Changed(this);
		}

		public virtual void ClearChangeFlag()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		/// <summary>
		/// Checks the part of the membership from dtIgnoreBefore on: it must not end before it
		/// starts and must lie within the pupil's time on roll (ranges.MinDOA to ranges.MaxDOL).
		/// </summary>
		public DateRangeValidation Valid(StudentOnRollRanges ranges, DateTime dtIgnoreBefore)
		{
			DateTime from = From < dtIgnoreBefore ? dtIgnoreBefore : From;
			if (To < dtIgnoreBefore)
				return new DateRangeValidation();
			if (To < from)
				return new DateRangeValidation(from, To, StudentHistoryMembershipErrorsEnum.EndBeforeStart);
			if (from < ranges.MinDOA || To > ranges.MaxDOL)
				return new DateRangeValidation(from, To, StudentHistoryMembershipErrorsEnum.OutsideOnRoll);
			return new DateRangeValidation();
		}

		/// <summary>Memberships sort by start.</summary>
		public int CompareTo(object obj)
		{
			return obj == null ? 1 : From.CompareTo(((StudentMembership)obj).From);
		}

		internal bool Covers(DateTime date)
		{
			return From <= date && date <= To;
		}

		internal bool Overlaps(DateTime from, DateTime to)
		{
			return From <= to && To >= from;
		}

		/// <summary>True when both are of the same group over the same span.</summary>
		internal bool SameAs(StudentMembership other)
		{
			return BaseGroupID == other.BaseGroupID && baseGroupID.IsNull == other.baseGroupID.IsNull
				&& From == other.From && To == other.To;
		}

		/// <summary>A copy with the same values, change state, member and group.</summary>
		internal StudentMembership Copy()
		{
			StudentMembership copy = new StudentMembership(baseGroupID.InformationDomain);
			copy.Attributes.CloneValues(Attributes, true);
			copy.member.Assign(member);
			copy.MemBaseGroup = MemBaseGroup;
			return copy;
		}

		/// <summary>The membership as a "membership" element with the action the database is to take ("I" insert, "D" delete).</summary>
		internal XmlElement ToXml(SYMETROXmlDocument doc, string action)
		{
			XmlElement element = doc.CreateElement("membership");
			foreach (XmlElement value in new XmlElement[] {
				doc.CreateElement("base_group_id", baseGroupID), doc.CreateElement("person_id", member.PersonIDAttribute),
				doc.CreateElement("start_date", startDate), doc.CreateElement("end_date", endDate) })
			{
				if (value != null)
					element.AppendChild(value);
			}
			XmlElement actionElement = doc.CreateElement("action");
			actionElement.InnerText = action;
			element.AppendChild(actionElement);
			return element;
		}
	}
}
