/*
 * Reads and writes a set of display options as child SettingNodes under a given parent. Load
 * starts from a new Options with default values and overwrites each field whose child node is
 * found. Save appends one child per persisted field, using the same keys and mode strings that
 * Load reads.
 */
using System;

public class Options
{
	public static Options Load(SettingNode parent)
	{
		Options result = new Options();
		// If any lookup throws, reading stops there, but fields already set keep their values and
		// the partly filled result is still returned.
		try
		{
			SettingNode modeNode = parent.FindChild(StringTable2.a(32447));
			if ((object)modeNode != null)
			{
				string modeText = modeNode.Value;
				string modeValue = modeText;
				// The text is compared with three strings that map to Mode 0, 1 and 2; text
				// matching none of them leaves Mode at its default of 2.
				if (!(modeValue == StringTable2.a(32427)))
				{
					if (!(modeValue == StringTable2.a(32431)))
					{
						if (!(modeValue == StringTable2.a(32423)))
						{
							Diagnostics2.ErrorLogger.j(StringTable2.a(32574));

						}
						else
						{
							result.Mode = 2;
						}
					}
					else
					{
						result.Mode = 1;
					}
				}
				else
				{
					result.Mode = 0;
				}
			}
			SettingNode visibleNode = parent.FindChild(StringTable2.a(32481));
			if ((object)visibleNode != null)
			{
				result.Visible = visibleNode.BoolValue;
			}
			SettingNode expandedNode = parent.FindChild(StringTable2.a(32532));
			if ((object)expandedNode != null)
			{
				result.Expanded = expandedNode.BoolValue;
			}
			SettingNode selectedNode = parent.FindChild(StringTable2.a(32526));
			if ((object)selectedNode != null)
			{
				result.Selected = selectedNode.BoolValue;
			}

		}
		catch (Exception ex)
		{
			Diagnostics2.ErrorLogger.j(StringTable2.a(32581) + ex.ToString());
		}
		return result;
	}

	public SettingNode Save(SettingNode parent)
	{
		switch (Mode)
		{
			case 0:
				parent.AddChild(new SettingNode(StringTable2.a(32447), StringTable2.a(32427)));
				break;
			case 1:
				parent.AddChild(new SettingNode(StringTable2.a(32447), StringTable2.a(32431)));
				break;
			case 2:
				parent.AddChild(new SettingNode(StringTable2.a(32447), StringTable2.a(32423)));
				break;
			// A Mode outside 0 to 2 is written with the string for 2, so loading it back yields
			// Mode 2.
			default:
				parent.AddChild(new SettingNode(StringTable2.a(32447), StringTable2.a(32423)));
				Diagnostics2.ErrorLogger.j(StringTable2.a(32476));
				break;

		}
		parent.AddChild(new SettingNode(StringTable2.a(32481), Visible));
		parent.AddChild(new SettingNode(StringTable2.a(32532), Expanded));
		parent.AddChild(new SettingNode(StringTable2.a(32526), Selected));
		return parent;
	}
	public int Mode = 2;
	/// <summary>
	/// Load and Save neither read nor write Modified.
	/// </summary>
	public bool Modified = false;
	public bool Visible = false;
	public bool Expanded = false;
	public bool Selected = false;

	// The name another part calls Selected by.
	public bool SkipTitles { get { return this.Selected; } set { this.Selected = value; } }
}
