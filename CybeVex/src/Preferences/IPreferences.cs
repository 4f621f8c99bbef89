using System;

namespace CybeVex.Preferences
{
    /// <summary>
    /// A page of the preferences dialog: its tab text and help topic, whether it holds unsaved or
    /// invalid input, and saving it; Changed tells the dialog that the page's input changed.
    /// </summary>
    public interface IPreferences
    {
        string TabText { get; }
        string HelpTopic { get; }
        bool IsDirty { get; }
        bool IsValid { get; }
        event Action Changed;
        void Save();
    }
}
