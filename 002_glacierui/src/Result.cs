/*
 * Extends TaskContext with creation and modification times, a length, a position and a location,
 * filled from a JSON object by FromJson.
 */
using System;
using Jayrock.Json;

    public class Result : TaskContext
    {
        public Result(string key) : base(key)
        {
        }

        /// <summary>
        /// The key comes from the caller, not the JSON; each field is read only when its key is
        /// present, so absent dates stay DateTime.MinValue and absent numbers 0. Parse calls are
        /// unguarded and throw on malformed text, and an empty value string leaves Value unset
        /// because the setter ignores it.
        /// </summary>
        public static Result FromJson(string key, JsonObject json)
        {
            Result result = new Result(key);
            string text = StringTable2.a(9302);
            if (json[text] != null)
            {
                result.Created = DateTime.Parse(json[text].ToString());
            }
            string text2 = StringTable2.a(9283);
            if (json[text2] != null)
            {
                result.Modified = DateTime.Parse(json[text2].ToString());
            }
            string text3 = StringTable2.a(9333);
            if (json[text3] != null)
            {
                result.Length = long.Parse(json[text3].ToString());
            }
            string text4 = StringTable2.a(9318);
            if (json[text4] != null)
            {
                result.Position = long.Parse(json[text4].ToString());
            }
            string text5 = StringTable2.a(9362);
            if (json[text5] != null)
            {
                result.Location = json[text5].ToString();
            }
            string text6 = StringTable2.a(9355);
            if (json[text6] != null)
            {
                result.Value = json[text6].ToString();
            }
            return result;
        }

        public DateTime Created = DateTime.MinValue;

        public DateTime Modified = DateTime.MinValue;

        public long Length;

        public long Position;

        public string Location;
    }
