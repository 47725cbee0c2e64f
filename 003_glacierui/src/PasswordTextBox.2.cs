/*
 * Text box that masks its text except while focused. OnEnter and OnLeave set a flag, and a 100 ms
 * timer applies that flag. The timer is disposed with the control.
 */
using System;
using System.Windows.Forms;

public class PasswordTextBox : TextBox
{
	public PasswordTextBox()
	{
		this.UseSystemPasswordChar = true;
		Timer timer = new Timer();
		timer.Interval = 100;
		timer.Tick += this.OnTimerTick;
		timer.Start();
		Disposed += delegate { timer.Dispose(); };
	}

	protected override void OnEnter(EventArgs e)
	{
		this.hasFocus = true;
		base.OnEnter(e);
	}

	protected override void OnLeave(EventArgs e)
	{
		this.hasFocus = false;
		base.OnLeave(e);
	}

	private void OnTimerTick(object sender, EventArgs e)
	{
		this.UseSystemPasswordChar = (this.hasFocus ? false : true);
	}

	private bool hasFocus;
}
