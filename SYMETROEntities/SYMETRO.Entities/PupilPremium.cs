/*
 * Holds one pupil's pupil premium record for an academic year. It can be built from a database
 * row, from a year string, or by cloning, and each path ends in setAttributes. setAttributes
 * derives the display year and decides which attributes the user may edit. Only Eligible and Notes
 * are editable, so change tracking, undo and SetReadOnly act on those two alone. The
 * EntityDataSetMapper members expose the persisted fields and the shown attributes as parallel
 * lists.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
   /// <summary> This entity contains a school pupil premium for a pupil. </summary>
   public class PupilPremium : IComparable<PupilPremium>, EntityDataSetMapper.IGetAttributes
   {
      /// <summary>
      /// Every attribute is created in the STUDENT information domain, which setAttributes also
      /// uses to check update permission.
      /// </summary>
      private const InformationDomainEnum _infoDomain = InformationDomainEnum.STUDENT;
      ///<summary> Get the Id attribute of this PupilPremium. </summary>
      public readonly IntegerAttribute IdAttribute = new IntegerAttribute(_infoDomain);

      ///<summary> Get the Eligible attribute of this PupilPremium. </summary>
      public readonly BoolAttribute EligibleAttribute = new BoolAttribute(_infoDomain, false);

      ///<summary> Get the AcadYear attribute of this PupilPremium. </summary>
      public readonly StringAttribute AcadYearAttribute = new StringAttribute(_infoDomain);

      ///<summary> Get the AcadYearDescription attribute of this PupilPremium. </summary>
      public readonly StringAttribute AcadYearDescriptionAttribute = new StringAttribute(_infoDomain);

      ///<summary> Get the Notes attribute of this PupilPremium. </summary>
      public readonly StringAttribute NotesAttribute = new StringAttribute(0, 1024, _infoDomain);

      public int Id
      {
         get { return IdAttribute.Value; }
      }

      public string AcadYear
      {
         get
         {
            return AcadYearAttribute.Value;
         }
      }

      public bool Eligible
      {
         get
         {
            return EligibleAttribute.Value;
         }
         set
         {
            EligibleAttribute.Value = value;
         }
      }

      public string Notes
      {
         get
         {
            return NotesAttribute.Value;
         }
         set
         {
            NotesAttribute.Value = value;
         }
      }

      /// <summary>
      /// Sets only the captions; both other constructors chain to this one so every instance gets
      /// them.
      /// </summary>
      public PupilPremium()
      {
         AcadYearDescriptionAttribute.Description = "Year";
         EligibleAttribute.Description = "Indicator";
         NotesAttribute.Description = "Notes";
      }


      /// <summary>
      /// Binds the id, acad_year, eligible and notes columns, then derives the rest.
      /// AcadYearDescription is not a column and is computed from AcadYear.
      /// </summary>
      public PupilPremium(DataRow row) : this()
      {
         SqlBinding.BindAttribute(row, "id", IdAttribute);
         SqlBinding.BindAttribute(row, "acad_year", AcadYearAttribute);
         SqlBinding.BindAttribute(row, "eligible", EligibleAttribute);
         SqlBinding.BindAttribute(row, "notes", NotesAttribute);

         setAttributes();
      }

      /// <summary>
      /// Builds an unsaved record for the given year, with Eligible set to false and Id left
      /// unassigned.
      /// </summary>
      public PupilPremium(string acadYear) : this()
      {
         AcadYearAttribute.Value = acadYear;
         this.Eligible =  false;
         // Establish read-only status of attributes
         setAttributes();
      }

      /// <summary>
      /// Must run after AcadYear is set, because the description is derived from it.
      /// </summary>
      private void setAttributes()
      {
        
         int first_year;
         // For example, "2019" becomes "2019/2020". A year that is not an integer leaves the
         // description as it was.
         if ((Int32.TryParse(AcadYear, out first_year)))
         {
            // Set up a nice display format for the attribute
            AcadYearDescriptionAttribute.Value = string.Format("{0}/{1}", first_year, first_year + 1);
         }

         // Establish read-only status of attributes
         bool updateAllowed = Cache.InformationDomains.UpdatePermitted(_infoDomain);
         
         // The year is never editable, whatever the domain permission says.
         AcadYearAttribute.ReadOnly = true;
         AcadYearDescriptionAttribute.ReadOnly = true;

         EligibleAttribute.ReadOnly = !updateAllowed;
         // Notes copies Eligible's state, so this line must come after the line above.
         NotesAttribute.ReadOnly = EligibleAttribute.ReadOnly;
      }

      /// <summary>
      /// Copy local data held in this instance to a new instance
      /// </summary>
      public PupilPremium Clone()
      {
         // The parameterless constructor supplies the captions; the attribute values are then
         // copied in one by one.
         PupilPremium copy = new PupilPremium();
         copy.IdAttribute.Assign(this.IdAttribute);
         copy.AcadYearAttribute.Assign(this.AcadYearAttribute);
         copy.AcadYearDescriptionAttribute.Assign(this.AcadYearDescriptionAttribute);
         copy.EligibleAttribute.Assign(this.EligibleAttribute);
         copy.NotesAttribute.Assign(this.NotesAttribute);
         // Recomputes the display year and reapplies the read-only rules to the copy.
         copy.setAttributes();
         return copy;
      }


      #region EntityDataSetMapper.IGetAttributes Members

      /// <summary>
      /// Holds the persisted column names, index-aligned with FieldValues. Id is excluded.
      /// </summary>
      public static string[] GetFieldNames()
      {
         return new string[] { "acad_year", "eligible", "notes" };
      }

      /// <summary>
      /// Returns the attribute objects themselves, not their values, in the same order as
      /// GetFieldNames.
      /// </summary>
      public object[] FieldValues()
      {
         return new object[] { AcadYearAttribute, EligibleAttribute, NotesAttribute };
      }
      #endregion


      /// <summary>
      /// Only the editable attributes are tracked; the year cannot change after construction.
      /// </summary>
      public bool Changed()
      {
         return EligibleAttribute.Changed() || NotesAttribute.Changed();
      }

      public void ClearChangeFlags()
      {
         EligibleAttribute.ClearChangeFlag();
         NotesAttribute.ClearChangeFlag();
      }

      public void UndoChanges()
      {
         EligibleAttribute.UndoChanges();
         NotesAttribute.UndoChanges();
      }

      /// <summary>
      /// Overrides the permission-based state set by setAttributes for Eligible and Notes only.
      /// </summary>
      public void SetReadOnly(bool state)
      {
         EligibleAttribute.ReadOnly = state;
         NotesAttribute.ReadOnly = state;
      }

      #region IComparable<PupilPremium> Members

      public int CompareTo(PupilPremium other)
      {
         // The operands are reversed, so sorting puts the latest academic year first.
         return (other.AcadYear.CompareTo(this.AcadYear));
      }

      #endregion

      #region IGetAttributes Members

      /// <summary>
      /// Shows the formatted year instead of the raw AcadYear; the Id is included here although it
      /// is not persisted.
      /// </summary>
      public AbstractAttribute[] Attributes()
      {
         return new AbstractAttribute[]{IdAttribute, AcadYearDescriptionAttribute, EligibleAttribute,NotesAttribute};
      }

      #endregion
   }
}
