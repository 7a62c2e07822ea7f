/*
 * Wraps one census-term data row as an extended lookup, exposing academic year, census date and
 * current term both as plain values and as attribute objects. The constructor creates each
 * attribute with its limits and permission domain first, then binds it to its column in the row.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
  public class StudentCensusTerm : ExtendedDataLookup
  {
    private StringAttribute m_AcademicYear;
    private DateAttribute m_CensusDate;
    private StringAttribute m_CurrentTerm;


    public string AcademicYear
    {
      get { return m_AcademicYear.Value; }
      set { m_AcademicYear.Value = value; }
    }
    public DateTime CensusDate
    {
      get { return m_CensusDate.Value; }
      set { m_CensusDate.Value = value; }
    }
    public string CurrentTerm
    {
      get { return m_CurrentTerm.Value; }
      set { m_CurrentTerm.Value = value; }
    }

    public StringAttribute AcademicYearAttribute
    {
      get { return m_AcademicYear; }
    }
    public DateAttribute CensusDateAttribute
    {
      get { return m_CensusDate; }
    }
    public StringAttribute CurrentTermAttribute
    {
      get { return m_CurrentTerm; }
    }

    public StudentCensusTerm(DataRow dataRow)
      : base(dataRow)
    {
      // Academic year allows a length from 0 to 2 characters; current term below allows up to 15.
      m_AcademicYear = new StringAttribute(0, 2, InformationDomainEnum.idBasicDomain);
      // The census date is bounded by Cache.DBMinDate and Cache.DBMaxDate.
      m_CensusDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.idBasicDomain);
      m_CurrentTerm = new StringAttribute(0, 15, InformationDomainEnum.idBasicDomain);
      SqlBinding.BindAttribute(dataRow, "academic_year", m_AcademicYear);
      SqlBinding.BindAttribute(dataRow, "census_date", m_CensusDate);
      SqlBinding.BindAttribute(dataRow, "currentterm", m_CurrentTerm);
    }
  }
}
