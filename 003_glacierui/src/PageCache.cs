using System;
using System.Collections.Generic;

public class PageCache
{
    private Dictionary<int, string> m_items = new Dictionary<int, string>();

    public PageCache(string str)
    {
        m_items.Add(0, str);
        m_items.Add(1, StringResources.BuildInfoBranch);
        m_items.Add(2, StringResources.BuildInfoCommit);
        m_items.Add(3, StringResources.BuildInfoDate);
        m_items.Add(4, StringResources.BuildInfoConfiguration);
        m_items.Add(5, Md5Hasher.ComputeMd5Hash(DateTime.Now.ToString()));
        m_items.Add(6, StringResources.BuildInfoMachine);
        m_items.Add(7, StringResources.BuildInfoClient);
        m_items.Add(8, StringResources.BuildInfoSign);
    }

    public string Get(int i)
    {
        return m_items[i];
    }

    public int FindKey(string val)
    {
        foreach (int key in m_items.Keys)
        {
            if (val == m_items[key])
            {
                return key;
            }
        }
        return 5;
    }
}
