#pragma warning disable 1591

namespace IrisClientMetro
{
    public partial class App : global::Windows.UI.Xaml.Markup.IXamlMetadataProvider
    {
        private global::IrisClientMetro.IrisClientMetro_XamlTypeInfo.XamlTypeInfoProvider _provider;

        /// <summary>
        /// GetXamlType(Type)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlType(global::System.Type type)
        {
            if (_provider == null)
            {
                _provider = new global::IrisClientMetro.IrisClientMetro_XamlTypeInfo.XamlTypeInfoProvider();
            }
            return _provider.GetXamlTypeByType(type);
        }

        /// <summary>
        /// GetXamlType(String)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlType(string fullName)
        {
            if (_provider == null)
            {
                _provider = new global::IrisClientMetro.IrisClientMetro_XamlTypeInfo.XamlTypeInfoProvider();
            }
            return _provider.GetXamlTypeByName(fullName);
        }

        /// <summary>
        /// GetXmlnsDefinitions()
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public global::Windows.UI.Xaml.Markup.XmlnsDefinition[] GetXmlnsDefinitions()
        {
            return new global::Windows.UI.Xaml.Markup.XmlnsDefinition[0];
        }
    }
}

namespace IrisClientMetro.IrisClientMetro_XamlTypeInfo
{
    /// <summary>
    /// The project's own types that the markup names as elements (ImageButton, SlideScrollViewer,
    /// NoSoundTextBox, AppBarRemoteTop, AppBarServerConfig) or as a root (LayoutAwarePage), and the
    /// pages the app frame navigates to, which the frame creates through this provider. Any other
    /// name gets null, so the system provider serves it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class XamlTypeInfoProvider
    {
        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType>
                _xamlTypeCacheByName = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType>();

        private global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType>
                _xamlTypeCacheByType = new global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType>();

        public XamlTypeInfoProvider()
        {
            // The Windows base types are named only: the system describes their members.
            XamlUserType button = new XamlUserType(typeof(global::Windows.UI.Xaml.Controls.Button), null, null);
            XamlUserType textBox = new XamlUserType(typeof(global::Windows.UI.Xaml.Controls.TextBox), null, null);
            XamlUserType userControl = new XamlUserType(typeof(global::Windows.UI.Xaml.Controls.UserControl), null, null);
            XamlUserType page = new XamlUserType(typeof(global::Windows.UI.Xaml.Controls.Page), null, null);

            Add(new XamlUserType(typeof(global::IrisClientMetro.Common.ImageButton), button, () => new global::IrisClientMetro.Common.ImageButton()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.Common.SlideScrollViewer), userControl, () => new global::IrisClientMetro.Common.SlideScrollViewer()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.NoSoundTextBox), textBox, () => new global::IrisClientMetro.NoSoundTextBox()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.AppBarRemoteTop), page, () => new global::IrisClientMetro.AppBarRemoteTop()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.AppBarServerConfig), page, () => new global::IrisClientMetro.AppBarServerConfig()));
            XamlUserType layoutAwarePage = Add(new XamlUserType(typeof(global::IrisClientMetro.Common.LayoutAwarePage), page, () => new global::IrisClientMetro.Common.LayoutAwarePage()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.PageLogin), layoutAwarePage, () => new global::IrisClientMetro.PageLogin()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.PageServerList), layoutAwarePage, () => new global::IrisClientMetro.PageServerList()));
            Add(new XamlUserType(typeof(global::IrisClientMetro.PageRemote), layoutAwarePage, () => new global::IrisClientMetro.PageRemote()));
        }

        private XamlUserType Add(XamlUserType xamlType)
        {
            _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
            _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (type == null || !_xamlTypeCacheByType.TryGetValue(type, out xamlType))
            {
                return null;
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (string.IsNullOrEmpty(typeName) || !_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
            {
                return null;
            }
            return xamlType;
        }
    }

    /// <summary>
    /// A control or page of the project: its name, its base type and how to create it. The markup
    /// sets none of the properties these types declare, gives them no content and uses none of them
    /// as a collection, so every member the markup sets is found on the Windows base type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class XamlUserType : global::Windows.UI.Xaml.Markup.IXamlType
    {
        private global::System.Type _underlyingType;
        private global::Windows.UI.Xaml.Markup.IXamlType _baseType;
        private global::System.Func<object> _activator;

        public XamlUserType(global::System.Type underlyingType, global::Windows.UI.Xaml.Markup.IXamlType baseType, global::System.Func<object> activator)
        {
            _underlyingType = underlyingType;
            _baseType = baseType;
            _activator = activator;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType BaseType { get { return _baseType; } }
        public global::Windows.UI.Xaml.Markup.IXamlMember ContentProperty { get { return null; } }
        public string FullName { get { return _underlyingType.FullName; } }
        public bool IsArray { get { return false; } }
        public bool IsCollection { get { return false; } }
        public bool IsConstructible { get { return _activator != null; } }
        public bool IsDictionary { get { return false; } }
        public bool IsMarkupExtension { get { return false; } }
        public bool IsBindable { get { return false; } }
        public global::Windows.UI.Xaml.Markup.IXamlType ItemType { get { return null; } }
        public global::Windows.UI.Xaml.Markup.IXamlType KeyType { get { return null; } }
        public global::System.Type UnderlyingType { get { return _underlyingType; } }

        public object ActivateInstance()
        {
            return _activator();
        }

        public global::Windows.UI.Xaml.Markup.IXamlMember GetMember(string name)
        {
            return null;
        }

        public void AddToMap(object instance, object key, object item)
        {
            throw new global::System.InvalidOperationException(FullName + " is not a dictionary");
        }

        public void AddToVector(object instance, object item)
        {
            throw new global::System.InvalidOperationException(FullName + " is not a collection");
        }

        public void RunInitializer()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(_underlyingType.TypeHandle);
        }

        public object CreateFromString(string input)
        {
            throw new global::System.ArgumentException(input, FullName);
        }
    }
}
