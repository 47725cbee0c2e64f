namespace glacier_ui.Properties {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;

    internal sealed partial class Resources {
        private static System.Resources.ResourceManager resourceMan2;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan2, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager(global::StringTable2.a(60250), typeof(Resources).Assembly);
                    resourceMan2 = temp;
                }
                return resourceMan2;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static Bitmap GetBitmap(string key) {
            object obj = ResourceManager.GetObject(key, resourceCulture);
            return (Bitmap)obj;
        }

        internal static Bitmap ImageC { get { return GetBitmap(global::StringTable2.a(60282)); } }
        internal static Bitmap ImageD { get { return GetBitmap(global::StringTable2.a(60275)); } }
        internal static Bitmap ImageE { get { return GetBitmap(global::StringTable2.a(60259)); } }
        internal static Bitmap ImageF { get { return GetBitmap(global::StringTable2.a(60307)); } }
        internal static Bitmap ImageG { get { return GetBitmap(global::StringTable2.a(60298)); } }
        internal static Bitmap ImageH { get { return GetBitmap(global::StringTable2.a(60294)); } }
        internal static Bitmap ImageI { get { return GetBitmap(global::StringTable2.a(60336)); } }
        internal static Bitmap ImageJ { get { return GetBitmap(global::StringTable2.a(60328)); } }
        internal static Bitmap ImageK { get { return GetBitmap(global::StringTable2.a(60327)); } }
        internal static Bitmap ImageL { get { return GetBitmap(global::StringTable2.a(60362)); } }
        internal static Bitmap ImageM { get { return GetBitmap(global::StringTable2.a(60413)); } }
        internal static Bitmap ImageN { get { return GetBitmap(global::StringTable2.a(60385)); } }
        internal static Bitmap ImageO { get { return GetBitmap(global::StringTable2.a(59415)); } }
        internal static Bitmap ImageP { get { return GetBitmap(global::StringTable2.a(59453)); } }
        internal static Bitmap ImageQ { get { return GetBitmap(global::StringTable2.a(59426)); } }
        internal static Bitmap ImageR { get { return GetBitmap(global::StringTable2.a(59472)); } }
        internal static Bitmap ImageS { get { return GetBitmap(global::StringTable2.a(59470)); } }
        internal static Bitmap ImageT { get { return GetBitmap(global::StringTable2.a(59463)); } }
        internal static Bitmap ImageU { get { return GetBitmap(global::StringTable2.a(59507)); } }
        internal static Bitmap ImageV { get { return GetBitmap(global::StringTable2.a(59503)); } }
        internal static Bitmap ImageW { get { return GetBitmap(global::StringTable2.a(59551)); } }
        internal static Bitmap ImageX { get { return GetBitmap(global::StringTable2.a(59520)); } }
        internal static Bitmap ImageY { get { return GetBitmap(global::StringTable2.a(59567)); } }
        internal static Bitmap ImageZ { get { return GetBitmap(global::StringTable2.a(59603)); } }
        internal static Bitmap ImageAa { get { return GetBitmap(global::StringTable2.a(59584)); } }
        internal static Bitmap ImageAb { get { return GetBitmap(global::StringTable2.a(59640)); } }
        internal static Bitmap ImageAc { get { return GetBitmap(global::StringTable2.a(59619)); } }
        internal static Bitmap ImageAd { get { return GetBitmap(global::StringTable2.a(59663)); } }
        internal static Bitmap ImageAe { get { return GetBitmap(global::StringTable2.a(59703)); } }

        internal static string TextAf { get { return ResourceManager.GetString(global::StringTable2.a(59743), resourceCulture); } }
        internal static string TextAg { get { return ResourceManager.GetString(global::StringTable2.a(59727), resourceCulture); } }
        internal static string TextAh { get { return ResourceManager.GetString(global::StringTable2.a(59764), resourceCulture); } }
        internal static string TextAi { get { return ResourceManager.GetString(global::StringTable2.a(59751), resourceCulture); } }

        internal static Bitmap ImageAj { get { return GetBitmap(global::StringTable2.a(59778)); } }
        internal static Bitmap ImageAk { get { return GetBitmap(global::StringTable2.a(59835)); } }
        internal static Bitmap ImageAl { get { return GetBitmap(global::StringTable2.a(59826)); } }
        internal static Bitmap ImageAm { get { return GetBitmap(global::StringTable2.a(59809)); } }
        internal static Bitmap ImageAn { get { return GetBitmap(global::StringTable2.a(59856)); } }
        internal static Bitmap ImageAo { get { return GetBitmap(global::StringTable2.a(59863)); } }
        internal static Bitmap ImageAp { get { return GetBitmap(global::StringTable2.a(59855)); } }
        internal static Bitmap ImageAq { get { return GetBitmap(global::StringTable2.a(59902)); } }
        internal static Bitmap ImageAr { get { return GetBitmap(global::StringTable2.a(59874)); } }
        internal static Bitmap ImageAs { get { return GetBitmap(global::StringTable2.a(58902)); } }
        internal static Bitmap ImageAt { get { return GetBitmap(global::StringTable2.a(58894)); } }
        internal static Bitmap ImageAu { get { return GetBitmap(global::StringTable2.a(58936)); } }
        internal static Bitmap ImageAv { get { return GetBitmap(global::StringTable2.a(58929)); } }
        internal static Bitmap ImageAw { get { return GetBitmap(global::StringTable2.a(58921)); } }
        internal static Bitmap ImageAx { get { return GetBitmap(global::StringTable2.a(58971)); } }
        internal static Bitmap ImageAy { get { return GetBitmap(global::StringTable2.a(58945)); } }

        internal static Icon IconAz {
            get {
                object obj = ResourceManager.GetObject(global::StringTable2.a(58999), resourceCulture);
                return (Icon)obj;
            }
        }

        internal static Bitmap ImageBa { get { return GetBitmap(global::StringTable2.a(59037)); } }
        internal static Bitmap ImageBb { get { return GetBitmap(global::StringTable2.a(59020)); } }
        internal static Bitmap ImageBc { get { return GetBitmap(global::StringTable2.a(59069)); } }
        internal static Bitmap ImageBd { get { return GetBitmap(global::StringTable2.a(59052)); } }
        internal static Bitmap ImageBe { get { return GetBitmap(global::StringTable2.a(59046)); } }
        internal static Bitmap ImageBf { get { return GetBitmap(global::StringTable2.a(59088)); } }
        internal static Bitmap ImageBg { get { return GetBitmap(global::StringTable2.a(59086)); } }
        internal static Bitmap ImageBh { get { return GetBitmap(global::StringTable2.a(59133)); } }
        internal static Bitmap ImageBi { get { return GetBitmap(global::StringTable2.a(59115)); } }
        internal static Bitmap ImageBj { get { return GetBitmap(global::StringTable2.a(59161)); } }
        internal static Bitmap ImageBk { get { return GetBitmap(global::StringTable2.a(59159)); } }
        internal static Bitmap ImageBl { get { return GetBitmap(global::StringTable2.a(59196)); } }
        internal static Bitmap ImageBm { get { return GetBitmap(global::StringTable2.a(59181)); } }
        internal static Bitmap ImageBn { get { return GetBitmap(global::StringTable2.a(59228)); } }
        internal static Bitmap ImageBo { get { return GetBitmap(global::StringTable2.a(59209)); } }
        internal static Bitmap ImageBp { get { return GetBitmap(global::StringTable2.a(59258)); } }
        internal static Bitmap ImageBq { get { return GetBitmap(global::StringTable2.a(59251)); } }
        internal static Bitmap ImageBr { get { return GetBitmap(global::StringTable2.a(59244)); } }
        internal static Bitmap ImageBs { get { return GetBitmap(global::StringTable2.a(59290)); } }
        internal static Bitmap ImageBt { get { return GetBitmap(global::StringTable2.a(59327)); } }
        internal static Bitmap ImageBu { get { return GetBitmap(global::StringTable2.a(59317)); } }
        internal static Bitmap ImageBv { get { return GetBitmap(global::StringTable2.a(59299)); } }
        internal static Bitmap ImageBw { get { return GetBitmap(global::StringTable2.a(59354)); } }

        internal static string TextBx { get { return ResourceManager.GetString(global::StringTable2.a(59347), resourceCulture); } }
        internal static string TextBy { get { return ResourceManager.GetString(global::StringTable2.a(59331), resourceCulture); } }
        internal static string TextBz { get { return ResourceManager.GetString(global::StringTable2.a(59360), resourceCulture); } }
        internal static string TextCa { get { return ResourceManager.GetString(global::StringTable2.a(58377), resourceCulture); } }
        internal static string TextCb { get { return ResourceManager.GetString(global::StringTable2.a(58418), resourceCulture); } }

        internal static Bitmap ImageCc { get { return GetBitmap(global::StringTable2.a(58462)); } }
        internal static Bitmap ImageCd { get { return GetBitmap(global::StringTable2.a(58435)); } }
        internal static Bitmap ImageCe { get { return GetBitmap(global::StringTable2.a(58482)); } }
        internal static Bitmap ImageCf { get { return GetBitmap(global::StringTable2.a(58465)); } }
        internal static Bitmap ImageCg { get { return GetBitmap(global::StringTable2.a(58521)); } }
        internal static Bitmap ImageCh { get { return GetBitmap(global::StringTable2.a(58518)); } }
        internal static Bitmap ImageCi { get { return GetBitmap(global::StringTable2.a(58510)); } }
        internal static Bitmap ImageCj { get { return GetBitmap(global::StringTable2.a(58557)); } }
        internal static Bitmap ImageCk { get { return GetBitmap(global::StringTable2.a(58537)); } }
        internal static Bitmap ImageCl { get { return GetBitmap(global::StringTable2.a(58529)); } }
        internal static Bitmap ImageCm { get { return GetBitmap(global::StringTable2.a(58584)); } }
        internal static Bitmap ImageCn { get { return GetBitmap(global::StringTable2.a(58578)); } }
        internal static Bitmap ImageCo { get { return GetBitmap(global::StringTable2.a(58570)); } }
        internal static Bitmap ImageCp { get { return GetBitmap(global::StringTable2.a(58616)); } }
        internal static Bitmap ImageCq { get { return GetBitmap(global::StringTable2.a(58608)); } }
        internal static Bitmap ImageCr { get { return GetBitmap(global::StringTable2.a(58603)); } }
        internal static Bitmap ImageCs { get { return GetBitmap(global::StringTable2.a(58649)); } }
        internal static Bitmap ImageCt { get { return GetBitmap(global::StringTable2.a(58643)); } }
        internal static Bitmap ImageCu { get { return GetBitmap(global::StringTable2.a(58636)); } }
        internal static Bitmap ImageCv { get { return GetBitmap(global::StringTable2.a(58629)); } }
        internal static Bitmap ImageCw { get { return GetBitmap(global::StringTable2.a(58674)); } }
        internal static Bitmap ImageCx { get { return GetBitmap(global::StringTable2.a(58666)); } }
        internal static Bitmap ImageCy { get { return GetBitmap(global::StringTable2.a(58713)); } }
        internal static Bitmap ImageCz { get { return GetBitmap(global::StringTable2.a(58705)); } }
        internal static Bitmap ImageDa { get { return GetBitmap(global::StringTable2.a(58696)); } }
        internal static Bitmap ImageDb { get { return GetBitmap(global::StringTable2.a(58694)); } }
        internal static Bitmap ImageDc { get { return GetBitmap(global::StringTable2.a(58730)); } }
        internal static Bitmap ImageDd { get { return GetBitmap(global::StringTable2.a(58775)); } }
        internal static Bitmap ImageDe { get { return GetBitmap(global::StringTable2.a(58800)); } }
        internal static Bitmap ImageDf { get { return GetBitmap(global::StringTable2.a(58786)); } }
        internal static Bitmap ImageDg { get { return GetBitmap(global::StringTable2.a(58824)); } }
        internal static Bitmap ImageDh { get { return GetBitmap(global::StringTable2.a(58878)); } }
        internal static Bitmap ImageDi { get { return GetBitmap(global::StringTable2.a(58851)); } }
        internal static Bitmap ImageDj { get { return GetBitmap(global::StringTable2.a(57877)); } }
        internal static Bitmap ImageDk { get { return GetBitmap(global::StringTable2.a(57861)); } }
        internal static Bitmap ImageDl { get { return GetBitmap(global::StringTable2.a(57907)); } }
        internal static Bitmap ImageDm { get { return GetBitmap(global::StringTable2.a(57900)); } }
        internal static Bitmap ImageDn { get { return GetBitmap(global::StringTable2.a(57890)); } }
        internal static Bitmap ImageDo { get { return GetBitmap(global::StringTable2.a(57951)); } }
        internal static Bitmap ImageDp { get { return GetBitmap(global::StringTable2.a(57926)); } }
        internal static Bitmap ImageDq { get { return GetBitmap(global::StringTable2.a(57965)); } }
        internal static Bitmap ImageDr { get { return GetBitmap(global::StringTable2.a(58013)); } }
        internal static Bitmap ImageDs { get { return GetBitmap(global::StringTable2.a(58002)); } }
        internal static Bitmap ImageDt { get { return GetBitmap(global::StringTable2.a(57994)); } }
        internal static Bitmap ImageDu { get { return GetBitmap(global::StringTable2.a(57990)); } }
        internal static Bitmap ImageDv { get { return GetBitmap(global::StringTable2.a(58033)); } }
    }
}
