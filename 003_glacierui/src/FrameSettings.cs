/*
 * Holds frame options for a RenderSurface: a border width, three show flags and a BorderStyle.
 * Each setter stores its value and then calls back into the parent. The defaults are width 16, all
 * three flags true, and BorderStyle.None, which is the enum's default value.
 */
using System.Windows.Forms;


public class FrameSettings
{
    public int BorderWidth
    {
        get
        {
            return m_nThickness;
        }
        set
        {
            m_nThickness = value;
            m_cParent.Invalidate();
        }
    }

    public bool ShowBorder
    {
        get
        {
            return m_bLeft;
        }
        set
        {
            m_bLeft = value;
            m_cParent.Invalidate();
        }
    }
    public bool ShowHeader
    {
        get
        {
            return m_bRight;
        }
        set
        {
            m_bRight = value;
            m_cParent.Invalidate();
        }
    }

    public bool ShowFooter
    {
        get
        {
            return m_bBorder;
        }
        set
        {
            m_bBorder = value;
            m_cParent.Invalidate();
        }
    }

    public BorderStyle FrameStyle
    {
        get
        {
            return m_style;
        }
        set
        {
            // Only FrameStyle skips unchanged values. The other setters call Invalidate on every
            // assignment, even when the value is the same.
            if (m_style != value)
            {
                m_style = value;
                // UpdateBorder runs before Invalidate, so the repaint request comes after the
                // border update.
                m_cParent.UpdateBorder();
                m_cParent.Invalidate();
            }
        }
    }

    private int m_nThickness = 16;
    private bool m_bLeft = true;
    private bool m_bRight = true;
    private bool m_bBorder = true;
    /// <summary>
    /// The constructor sets this once and every setter uses it, so a null parent makes any setter
    /// throw NullReferenceException.
    /// </summary>
    private RenderSurface m_cParent;
    private BorderStyle m_style;

    public FrameSettings(RenderSurface cParent)
    {
        m_cParent = cParent;
    }
}
