/// <summary>
/// Immutable description of one list-view column for pupil data import: the header text, the width
/// in an int and the alignment, all fixed by the constructor and exposed read-only.
/// </summary>
public class PupilDataImportListViewColumn
{
	private string displayName;
	private int width;
	private PupilDataImportColumnAlignment alignment;

	public PupilDataImportListViewColumn(string displayName, int width, PupilDataImportColumnAlignment alignment)
	{
		this.displayName = displayName;
		this.width = width;
		this.alignment = alignment;
	}
	
	public string DisplayName
	{
		get {return displayName;}
	}

	public int Width
	{
		get {return width;}
	}

	public PupilDataImportColumnAlignment Alignment
	{
		get {return alignment;}
	}
}
