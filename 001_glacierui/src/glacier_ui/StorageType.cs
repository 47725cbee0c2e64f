/*
 * Lists the storage target kinds as an enum, with Unknown at -1, below every real kind.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Security.Cryptography;
using Ionic.Zip;
using Newtonsoft.Json;

namespace glacier_ui
{
    public enum StorageType 
    {
        // unknown
        Unknown = -1,

        // glacier
        Glacier = 0,
        /// <summary>
        /// Explicit numbers keep each member's value fixed, whatever the order of declaration.
        /// </summary>
        GlacierChina = 2,
        GlacierGovCloud = 3,
        GlacierViaIAMRole = 4,
    }
}
