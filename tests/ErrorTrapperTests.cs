using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ErrorTrapper;
using Xunit;

namespace BRALERIX.Tests
{
	/// <summary>Records what ErrorHandler hands to the configured reporter.</summary>
	public class RecordingReporter : IErrorReporter
	{
		public static Exception Reported;
		public bool ReportError(Exception exception) { Reported = exception; return true; }
	}

	/// <summary>Runs ErrorHandler inside an AppDomain whose config file the test writes.</summary>
	public class ErrorHandlerRun : MarshalByRefObject
	{
		public string Run(bool clickSend)
		{
			if (clickSend)
			{
				Timer timer = new Timer { Interval = 50 };
				timer.Tick += (s, e) =>
				{
					ErrorDisplayForm form = Application.OpenForms.OfType<ErrorDisplayForm>().FirstOrDefault();
					if (form == null)
						return;
					timer.Stop();
					((Button)typeof(ErrorDisplayForm).GetField("btnSend", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).PerformClick();
				};
				timer.Start();
			}
			try
			{
				ErrorHandler.HandleError(new InvalidOperationException("disk full"));
			}
			catch (ErrorTrapperException ex)
			{
				return "refused: " + ex.Message;
			}
			return RecordingReporter.Reported?.Message;
		}
	}

	public class ErrorTrapperTests
	{
		static string RunWithConfig(string handlerType, bool showUi)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
			File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><configSections>"
				+ "<section name=\"ErrorTrapper\" type=\"System.Configuration.NameValueSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" />"
				+ "</configSections><ErrorTrapper><add key=\"exceptionHandlerType\" value=\"" + handlerType + "\" />"
				+ "<add key=\"showUI\" value=\"" + (showUi ? "true" : "false") + "\" /></ErrorTrapper></configuration>");
			AppDomain domain = AppDomain.CreateDomain("errortrapper", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = config });
			try
			{
				ErrorHandlerRun run = (ErrorHandlerRun)domain.CreateInstanceAndUnwrap(typeof(ErrorHandlerRun).Assembly.FullName, typeof(ErrorHandlerRun).FullName);
				return run.Run(showUi);
			}
			finally
			{
				AppDomain.Unload(domain);
				File.Delete(config);
			}
		}

		[Fact]
		public void SendInTheErrorWindowReachesTheConfiguredReporter()
		{
			Assert.Equal("disk full", RunWithConfig(typeof(RecordingReporter).AssemblyQualifiedName, true));
		}

		[Fact]
		public void AHandlerTypeThatIsNoReporterIsRefused()
		{
			Assert.Equal("refused: Provided type does not implement IErrorReporter!", RunWithConfig(typeof(ErrorHandlerRun).AssemblyQualifiedName, false));
		}
	}
}
