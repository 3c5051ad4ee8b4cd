namespace Act46ApplicationLib.DeviceCategories
{
    using System.Globalization;
    using System.Resources;

    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class DeviceCategories
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal DeviceCategories()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager temp = new ResourceManager("Act46ApplicationLib.DeviceCategories.DeviceCategories", typeof(DeviceCategories).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string _1
        {
            get { return ResourceManager.GetString("_1", resourceCulture); }
        }

        internal static string _10
        {
            get { return ResourceManager.GetString("_10", resourceCulture); }
        }

        internal static string _11
        {
            get { return ResourceManager.GetString("_11", resourceCulture); }
        }

        internal static string _12
        {
            get { return ResourceManager.GetString("_12", resourceCulture); }
        }

        internal static string _13
        {
            get { return ResourceManager.GetString("_13", resourceCulture); }
        }

        internal static string _14
        {
            get { return ResourceManager.GetString("_14", resourceCulture); }
        }

        internal static string _15
        {
            get { return ResourceManager.GetString("_15", resourceCulture); }
        }

        internal static string _16
        {
            get { return ResourceManager.GetString("_16", resourceCulture); }
        }

        internal static string _17
        {
            get { return ResourceManager.GetString("_17", resourceCulture); }
        }

        internal static string _18
        {
            get { return ResourceManager.GetString("_18", resourceCulture); }
        }

        internal static string _19
        {
            get { return ResourceManager.GetString("_19", resourceCulture); }
        }

        internal static string _2
        {
            get { return ResourceManager.GetString("_2", resourceCulture); }
        }

        internal static string _3
        {
            get { return ResourceManager.GetString("_3", resourceCulture); }
        }

        internal static string _4
        {
            get { return ResourceManager.GetString("_4", resourceCulture); }
        }

        internal static string _5
        {
            get { return ResourceManager.GetString("_5", resourceCulture); }
        }

        internal static string _6
        {
            get { return ResourceManager.GetString("_6", resourceCulture); }
        }

        internal static string _7
        {
            get { return ResourceManager.GetString("_7", resourceCulture); }
        }

        internal static string _8
        {
            get { return ResourceManager.GetString("_8", resourceCulture); }
        }

        internal static string _9
        {
            get { return ResourceManager.GetString("_9", resourceCulture); }
        }
    }
}
