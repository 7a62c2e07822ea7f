/*
 * ArrayList of AllocateStudent entries that gathers every student's reg group or house changes
 * into one XML string, and combines change, validity, undo and flag clearing across its members.
 * Each GetSave method lets every student append to the same DatabaseXMLParameter, then renders it
 * with AllocateStudent's column names.
 */
using System;
using System.Collections;

namespace SYMETRO.Entities
{
	public class AllocateStudents : ArrayList
	{
		public ValidationErrors ValidationErrors = new ValidationErrors();

		public AllocateStudents() : base()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		public void Add(AllocateStudent aStudent)
		{
			if(!Contains(aStudent))
				base.Add(aStudent);
		}

		public void Add(StudentSummary aStudent)
		{
			// Contains is asked about the StudentSummary itself, not a wrapper, before a new
			// AllocateStudent built from it is added.
			if(!Contains(aStudent))
				base.Add(new AllocateStudent(aStudent));
		}
		
		public void AppendAllocateStudents(AllocateStudents allocateStudents)
		{
			bool found = false;
			
            // For each incoming item, a linear scan by ID; only items whose ID is not yet present
            // are copied, have change flags cleared, and are added through base.Add, skipping the
            // Contains check.
            foreach(AllocateStudent item in allocateStudents)
			{
				foreach(AllocateStudent stu in this)
				{
					if(stu.ID.Equals(item.ID))
					{
						found = true;
						break;
					}
				}
	
				if(found == false)
				{
					AllocateStudent student = new AllocateStudent(item);
					student.ClearChangeFlags();
					base.Add(student);
				}
				
				// found must be reset before the next item, or every later item would be treated
				// as already present.
				found = false;
			}
		}

		public void Remove(AllocateStudent item)
		{
			base.Remove(item);
		}

		public string GetSaveRegGroupContent()
		{
			DatabaseXMLParameter xml = new DatabaseXMLParameter();

			foreach(AllocateStudent student in this)
			{
				student.GetAllocateToRegXML(xml);
			}

			return xml.XMLContent(AllocateStudent.GetSaveXMLColumnNames());
		}

		public string GetSaveRegGroupContent(DateTime effectiveDate)
		{
			DatabaseXMLParameter xml = new DatabaseXMLParameter();

			foreach(AllocateStudent student in this)
			{
				student.GetAllocateToRegXML(xml, effectiveDate);
			}

			return xml.XMLContent(AllocateStudent.GetSaveXMLColumnNames());
		}

		public string GetSaveHouseContent()
		{
			DatabaseXMLParameter xml = new DatabaseXMLParameter();

			foreach(AllocateStudent student in this)
			{
				student.GetAllocateToHouseXML(xml);
			}

			return xml.XMLContent(AllocateStudent.GetSaveXMLColumnNames());
		}

		public string GetSaveHouseContent(System.DateTime effectiveDate)
		{
			DatabaseXMLParameter xml = new DatabaseXMLParameter();

			foreach(AllocateStudent student in this)
			{
				student.GetAllocateToHouseXML(xml, effectiveDate);
			}

			return xml.XMLContent(AllocateStudent.GetSaveXMLColumnNames());
		}


		public bool Changed()
		{
			bool changed = false;

			foreach (AllocateStudent student in this)
			{
				// Once one student reports a change, || skips calling Changed on the rest.
				changed = changed || student.Changed();
			}

			return changed;
		}

		public bool Valid()
		{
			bool result = true;

			this.ValidationErrors.Clear();
			foreach(AllocateStudent student in this)
			{
				if(student != null)
				{
					// Null entries are skipped and keep the previous result; the loop stops at the
					// first invalid student and copies only its errors.
					result = student.Valid();
				}

				if (!result)
				{
					this.ValidationErrors += student.ValidationErrors;
					break;
				}
			}

			return result;
		}

		public void ClearChangeFlags()
		{
			foreach(AllocateStudent student in this)
			{
				student.ClearChangeFlags();
			}
		}

		public void UndoChanges()
		{
			foreach(AllocateStudent student in this)
			{
				student.UndoChanges();
			}
		}


	}
}
