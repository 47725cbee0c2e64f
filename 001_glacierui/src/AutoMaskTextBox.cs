/*
 * Text box whose text is masked with the system password character while it lacks focus and
 * MaskEnabled is true, and shown plainly otherwise; focus changes only set a flag, and a 100 ms
 * timer applies it, so the switch can lag by up to one tick.
 */
using System;
using System.Windows.Forms;

public class AutoMaskTextBox : TextBox
{
    bool hasFocus;
    public bool MaskEnabled = true;

    // ********************************************************
    public AutoMaskTextBox()
    {
        // Every 100ms, decide whether or not to use the password character.
        UseSystemPasswordChar = true;

        Timer timer = new Timer() { Interval = 100 };
        timer.Tick += new EventHandler(OnTimerTick);
        timer.Start();
        Disposed += delegate { timer.Dispose(); };
    }

    // ********************************************************
    protected override void OnEnter(EventArgs e)
    {
        hasFocus = true;
        base.OnEnter(e);
    }

    // ********************************************************
    protected override void OnLeave(EventArgs e)
    {
        hasFocus = false;
        base.OnLeave(e);
    }

    // ********************************************************
    private void OnTimerTick(Object sender, EventArgs e)
    {
        // Masked only when unfocused and enabled.
        UseSystemPasswordChar = !hasFocus && MaskEnabled;
    }
}
