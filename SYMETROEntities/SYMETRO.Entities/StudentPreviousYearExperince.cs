/*
 * Builds previous-year experience lookups from table rows and tracks changes to the collection.
 */
using System.Data;

namespace SYMETRO.Entities
{
   /// <summary>
   /// This class represents a previous year experience lookup.
   /// </summary>
   public class PreviousYearExperince : ExtendedDataLookup
   {
      public PreviousYearExperince( DataRow row ) 
         : base( row ) 
      {
      }
   }

   public class PreviousYearExperinces : ExtendedDataLookups
   {
      public EntityAttribute PreviousYearExpAttribute
      {
         get { return previousyear; }
      }
      /// <summary>
      /// Refers to StudentCache.GetPreviousYearExperinces as its source collection.
      /// </summary>
      protected EntityAttribute previousyear =      new EntityAttribute(InformationDomainEnum.SCHOOL,
                                                                        new AbstractCollectionReference(StudentCache.GetPreviousYearExperinces));
      /// <summary>
      /// Only this constructor sets the reading binding to DomainCode.
      /// </summary>
      public PreviousYearExperinces()
      {
         previousyear.TypeOfBindingUsedWhenReading = EntityAttribute.enumEntityAttributeBinding.DomainCode;
      }

      public PreviousYearExperinces( DataTable table )
      {
         foreach ( DataRow row in table.Rows )
            base.Add( new PreviousYearExperince( row ) );
      }
      
      /// <summary>
      /// Delegates to the shared AbstractAttribute helper, passing this collection.
      /// </summary>
      public virtual bool Changed()
      {
         return AbstractAttribute.Changed(this);
      }

      /// <summary>
      /// Also delegates to AbstractAttribute, passing this collection.
      /// </summary>
      public virtual void UndoChanges()
      {
         AbstractAttribute.UndoChanges(this);
      }

   }
}
