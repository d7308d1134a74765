using System.Collections.Specialized;			// for NVC
using System.ComponentModel;
using System.Windows.Forms;

using Elrora.Licensing;

/// <summary>
/// Describes one extra registration field: its key, an optional label and a data type that defaults
/// to Text.
/// </summary>
class CustomField
{
	internal	CustomFieldType		FieldTypeValue		= CustomFieldType.Text;

	internal	string				NameValue			= null;
	internal	string				DisplayNameValue	= null;


	//
	// *************************************************************
	//	<summary>
	//  Default constructor
	//  </summary>
	// *************************************************************
	public CustomField()
	{
	}
	//
	// *************************************************************
	//	<summary>
	//  Constructor for us lusers
	//  </summary>
	// *************************************************************
	public CustomField(string name, string displayName, CustomFieldType fieldType)
	{
		Name = name;
		DisplayName = displayName;
		FieldType = fieldType;
	}
	//
	// *************************************************************
	//	<summary>
	//  Fieldname of where the value is retrieved from
	//  </summary>
	// *************************************************************
	//
	public string Name
	{	// getter
		get
		{
			return NameValue;
		}

		// setter
		set
		{
			NameValue = value;
		}
	}
	//
	// *************************************************************
	//	<summary>
	//  Friendlyname to show the user
	//  </summary>
	// *************************************************************
	//
	public string DisplayName
	{	// getter
		get
		{
			return DisplayNameValue;
		}

		// setter
		set
		{
			DisplayNameValue = value;
		}
	}
	//
	// *************************************************************
	//	<summary>
	//  Kind of data the field holds
	//  </summary>
	// *************************************************************
	//
	public CustomFieldType FieldType
	{	// getter
		get
		{
			return FieldTypeValue;
		}

		// setter
		set
		{
			FieldTypeValue = value;
		}
	}
	//
	// *************************************************************
	//	<summary>
	//  ToString function, returns the field name when
	//  there is one
	//  </summary>
	// *************************************************************
	public override string ToString()
	{
		if (Name != null)
		{
			return Name;
		}

		return base.ToString ();
	}

}
