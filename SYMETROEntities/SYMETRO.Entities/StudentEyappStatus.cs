/*
 * Defines a lookup entry with an ID, code and description, and a list-backed collection of these
 * entries. An entry is filled either from a DataRow, by binding the id, code and description
 * columns, or from an id and description. The collection is an ArrayList, and it adds one entry
 * for each row it is given.
 */
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
   ///<summary>
   /// This class contains an EYPP status.
   ///</summary>
   public class StudentEyppStatus : IIDCodeDescriptionEntity
   {
      /// <summary>
      /// The three attributes use the MAX information domain, and each keeps its value behind the
      /// matching property.
      /// </summary>
      [DataDictionary("")]
      private IntegerAttribute iD =            new IntegerAttribute( 1, InformationDomainEnum.MAX);
      [DataDictionary("")]
      private StringAttribute code =           new StringAttribute(0, 10, InformationDomainEnum.MAX);
      [DataDictionary("")]
      private StringAttribute description =    new StringAttribute( 0, 32, InformationDomainEnum.MAX);

      public int ID
      {
         get { return iD.Value; }
         set { iD.Value = value; }
      }

      public string Code
      {
         get { return code.Value; }
         set { code.Value = value; }
      }

      public string Description
      {
         get { return description.Value; }
         set { description.Value = value; }
      }

      public IntegerAttribute IDAttribute
      {
         get { return iD; }
      }

      public StringAttribute CodeAttribute
      {
         get { return code; }
      }

      public StringAttribute DescriptionAttribute
      {
         get { return description; }
      }

      public StudentEyppStatus() { }

      /// <summary>
      /// Constructor for EYPP status with parameters
      /// </summary>
      public StudentEyppStatus(int id, string code, string des)
      {
         Populate(des,id);
      }

      /// <summary>
      /// Code is derived from the id rather than supplied, so id 3 gives Code "3".
      /// </summary>
      public void Populate(string des,int id)
      {
         IDAttribute.Value = id;
         CodeAttribute.Value = id.ToString();
         DescriptionAttribute.Value = des;
      }
      public StudentEyppStatus(System.Data.DataRow dataRow)
      {
         Populate(dataRow);
      }

      /// <summary>
      /// Lets the entry display as its description, for example in a bound list.
      /// </summary>
      public override string ToString()
      {
         return description.Value;
      }

      /// <summary>
      /// Binds the id, code and description columns by name into the attributes.
      /// </summary>
      public void Populate(System.Data.DataRow dataRow)
      {
         SqlBinding.BindAttribute(dataRow, "id", iD);
         SqlBinding.BindAttribute(dataRow, "code", code);
         SqlBinding.BindAttribute(dataRow, "description", description);
      }
   }

   /// <summary>
   /// This class contains a collection of eypp status entities.
   /// </summary>
   [DataDictionary("")]
   public class StudentEyppStatuses : ListAttribute
   {
      public StudentEyppStatuses() : base(InformationDomainEnum.MAX) {}
      /// <summary>
      /// Supplies the ArrayList that backs Value, which Add appends to.
      /// </summary>
      protected override IList createEmptyList()
      {
         return new ArrayList();
      }

      /// <summary>
      /// Creates one entry per row, in table order; an empty table yields an empty collection.
      /// </summary>
      public StudentEyppStatuses(DataTable dataTable) : base(InformationDomainEnum.MAX)
      {
         foreach (DataRow row in dataTable.Rows)
            Populate (row);
      }

      public void Populate(DataRow dataRow)
      {
         Add(new StudentEyppStatus(dataRow));
      }

      /// <summary>
      /// Does the same as the DataTable constructor, but appends to the existing contents.
      /// </summary>
      public void Populate(DataRowCollection dataRows)
      {
         foreach (DataRow row in dataRows)
            Add(new StudentEyppStatus(row));
      }
      /// <summary>
      /// Appends to the underlying list in Value.
      /// </summary>
      public void Add (StudentEyppStatus instance)
      {
         this.Value.Add (instance);
      }
   }
}
