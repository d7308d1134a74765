using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;


/// <summary>
/// Stores/retrieves and localizes neutral-culture translations of resources.
/// </summary>
[ComVisible(false)]
internal sealed class LocalizationManager
{
	// Stores one instance per assembly full name
	internal static Hashtable Instances = new Hashtable();

	// Remembers the assembly a translation was last found in, per owner assembly and culture
	internal static Hashtable CultureAssemblies = new Hashtable();

	// The targeted assembly name of this instance.
	internal string OwnerName = null;

	// The targeted assembly of this instance.
	internal Assembly OwnerAssembly = null;

	// Resource managers cached per assembly
	internal Hashtable ResourceManagers = new Hashtable();

	public LocalizationManager(string assemblyName)
	{
		OwnerName = assemblyName;
	}

	// The targeted assembly name of this instance.
	public string AssemblyName
	{
		get { return OwnerName; }
	}

	// The targeted assembly of this instance.
	internal Assembly TargetAssembly
	{
		get
		{
			// The assembly is loaded by name only once, unless GetForAssembly already supplied it.
			if(OwnerAssembly == null)  OwnerAssembly = Assembly.Load(this.AssemblyName);
			return OwnerAssembly;
		}
	}

	// Gets the manager corresponding to the caller
	public static LocalizationManager Instance
	{
		get
		{
			// Skipping one frame drops this getter, so frame 0 is the method that read Instance.
			StackTrace st = new StackTrace(1, false);
			StackFrame sf = st.GetFrame( 0 );
			MethodBase method = sf.GetMethod();
			
			return LocalizationManager.GetForAssembly( method.DeclaringType.Assembly );
		}
	}

	public static LocalizationManager ForCallerAssembly
	{
		get
		{
			// Skipping two frames returns the manager for the caller's caller.
			StackTrace st = new StackTrace(2, false);
			StackFrame sf = st.GetFrame( 0 );
			MethodBase method = sf.GetMethod();
			
			return LocalizationManager.GetForAssembly( method.DeclaringType.Assembly );
		}
	}



	public static LocalizationManager GetForName(string assemblyName)
	{
		LocalizationManager extensionManager = null;

		// if localizer not yet initialized
		if(Instances[assemblyName] == null)
		{
			lock( typeof(LocalizationManager) ) 
			{
				if(Instances[assemblyName] == null)
				{
					extensionManager = new LocalizationManager(assemblyName);
					Instances[assemblyName] = extensionManager;
				}
			}

		}

		if(extensionManager == null)
			extensionManager = Instances[assemblyName] as LocalizationManager;

		return extensionManager;
	}

	public static LocalizationManager GetForAssembly(Assembly assembly)
	{
		LocalizationManager manager = LocalizationManager.GetForName(assembly.FullName);
		// Reusing the given assembly avoids loading it again by name.
		if(manager.OwnerAssembly == null) manager.OwnerAssembly = assembly; // use the same assembly to avoid reloading
		return manager;
	}
	/// <summary>
	/// Localizes the items of the menu passed in
	/// </summary>
	public void LocalizeMenu(Menu r, bool searchCallers, System.Globalization.CultureInfo culture) 
	{
		if(r==null) throw new ArgumentNullException(StringDecoder.DecodeText("ᓖᓎᓗᓞ"));
		this.LocalizeMenuItems(r.MenuItems, searchCallers, culture);
	}

	internal void LocalizeMenuItems(Menu.MenuItemCollection items, bool searchCallers, System.Globalization.CultureInfo culture)
	{
		foreach(MenuItem item in items)
		{
			// Only text starting with the marker character is translated, with the marker
			// stripped. Menu items lose the marker even when no translation exists.
			if(item.Text != null && item.Text.StartsWith(StringDecoder.DecodeText("ᒌ")) )
			{
				item.Text = this.GetLocalizedString(item.Text.Substring(1), searchCallers, false, culture );
			}
			if(item.IsParent)
			{
				this.LocalizeMenuItems(item.MenuItems, searchCallers, culture);
			}
		}
	}

	/// <summary>
	/// Localizes recursively the control passed in
	/// </summary>
	/// <param name="ctrl">The base control</param>
	public void LocalizeControl(Control ctrl, bool searchCallers, System.Globalization.CultureInfo culture)
	{
		if(ctrl == null) throw new ArgumentNullException(StringDecoder.DecodeText("ᓌᓘᓗᓝᓛᓘᓕ"));
		if(culture == null) culture = CultureInfo.CurrentUICulture;

		if(ctrl.Text != null && ctrl.Text.StartsWith(StringDecoder.DecodeText("ᒌ")) )
		{
			string orig = ctrl.Text.Substring(1);
			ctrl.Text = this.GetLocalizedString(orig, searchCallers, false, culture );

			// keep the marker when no translation was found
			if(ctrl.Text == orig) 
			{
				ctrl.Text = StringDecoder.DecodeText("ᒌ") + orig;
			}
		}
		if(ctrl.HasChildren) // Form or container
		{
			foreach(Control subctrl in ctrl.Controls)
			{
				this.LocalizeControl(subctrl, searchCallers, culture);
			}
		}
		if(ctrl.ContextMenu != null)
		{
			// ContextMenu
			this.LocalizeMenu(ctrl.ContextMenu, searchCallers, culture );
		}
		if(ctrl is Form) // Form has menu
		{
			Form form = ctrl as Form;
			if(form.Menu != null)
			{
				this.LocalizeMenu(form.Menu, searchCallers, culture );
			}
		}
		// These are exclusive: a control is handled as only one of list view, toolbar or status
		// bar.
		if(ctrl is ListView) // headers
		{
			foreach( ColumnHeader ch in (ctrl as ListView).Columns)
			{
				this.LocalizeObject(ch, searchCallers, culture);
			}
		}
		else if(ctrl is ToolBar) // buttons
		{
			foreach( ToolBarButton btn in (ctrl as ToolBar).Buttons)
			{
				this.LocalizeObject(btn, searchCallers, culture);
			}
		}
		else if(ctrl is StatusBar) // panels
		{
			foreach( StatusBarPanel panel in (ctrl as StatusBar).Panels)
			{
				this.LocalizeObject(panel, searchCallers, culture);
			}
		}
	}

	public void LocalizeControl(Control ctrl)
	{
		LocalizationAttribute prolong = ( Attribute.GetCustomAttribute(this.TargetAssembly, typeof(LocalizationAttribute), true) as LocalizationAttribute );
		bool bind = false;
		if(prolong != null) bind = prolong.SearchCallers;
		this.LocalizeControl(ctrl, bind, null);
	}

	/// <summary>
	/// Applies localization to the localizable properties of an object using reflection
	/// </summary>
	/// <param name="obj">The object to localize</param>
	public void LocalizeObject(  object obj , bool searchCallers, System.Globalization.CultureInfo culture  )
	{
		Stack stack = new Stack();
		this.LocalizeObjectProperties( obj , searchCallers, culture, stack );
	}

	internal void LocalizeObjectProperties(  object obj , bool searchCallers, System.Globalization.CultureInfo culture, Stack stack  )
	{
		PropertyDescriptorCollection props;

		props = TypeDescriptor.GetProperties(obj);
		foreach(PropertyDescriptor prop in props)
		{
			if( prop.IsLocalizable )
			{
				if(prop.PropertyType == typeof( string ) && ! prop.IsReadOnly ) 
				{
					string val = prop.GetValue(obj) as string;
					if(val != null && val.StartsWith(StringDecoder.DecodeText("ᒌ")) )
					{
						prop.SetValue(obj, this.GetLocalizedString(val.Substring(1), searchCallers, false, culture) );
					}
				}
				else if( typeof(ICollection).IsAssignableFrom(prop.PropertyType) )
				{
					// The owner stays on the stack while its collection is walked, so cycles back
					// to any ancestor are skipped.
					stack.Push(obj);
					ICollection list = prop.GetValue(obj) as ICollection;
					if(list != null) 
					{
						foreach(object o in list)
						{
							if(! stack.Contains(o))
								this.LocalizeObjectProperties(o, searchCallers, culture, stack);
						}
					}
					stack.Pop();
				}
			} // if
		} // foreach
	} // function

	public string GetLocalizedString( string name, bool searchCallers, bool throw_exception, System.Globalization.CultureInfo culture )
	{
		string ret = null;
		if(culture == null) culture = Thread.CurrentThread.CurrentUICulture;

		// first look in the calling assemblies
		if(searchCallers && ret == null)
		{
			// Skipping one frame drops this method itself.
			StackTrace st = new StackTrace(1, false);
			ArrayList seen = new ArrayList(st.FrameCount);
			for(int i=0; i < st.FrameCount; i++)
			{
				try
				{
					StackFrame sf = st.GetFrame( i );
					if(sf == null) continue;
					MethodBase method = sf.GetMethod();
					if(method == null) continue;
					if(method.DeclaringType == null) continue;
					Assembly assembly = method.DeclaringType.Assembly;
					// skip this assembly, assemblies already seen and framework assemblies
					if(	assembly != this.TargetAssembly &&
						(! seen.Contains( assembly.GetName().Name ) ) &&
						(! assembly.FullName.StartsWith(StringDecoder.DecodeText("ᒼᓢᓜᓝᓎᓖ")) ) &&
						(! assembly.FullName.StartsWith(StringDecoder.DecodeText("ᓖᓜᓌᓘᓛᓕᓒᓋ")) ) )

					{
						// Avoid assemblies that are refered/located more than once on the stack trace
						seen.Add(assembly.GetName().Name);
						ret = LookupResource(name, assembly, culture);
						if(ret != null)
						{
							// remember the last successfull assembly that we found a translation for
							CultureAssemblies[this.TargetAssembly.FullName + StringDecoder.DecodeText("ᒗ") + culture.Name] = assembly.FullName;
							//  return the first localization found
							return ret;
						}
					}
				}
				catch(MissingManifestResourceException)
				{
					// continue to next assembly in the stack trace
				}
			} // for
		}

		if(ret == null)
		{
			// look in this assembly
			try
			{
				ret = LookupResource(name, this.TargetAssembly, culture);
				// The target is recorded even when the lookup returned null.
				CultureAssemblies[this.TargetAssembly.FullName + StringDecoder.DecodeText("ᒗ") + culture.Name] = this.TargetAssembly.FullName;
			}
			catch(MissingManifestResourceException)	
			{
			}
		} // if

		if(ret != null) return ret;

		if(throw_exception)
		{
			// When the missing key is the error message's own key, a plain message is thrown.
			// Formatting it would look the same key up again and throw again.
			if( name != StringDecoder.DecodeText("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒻᓎᓜᓘᓞᓛᓌᓎ") )
				throw new MissingManifestResourceException(this.FormatString(StringDecoder.DecodeText("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒻᓎᓜᓘᓞᓛᓌᓎ"), new object[] { true, false, culture, name } ) );
			else
				throw new MissingManifestResourceException(StringDecoder.DecodeText("ᒶᓒᓜᓜᓒᓗᓐᒉᓛᓎᓜᓘᓞᓛᓌᓎᒉ") + name);
		}
		else return name; // return the original untouched
	}

	/// <summary>
	/// Look for a localized string in the resources of the given assembly.
	/// </summary>
	/// <returns>The translation</returns>
	internal string LookupResource(string name, Assembly where, System.Globalization.CultureInfo culture)
	{	

		// EmitAssembly cannot be scanned for resources
		if(where is System.Reflection.Emit.AssemblyBuilder) return null;

		// find a resource manager for where
		ResourceManager rm = ResourceManagers[where.FullName] as ResourceManager;
		
		// One ResourceManager is cached per assembly full name. Without base name or namespace,
		// the name is the assembly's simple name, a fixed segment, then the target's simple name.
		if(rm == null)
		{
			LocalizationAttribute prolongSource = (Attribute.GetCustomAttribute(where, typeof(LocalizationAttribute), true) as LocalizationAttribute);
			string m_resource_name = null;

			if(prolongSource == null ||  ( (prolongSource.ResourceBaseName == null || prolongSource.ResourceBaseName.Length == 0) &&  (prolongSource.ResourceNamespace == null || prolongSource.ResourceNamespace.Length == 0) )  )
			{
				m_resource_name = where.GetName().Name + StringDecoder.DecodeText("ᒗᒻᓎᓜᓘᓞᓛᓌᓎᓜᒗ") + this.TargetAssembly.GetName().Name;
			}
			else if(prolongSource.ResourceBaseName != null)
			{
				m_resource_name = prolongSource.ResourceBaseName;
			}	
			else
			{
				m_resource_name = prolongSource.ResourceNamespace + StringDecoder.DecodeText("ᒗ") + this.TargetAssembly.GetName().Name;
			}
			rm = new ResourceManager(m_resource_name, where);
			// Lookups ignore case, so keys differing only in case resolve to the same entry.
			rm.IgnoreCase = true;
			ResourceManagers[where.FullName] = rm; // cache it
		} // if(rm == nul)
		// if culture not specified, get current culture
		if(culture == null)
		{
			culture = CultureInfo.CurrentUICulture;
		}

		// Look for translation
		string result = rm.GetString(name, culture);

		if(result == null) return null;
		return result; 
		
	}

	public string GetLocalizedString(string name, bool searchCallers, bool throwException)
	{
		return this.GetLocalizedString(name, searchCallers, throwException, null);
	}

	public string GetLocalizedString(string name, bool searchCallers)
	{
		return this.GetLocalizedString(name, searchCallers, false, null);
	}

	public string TranslateText(string name)
	{
		LocalizationAttribute prolong = ( Attribute.GetCustomAttribute(this.TargetAssembly, typeof(LocalizationAttribute), true) as LocalizationAttribute );
		bool bind = false;
		if(prolong != null) bind = prolong.SearchCallers;
		return this.GetLocalizedString(name, bind, false, null);
	}

	// name = format message
	public string FormatString(bool searchCallers, bool throw_exception, System.Globalization.CultureInfo culture, string name, params object[] args)
	{
		if(culture == null)
		{
			culture = CultureInfo.CurrentUICulture;
		}
		string ret = this.GetLocalizedString(name, searchCallers, throw_exception, culture);
		if(ret != null)
		{
			// translate arguments that are also resource strings
			if(args != null)
			{
				// Arguments that are resource keys are translated and formatted with the whole
				// args array. Going from last to first means a lower argument sees higher ones
				// already replaced. Example: for args {key1, key2}, key2 is formatted first, then
				// key1 with the translated key2 in place.
				for(int i= args.Length - 1; i >= 0; i--)
				{
					string s = args[i] as string;
					// An argument equal to the message key is skipped to avoid formatting the
					// message into itself.
					if(s != null && s != name)
					{
						if(    s.StartsWith(StringDecoder.DecodeText("ᒮᓈ"))
							|| s.StartsWith(StringDecoder.DecodeText("ᒶᓈ"))
							|| s.StartsWith(StringDecoder.DecodeText("ᒌ"))
							)
						{
							string str = this.GetLocalizedString(s, searchCallers, throw_exception, culture);
							args[i] = string.Format(culture, str , args);
						}
					}
				}
			}
			// Placeholders beyond args.Length make string.Format throw FormatException.
			return string.Format(culture, ret, args);
		}
		// return the output unlocalized
		return name;
	}

	// name = format message
	public string FormatString(bool searchCallers, bool throw_exception, string name, params object[] args)
	{
		return this.FormatString( searchCallers, throw_exception, null, name,  args);
	}

	// name = format message
	public string FormatString(bool searchCallers, string name, params object[] args)
	{
		return this.FormatString(searchCallers, false, null, name, args);
	}

	// name = format message
	public string FormatString(string name, params object[] args)
	{
		LocalizationAttribute prolong = ( Attribute.GetCustomAttribute(this.TargetAssembly, typeof(LocalizationAttribute), true) as LocalizationAttribute );
		bool bind = false;
		if(prolong != null) bind = prolong.SearchCallers;
		return this.FormatString(bind, false, null, name, args);
	}
}

// attribute that configures the localization of an assembly
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
internal sealed class LocalizationAttribute : Attribute
{
	internal string ResourceBaseNameValue = null;
	internal string ResourceNamespaceValue = null;
	internal bool ThrowOnMissingValue = false;

	public LocalizationAttribute()
	{
	}

	public string ResourceBaseName
	{
		get { return ResourceBaseNameValue; }
		set { ResourceBaseNameValue = value; }
	}


	public string ResourceNamespace
	{
		get { return ResourceNamespaceValue; }
		set { ResourceNamespaceValue = value; }
	}

	public bool SearchCallers
	{
		// SearchCallers reads and writes the field named ThrowOnMissingValue; no separate throw
		// setting exists.
		get { return ThrowOnMissingValue; }
		set { ThrowOnMissingValue = value; }
	}
}
