using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Globalization;

internal class AnyLicense : LicenseGroup {
	public override string Description {
		get {
			return LocalizationManager.Instance.TranslateText("sdt.constraint.or.desc");
		}
	}
	public override string Name {
		get {
			return "or";
		}
	}
	public override void Granted(LicenseContext context, Type type, object instance) {
		foreach (LicenseLimit cons in GetLicense()) {
			try {
				// as soon as we find a 'good' one, we quit.
				cons.Granted(context, type, instance);
				return;
			} catch {
			}
		}

		// none passed, rethrow for license exception
		throw new LicenseException(type, instance, ((LicenseLimit)this).GetLicense().GetValidationMessage());
	}
	public override bool Validate(LicenseContext context, Type type, object instance) {

		// sort constraints so that GUI-based constraints are placed AT THE END.
		ArrayList guiConstraints = new ArrayList();
		ArrayList remoteConstraints = new ArrayList();
		bool validated = false;
		foreach (LicenseLimit cons in GetLicense()) {
			if (cons.GetLicense() == null) {
				cons.SetLicense(((LicenseLimit)this).GetLicense());
			}
			if (cons.IsGui) {
				guiConstraints.Add(cons);
			} else if ( cons.IsRemote ) {
				remoteConstraints.Add( cons );
			} else if (cons.Validate(context, type, instance)) {
				// as soon as we have a match, we're done
				validated = true;
				break;
			}
		}

		// non-gui failed, checked remote contraints
		if (!validated) {
			foreach (LicenseLimit cons in remoteConstraints) {
				if ( cons.IsGui ) {
					// queue for UI
					guiConstraints.Add( cons );
				} else if (cons.Validate(context, type, instance)) {
					// as soon as we have a match, we're done
					validated = true;
					break;
				}
			}
		}

		// no non-gui matches, now check gui contraints
		if (!validated) {
			foreach (LicenseLimit cons in guiConstraints) {
				if (cons.Validate(context, type, instance)) {
					// as soon as we have a match, we're done
					validated = true;
					break;
				}
			}
		}


		return validated;
	}

	public override string GetDetailsDescription() {
		StringBuilder	details = new StringBuilder();

		foreach (LicenseLimit cons in GetLicense()) {
			if ( details.Length > 0 ) {
				details.Append(Environment.NewLine);
			}

			details.AppendFormat(CultureInfo.InvariantCulture, "[{0}] {1}:" + Environment.NewLine + "{2}", cons.Name, cons.Description, cons.GetDetailsDescription() );
		}

		return details.ToString();
	}


}
