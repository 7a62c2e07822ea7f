/*
 * Turns each table row into a StudentCensusTerm, in row order, readable back through a typed
 * indexer.
 */
using System.Data;

namespace SYMETRO.Entities
{
  public class StudentCensusTerms : ExtendedDataLookups
  {
    public StudentCensusTerms(DataTable dataTable) 
    {
      foreach (DataRow row in dataTable.Rows) 
      {
        Add(new StudentCensusTerm(row));
      }
    }

    public StudentCensusTerm this[int index]
    {
      // Returns null if the stored item is not a StudentCensusTerm.
      get { return List[index] as StudentCensusTerm; }
    }
  }
}
