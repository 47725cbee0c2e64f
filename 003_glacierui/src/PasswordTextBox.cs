/*
 * Password box that reveals its text while focused and masks it otherwise when MaskWhenIdle is
 * true, via a polling timer.
 */
using System;
using System.Windows.Forms;

public class PasswordTextBox : TextBox
{
    private bool hasFocus = false;
    
    public bool MaskWhenIdle = true;
    public PasswordTextBox()
    {
        this.UseSystemPasswordChar = true;
        
        
        // Mask is recomputed every 100 ms, so it lags by up to one tick; timer is disposed with
        // the control.
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += new EventHandler(this.OnTimerTick);
        timer.Start();
        Disposed += delegate { timer.Dispose(); };
    }
    
    protected override void OnEnter(EventArgs e)
    {
        hasFocus = true;
        base.OnEnter(e);
    }
    
    protected override void OnLeave(EventArgs e)
    {
        hasFocus = false;
        
        base.OnLeave(e);
    }
    
    private void OnTimerTick(object sender, EventArgs e)
    {
        this.UseSystemPasswordChar = !this.hasFocus && this.MaskWhenIdle;
    }
}
