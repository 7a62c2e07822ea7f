/*
 * Wraps each DataRow as an ExtendedDataLookup entry and collects one entry per table row, in table
 * order.
 */
using System.Data;

namespace SYMETRO.Entities
{
   public class LivingArrangement : ExtendedDataLookup
   {
      public LivingArrangement( DataRow row ) 
         : base( row ) 
      {
      }
   }

   public class LivingArrangements : ExtendedDataLookups
   {
      public LivingArrangements( DataTable table )
      {
         foreach ( DataRow row in table.Rows )
            base.Add( new LivingArrangement( row ) );
      }
   }
}
