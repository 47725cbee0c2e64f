using System;

public class ValueEntry {
    private string name;
    private string title;
    private float[] values;

    public string Name {
        get {
            return name;
        }
    }

    public string Title {
        get {
            return title;
        }
    }

    public string DisplayName {
        get {
            // "Archive" becomes "Archives". A null Name gives just "s".
            return String.Format("{0}s", this.Name);
        }
    }

    public float[] Values {
        get {
            // This is the caller's array as passed to the constructor, so changes made on either
            // side are visible to both.
            return values;
        }
    }

    public bool IsEnabled = true;

    /// <summary>
    /// Creates a new entry.
    /// </summary>
    /// <param name="name">The name of the entry.</param>
    /// <param name="title">The longer title of the entry.</param>
    /// <param name="values">The values of the entry.</param>
    public ValueEntry(string name, string title, float[] values) { this.title = title; this.name = name; this.values = values; }
}
