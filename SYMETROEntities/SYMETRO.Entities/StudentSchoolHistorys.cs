/*
 * Holds one student's school history entries as an untyped list and checks them as a set. Populate
 * fills the list from a DataTable, one StudentSchoolHistory per row, and Add, Remove and Item edit
 * and read it. Valid first checks each entry on its own, then compares every pair of overlapping
 * entries for roll-mode and same-school clashes, writing messages into the shared
 * ValidationErrors. isChanged reports a change when the base list is changed or any entry's Status
 * is not Unchanged.
 */
using System;
using System.Data;
using System.Collections;

namespace SYMETRO.Entities
{
	public class StudentSchoolHistorys: ListAttribute
	{
		protected override System.Collections.IList createEmptyList()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Cleared and refilled by Valid(), so it only holds the errors from the most recent call
		/// that got past base.Valid().
		/// </summary>
		public ValidationErrors ValidationErrors = new ValidationErrors();

		public StudentSchoolHistorys(InformationDomainEnum domain)
			:base(domain)
		{
		}

		public StudentSchoolHistorys(InformationDomainEnum domain, DataTable table)
			:base(domain)
		{
			Populate(table);
		}

		/// <summary>
		/// Clears the current entries first, so calling it again replaces the list instead of
		/// appending to it.
		/// </summary>
		public void Populate(DataTable table)
		{
			Value.Clear();

			foreach(DataRow row in table.Rows)
			{
				Value.Add(new StudentSchoolHistory(row));
			}
		}

		/// <summary>
		/// When applicant is true, entries are built through the two-argument StudentSchoolHistory
		/// constructor; otherwise this is the same as Populate(table).
		/// </summary>
		public void Populate(DataTable table, bool applicant)
		{
			if(applicant)
			{
				Value.Clear();

				foreach(DataRow row in table.Rows)
				{
					Value.Add(new StudentSchoolHistory(row, true));
				}
			}
			else
			{
				Populate(table);
			}
		}
        
		public void Add(StudentSchoolHistory item)
		{
			Value.Add(item);
		}

        /// <summary>
        /// Removes the item at the given index.
        /// The only item left in the collection cannot be removed
        /// </summary>
        /// <param name="index"></param>
		public void     Remove(int index)
		{
			//do not allow the only item left in the collection to be removed
            if (index >= 0 && index < Value.Count && Value.Count > 1)
			{
				{
					Value.RemoveAt(index);
				}					
			}		
		}

		public void Remove(StudentSchoolHistory item)
		{
			Value.Remove(item);
		}

		/// <summary>
		/// The as cast gives null for an element that is not a StudentSchoolHistory, so callers
		/// must allow for a null result.
		/// </summary>
		public StudentSchoolHistory Item(int itemIndex)
		{
			return Value[itemIndex] as StudentSchoolHistory;
		}

		/// <summary>
		/// If base.Valid() fails, the method returns false at once and leaves ValidationErrors
		/// untouched. Otherwise it runs two passes, each entry on its own and then overlapping
		/// pairs. The first failure stops both passes.
		/// </summary>
		public override bool Valid()
		{
			bool result = base.Valid();

			if (result)
			{
				ValidationErrors.Clear();

				foreach (StudentSchoolHistory schoolHistoryItem in Value)
				{
					if (schoolHistoryItem != null)
					{
						if (schoolHistoryItem.Status != SchoolHistoryStatus.Deleted)
						{
							result = schoolHistoryItem.Valid();
						}
					}

					// On the first entry that fails its own check, that entry's errors are merged
					// into this list and the loop stops, so later entries are not checked.
					if (!result)
					{
						ValidationErrors += schoolHistoryItem.ValidationErrors;
						break;
					}
				}
   				// Each pair is checked once, from the earlier entry's side: entry i is compared
   				// only with entries after it. Pairs are only examined when the earlier entry is
   				// not Deleted and its School.Status is "S". Both loops stop as soon as result
   				// turns false.
   				for (int i = 0; (result && i < Value.Count); i++)
				{
					StudentSchoolHistory history = Value[i] as StudentSchoolHistory;

					if (history != null)
					{
						if (history.Status != SchoolHistoryStatus.Deleted)
						{
							int itemIndex = i + 1;

                            if (history.School.Status == "S")
							{
								int mainCount = 0;

								while (result && itemIndex < Value.Count)
								{
									StudentSchoolHistory otherHistory = Value[itemIndex++] as StudentSchoolHistory;

									if (otherHistory != null && otherHistory.Status != SchoolHistoryStatus.Deleted)
									{
										if (history.OverlapsWith(otherHistory))
										{
											// The three enrolment statuses are looked up in
											// LookupCache for every overlapping pair and compared
											// with RollMode using ==.
											DFESEnrolmentStatus onRoll = LookupCache.DFESEnrolmentStatuses.ItemByCode(DfeCodes.DfeEnrolmentStatus.OnRoll) as DFESEnrolmentStatus;
											DFESEnrolmentStatus main = LookupCache.DFESEnrolmentStatuses.ItemByCode(DfeCodes.DfeEnrolmentStatus.Main) as DFESEnrolmentStatus;
											DFESEnrolmentStatus subsidiary = LookupCache.DFESEnrolmentStatuses.ItemByCode(DfeCodes.DfeEnrolmentStatus.Subsidiary) as DFESEnrolmentStatus;

											if (history.RollMode == onRoll)
											{
												// No other history must also be "On Roll"
												if (otherHistory.School.Status == "S")
												{
                                                        // This clash check only runs when the other entry's
                                                        // School.Status is also "S". Its RollMode code
                                                        // decides the outcome: OnRoll, Main and Subsidiary
                                                        // each add an error.
                                                        switch (otherHistory.RollMode.Code)
                                                        {
                                                            case DfeCodes.DfeEnrolmentStatus.OnRoll:
                                                                ValidationErrors.Add(new ValidationError("More than one school is marked as 'On Roll' at a point in time", "student.validateSchoolHistory", otherHistory));
                                                                result = false;
                                                                break;

                                                            case DfeCodes.DfeEnrolmentStatus.Main:
                                                                result = false;
                                                                ValidationErrors.Add(new ValidationError("A school is marked as 'On Roll' at the same time as another school is maked as 'Main'.", "student.validateSchoolHistory", otherHistory));
                                                                break;

                                                            case DfeCodes.DfeEnrolmentStatus.Subsidiary:
                                                                result = false;
                                                                ValidationErrors.Add(new ValidationError("A school is marked as 'On Roll' at the same time as another school is maked as 'Subsiduary'.", "student.validateSchoolHistory", otherHistory));
                                                                break;

                                                            // For any other code, the pair only fails when both
                                                            // entries point to the same School.ID. Otherwise
                                                            // result is reset to true.
                                                            default:
                                                                {
                                                                    if (history.School.ID == otherHistory.School.ID)
                                                                    {
                                                                        ValidationErrors.Add(new ValidationError("A school is marked as 'On Roll' at the same time it is maked as 'Guest'.", "student.validateSchoolHistory", otherHistory));
                                                                        result = false;
                                                                        break;
                                                                    }
                                                                    result = true;
                                                                    break;
                                                                }
                                                        }
												} 
											}
											else if (history.RollMode == main)
											{
												// No other school must be Main
												result = !(otherHistory.RollMode == main);

												if (!result)
												{
													ValidationErrors.Add(new ValidationError("More than one school is marked as 'Main' at a point in time.", "student.validateSchoolHistory", otherHistory));
												}
											}
                    
											// This runs for every overlapping pair, whatever the
											// roll modes. An On Roll pair at the same school
											// therefore adds two errors: one from the default case
											// and one from here.
											if (history.School.ID == otherHistory.School.ID)
											{
												result = false;

												if (!result)
												{
													ValidationErrors.Add(new ValidationError("Student can not be registered with a school more than once at a point in time.", "student.validateSchoolHistory", otherHistory));
												}
											}

											// For a non-Main item, two or more overlapping Main
											// entries are rejected.
											if (history.RollMode != main)
											{
												// mainCount counts later overlapping Main entries
												// for one non-Main entry. For example, a Subsidiary
												// entry overlapping two later Main entries counts 1
												// and then 2, and the error is raised on the second.
												if (otherHistory.RollMode == main)
												{
													mainCount++;
												}
												if(mainCount > 1)
												{
													result = false;
													ValidationErrors.Add(new ValidationError("More than one school is marked as 'Main' at a point in time", "student.validateSchoolHistory", otherHistory));
												}
											}
										}
									}
								}//while
							}
						}
			
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// A change is reported when the base list has changed or any entry's Status is something
		/// other than Unchanged, for example a new, edited or Deleted entry.
		/// </summary>
		protected override bool isChanged()
		{
			bool result = base.isChanged();

			if(!result)
			{
				foreach (StudentSchoolHistory studentSchoolHistory in Value)
				{
					if(studentSchoolHistory.Status != SchoolHistoryStatus.Unchanged)
					{
						result = true;
						break;
					}
				}
			}

			return result;
		}
	}
}
