using System;
using System.Collections;
using System.Collections.Specialized;			// for NVC
using System.Windows.Forms;

using Elrora.Licensing;

/// <summary>
/// Typed wrapper over the List store. Entries keep insertion order, the same instance may be added
/// more than once, and Remove and IndexOf find entries by equality.
/// </summary>
class CustomFieldCollection
	: ICollectionValidation
{	// similar to StringCollection
	//
	// *************************************************************
	//	<summary>
	//  CustomFieldCollection just sets us up
	//  </summary>
	// *************************************************************
	//
	public CustomFieldCollection()
	{	// nothing to do
	}

	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public CustomField this[int index]
	{	// get/set
		get
		{
			// The as cast yields null for any entry that is not a CustomField, instead of
			// throwing.
			return List[index] as CustomField;
		}

		set
		{
			List[index] = value;
		}
	}
	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public void AddField(CustomField value)
	{
		List.Add(value);
	}
	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public void InsertField(int index, CustomField value)
	{
        // Follows IList.Insert rules: the index may equal Count to append, and anything beyond
        // that throws.
        List.Insert(index, value);
	}
	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public void RemoveField(CustomField Value)
	{
		// Removes only the first matching entry. A value that is not present is ignored.
		List.Remove(Value);
	}
	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public void CopyFieldsTo(CustomField[] array, int index)
	{
        List.CopyTo(array, index);
	}
	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public int IndexOfField(CustomField Value)
	{
		// Returns -1 when the value is not present.
		return(List.IndexOf(Value));
	}
	//
	// *************************************************************
	//	<summary>
	//  These are the functions that make StringCollections so second
	//  to none.  We have to wrap them all up here.  YUCK!
	//  </summary>
	// *************************************************************
	//
	public bool ContainsField(CustomField Value)
	{
		return (List.Contains(Value));
	}
}
