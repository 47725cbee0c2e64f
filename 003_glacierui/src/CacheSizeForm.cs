/*
 * Totals the e values of every CacheStore in AppState.ep_, shows that total and the store count,
 * and offers three Availability options by radio button. Each change is written to
 * AppContext3.ey_.h and refreshes per-option figures scaled from the total.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class CacheSizeForm : BaseForm
{
    /// <summary>
    /// Filled once in initUi before any selection event, since updateLabels reads it.
    /// </summary>
    private long cells = 0;

    public CacheSizeForm() : base(new Size(500, 570))
    {
        InitializeComponent();
        RestoreSizeAndPosition();
        // Hooking events before initUi makes setting SelectedUnit raise CheckedChanged, so
        // updateSelection fills the labels on open.
        hookEvents();
        initUi();
    }

    private void initUi()
    {
        CacheStore[] volMap = AppState.ep_;
        foreach (CacheStore node in volMap)
        {
            cells += node.e;
        }
        label27.Text = string.Format(StringResources.GetString(23856), SizeFormatter.e(cells, false), AppState.ep_.Length);

        SelectedUnit = AppContext3.ey_.h;
    }

    private void hookEvents()
    {
        linkLabel1.Click += (s, e) => HelpLauncher.a(ReportTexts.Disabled);

        radioButton26.CheckedChanged += new EventHandler(radioButton26_CheckedChanged);
        radioButton27.CheckedChanged += new EventHandler(radioButton27_CheckedChanged);
        radioButton28.CheckedChanged += new EventHandler(radioButton28_CheckedChanged);
        button1.Click += new EventHandler(button1_Click);
        button2.Click += new EventHandler(button2_Click);
    }

    private void updateSelection()
    {
        AppContext3.ey_.h = SelectedUnit;
        // Only the two labels under the checked option stay enabled.
        label28.Enabled = radioButton26.Checked;
        label29.Enabled = radioButton26.Checked;
        label30.Enabled = radioButton27.Checked;
        label31.Enabled = radioButton27.Checked;
        label32.Enabled = radioButton28.Checked;
        label33.Enabled = radioButton28.Checked;
        updateLabels();
    }

    private void updateLabels()
    {
        // Each figure is cells over 2^30 times clz's factor for that option; cells 2147483648 with
        // factor 0.5 gives 1.0.
        float cost = (cells / (float)1073741824) * Maintenance.PathHelper.clz(Availability.a, ((AppContext)AppState.en_).a);
        label28.Text = string.Format(StringResources.GetString(23822), cost);
        label30.Text = string.Format(StringResources.GetString(23822), (cells / (float)1073741824) * Maintenance.PathHelper.clz(Availability.b, ((AppContext)AppState.en_).a));
        label32.Text = string.Format(StringResources.GetString(23822), (cells / (float)1073741824) * Maintenance.PathHelper.clz(Availability.c, ((AppContext)AppState.en_).a));
    }
}
