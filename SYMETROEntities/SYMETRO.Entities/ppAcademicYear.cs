using System.Data;

namespace SYMETRO.Entities
{
   /// <summary> Contains a data lookup and cache entry for a pupil premium academic year. </summary>
   public class ppAcademicYear : AbstractDataLookup
   {
      /// <summary> Constructor. </summary>
      /// <param name="id">          The ID. </param>
      /// <param name="code">        The code. </param>
      /// <param name="description"> The description. </param>
      public ppAcademicYear(int id, string code, string description)
      {
         // An entry built from values is always marked active.
         this.IDAttribute.Value = id;
         this.CodeAttribute.Value = code;
         this.DescriptionAttribute.Value = description;
         // Rows loaded from the database take their active flag from the "active" column instead.
         this.ActiveAttribute.Value = true;
      }

      /// <summary> Constructor. </summary>
      /// <param name="dataRow"> DataRow containing the academic year. </param>
      public ppAcademicYear(DataRow dataRow)
      {
         Populate(dataRow);
      }

      /// <summary> Populates. </summary>
      /// <param name="dataRow"> DataRow containing the academic year. </param>
      public void Populate(DataRow dataRow)
      {
         // The "active" column is bound as well, so inactive years loaded from the database stay
         // inactive.
         SqlBinding.BindAttribute(dataRow, "id", id);
         SqlBinding.BindAttribute(dataRow, "code", code);
         SqlBinding.BindAttribute(dataRow, "description", description);
         SqlBinding.BindAttribute(dataRow, "active", active);
      }
   }

   /// <summary> A collection of ppAcademicYears. </summary>
   public class ppAcademicYears : AbstractCollection
   {
      /// <summary> Constructor. </summary>
      /// <param name="dataTable"> Table containing the lookups. </param>
      public ppAcademicYears(DataTable dataTable)
      {
         // Row order is kept, so any ordering must come from the query.
         foreach (DataRow row in dataTable.Rows)
            this.Add(new ppAcademicYear(row));

      }
   }
   
}
