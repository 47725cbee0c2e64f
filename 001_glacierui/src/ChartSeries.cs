/*
 * Holds one chart series as a fixed title, unit and value array, plus a public IsVisible flag that
 * starts true and can be changed.
 */
using Newtonsoft.Json;

public class ChartSeries
{
    private string title;
    private string unit;
    private float[] values;

    public string Title
    {
        get
        {
            return title;
        }
    }

    public string Unit
    {
        get
        {
            return unit;
        }
    }

    public string Caption
    {
        get
        {
            // The caption is only the title; Unit is not part of it.
            return string.Format("{0}", Title);
        }
    }

    public float[] Values
    {
        get
        {
            return values;
        }
    }

    public bool IsVisible = true;

    public ChartSeries(string title, string unit, float[] values)
    {
        this.title = title;
        this.unit = unit;
        // Stores the caller's array reference, so later changes to that array show through Values.
        this.values = values;
    }
}
