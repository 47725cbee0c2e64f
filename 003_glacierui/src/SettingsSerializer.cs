/*
 * Converts a settings object to and from a tree of SettingNode children: WriteTo appends one child
 * per stored setting to a given node, and ReadFrom rebuilds an object by looking up those children
 * by the same resource keys. The two methods must stay in step, since a key or value written by
 * one is only recognised by the other if both use the same resource id.
 */
using System;

public class SettingsSerializer
{
    public StorageMode Mode = StorageMode.c;

    public bool Flag;

    public bool Enabled;

    public bool Verbose;

    public bool Persistent;

    /// <summary>
    /// Appends four children (mode, then three flags) to the given node and returns that same node.
    /// </summary>
    public SettingNode WriteTo(SettingNode node)
    {
        switch (Mode)
        {
            case StorageMode.a:
                node.AddChild(new SettingNode(StringResources.GetString(18228), StringResources.GetString(18232)));
                break;
            case StorageMode.b:
                node.AddChild(new SettingNode(StringResources.GetString(18228), StringResources.GetString(18212)));
                break;
            case StorageMode.c:
                node.AddChild(new SettingNode(StringResources.GetString(18228), StringResources.GetString(18220)));
                break;
            // Any Mode value outside a, b and c is written with the same value as c and then
            // logged, so the output still gets a mode entry.
            default:
                node.AddChild(new SettingNode(StringResources.GetString(18228), StringResources.GetString(18220)));
                Logger.Logger.j(StringResources.GetString(18199));
                break;
        }

        node.AddChild(new SettingNode(StringResources.GetString(18274), Enabled));

        node.AddChild(new SettingNode(StringResources.GetString(18255), Verbose));

        node.AddChild(new SettingNode(StringResources.GetString(18271), Persistent));

        return node;
    }

    public static SettingsSerializer ReadFrom(SettingNode node)
    {
        // Starts from defaults, so a missing child leaves its field at Mode c or false.
        SettingsSerializer settings = new SettingsSerializer();
        try
        {
            SettingNode modeNode = node.FindChild(StringResources.GetString(18228));
            if (modeNode != null)
            {
                string value = modeNode.a;
                if (value == StringResources.GetString(18232))
                {
                    settings.Mode = StorageMode.a;
                }
                else if (value == StringResources.GetString(18212))
                {
                    settings.Mode = StorageMode.b;
                }
                else if (value == StringResources.GetString(18220))
                {
                    settings.Mode = StorageMode.c;
                }
                else
                {
                    Logger.Logger.j(StringResources.GetString(18613));
                }
            }
            SettingNode enabledNode = node.FindChild(StringResources.GetString(18274));

            if (enabledNode != null)
            {
                settings.Enabled = enabledNode.BoolValue;
            }
            SettingNode verboseNode = node.FindChild(StringResources.GetString(18255));

            if (verboseNode != null)
            {
                settings.Verbose = verboseNode.BoolValue;
            }
            SettingNode persistentNode = node.FindChild(StringResources.GetString(18271));

            if (persistentNode != null)
            {
                settings.Persistent = persistentNode.BoolValue;
            }
        }
        catch (Exception ex)
        {
            Logger.Logger.j(StringResources.GetString(18574) + ex.ToString());
        }
        return settings;
    }
}
