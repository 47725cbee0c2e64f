/*
 * Holds settings as a tree of keyed nodes, where each node carries either a text value or child
 * nodes, and converts the tree to and from XML. ToXmlString writes a valued node as an empty
 * element with a value attribute, and a valueless node as an element wrapping its children.
 * LoadXml reverses this by reading the first attribute as the value or by recursing into child
 * nodes. AddChild keeps keys unique among siblings, and the typed setters raise Changed, while
 * writing Text directly or loading XML does not.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Security;
using System.Xml;

public class SettingNode {
    private SettingNode() {

    }


    public delegate void ChangedHandler();
    private ChangedHandler changedHandler;
    public event ChangedHandler Changed {
        // The synchronized accessors lock the instance while a handler is combined into or removed
        // from the list.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { changedHandler += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { changedHandler -= value; }
    }
    private void RaiseChanged() {
        if (changedHandler != null) {
            changedHandler();
        }
    }

    public string Key;
    public string Text;
    List<SettingNode> children = new List<SettingNode>();


    /// <summary>
    /// 构造节点
    /// </summary>
    /// <param name="name">节点名称</param>
    /// <param name="value">节点值</param>
    public SettingNode(string name, string value) {
        this.Key = name;
        this.Text = value;
    }

    /// <summary>
    /// 构造节点1
    /// </summary>
    /// <param name="name">节点名称</param>
    /// <param name="value">节点值</param>
    public SettingNode(string name, bool value) {
        this.Key = name;
        this.Text = value.ToString();
    }

    /// <summary>
    /// 构造节点2
    /// </summary>
    /// <param name="name">节点名称</param>
    /// <param name="value">节点值</param>
    public SettingNode(string name, int value) {
        this.Key = name;
        this.Text = value.ToString();
    }

    /// <summary>
    /// 添加子节点
    /// </summary>
    public void AddChild(SettingNode node) {
        if (string.IsNullOrEmpty(node.Key)) {
            return;
        }

        // A same-keyed child is removed before the new one is appended, so a replaced setting
        // moves to the end. The break exits the loop at once, because the list has just changed
        // under the enumerator.
        foreach (SettingNode item in children) {
            if (item.Key == node.Key) {
                children.Remove(item);
                break;
            }
        }

        children.Add(node);
    }

    /// <summary>
    /// 获取指定节点
    /// </summary>
    public SettingNode FindChild(string name) {
        // A linear scan returns the first child whose Key equals name exactly, or null if none
        // does.
        foreach (SettingNode item in children) {
            if (name == item.Key) {
                return item;
            }
        }
        return null;
    }
    
    /// <summary>
    /// 节点值
    /// </summary>
    public string Value {
        get { return Text; }
        set { Text = value; this.RaiseChanged(); }
    }
    public int IntValue {
        // Parse throws if Text is null or is not a number in the current culture, so read this
        // only on nodes known to hold an int.
        get { return int .Parse(Text); }
        set { Text = value.ToString(); this.RaiseChanged(); }
    }
    public long LongValue {
        get { return long.Parse(Text); }
        set { Text = value.ToString(); this.RaiseChanged(); }
    }
    public bool BoolValue {
        get { return bool.Parse(Text); }
        // bool.ToString stores "True" or "False", which bool.Parse reads back.
        set { Text = value.ToString(); this.RaiseChanged(); }
    }

    /// <summary>
    /// 输出节点xml
    /// </summary>
    public string ToXmlString() {
        // A non-empty Text makes the node a leaf, so its children are not written. For Key "Width"
        // and Text "800", the result is <Width value="800" />.
        if (!string.IsNullOrEmpty(Text)) {
            // Key is written unescaped and must be a valid element name. The value goes in an
            // attribute, where LoadXml reads it back.
            return string.Format("<{0} value=\"{1}\" />", Key, SecurityElement.Escape(Text));
        }

        // A node with Key "Window" whose only child is that Width node yields <Window><Width
        // value="800" /></Window>.
        if (children.Count > 0) {
            StringBuilder stringBuilder;
            stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("<{0}>", Key);
            foreach (SettingNode node in children) {
                stringBuilder.Append(node.ToXmlString());
            }
            stringBuilder.AppendFormat("</{0}>", Key);
            return stringBuilder.ToString();
        }

        // A node with neither a value nor children returns null, and it drops out of its parent's
        // output because appending null adds nothing.
        return null;
    }
    #region Names the other parts call a setting by
    /// <summary>
    /// Each member in this region forwards to the property or method it wraps, so its setters also
    /// raise Changed.
    /// </summary>
    public string djh { get { return Key; } }
    public string a { get { return Value; } set { Value = value; } }
    public string StringValue { get { return Value; } set { Value = value; } }
    public int fj_ { get { return IntValue; } set { IntValue = value; } }
    public int ga_ { get { return IntValue; } set { IntValue = value; } }
    public int int_Value { get { return IntValue; } set { IntValue = value; } }
    public long fk_ { get { return LongValue; } set { LongValue = value; } }
    public long gb_ { get { return LongValue; } set { LongValue = value; } }
    public bool fl_ { get { return BoolValue; } set { BoolValue = value; } }
    public bool gc_ { get { return BoolValue; } set { BoolValue = value; } }
    public bool bool_Value { get { return BoolValue; } set { BoolValue = value; } }
    public int fn_ { get { return IntValue; } set { IntValue = value; } }
    public long fo_ { get { return LongValue; } set { LongValue = value; } }
    public bool fp_ { get { return BoolValue; } set { BoolValue = value; } }
    public string d() { return ToXmlString(); }
    public void e(XmlNode xml) { LoadXml(xml); }
    public void b(SettingNode node) { AddChild(node); }
    public void Add(SettingNode node) { AddChild(node); }
    public void Save(SettingNode node) { AddChild(node); }
    public SettingNode c(string name) { return FindChild(name); }
    public SettingNode Get(string name) { return FindChild(name); }
    #endregion

    public void LoadXml(XmlNode xml) {
        if (xml == null) {
            return;
        }
        // Any attribute marks the node as a leaf. Only the first attribute is read, whatever its
        // name, and the child nodes are ignored.
        if (xml.Attributes != null && xml.Attributes.Count > 0) {
            Text = xml.Attributes[0].InnerText;
            return;
        }
        // Every child node becomes a child keyed by its Name. Same-named siblings replace one
        // another through AddChild, so the last one wins.
        foreach (XmlNode item in xml.ChildNodes) {
            // The node starts with null Text, so its own LoadXml call decides whether it becomes a
            // leaf or a branch.
            SettingNode node = new SettingNode(item.Name, (string)null);
            node.LoadXml(item);
            this.AddChild(node);
        }
    }
}
