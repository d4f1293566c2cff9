namespace UserGUI;

// Note: Don't use the comma symbol (0x2C) as a list item separator - use the Pipe symbol (0x7C) instead or it will create a new "value" in e.g. the ComboBox class!

/// <summary>
///   Unit names as display text. They will be used in the LineGraph - the drop-down boxes.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal class Units {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Units() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UserGUI.Units", typeof(Units).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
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
    ///   Looks up a localized string similar to µg/L.
    /// </summary>
    internal static string strµg_L {
        get {
            return ResourceManager.GetString("strµg_L", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to µg/mL.
    /// </summary>
    internal static string strµg_mL {
        get {
            return ResourceManager.GetString("strµg_mL", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to µM.
    /// </summary>
    internal static string strµM {
        get {
            return ResourceManager.GetString("strµM", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to µmol/L.
    /// </summary>
    internal static string strµmol_L {
        get {
            return ResourceManager.GetString("strµmol_L", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to g/dL.
    /// </summary>
    internal static string strg_dL {
        get {
            return ResourceManager.GetString("strg_dL", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to g/L.
    /// </summary>
    internal static string strg_L {
        get {
            return ResourceManager.GetString("strg_L", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to M.
    /// </summary>
    internal static string strM {
        get {
            return ResourceManager.GetString("strM", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to mg/dL.
    /// </summary>
    internal static string strmg_dL {
        get {
            return ResourceManager.GetString("strmg_dL", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to mg/L.
    /// </summary>
    internal static string strmg_L {
        get {
            return ResourceManager.GetString("strmg_L", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to mg/mL.
    /// </summary>
    internal static string strmg_mL {
        get {
            return ResourceManager.GetString("strmg_mL", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to mM.
    /// </summary>
    internal static string strmM {
        get {
            return ResourceManager.GetString("strmM", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to mmol/L.
    /// </summary>
    internal static string strmmol_L {
        get {
            return ResourceManager.GetString("strmmol_L", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to mol/L.
    /// </summary>
    internal static string strmol_L {
        get {
            return ResourceManager.GetString("strmol_L", resourceCulture);
        }
    }
}
