/*
 * Contract for a group of license fields: set them from prefixed name-value pairs, check one
 * field, and write values into a sink.
 */
using System.Collections.Specialized;
using System.Resources;

using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Data.SqlClient;

internal interface ILicenseFieldSet
{
	bool ValidateField(string field);
	void AddValues(IValueSink values);
	void InitializeFields(string prefix, NameValueCollection values);
}
