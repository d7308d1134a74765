namespace ErrorTrapper
{
	using System;
	using System.Collections.Specialized;
	using System.Configuration;

	/// <summary>
	/// Holds settings for ErrorTrapper
	/// </summary>
	public class ErrorTrapperSettings
	{
		private string __exType = string.Empty;
		private bool __showUi = true;
		private string __uiLabel = "Error in Application!";
		private string __uiIntro = "The application has thrown an exception. Would you like to report it?";

		internal ErrorTrapperSettings(string exceptionHandlerType, bool showUi,
			string intro, string label)
		{
			__exType = exceptionHandlerType;
			__showUi = showUi;

			// Empty config values mean "use the default text"; a null value still overrides the
			// default, because only the empty string is compared.
			if (intro != string.Empty)
			{
				__uiIntro = intro;
			}

			if (label != string.Empty)
			{
				__uiLabel = label;
			}
		}

		/// <summary>
		/// Gets a value indicating whether to show UI.
		/// </summary>
		/// <value><c>true</c> if show UI; otherwise, <c>false</c>.</value>
		public bool ShowUi
		{
			get
			{
				return __showUi;
			}
		}

		/// <summary>
		/// Gets the UI label.
		/// </summary>
		/// <value>The UI label.</value>
		public string UILabel
		{
			get
			{
				return __uiLabel;
			}
		}

		/// <summary>
		/// Gets the UI introduction.
		/// </summary>
		/// <value>The UI introduction.</value>
		public string UIIntro
		{
			get
			{
				return __uiIntro;
			}
		}

		/// <summary>
		/// Gets the exception handler.
		/// </summary>
		/// <value>The exception handler.</value>
		public Type ExceptionHandler
		{
			get
			{
				// Resolution happens on every read; an assembly-qualified name is needed for types
				// outside this assembly and mscorlib, otherwise the result is null.
				Type exceptionHandler = Type.GetType(__exType);
				return exceptionHandler;
			}
		}

		/// <summary>
		/// Gets the settings.
		/// </summary>
		public static ErrorTrapperSettings GetSettings()
		{
			string typeIdentifier = string.Empty;
			bool showUi = true;
			string label = string.Empty;
			string intro = string.Empty;

			// A missing "ErrorTrapper" section makes config null and no settings are returned; a
			// different section handler type makes the cast throw.
			NameValueCollection config =
				(NameValueCollection)ConfigurationSettings.GetConfig("ErrorTrapper");
			if (config == null)
			{
				// No section... quit
				return null;
			}

			// When a key appears several times, only the first value is used.
			if (config.GetValues("exceptionHandlerType") == null ||
				config.GetValues("exceptionHandlerType").Length < 1)
			{
				// No type specified... quit
				return null;
			}

			typeIdentifier = config.GetValues("exceptionHandlerType")[0];

			// Use defaults if any of the remaining values are not present
			if (config.GetValues("showUI") != null && config.GetValues("showUI").Length > 0)
			{
				// Only "true" or "false" (case-insensitive, surrounding whitespace allowed) parse;
				// anything else throws FormatException.
				showUi = bool.Parse(config.GetValues("showUI")[0]);
			}

			if (config.GetValues("uiLabel") != null && config.GetValues("uiLabel").Length > 0)
			{
				label = config.GetValues("uiLabel")[0];
			}

			if (config.GetValues("uiIntro") != null && config.GetValues("uiIntro").Length > 0)
			{
				intro = config.GetValues("uiIntro")[0];
			}

			ErrorTrapperSettings settings = new ErrorTrapperSettings(typeIdentifier, showUi,
				intro, label);
			return settings;
		}
	}
}
