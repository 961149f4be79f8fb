using System;
using System.IO;
using System.Reflection;
using IPS7Lnk.Advanced;
using Lorvirix;
using Lorvirix.UI.WinForms;

/// <summary>
/// The application with its licensing and main view.
/// </summary>
internal sealed class MainApplication : WinFormsApplication
{
    /// <summary>
    /// Product license.
    /// </summary>
    private static ILicense license;

    /// <summary>
    /// License code data source.
    /// </summary>
    private static LicenseCode licenseCode;

    /// <summary>
    /// License dongle data source.
    /// </summary>
    private static LicenseDongle licenseDongle;

    /// <summary>
    /// Path of the startup log file.
    /// </summary>
    private static string logFilePath;

    /// <summary>
    /// Cached assembly.
    /// </summary>
    private static Assembly assembly;

    /// <summary>
    /// Cached build date.
    /// </summary>
    private static DateTime? buildDate;

    /// <summary>
    /// Main view.
    /// </summary>
    private MainForm mainView;

    /// <summary>
    /// Initializes static members of the <see cref="MainApplication"/> class.
    /// </summary>
    static MainApplication()
    {
        logFilePath = ResourceStrings.Get(-1266326861);
        string codeKey = string.Empty;
        Log(ResourceStrings.Get(-1266326081));
        codeKey = ResourceStrings.Get(-1266326095);
        Licenser.LicenseKey = ResourceStrings.Get(-1266326446);
        licenseCode = new LicenseCode(ResourceStrings.Get(-1266329057), codeKey);
        licenseDongle = new LicenseDongle(120);
        licenseDongle.Changed += OnDongleChanged;
        license = new License(typeof(MainApplication).Assembly, new ILicenseDataSource[] { licenseCode, licenseDongle });
        Log(ResourceStrings.Get(-1266328888));
        try
        {
            Bootstrap.CheckLicense();
        }
        catch
        {
        }

        Log(ResourceStrings.Get(-1266328903));
    }

    /// <summary>
    /// Gets the main view.
    /// </summary>
    public override LorvirixView MainView
    {
        get
        {
            if (this.mainView == null)
            {
                this.mainView = new MainForm();
            }

            return this.mainView;
        }
    }

    /// <summary>
    /// Gets the product icon.
    /// </summary>
    public override object ProductIcon
    {
        get
        {
            return Resources2.GetBitmap03();
        }
    }

    /// <summary>
    /// Gets the product license.
    /// </summary>
    public override ILicense ProductLicense
    {
        get
        {
            return GetLicense();
        }
    }

    /// <summary>
    /// Gets the product retailer.
    /// </summary>
    public override ProductRetailer ProductRetailer
    {
        get
        {
            return ProductRetailer.TIS;
        }
    }

    /// <summary>
    /// Gets the application assembly.
    /// </summary>
    /// <returns>The assembly.</returns>
    public static Assembly GetAssembly()
    {
        if (assembly == null)
        {
            assembly = typeof(MainApplication).Assembly;
        }

        return assembly;
    }

    /// <summary>
    /// Gets the build date of the application.
    /// </summary>
    /// <returns>The build date.</returns>
    public static DateTime GetBuildDate()
    {
        if (!buildDate.HasValue)
        {
            buildDate = ReadLinkerTimestamp(GetAssembly().Location);
        }

        return buildDate.GetValueOrDefault();
    }

    /// <summary>
    /// Gets the product license.
    /// </summary>
    /// <returns>The license.</returns>
    public static ILicense GetLicense()
    {
        return license;
    }

    /// <summary>
    /// Gets the license code data source.
    /// </summary>
    /// <returns>The license code.</returns>
    public static LicenseCode GetLicenseCode()
    {
        return licenseCode;
    }

    /// <summary>
    /// Reads the linker time stamp from the header of a file.
    /// </summary>
    /// <param name="filePath">Path of the file.</param>
    /// <returns>Local build time.</returns>
    private static DateTime ReadLinkerTimestamp(string filePath)
    {
        byte[] buffer = new byte[2048];
        FileStream stream = null;
        try
        {
            stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            stream.Read(buffer, 0, 2048);
        }
        finally
        {
            if (stream != null)
            {
                stream.Close();
            }
        }

        DateTime time = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(BitConverter.ToInt32(buffer, BitConverter.ToInt32(buffer, 60) + 8));
        return time.Add(TimeZone.CurrentTimeZone.GetUtcOffset(time));
    }

    /// <summary>
    /// Reports a changed dongle state.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    private static void OnDongleChanged(object sender, EventArgs e)
    {
        ExportController controller = ExportController.GetInstance();
        LicenseDongle dongle = licenseDongle;
        if (controller != null)
        {
            if (dongle.Status == default(LicenseStatus))
            {
                controller.ShowMessage(ResourceStrings.Get(-1266328927), false, false, false);
            }
            else
            {
                controller.ShowMessage(ResourceStrings.Get(-1266328953) + dongle.Status + ResourceStrings.Get(-1266329248) + dongle.StatusText, true, false, false);
            }
        }
        else if (dongle.Status == default(LicenseStatus))
        {
            Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.Get(-1266328927), false));
        }
        else if (dongle.Status != LicenseStatus.Deactivated)
        {
            Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.Get(-1266328953) + dongle.Status + ResourceStrings.Get(-1266329248) + dongle.StatusText, true));
        }

        Bootstrap.SetCheckAllowed(true);
    }

    /// <summary>
    /// Appends a line to the startup log file, if it exists.
    /// </summary>
    /// <param name="message">Message to write.</param>
    private static void Log(string message)
    {
        if (File.Exists(logFilePath))
        {
            try
            {
                File.AppendAllText(logFilePath, message + Environment.NewLine);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
