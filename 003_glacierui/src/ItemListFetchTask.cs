/*
 * Fetches a paged list of items with HTTP GET requests. It parses each JSON response with Jayrock
 * and converts every entry of one array field through ItemInfo.a. It then repeats while the
 * response carries a continuation marker and no stop is requested.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using Jayrock.Json;

public class ItemListFetchTask : RequestTask
{
    private List<ItemInfo> _items;
    /// <summary>
    /// Returns a new array on each access; _items stays null until Execute runs, so read this only
    /// afterwards.
    /// </summary>
    public ItemInfo[] Items => _items.ToArray();

    protected override void AssignStatus()
    {
        Status = string.Format(Locale.Vaults_0, config.b, Catalog3.Catalog.e(config.a));
    }

    public ItemListFetchTask(TaskContext context) : base(context)
    {
        AssignStatus();
    }

    public override bool Execute()
    {
        if (!base.Execute())
        {
            return false;
        }

        if (isStopping)
        {
            return true;
        }

        LogStatus();

        string marker = null;
        _items = new List<ItemInfo>();

        do
        {
            // The first page is requested without a marker; later pages send the marker from the
            // previous response.
            if (!string.IsNullOrEmpty(marker))
                AddFormValue(Locale.CommonProgress_0C, marker);

            {
                var x1 = GetRequest(WebRequestMethods.Http.Get, Locale.Glacier_VaultList_0C);

                using (var response = x1.GetResponse())
                {
                    using (var x2 = new StreamReader(response.GetResponseStream()))
                    {
                        JsonObject obj = (JsonObject)(Jayrock.Json.Conversion.JsonConvert.Import(x2.ReadToEnd()));
                        JsonArray vaults = (JsonArray)obj[Locale.VaultDownloader_RVC3_0C];

                        foreach (JsonObject vault in vaults)
                        {
                            _items.Add(ItemInfo.a(vault));
                        }

                        // A missing marker field sets marker to null, which ends the loop.
                        if (obj[Locale.VaultDownloader_RVC3_1C] != null)
                            marker = obj[Locale.VaultDownloader_RVC3_1C].ToString();
                        else
                            marker = null;

                        x2.Close();
                    }

                    response.Close();
                }
            }
        }
        while (!string.IsNullOrEmpty(marker) && !isStopping);

        SetStatusAndLogInfo(string.Format(Locale.VaultsDownloaded_0, _items.Count, config.b, Catalog3.Catalog.e(config.a)));
        return true;
    }
}
