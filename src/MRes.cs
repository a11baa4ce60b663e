/*
 * Exposes text stored in the assembly's embedded resource set "telvanor.AppResources" as static
 * read-only string properties. The ResourceManager property creates the manager on first use and
 * caches it in a static field, and every string property then reuses that one manager. Each string
 * property passes its own key and the shared culture field to GetString, so setting Culture
 * changes the language of all later lookups at once. No string is cached here, so each property
 * read performs a fresh lookup. While Culture is null, ResourceManager resolves strings for the
 * current thread's UI culture.
 */
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace telvanor
{
    /// <summary>
    /// Holds only static state and static members; callers read properties on the type itself and
    /// never need an instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class AppResources
    {
        /// <summary>
        /// Null until the ResourceManager getter first runs; from then on it holds the single
        /// manager that every string property shares.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Culture handed to every GetString call below; it stays null until Culture is set, and
        /// null makes ResourceManager use the current UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
	
	    /// <summary>
	    /// Internal, so code in other assemblies cannot create instances; since every member is
	    /// static, no instance is needed anyway.
	    /// </summary>
	    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources()
        {
        }
	
	    /// <summary>
	    /// Lazily built accessor; the base name must match the namespace-qualified name of the
	    /// embedded resources, otherwise lookups throw MissingManifestResourceException once no
	    /// neutral resource set can be found.
	    /// </summary>
	    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                // ReferenceEquals tests against null directly, without going through any
                // overloaded equality operator.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The manager is built in a local first, so the static field is only ever
                    // assigned an object whose constructor has fully completed.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("telvanor.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                // Later calls skip the branch above and return the same cached manager.
                return resourceMan;
            }
        }
	
	    /// <summary>
	    /// Because the backing field is static, a value set here applies to every caller and every
	    /// later property read, not just the code that set it.
	    /// </summary>
	    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Assigning null restores the default of looking up strings for the current UI
            // culture; for a culture with no satellite resources, GetString falls back through
            // parent cultures to the neutral resources.
            set {
                resourceCulture = value;
            }
        }
	
	    /// <summary>
	    /// Every string property follows this pattern: the key is spelled exactly like the property
	    /// name, so renaming a resource entry without renaming its property makes that read return
	    /// null.
	    /// </summary>
	    public static string _100 {
            get {
                return ResourceManager.GetString("_100", resourceCulture);
            }
        }
	
	    public static string _115 {
            get {
                return ResourceManager.GetString("_115", resourceCulture);
            }
        }
	
	    public static string _22 {
            get {
                return ResourceManager.GetString("_22", resourceCulture);
            }
        }
	
	    public static string _25 {
            get {
                return ResourceManager.GetString("_25", resourceCulture);
            }
        }
	
	    public static string _31 {
            get {
                return ResourceManager.GetString("_31", resourceCulture);
            }
        }
	
	    public static string _33 {
            get {
                return ResourceManager.GetString("_33", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// The stored text is returned unchanged; any placeholders in it are left for the caller to
	    /// fill, for example with string.Format, and a mismatch between placeholders and supplied
	    /// arguments only surfaces there.
	    /// </summary>
	    public static string _67_format {
            get {
                return ResourceManager.GetString("_67_format", resourceCulture);
            }
        }
	
	    public static string ABOUT {
            get {
                return ResourceManager.GetString("ABOUT", resourceCulture);
            }
        }
	
	    public static string BANY {
            get {
                return ResourceManager.GetString("BANY", resourceCulture);
            }
        }
	
	    public static string BM_CANCEL {
            get {
                return ResourceManager.GetString("BM_CANCEL", resourceCulture);
            }
        }
	
	    public static string BM_QUIT {
            get {
                return ResourceManager.GetString("BM_QUIT", resourceCulture);
            }
        }
	
	    public static string BM_RESTART {
            get {
                return ResourceManager.GetString("BM_RESTART", resourceCulture);
            }
        }
	
	    public static string BM_SELECT {
            get {
                return ResourceManager.GetString("BM_SELECT", resourceCulture);
            }
        }
	
	    public static string BOARD {
            get {
                return ResourceManager.GetString("BOARD", resourceCulture);
            }
        }
	
	    public static string BOTH {
            get {
                return ResourceManager.GetString("BOTH", resourceCulture);
            }
        }
	
	    public static string BUY {
            get {
                return ResourceManager.GetString("BUY", resourceCulture);
            }
        }
	
	    public static string C {
            get {
                return ResourceManager.GetString("C", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// Comes back as a string, not a char; a caller that needs a single character must index
	    /// into it and should expect null if the key is missing.
	    /// </summary>
	    public static string catChar {
            get {
                return ResourceManager.GetString("catChar", resourceCulture);
            }
        }
	
	    public static string DBACK {
            get {
                return ResourceManager.GetString("DBACK", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// Returned as plain text; nothing here opens, checks or resolves whatever the value names.
	    /// </summary>
	    public static string default_definfo_file {
            get {
                return ResourceManager.GetString("default_definfo_file", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// The language-name entries are resolved through the current Culture like any other key,
	    /// so their text changes when Culture changes.
	    /// </summary>
	    public static string ENGLISH {
            get {
                return ResourceManager.GetString("ENGLISH", resourceCulture);
            }
        }
	
	    public static string FLIPSTATE0 {
            get {
                return ResourceManager.GetString("FLIPSTATE0", resourceCulture);
            }
        }
	
	    public static string GERMAN {
            get {
                return ResourceManager.GetString("GERMAN", resourceCulture);
            }
        }
	
	    public static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }
	
	    public static string LAND {
            get {
                return ResourceManager.GetString("LAND", resourceCulture);
            }
        }
	
	    public static string LANGUAGE {
            get {
                return ResourceManager.GetString("LANGUAGE", resourceCulture);
            }
        }
	
	    public static string LEVELS {
            get {
                return ResourceManager.GetString("LEVELS", resourceCulture);
            }
        }
	
	    public static string LOOSE {
            get {
                return ResourceManager.GetString("LOOSE", resourceCulture);
            }
        }
	
	    public static string MENUHELP {
            get {
                return ResourceManager.GetString("MENUHELP", resourceCulture);
            }
        }
	
	    public static string MUSIC {
            get {
                return ResourceManager.GetString("MUSIC", resourceCulture);
            }
        }
	
	    public static string NEW {
            get {
                return ResourceManager.GetString("NEW", resourceCulture);
            }
        }
	
	    public static string ORIENTATION {
            get {
                return ResourceManager.GetString("ORIENTATION", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// Each state entry is an independent key; nothing in this class relates one state string
	    /// to another.
	    /// </summary>
	    public static string PEGSTATE1 {
            get {
                return ResourceManager.GetString("PEGSTATE1", resourceCulture);
            }
        }
	
	    public static string PEGSTATEM1 {
            get {
                return ResourceManager.GetString("PEGSTATEM1", resourceCulture);
            }
        }
	
	    public static string PORT {
            get {
                return ResourceManager.GetString("PORT", resourceCulture);
            }
        }
	
	    public static string PRGNAME {
            get {
                return ResourceManager.GetString("PRGNAME", resourceCulture);
            }
        }
	
	    public static string RANDOM {
            get {
                return ResourceManager.GetString("RANDOM", resourceCulture);
            }
        }
	
	    public static string RANDOMNO {
            get {
                return ResourceManager.GetString("RANDOMNO", resourceCulture);
            }
        }
	
	    public static string RESTART {
            get {
                return ResourceManager.GetString("RESTART", resourceCulture);
            }
        }
	
	    public static string RUSSIAN {
            get {
                return ResourceManager.GetString("RUSSIAN", resourceCulture);
            }
        }
	
	    public static string SETTINGS {
            get {
                return ResourceManager.GetString("SETTINGS", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// Like catChar, this is a string that callers must index or otherwise convert themselves
	    /// if they need a char.
	    /// </summary>
	    public static string sliceChar {
            get {
                return ResourceManager.GetString("sliceChar", resourceCulture);
            }
        }
	
	    public static string SOLVED {
            get {
                return ResourceManager.GetString("SOLVED", resourceCulture);
            }
        }
	
	    public static string SOUND {
            get {
                return ResourceManager.GetString("SOUND", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// Both split entries are plain strings; nothing here parses or validates them before they
	    /// are returned.
	    /// </summary>
	    public static string splitParam1 {
            get {
                return ResourceManager.GetString("splitParam1", resourceCulture);
            }
        }
	
	    public static string splitParam2 {
            get {
                return ResourceManager.GetString("splitParam2", resourceCulture);
            }
        }
	
	    public static string TRYOURGAMES {
            get {
                return ResourceManager.GetString("TRYOURGAMES", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// Each read calls GetString again, so text for the same key can differ between two reads
	    /// if Culture was changed in between.
	    /// </summary>
	    public static string UNDO {
            get {
                return ResourceManager.GetString("UNDO", resourceCulture);
            }
        }
	
	    public static string WIN {
            get {
                return ResourceManager.GetString("WIN", resourceCulture);
            }
        }
	
	    public static string YOULOST {
            get {
                return ResourceManager.GetString("YOULOST", resourceCulture);
            }
        }
	
	    /// <summary>
	    /// As with every property above, no result is cached, so reading this inside a loop repeats
	    /// the full resource lookup each time.
	    /// </summary>
	    public static string YOUWIN {
            get {
                return ResourceManager.GetString("YOUWIN", resourceCulture);
            }
        }
    }
}
