using System;
using System.Reflection;

/// <summary>
/// Reads a product's details from the attributes of the assembly that holds a type.
/// </summary>
internal class AssemblyProductReader
{
	public static ProductInfo GetProductInfo(Type type)
	{
		Assembly assembly = type.Assembly;
		ProductInfo info = new ProductInfo();
		AssemblyProductAttribute product = Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
		AssemblyCompanyAttribute company = Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
		AssemblyCopyrightAttribute copyright = Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
		info.ProductName = product == null ? assembly.GetName().Name : product.Product;
		info.Version = assembly.GetName().Version.ToString();
		info.PublisherName = company == null ? null : company.Company;
		info.Contact = copyright == null ? null : copyright.Copyright;
		return info;
	}
}
