/*
 * Defines a file filter that supplies its own Windows Forms control, an editable pattern and
 * change events.
 */
using System;

public interface FileFilter2 {
    event EventHandler FilterChanged;
    event System.Windows.Forms.KeyEventHandler KeyUp;
    bool FilterIsReady { get; }
    string Name { get; }
    string Hint { get; }
    string Pattern { get; set; }
    System.Windows.Forms.Control Control { get; }
}
