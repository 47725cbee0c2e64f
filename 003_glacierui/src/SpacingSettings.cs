/// <summary>
/// Holds Padding (default 5) and Margin (default 20) for a RenderSurface. Each setter stores the
/// value and calls the parent's UpdateLayout and then Invalidate on every assignment, with no check
/// for an unchanged value.
/// </summary>
public class SpacingSettings
{
    public int Padding
    {
        get
        {
            return m_nThickness;
        }
        set
        {
            m_nThickness = value;
            m_parent.UpdateLayout();
            m_parent.Invalidate();
        }
    }

    public int Margin
    {
        get
        {
            return m_nPadding;
        }
        set
        {
            m_nPadding = value;
            m_parent.UpdateLayout();
            m_parent.Invalidate();
        }
    }

    private int m_nThickness = 5;
    private int m_nPadding = 20;
    private RenderSurface m_parent;

    public SpacingSettings(RenderSurface cParent)
    {
        m_parent = cParent;
    }
}
