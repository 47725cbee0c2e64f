/*
 * Keeps two lists of file filters, one allowing and one blocking, and saves them to an XML file at
 * a given path. The constructor loads the lists from that file. UpdateRules replaces one list and
 * then rewrites the whole file. IsAllowed checks a rule string against both lists under the same
 * locks. DefaultRuleStore provides one shared, lazily created instance whose file sits in the
 * application data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

public abstract class RuleStore
{
    private string _configPath;
    private static readonly string ROOT_NODE = StringResources.GetString(25086);
    private static readonly string YARA_RULE = "Rule";
    private static readonly string DYARA_RULE = "DYaraRule";

    /// <summary>
    /// Each getter copies the list into a new array under its lock, so callers get a snapshot that
    /// later updates leave unchanged.
    /// </summary>
    public FileFilter[] AllowedRules { get { lock (_yaraRules) return _yaraRules.ToArray(); } }
    public FileFilter[] BlockedRules { get { lock (_dyaraRules) return _dyaraRules.ToArray(); } }
    private List<FileFilter> _yaraRules = new List<FileFilter>();
    private List<FileFilter> _dyaraRules = new List<FileFilter>();

    public RuleStore(string configPath)
    {
        _configPath = configPath;
        LoadConfig();
    }

    /// <summary>
    /// 设置规则，并保存到配置文件
    /// </summary>
    /// <param name="ruleType">准备保存的规则种类</param>
    /// <param name="rules">准备保存的规则数据</param>
    public void UpdateRules(RuleKind ruleType, FileFilter[] rules)
    {
        // rules must not be null, because AddRange throws on null.
        switch (ruleType)
        {
            case RuleKind.Allow:
                lock (_yaraRules)
                {
                    _yaraRules.Clear();
                    _yaraRules.AddRange(rules);
                }
                break;
            case RuleKind.Block:
                lock (_dyaraRules)
                {
                    _dyaraRules.Clear();
                    _dyaraRules.AddRange(rules);
                }
                break;
            // An unknown kind changes neither list, but SaveConfig still runs and rewrites the
            // file with the current contents.
            default:
                Logger.Logger.Error("Unkown rule type:" + ((int)ruleType).ToString());
                break;
        }

        SaveConfig();
    }
    /// <summary>
    /// 指定规则是否被允许
    /// </summary>
    /// <param name="rule">指定规则</param>
    /// <returns>允许时返回 true</returns>
    public bool IsAllowed(string rule)
    {
        // Enabled allow rules work as a whitelist: if at least one exists, the input must match
        // one of them. For example, two enabled allow rules that both fail to match return false.
        // With no enabled allow rules, only the block list decides.
        int enableCount = 0;
        bool matched = false;
        lock (_yaraRules)
        {
            foreach (var r in _yaraRules)
            {
                if (r.isEnabled == false)
                    continue;
                enableCount++;
                if (r.IsMatch(rule))
                {
                    matched = true;
                    break;
                }
            }
        }
        if (enableCount > 0 && !matched)
            return false;

        // Any enabled block rule that matches rejects the input, even if it passed the allow list.
        lock (_dyaraRules)
        {
            foreach (var r in _dyaraRules)
            {
                if (r.isEnabled == false)
                    continue;
                if (r.IsMatch(rule))
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds the file as text from resource format strings, nesting each list under its section
    /// name inside the root node, which is the layout LoadConfig reads back. Each list is
    /// serialized under its own lock.
    /// </summary>
    private void SaveConfig()
    {
        StringBuilder xmlBuilder = new StringBuilder();
        xmlBuilder.AppendFormat(StringResources.GetString(30789), ROOT_NODE);
        xmlBuilder.AppendFormat(StringResources.GetString(30789), YARA_RULE);
        lock (_yaraRules)
        {
            foreach (var r in _yaraRules)
                xmlBuilder.Append(r.Serialize());
        }
        xmlBuilder.AppendFormat(StringResources.GetString(30799), YARA_RULE);

        xmlBuilder.AppendFormat(StringResources.GetString(30789), DYARA_RULE);
        lock (_dyaraRules)
        {
            foreach (var r in _dyaraRules)
                xmlBuilder.Append(r.Serialize());
        }
        xmlBuilder.AppendFormat(StringResources.GetString(30799), DYARA_RULE);
        xmlBuilder.AppendFormat(StringResources.GetString(30799), ROOT_NODE);

        AppState.SaveXmlFile(_configPath + StringResources.GetString(25004), _configPath, xmlBuilder.ToString());
    }

    private void LoadConfig()
    {
        // A missing file leaves both lists empty.
        if (FileSystemUtil.FileExists(_configPath) == false)
            return;
        try
        {
            var xmlDoc = new XmlDocument();
            // A null resolver keeps XmlDocument from loading external resources that the file
            // refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(_configPath);

            var yaraNode = xmlDoc.DocumentElement[YARA_RULE];
            if (yaraNode != null && yaraNode.HasChildNodes)
            {
                foreach (XmlNode oneNode in yaraNode.ChildNodes)
                {
                    lock(_yaraRules)
                        _yaraRules.Add(FileFilter.Deserialize(oneNode));
                }
            }

            XmlNode dyaraNode = xmlDoc.DocumentElement[DYARA_RULE];
            if (dyaraNode != null && dyaraNode.HasChildNodes)
            {
                foreach (XmlNode oneNode in dyaraNode.ChildNodes)
                {
                    lock(_dyaraRules)
                        _dyaraRules.Add(FileFilter.Deserialize(oneNode));
                }
            }
        }
        catch(Exception ex)
        {
            // Filters added before the failure stay in the lists, so a bad file can leave a
            // partial load.
            Logger.Logger.Error("Failed to LoadConfig. " + ex.ToString());
        }
    }

    public enum RuleKind
    {
        Allow = 1,
        Block = 2,
    }
}

public class DefaultRuleStore : RuleStore
{
    private DefaultRuleStore()
        : base(Path.Combine(PersistentSettings.AppDataFolder, StringResources.GetString(25081)))
    {
    }

    public static DefaultRuleStore Instance
    {
        get
        {
            if (instance == null)
            {
                lock (_syncRoot)
                {
                    // The second null check inside the lock stops two threads from both
                    // constructing the store. The volatile field makes sure other threads see the
                    // finished instance.
                    if (instance == null)
                        instance = new DefaultRuleStore();
                }
            }

            return instance;
        }
    }

    private static volatile DefaultRuleStore instance = null;
    private static object _syncRoot = new object();
}
