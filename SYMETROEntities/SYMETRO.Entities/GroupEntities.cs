/*
 * Declares the group kinds that GroupCache builds, each a thin subclass of AbstractGroup. Each
 * constructor hands the group type and row straight to the base, so reading the row's columns is
 * left to AbstractGroup. The subclasses add no fields or properties; they keep each lookup's
 * entities a distinct type.
 */
using System.Data;
using SYMETRO.Entities.GroupManagement;

namespace SYMETRO.Entities
{
	/// <summary>The kinds of group that GroupCache lists, each built from a group row.</summary>
	public class House : AbstractGroup
	{
		/// <summary>
		/// GroupCache passes null for the group type to this constructor and to each one like it
		/// below.
		/// </summary>
		public House(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class RegistrationGroup : AbstractGroup
	{
		public RegistrationGroup(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class YearGroup : AbstractGroup
	{
		public YearGroup(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class NationalCurriculumYear : AbstractGroup
	{
		/// <summary>
		/// Builds a year with no row, so what it holds comes from AbstractGroup's parameterless
		/// constructor.
		/// </summary>
		public NationalCurriculumYear() { }

		public NationalCurriculumYear(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class Ethnicity : AbstractGroup
	{
		public Ethnicity(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class EthnicDataSource : AbstractGroup
	{
		public EthnicDataSource(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class Religion : AbstractGroup
	{
		public Religion(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class Language : AbstractGroup
	{
		public Language(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class LanguageSource : AbstractGroup
	{
		public LanguageSource(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class DFESMotherTongue : AbstractGroup
	{
		public DFESMotherTongue(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class DFESEal : AbstractGroup
	{
		public DFESEal(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class Recoupment : AbstractGroup
	{
		public Recoupment(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}

	public class Route : AbstractGroup
	{
		public Route(BaseGroupType groupType, DataRow row) : base(groupType, row) { }
	}
}
