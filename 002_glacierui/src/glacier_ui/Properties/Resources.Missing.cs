namespace glacier_ui.Properties {
    using System.Drawing;

    // Members that the code reads from Resources but that no designer part defines.
    // Each one reads its own name as the key, unless its name is the suffix of a designer
    // member of the same kind (af -> TextAf), which it then returns.
    internal sealed partial class Resources {

        // 002_glacierui (ResourceManager); a name that matches a designer member only by
        // suffix but of another kind (bd, db are texts; ImageBd, ImageDb are bitmaps) has its own key.
        internal static string af { get { return TextAf; } }
        internal static string ag { get { return TextAg; } }
        internal static string ah { get { return TextAh; } }
        internal static string ai { get { return TextAi; } }
        internal static Icon az { get { return IconAz; } }
        internal static string bd { get { return ResourceManager.GetString("bd", resourceCulture); } }
        internal static Bitmap bf { get { return ImageBf; } }
        internal static Bitmap bg { get { return ImageBg; } }
        internal static Bitmap bp { get { return ImageBp; } }
        internal static string bx { get { return TextBx; } }
        internal static string ca { get { return TextCa; } }
        internal static Bitmap cf { get { return ImageCf; } }
        internal static string db { get { return ResourceManager.GetString("db", resourceCulture); } }
        internal static string fc { get { return ResourceManager.GetString("fc", resourceCulture); } }
        internal static string fj { get { return ResourceManager.GetString("fj", resourceCulture); } }
        internal static string fk { get { return ResourceManager.GetString("fk", resourceCulture); } }
        internal static string fl { get { return ResourceManager.GetString("fl", resourceCulture); } }
        internal static Bitmap folder { get { return GetBitmap("folder"); } }
        internal static string fv { get { return ResourceManager.GetString("fv", resourceCulture); } }
        internal static string gc { get { return ResourceManager.GetString("gc", resourceCulture); } }
        internal static string gd { get { return ResourceManager.GetString("gd", resourceCulture); } }
        internal static string hk { get { return ResourceManager.GetString("hk", resourceCulture); } }
        internal static Bitmap s { get { return ImageS; } }

        // 001_glacierui (Manager): texts of SecretEntryForm.Designer.cs.
        internal static string Browse { get { return Manager.GetString("Browse", resourceCulture); } }
        internal static string ChooseAnotherKeyFile { get { return Manager.GetString("ChooseAnotherKeyFile", resourceCulture); } }
        internal static string ChooseAnotherKeyPasswordFile { get { return Manager.GetString("ChooseAnotherKeyPasswordFile", resourceCulture); } }
        internal static string CryptoGuard { get { return Manager.GetString("CryptoGuard", resourceCulture); } }
        internal static string DirectReplaceTargetFile { get { return Manager.GetString("DirectReplaceTargetFile", resourceCulture); } }
        internal static string FilePasswordTheShelIsUsedFor { get { return Manager.GetString("FilePasswordTheShelIsUsedFor", resourceCulture); } }
        internal static string KeyContainer { get { return Manager.GetString("KeyContainer", resourceCulture); } }
        internal static string Ok { get { return Manager.GetString("Ok", resourceCulture); } }
        internal static string PasswordBox { get { return Manager.GetString("PasswordBox", resourceCulture); } }
        internal static string PleaseMakeSureTheFollowingIsCorrect { get { return Manager.GetString("PleaseMakeSureTheFollowingIsCorrect", resourceCulture); } }
        internal static string TheFollowingWillBeEncryptedOrDecrypted { get { return Manager.GetString("TheFollowingWillBeEncryptedOrDecrypted", resourceCulture); } }

        // 003_glacierui (Manager, the part with plain keys): texts of the account classes.
        internal static string ErrorInvalidAWSAccessKeyPairMessage { get { return Manager.GetString("ErrorInvalidAWSAccessKeyPairMessage", resourceCulture); } }
        internal static string ErrorSpecifiedProfileNameIsNotFound { get { return Manager.GetString("ErrorSpecifiedProfileNameIsNotFound", resourceCulture); } }
        internal static string GlacierAccountInfoEnvironmentIAMEndError { get { return Manager.GetString("GlacierAccountInfoEnvironmentIAMEndError", resourceCulture); } }
        internal static string GlacierAccountInfoEnvironmentSpecAccessKey { get { return Manager.GetString("GlacierAccountInfoEnvironmentSpecAccessKey", resourceCulture); } }
        internal static string GlacierAccountInfoEnvironmentSpecSecretKey { get { return Manager.GetString("GlacierAccountInfoEnvironmentSpecSecretKey", resourceCulture); } }
        internal static string GlacierAccountInfoIAMRoleNameError { get { return Manager.GetString("GlacierAccountInfoIAMRoleNameError", resourceCulture); } }
        internal static string GlacierAccountInfoRefreshAccessKeyError { get { return Manager.GetString("GlacierAccountInfoRefreshAccessKeyError", resourceCulture); } }
    }
}
