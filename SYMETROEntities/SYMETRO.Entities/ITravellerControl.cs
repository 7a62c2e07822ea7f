/*
 * Declares a Windows Forms control contract for editing traveller details, with change checks, an
 * image list, a read-only switch, the bound entity as an object, and events for user input and
 * required validation.
 */
using System;
using System.Windows.Forms;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Control that edits traveller details
    /// </summary>
    public interface ITravellerControl
    {
        bool Changed();
        bool CheckDataChanged();
        ImageList ImageList { get; set; }
        bool ProcessReadOnly { get; set; }
        object Entity { get; set; }
        event EventHandler UserInputEvent;
        event EventHandler ControlValidationRequiredEvent;
    }
}
