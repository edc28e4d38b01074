namespace FindBookLiteLib.AppCode {
    /// <summary>
    ///   一個強類型資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動產生的，做法是透過 StronglyTypedResourceBuilder
    // 類別透過工具 (例如 ResGen 或 Visual Studio) 從 .ResX 檔案。
    // 若要加入或移除成員，請編輯您的 .ResX 儲存檔，然後再重新执行 ResGen
    // 執行 Visual Studio，或重建您的 VS 專案。
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SysResource {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SysResource() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取過的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FindBookLiteLib.AppCode.SysResource", typeof(SysResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用這個強類型資源類別，對所有資源查閱覆寫
        ///   目前執行緒的 CurrentUICulture 屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 &lt;System.Drawing.Bitmap 的 System.Drawing.Bitmap 類型的本機化資源。
        /// </summary>
        internal static System.Drawing.Bitmap DemoEmpty {
            get {
                object obj = ResourceManager.GetObject("DemoEmpty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
    
    
}
