using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// A pupil as an examination candidate, known by a candidate number.
	/// </summary>
	public class ExamCandidate
	{
		private readonly StringAttribute candidateNumber = new StringAttribute(0, 4, InformationDomainEnum.NotSet);

		public ExamCandidate(DataRow row)
		{
			SqlBinding.BindAttribute(row, "candidate_number", candidateNumber);
		}

		public string CandidateNumber
		{
			get { return candidateNumber.Value; }
		}
	}
}
