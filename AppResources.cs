using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

/// <summary>
/// The program's shared resources: settings in the registry under HKEY_CURRENT_USER, stored values
/// encoded for the user, the images and icons the forms use (blank placeholders: the program ships
/// no art), the data files it keeps in its folders, its help, and the network check.
/// </summary>
internal class AppResources
{
	/// <summary>Per-user folder for the log, the data files and exported files; it ends with a separator.</summary>
	internal static readonly string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRALERIX") + Path.DirectorySeparatorChar;

	/// <summary>Folder of the help pages, beside the program; it ends with a separator.</summary>
	internal static readonly string HelpFolder = Path.Combine(Application.StartupPath, "Help") + Path.DirectorySeparatorChar;

	/// <summary>The registry keys the program has read or written, for the settings export.</summary>
	internal static readonly List<string> SettingKeys = new List<string>();

	/// <summary>
	/// Reads a stored setting. A kind of 0 reads a text value and gives "" when nothing is stored;
	/// any other number is the default of a number value.
	/// </summary>
	internal static object ReadSetting(string key, string name, int kind)
	{
		NoteKey(key);
		object fallback = kind == 0 ? "" : kind;
		using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(key))
		{
			object value = registryKey == null ? null : registryKey.GetValue(name);
			if (value == null)
				return fallback;
			return kind == 0 ? value.ToString() : value;
		}
	}

	internal static void WriteSetting(string key, string name, object value)
	{
		NoteKey(key);
		// Not through a key opened and closed here: under Mono the open keys of one path share a handle, and
		// closing one would close the key a caller holds open on that path.
		Registry.SetValue(Registry.CurrentUser.Name + "\\" + key, name, value);
	}

	internal static void NoteKey(string key)
	{
		lock (SettingKeys)
		{
			if (!SettingKeys.Contains(key))
				SettingKeys.Add(key);
		}
	}

	/// <summary>Encodes a value for storing, for this user only; bound to this machine as well when machineBound.</summary>
	internal static string EncodeValue(string text, bool machineBound)
	{
		return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), Entropy(machineBound), DataProtectionScope.CurrentUser));
	}

	/// <summary>Decodes a value EncodeValue stored; "" when it can't be decoded here.</summary>
	internal static string euw(string text, bool machineBound)
	{
		try
		{
			return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), Entropy(machineBound), DataProtectionScope.CurrentUser));
		}
		catch (Exception)
		{
			return "";
		}
	}

	internal static byte[] Entropy(bool machineBound)
	{
		return Encoding.UTF8.GetBytes(machineBound ? "BRALERIX@" + Environment.MachineName : "BRALERIX");
	}

	internal static Image Blank()
	{
		return new Bitmap(16, 16);
	}

	/// <summary>A named image: the file of that name beside the program when there is one, else a blank placeholder.</summary>
	internal static Image GetImage(string name)
	{
		string file = Path.Combine(Application.StartupPath, name);
		return File.Exists(file) ? Image.FromFile(file) : Blank();
	}

	internal static readonly Image ala = Blank();
	internal static readonly Image alb = Blank();
	internal static readonly Image alc = Blank();
	internal static readonly Image ald = Blank();
	internal static readonly Image ale = Blank();
	internal static readonly Image alg = Blank();
	internal static readonly Image alh = Blank();
	internal static readonly Image ali = Blank();
	internal static readonly Image alk = Blank();
	internal static readonly Image all = Blank();
	internal static readonly Image alm = Blank();
	internal static readonly Image aln = Blank();
	internal static readonly Image alo = Blank();
	internal static readonly Image alp = Blank();
	internal static readonly Image alq = Blank();
	internal static readonly Image als = Blank();
	internal static readonly Image alt = Blank();
	internal static readonly Image alu = Blank();
	internal static readonly Image alw = Blank();
	internal static readonly Image alx = Blank();
	internal static readonly Image akx = Blank();
	internal static readonly Image akz = Blank();
	internal static readonly Image ActiveImage = Blank();
	internal static readonly Image ReadyImage = Blank();
	internal static readonly Image BusyImage = Blank();
	internal static readonly Image ArrowActive = Blank();
	internal static readonly Image ArrowInactive = Blank();
	internal static readonly Image StopActive = Blank();
	internal static readonly Image StopInactive = Blank();
	internal static readonly Image TabBackground = Blank();
	internal static readonly Image MainBackground = Blank();
	internal static readonly Image FormBackground = Blank();
	internal static readonly Image DialogBackground = Blank();
	internal static readonly Image BackgroundImage = Blank();
	internal static readonly Image BackgroundImageSmall = Blank();
	internal static readonly Image backImage = Blank();
	internal static readonly Image calenderback = Blank();

	internal static Icon akw { get { return SystemIcons.Application; } }
	internal static Icon AppIcon { get { return SystemIcons.Application; } }
	internal static Icon ApplicationIcon { get { return SystemIcons.Application; } }
	internal static Icon MainIcon { get { return SystemIcons.Application; } }
	internal static Icon FormIcon { get { return SystemIcons.Application; } }
	internal static Icon formIcon { get { return SystemIcons.Application; } }
	internal static Icon Icon { get { return SystemIcons.Application; } }
	internal static Icon Stocks { get { return SystemIcons.Application; } }

	/// <summary>The folder can be written to: it is created when missing.</summary>
	internal static bool EnsureFolder(string folder)
	{
		if (string.IsNullOrEmpty(folder))
			return false;
		try
		{
			Directory.CreateDirectory(folder);
			return true;
		}
		catch (Exception ex)
		{
			Logger.Log("Folder not usable: " + folder + " " + ex.Message);
			return false;
		}
	}

	internal static bool DataFileExists(string folder, string file)
	{
		return !string.IsNullOrEmpty(folder) && File.Exists(folder + file);
	}

	/// <summary>
	/// The data file is in the folder: when missing, it is written from the program's embedded file of
	/// that name (kept under the resource folder named). False when it is neither there nor shipped.
	/// </summary>
	internal static bool EnsureDataFile(string folder, string file, string resourceFolder)
	{
		if (DataFileExists(folder, file))
			return true;
		Assembly assembly = typeof(AppResources).Assembly;
		foreach (string resource in assembly.GetManifestResourceNames())
		{
			if (!resource.EndsWith("." + file, StringComparison.OrdinalIgnoreCase) || !EnsureFolder(folder))
				continue;
			using (Stream input = assembly.GetManifestResourceStream(resource))
			using (Stream output = File.Create(folder + file))
			{
				input.CopyTo(output);
			}
			return true;
		}
		return false;
	}

	/// <summary>Opens a help page: a web address as it is, else the page of that name in the help folder. Gives what it opened.</summary>
	internal static string ShowHelpTopic(string topic)
	{
		string target = topic.Contains("://") ? topic : HelpFolder + topic;
		try
		{
			if (target == topic || File.Exists(target))
				Process.Start(target);
			else
				Logger.Log("Help page not found: " + target);
		}
		catch (Exception ex)
		{
			Logger.Log("Help page not opened: " + target + " " + ex.Message);
		}
		return target;
	}

	/// <summary>
	/// Round trip to the network-check host in ms (appSettings key NetworkCheckHost); over 90000000
	/// when it can't be reached. With ping false, only whether any network is up is checked.
	/// </summary>
	internal long MeasureNetworkDelay(bool ping)
	{
		const long unreachable = 99999999L;
		try
		{
			if (!NetworkInterface.GetIsNetworkAvailable())
				return unreachable;
			if (!ping)
				return 0;
			string host = ConfigurationManager.AppSettings["NetworkCheckHost"] ?? "localhost";
			PingReply reply = new Ping().Send(host, 3000);
			return reply.Status == IPStatus.Success ? reply.RoundtripTime : unreachable;
		}
		catch (Exception ex)
		{
			Logger.Log("Network check failed: " + ex.Message);
			return unreachable;
		}
	}

	/// <summary>Writes the settings export (the program's stored settings and licence key) and a copy of the log, for a support mail.</summary>
	internal void WriteSupportExport(string configPath, string logPath, System.ComponentModel.License license)
	{
		using (XmlTextWriter writer = new XmlTextWriter(configPath, Encoding.UTF8))
		{
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement("Config");
			writer.WriteElementString("License", license == null ? "" : license.LicenseKey);
			lock (SettingKeys)
			{
				foreach (string key in SettingKeys)
				{
					using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(key))
					{
						if (registryKey == null)
							continue;
						writer.WriteStartElement("Key");
						writer.WriteAttributeString("path", key);
						foreach (string name in registryKey.GetValueNames())
						{
							writer.WriteStartElement("Value");
							writer.WriteAttributeString("name", name);
							writer.WriteString(Convert.ToString(registryKey.GetValue(name)));
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
				}
			}
			writer.WriteEndElement();
		}
		new Logger().Flush();
		if (Path.GetFullPath(logPath) != Path.GetFullPath(Logger.FilePath) && File.Exists(Logger.FilePath))
			File.Copy(Logger.FilePath, logPath, true);
		else if (!File.Exists(logPath))
			File.WriteAllText(logPath, "");
	}
}
