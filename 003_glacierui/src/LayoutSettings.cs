/// <summary>
/// Holds layout options for a RenderSurface, with defaults enabled, gap 15 and height 16. Enabled
/// and Gap return early when given their current value; otherwise they store it and call
/// UpdateLayout and then Invalidate on the parent. Height has no equality check and calls only
/// Invalidate on every assignment.
/// </summary>
public class LayoutSettings
{
    public bool Enabled
    {
        get
        {
            return m_bEnabled;
        }
        set
        {
            if (m_bEnabled == value)
            {
                return;
            }
            m_bEnabled = value;
            m_parent.UpdateLayout();
            m_parent.Invalidate();
        }
    }

    public int Gap
    {
        get
        {
            return m_nGap;
        }
        set
        {
            if (m_nGap == value)
            {
                return;
            }
            m_nGap = value;
            m_parent.UpdateLayout();
            m_parent.Invalidate();
        }
    }

    public int Height
    {
        get
        {
            return m_nHeight;
        }
        set
        {
            m_nHeight = value;
            m_parent.Invalidate();
        }
    }

    private bool m_bEnabled = true;
    private int m_nGap = 15;
    private int m_nHeight = 16;
    private RenderSurface m_parent;

    public LayoutSettings(RenderSurface cParent)
    {
        m_parent = cParent;
    }
}
