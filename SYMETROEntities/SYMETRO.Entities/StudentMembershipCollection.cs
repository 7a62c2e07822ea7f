using System;
using System.Collections;
using System.Xml;
using SYMETRO.Entities.GroupManagement;

namespace SYMETRO.Entities
{
	/// <summary>
	/// How a membership collection treats overlapping memberships.
	/// </summary>
	public enum MembershipConcurrencyType
	{
		/// <summary>Add takes memberships as given; AddNonConcurrent makes room for a new one.</summary>
		Best,
		/// <summary>Add refuses a membership that overlaps another; only AddNonConcurrent makes room.</summary>
		Non
	}

	/// <summary>
	/// A pupil's memberships of one kind of group over time. The memberships as last loaded or
	/// saved (the anti-memberships) are kept, so ToXML can write what to delete and what to insert.
	/// </summary>
	public class StudentMembershipCollection : CollectionBase
	{
		private ArrayList antiMemberships = new ArrayList();
		private bool removed;

		public MembershipConcurrencyType MemberConcurrencyType { get; set; }

		public StudentMembership this[int index]
		{
			get { return (StudentMembership)InnerList[index]; }
		}

		/// <summary>The membership in force at the date, or null.</summary>
		public StudentMembership this[DateTime date]
		{
			get
			{
				foreach (StudentMembership membership in InnerList)
				{
					if (membership != null && membership.Covers(date))
						return membership;
				}
				return null;
			}
		}

		/// <summary>Adds the membership (null too); with MembershipConcurrencyType.Non, one that overlaps another throws.</summary>
		public void Add(StudentMembership membership)
		{
			if (membership != null && MemberConcurrencyType == MembershipConcurrencyType.Non)
			{
				foreach (StudentMembership other in InnerList)
				{
					if (other.Overlaps(membership.From, membership.To))
						throw new InvalidOperationException("The membership from " + membership.From + " overlaps the one from " + other.From);
				}
			}
			InnerList.Add(membership);
		}

		/// <summary>
		/// Adds the membership as the only one over its span: the others are ended the minute
		/// before it, start the minute after it, split round it or dropped. A membership of no
		/// group only clears its span.
		/// </summary>
		public void AddNonConcurrent(StudentMembership membership)
		{
			clear(membership.From, membership.To, null);
			if (!membership.BaseGroupIDAttribute.IsNull)
				InnerList.Add(membership);
		}

		/// <summary>Clears the span from start to end of the group's memberships (of any group's when null), as AddNonConcurrent does.</summary>
		public void RemoveNonConcurrent(BaseGroup baseGroup, DateTime start, DateTime end)
		{
			clear(start, end, baseGroup);
		}

		private void clear(DateTime start, DateTime end, BaseGroup baseGroup)
		{
			for (int index = InnerList.Count - 1; index >= 0; index--)
			{
				StudentMembership membership = this[index];
				if (membership == null || !membership.Overlaps(start, end)
					|| (baseGroup != null && membership.BaseGroupID != baseGroup.BaseGroupIdAttribute.Value))
					continue;
				if (membership.From < start && membership.To > end)
				{
					StudentMembership rest = membership.Copy();
					rest.StartDateAttribute.Value = end.AddMinutes(1);
					InnerList.Add(rest);
				}
				if (membership.From < start)
					membership.EndDateAttribute.Value = start.AddMinutes(-1);
				else if (membership.To > end)
					membership.StartDateAttribute.Value = end.AddMinutes(1);
				else
				{
					InnerList.RemoveAt(index);
					removed = true;
				}
			}
		}

		/// <summary>A copy of the membership in force at the date, or null.</summary>
		public StudentMembership GetEffectiveMembership(DateTime date)
		{
			StudentMembership membership = this[date];
			return membership == null ? null : membership.Copy();
		}

		/// <summary>True when a membership is of the group.</summary>
		public bool Contains(BaseGroup baseGroup)
		{
			foreach (StudentMembership membership in InnerList)
			{
				if (membership != null && baseGroup != null && membership.BaseGroupID == baseGroup.BaseGroupIdAttribute.Value)
					return true;
			}
			return false;
		}

		/// <summary>Sorts the memberships by start.</summary>
		public void Sort()
		{
			InnerList.Sort();
		}

		/// <summary>True when a membership was changed, or dropped by AddNonConcurrent or RemoveNonConcurrent.</summary>
		public bool Changed()
		{
			if (removed)
				return true;
			foreach (StudentMembership membership in InnerList)
			{
				if (membership != null && membership.Changed())
					return true;
			}
			return false;
		}

		/// <summary>Accepts the memberships as they are, as the ones last loaded or saved.</summary>
		public void ClearChangedFlags()
		{
			foreach (StudentMembership membership in InnerList)
			{
				if (membership != null)
					membership.ClearChangeFlag();
			}
			removed = false;
			CreateAntiMemberships();
		}

		/// <summary>Keeps copies of the memberships as the ones stored, for ToXML to compare against.</summary>
		public void CreateAntiMemberships()
		{
			antiMemberships = new ArrayList();
			foreach (StudentMembership membership in InnerList)
			{
				if (membership != null)
					antiMemberships.Add(membership.Copy());
			}
		}

		/// <summary>Makes every membership, stored ones included, the person's.</summary>
		public void UpdatePersonId(int personId)
		{
			foreach (ArrayList list in new ArrayList[] { InnerList, antiMemberships })
			{
				foreach (StudentMembership membership in list)
				{
					if (membership != null)
						membership.Member.ID = personId;
				}
			}
		}

		/// <summary>
		/// Appends to the element a "membership" element with action "D" for each stored membership
		/// no longer held, and with action "I" for each membership not stored.
		/// </summary>
		public void ToXML(SYMETROXmlDocument doc, XmlElement root)
		{
			foreach (StudentMembership stored in antiMemberships)
			{
				if (!holds(InnerList, stored))
					root.AppendChild(stored.ToXml(doc, "D"));
			}
			foreach (StudentMembership membership in InnerList)
			{
				if (membership != null && !holds(antiMemberships, membership))
					root.AppendChild(membership.ToXml(doc, "I"));
			}
		}

		private static bool holds(ArrayList list, StudentMembership membership)
		{
			foreach (StudentMembership item in list)
			{
				if (item != null && item.SameAs(membership))
					return true;
			}
			return false;
		}

		/// <summary>Replaces the destination's memberships, stored ones included, with copies of these.</summary>
		public void CopyTo(StudentMembershipCollection dest)
		{
			dest.InnerList.Clear();
			foreach (StudentMembership membership in InnerList)
				dest.InnerList.Add(membership == null ? null : membership.Copy());
			dest.antiMemberships = new ArrayList();
			foreach (StudentMembership stored in antiMemberships)
				dest.antiMemberships.Add(stored.Copy());
			dest.removed = removed;
		}
	}
}
