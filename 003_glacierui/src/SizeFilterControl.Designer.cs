using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

public class SizeFilterControl : IPatternFilter
{
    private NumericUpDown sizeInput;
    private ComboBox unitSelector;
    private Panel panel;

    public event EventHandler FilterChanged;
    public event KeyEventHandler KeyUp;

    public bool FilterIsReady
    {
        get
        {
            return !string.IsNullOrEmpty(sizeInput.Text);
        }
    }

    public string Name
    {
        get
        {
            return StringTable.a(6403);
        }
    }

    public string Hint
    {
        get
        {
            return StringTable.a(6456);
        }
    }

    public string Pattern
    {
        get
        {
            long multiplier;
            switch (unitSelector.SelectedIndex)
            {
                case 0: multiplier = 1; break;
                case 1: multiplier = 1024; break;
                case 2: multiplier = 1048576; break;
                case 3: multiplier = 1073741824; break;
                case 4: multiplier = 1099511627776; break;
                default:
                    Log.ErrorLog.k(StringTable.a(6596));
                    multiplier = 0;
                    break;
            }
            var n = (long)sizeInput.Value * multiplier;
            return n.ToString();
        }
        set
        {
            long n = long.Parse(value);

            if (n < 1024)
            {
                sizeInput.Value = n;
                unitSelector.SelectedIndex = 0;
            }
            else if (n < 1048576)
            {
                sizeInput.Value = (long)n / 1024;
                unitSelector.SelectedIndex = 1;
            }
            else if (n < 1073741824)
            {
                sizeInput.Value = (long)n / 1048576;
                unitSelector.SelectedIndex = 2;
            }
            else if (n < 1099511627776)
            {
                sizeInput.Value = (long)n / 1073741824;
                unitSelector.SelectedIndex = 3;
            }
            else
            {
                sizeInput.Value = (long)n / 1099511627776;
                unitSelector.SelectedIndex = 4;
            }
        }
    }
    public Control Control
    {
        get
        {
            return panel;
        }
    }

    public SizeFilterControl()
    {
        sizeInput = new NumericUpDown();
        sizeInput.Location = new Point(0, 0);
        sizeInput.Width = 140;
        sizeInput.Minimum = new decimal(0);
        sizeInput.Maximum = new decimal(8388607);
        sizeInput.TextChanged += new EventHandler(this.OnSizeChanged);

        unitSelector = new ComboBox();
        unitSelector.Width = 120;
        unitSelector.DropDownStyle = ComboBoxStyle.DropDownList;
        unitSelector.Items.AddRange(new object[] {
            StringTable.a(6530),
            StringTable.a(6532),
            StringTable.a(6578),
            StringTable.a(6568),
            StringTable.a(6566)
        });
        unitSelector.Left = sizeInput.Right + 20;
        unitSelector.SelectedIndex = 0;

        panel = new Panel();
        panel.Padding = new Padding(0);
        panel.Margin = new Padding(0);
        panel.Controls.AddRange(new Control[] { sizeInput, unitSelector });

        foreach (Control control in panel.Controls)
            control.KeyUp += KeyUp_Control;
    }

    private void OnSizeChanged(object sender, EventArgs args)
    {
        if (FilterChanged != null)
            FilterChanged(this, null);
    }

    private void KeyUp_Control(object sender, KeyEventArgs e)
    {
        if (this.KeyUp != null)
            this.KeyUp(sender, e);
    }
}
