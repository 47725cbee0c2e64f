/*
 * Exposes the system Control-color pen, captured once at type initialization.
 */
using System.Drawing;

sealed class ControlPens
{

    public static Pen ControlPen
    {
        get { return m_cControlPen; }
    }

    static Pen m_cControlPen = SystemPens.Control;
}
