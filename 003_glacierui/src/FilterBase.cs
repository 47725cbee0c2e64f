/*
 * Filter contract: the control it shows, its labels, readiness, pattern string round-tripping, and
 * its events.
 */
using System;
using System.Windows.Forms;

public interface FilterBase {
	event EventHandler FilterChanged;
	event KeyEventHandler KeyUp;
	bool FilterIsReady { get; }
	string Name { get; }
	string Hint { get; }
	string Pattern { get; set; }
	Control Control { get; }
}
