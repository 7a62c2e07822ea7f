namespace SYMETRO.Entities
{
	/// <summary>
	/// Information domains named by ID, each cast to the InformationDomainEnum member of the same name.
	/// </summary>
	public enum InformationDomainIDEnum
	{
		StudentTransferredFiles = InformationDomainEnum.StudentTransferredFiles
	}
}
