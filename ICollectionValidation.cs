using System;
using System.Collections;

/// <summary>
/// Base of the licence collections: a list that can be made read-only, after which every change
/// throws.
/// </summary>
[Serializable]
internal abstract class ICollectionValidation : CollectionBase
{
	private bool readOnly = false;

	public bool IsReadOnly()
	{
		return readOnly;
	}

	public void MakeReadOnly()
	{
		readOnly = true;
	}

	protected override void OnValidate(object value)
	{
		ThrowIfReadOnly();
		base.OnValidate(value);
	}

	protected override void OnClear()
	{
		ThrowIfReadOnly();
	}

	private void ThrowIfReadOnly()
	{
		if (readOnly)
		{
			throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒵᓒᓌᓎᓗᓜᓎᒻᓎᓊᓍᒸᓗᓕᓢ"));
		}
	}
}
