/*
 * A license constraint of type "reference" passes only when some calling assembly has the required
 * name in its full name, after a marker. Callers are taken from the stack and exclude the
 * protected type, its assembly, the assembly holding ProtectedLicense and the core library. The
 * required name is read from the "reference" XML attribute through ComputeHash, returned by
 * GetLicense and written back by SaveToXml. Granted turns a failed Validate into a
 * LicenseException that carries the message Validate appended to the parent license.
 */
using System;
using System.ComponentModel;
using System.Reflection;

internal class AssemblyLicense : LicenseLimit {
	/// <summary>
	/// Name compared against the text cut from each caller's full name; while it is null the
	/// compare never returns 0 for a cut name, so Validate cannot succeed.
	/// </summary>
	internal String RequiredAssemblyName = null;

	[System.Runtime.CompilerServices.SpecialName()]
	public new String GetLicense() {
		return RequiredAssemblyName;
	}

	[System.Runtime.CompilerServices.SpecialName()]
	public void ComputeHash(String value) {
		ReleaseLicense();
		RequiredAssemblyName = value;
	}
	public override string Description {
		get {
			return LocalizationManager.Instance.TranslateText("sdt.constraint.reference.desc");
		}
	}
	public override string Name {
		get {
			return "reference";
		}
	}
	public override bool Validate(LicenseContext context, Type type, object instance) {

		// scan through stack trace. as soon as we find a caller assembly carrying the expected name we stop.
		System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(6, false);
		// Holds full names already examined, so each assembly is tested at most once however many
		// frames it has.
		System.Collections.ArrayList assemblies = new System.Collections.ArrayList(trace.FrameCount);

		for (int i = 0; i < trace.FrameCount; i++) {
			try {
				System.Diagnostics.StackFrame frame = trace.GetFrame(i);
				MethodBase meth = frame.GetMethod();
				System.Type testType = meth.DeclaringType;
				if ( testType == type ) {
					continue;
				}
				Assembly testAssembly = testType.Assembly;
				if ( testAssembly == type.Assembly ) {
					continue;
				}

				// An assembly is recorded before the two library checks below, so later frames
				// from those libraries also stop here.
				if ( assemblies.Contains(testAssembly.FullName) ) {
					continue;
				}
				assemblies.Add(testAssembly.FullName);

				if (testAssembly == typeof(ProtectedLicense).Assembly ) {
					continue;
				}
				if (testAssembly == typeof(System.Object).Assembly ) {
					continue;
				}


				// it's someone else
				Assembly asm = meth.DeclaringType.Assembly;
				
				// look for a specific signature, as soon as we find it we're done.
				System.String fullname = asm.FullName;
				System.String shortname = null;
				// If the marker is found at index 10, cutting starts at 25 and runs to the next
				// comma or, with no comma, to the end of the full name.
				int start = fullname.IndexOf(LocalizationManager.Instance.TranslateText("registered.to"));
				System.Int32 end = 0;
				if ( start > -1 ) {
					start += 15; // add length of the word above
					end = fullname.IndexOf(',', start);
					if ( end > -1 ) {
						shortname = fullname.Substring(start, end-start);
					} else {
						shortname = fullname.Substring( start );
					}
					// Case-sensitive invariant compare; any exception in a frame, such as a method
					// without a declaring type, skips only that frame.
					if (String.Compare(GetLicense(), shortname, false, System.Globalization.CultureInfo.InvariantCulture) == 0) {
						return true;
					}
				}
			} catch {}
		}

		// Reached only when no frame matched; names the display company, or a localized fallback
		// when it is empty, together with the required name.
		base.GetLicense().AppendValidationMessage( LocalizationManager.Instance.FormatString("sdt.error.reference.notreferenced", base.GetLicense().GetDisplayCompany() != null && base.GetLicense().GetDisplayCompany().Length > 0 ? base.GetLicense().GetDisplayCompany() : LocalizationManager.Instance.TranslateText("sdt.component"), RequiredAssemblyName ));

		return false;
	}
	public override void Granted(LicenseContext context, Type type, object instance) {
		if (!Validate(context, type, instance))	{
			throw new LicenseException(type, instance, base.GetLicense().GetValidationMessage());
		}
	}
	public override bool LoadFromXml(System.Xml.XmlNode node) {
		// A node without a type attribute throws here instead of returning false.
		if (String.Compare(node.Attributes["type"].Value, "reference", false, System.Globalization.CultureInfo.InvariantCulture) != 0) {
			return false;
		}

		// With no reference attribute the previous required name is kept.
		if ( node.Attributes["reference"] != null) {
			ComputeHash( node.Attributes["reference"].Value );
		}

		return true;
	}

	public override System.Xml.XmlNode SaveToXml(System.Xml.XmlNode parent) {
		System.Xml.XmlNode e = parent.OwnerDocument.CreateElement("constraint");

		System.Xml.XmlAttribute a = parent.OwnerDocument.CreateAttribute("type");
		a.Value = "reference";
		e.Attributes.Append(a);

		a = parent.OwnerDocument.CreateAttribute("reference");
		a.Value = GetLicense();
		e.Attributes.Append(a);

		parent.AppendChild(e);
		return e;
	}
}
