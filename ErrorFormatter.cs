using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Turns licensing errors into text and shows them to the user.
/// </summary>
internal class ErrorFormatter
{
	/// <summary>
	/// The message of the exception and of each inner exception, one a line.
	/// </summary>
	public static string Format(Exception ex)
	{
		StringBuilder text = new StringBuilder();
		for (Exception current = ex; current != null; current = current.InnerException)
		{
			if (text.Length > 0)
			{
				text.Append(Environment.NewLine);
			}
			text.Append(current.Message);
		}
		return text.ToString();
	}

	/// <summary>
	/// Shows the message and the error under the name of the assembly it concerns.
	/// </summary>
	public static void a(string message, Exception ex, Assembly assembly)
	{
		MessageBox.Show(message + Environment.NewLine + Format(ex), assembly == null ? null : assembly.GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
	}

	/// <summary>
	/// Shows why the licence of the type was refused, under the name of its product.
	/// </summary>
	public static void ShowLicenseError(LicenseContext context, Type type, object instance, string message)
	{
		MessageBox.Show(message, type == null ? null : AssemblyProductReader.GetProductInfo(type).ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
	}
}
