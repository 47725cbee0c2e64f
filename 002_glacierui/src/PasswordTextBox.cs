/*
 * Text box that shows its text in plain while it has focus and masks it otherwise. A 100 ms timer
 * polls the focus flag that OnEnter and OnLeave set, and the timer is disposed with the control.
 */
using System;
using System.Windows.Forms;

public class PasswordTextBox : TextBox
{
    bool HasFocus;
    public PasswordTextBox()
        : base()
    {
        UseSystemPasswordChar = true;
        Timer t = new Timer();
        t.Interval = 100;
        t.Tick += new EventHandler(t_Tick);
        t.Start();
        Disposed += delegate { t.Dispose(); };
    }

    protected override void OnEnter(EventArgs e)
    {
        HasFocus = true;
        base.OnEnter(e);
    }
    protected override void OnLeave(EventArgs e)
    {
        HasFocus = false;
        base.OnLeave(e);
    }

    void t_Tick(object sender, EventArgs e)
    {
        UseSystemPasswordChar = !HasFocus;
    }
}
