using System.Data;

namespace SYMETRO.Entities
{
   /// <summary> Contains a lookup and cache entry for a premium type. </summary>
   public class premiumType : AbstractDataLookup
   {
      /// <summary> Constructor. </summary>
      /// <param name="id">          The ID. </param>
      /// <param name="code">        The code. </param>
      /// <param name="description"> The description. </param>
      public premiumType ( int id, string code, string description )
      {
         // An entry built from values is always marked active; database rows use their "active"
         // column.
         this.IDAttribute.Value = id;
         this.CodeAttribute.Value = code;
         this.DescriptionAttribute.Value = description;
         this.ActiveAttribute.Value = true;
      }

      /// <summary> Constructor. </summary>
      /// <param name="dataRow"> The cache row. </param>
      public premiumType(DataRow dataRow)
      {
         Populate(dataRow);
      }

      /// <summary> Populates. </summary>
      /// <param name="dataRow"> The data row. </param>
      public void Populate(DataRow dataRow)
      {
         // Column names must match the lookup query; "active" controls whether the type is
         // offered.
         SqlBinding.BindAttribute(dataRow, "id", id);
         SqlBinding.BindAttribute(dataRow, "code", code);
         SqlBinding.BindAttribute(dataRow, "description", description);
         SqlBinding.BindAttribute(dataRow, "active", active);
      }
   }

   /// <summary> A collection of premiumType. </summary>
   public class premiumTypes : AbstractCollection
   {
      /// <summary>
      /// These static collections are shared by every instance and live for the whole process.
      /// </summary>
      private static DataLookupCollection PTColl = new DataLookupCollection();

      /// <summary>
      /// This is kept separately from PTColl, so entries added to one do not appear in the other.
      /// </summary>
      private static DataLookupCollection PTforPPIColl = new DataLookupCollection();

      /// <summary> Constructor. </summary>
      /// <param name="dataTable"> Table containing the lookups. </param>
      public premiumTypes( DataTable dataTable )
      {
         // The constructor fills only this instance. It never touches the static PT or PTForPPI
         // collections.
         foreach (DataRow row in dataTable.Rows)
            this.Add(new premiumType(row));
      }

      /// <summary> Gets the premium type collection. </summary>
      /// <value> A shared premium type collection.</value>
      public static DataLookupCollection PT
      {
         get { return PTColl; }
      }

      /// <summary> Wraps the premium types collection. </summary>
      /// <returns> A premium types collection.</returns>
      public static AbstractCollection PremiumTypesCollection()
      {
         // Each call makes a new wrapper around the same shared collection, so changes through any
         // wrapper are seen by all.
         return new CollectionBaseWrapper(PT);
      }

      /// <summary> Gets the premium type collection for PPI. </summary>
      /// <value> A shared premium type collection.</value>
      public static DataLookupCollection PTForPPI
      {
         get {return PTforPPIColl;}
      }

      /// <summary> Wraps the premium types collection for PPI. </summary>
      /// <returns> A premium types collection.</returns>
      public static AbstractCollection PremiumTypesForPPICollection()
      {
         // Same as PremiumTypesCollection, but over the separate PPI list.
         return new CollectionBaseWrapper(PTForPPI);
      }
   }
}
