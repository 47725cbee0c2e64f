using System;
using System.Windows.Forms;

public interface IPatternFilter
{
	// Events ==================================================
	// Called when Pattern is changed by UI
	event EventHandler FilterChanged;
	/// <summary>
	/// Key releases in the filter input, reported apart from FilterChanged, which covers only
	/// Pattern changes made through the UI.
	/// </summary>
	event KeyEventHandler KeyUp;


	// Properties ==============================================
	// true if user input is already sufficient
	bool FilterIsReady{ get; }
	// type of filter, e.g. "Key"
	String Name{ get; }
	// hint displayed as watermark in the filter pattern input box
	String Hint{ get; }

	// filter pattern
	// used external to get the initial value to edit and set after user pressed "Ok"
	String Pattern{ get; set; }


	// returns UI control. Do not delete this control. It is managed by dispose.
	Control Control{ get; }
}
