namespace SYMETRO.Entities
{
    /// <summary>
    /// Raised when an existing person is added as a student
    /// </summary>
    public delegate void AddExistingPersonAsStudentEventHandler(object sender, AddExistingPersonAsStudentEventArgs e);

    /// <summary>
    /// Raised when students are selected for allocation
    /// </summary>
    public delegate void AllocateStudentSelectedEventHandler(object sender, AllocateStudentsSelectedEventArgs allocateStudents);

    /// <summary>
    /// Raised when contact summaries are selected
    /// </summary>
    public delegate void ContactSummarysSelectedEventHandler(object sender, ContactSummarysSelectedEventArgs summarys);

    /// <summary>
    /// Raised when students are selected
    /// </summary>
    public delegate void StudentSelectedEventHandler(object sender, StudentsSelectedEventArgs selectedStudents);

    /// <summary>
    /// Raised when student summaries are selected
    /// </summary>
    public delegate void StudentSummarysSelectedEventHandler(object sender, StudentSummarysSelectedEventArgs summarys);
}
