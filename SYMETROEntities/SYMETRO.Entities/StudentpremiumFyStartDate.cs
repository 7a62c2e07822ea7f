using System.Data;

namespace SYMETRO.Entities
{
   /// <summary> Contains a lookup and cache entry for a premium financial year start date. </summary>
   public class premiumFyStartDate : AbstractDataLookup
   {
      /// <summary> Constructor. </summary>
      /// <param name="id">          The ID. </param>
      /// <param name="code">        The code. </param>
      /// <param name="description"> The description. </param>
      public premiumFyStartDate( int id, string code, string description )
      {
         // An entry built from values is always marked active.
         this.IDAttribute.Value = id;
         this.CodeAttribute.Value = code;
         this.DescriptionAttribute.Value = description;
         this.ActiveAttribute.Value = true;
      }

      /// <summary> Constructor. </summary>
      /// <param name="dataRow"> DataRow containing the start date. </param>
      public premiumFyStartDate(DataRow dataRow)
      {
         Populate(dataRow);
      }

      /// <summary> Populates. </summary>
      /// <param name="dataRow"> DataRow containing the start date. </param>
      public void Populate(DataRow dataRow)
      {
         // Binds the same four columns as the other premium lookups; the source must supply
         // "active".
         SqlBinding.BindAttribute(dataRow, "id", id);
         SqlBinding.BindAttribute(dataRow, "code", code);
         SqlBinding.BindAttribute(dataRow, "description", description);
         SqlBinding.BindAttribute(dataRow, "active", active);
      }
   }

   /// <summary> A collection of premiumFyStartDate. </summary>
   public class premiumFyStartDates : AbstractCollection
   {
      /// <summary> Constructor. </summary>
      /// <param name="dataTable"> Table containing the lookups. </param>
      public premiumFyStartDates( DataTable dataTable )
      {
         // One entry is added per row, in table order; an empty table gives an empty collection.
         foreach (DataRow row in dataTable.Rows)
            this.Add(new premiumFyStartDate(row));

      }
   }
   
}
