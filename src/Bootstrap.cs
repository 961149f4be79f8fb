using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Lorvirix;
using Lorvirix.Configuration;
using Lorvirix.Security;

internal static partial class Bootstrap
{
    static Stopwatch licenseTimer;
    public static object SyncLock = new object();
    static Random random = new Random();
    static bool checkAllowed = true;
    static bool licensed = false;
    static string logPath = ResourceStrings.abp(-1266326861);

    public static List<Tuple<string, bool>> pendingMessages = new List<Tuple<string, bool>>();

    public static bool IsCheckAllowed()
    {
        return checkAllowed;
    }
    public static void SetCheckAllowed(bool allowed)
    {
        checkAllowed = allowed;
    }

    public static bool IsLicensed()
    {
        return licensed;
    }

    [STAThread]
    public static void Main()
    {
        Start();
    }

    public static void Start()
    {
        Log(ResourceStrings.abp(-1266326877));

        AssemblyResolver.Activate();
        if (HandlerHolder.Handler == null)
        {
            HandlerHolder.Handler = new Action(HandlerHolder.Instance.InitializeVisualStyles);
        }
        HandlerHolder.Handler.Invoke();
        AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        Log(ResourceStrings.abp(-1266326891));

        StartLicenseTimer();

        Run();
    }

    internal static void CheckLicense()
    {
        Log(ResourceStrings.abp(-1266326907));

        lock (Bootstrap.SyncLock)
        {
            var checkDue = false;
            if (Bootstrap.checkAllowed == true)
            {
                Bootstrap.checkAllowed = false;
                checkDue = true;
            }
            else
            {
                checkDue = Bootstrap.IsCheckDue();
            }

            if (checkDue == true)
            {
                Bootstrap.licensed = false;
                var license = MainApplication.GetLicense();
                if (license.IsExpired == true && Bootstrap.EvaluateLicense(license) == false)
                {
                    if (ExportController.GetInstance() == null)
                    {
                        Bootstrap.pendingMessages.Add(new Tuple<string, bool>(string.Format(ResourceStrings.abp(-1266349468), license.Status), true));
                    }
                    throw new Exception(string.Format(ResourceStrings.abp(-1266349468), license.Status));
                }

                if (license.IsValid == false && Bootstrap.EvaluateLicense(license) == false)
                {
                    if (ExportController.GetInstance() == null)
                    {
                        Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.abp(-1266349420), true));
                    }
                    throw new Exception(ResourceStrings.abp(-1266349420));
                }

                if (license.IsFulfilled == false)
                {
                    Bootstrap.EvaluateLicense(license);
                }
                Bootstrap.licensed = true;
            }
        }

        Log(ResourceStrings.abp(-1266327178));
    }

    static void Log(string message)
    {
        if (File.Exists(Bootstrap.logPath))
        {
            try
            {
                File.AppendAllText(Bootstrap.logPath, message + Environment.NewLine);
            }
            catch (Exception exception)
            {
                var text = exception.ToString();
                Console.WriteLine(text);
            }
        }
    }
    static bool EvaluateLicense(Lorvirix.ILicense license)
    {
        var handled = false;

        if ((license.Status & Lorvirix.LicenseStatus.UsageDaysExceeded) == Lorvirix.LicenseStatus.UsageDaysExceeded ||
            license.RemainingUsageDays == 0)
        {
            if (ExportController.GetInstance() == null)
            {
                Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.abp(-1266349795), true));
            }
            handled = true;
            throw new Exception(ResourceStrings.abp(-1266349795));
        }
        if ((license.Status & Lorvirix.LicenseStatus.MachineCodeInvalid) == Lorvirix.LicenseStatus.MachineCodeInvalid)
        {
            if (ExportController.GetInstance() == null)
            {
                Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.abp(-1266349592), true));
            }
            handled = true;
            throw new Exception(ResourceStrings.abp(-1266349592));
        }
        if ((license.Status & Lorvirix.LicenseStatus.InstancesExceeded) == Lorvirix.LicenseStatus.InstancesExceeded)
        {
            if (ExportController.GetInstance() == null)
            {
                Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.abp(-1266349980), true));
            }
            handled = true;
            throw new Exception(ResourceStrings.abp(-1266349980));
        }

        if ((license.Status & Lorvirix.LicenseStatus.SupportExpired) == Lorvirix.LicenseStatus.SupportExpired)
        {
            if (ExportController.GetInstance() == null)
            {
                Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.abp(-1266349835), true));
            }
            throw new Exception(ResourceStrings.abp(-1266349835));
        }

        if ((license.Status & Lorvirix.LicenseStatus.Expired) == Lorvirix.LicenseStatus.Expired)
        {
            if (ExportController.GetInstance() == null)
            {
                Bootstrap.pendingMessages.Add(new Tuple<string, bool>(ResourceStrings.abp(-1266348286), true));
            }
            throw new Exception(ResourceStrings.abp(-1266348286));
        }

        return handled;
    }

    static void StartLicenseTimer()
    {
        Bootstrap.licenseTimer = new Stopwatch();
        Bootstrap.licenseTimer.Start();
    }
    static bool IsCheckDue()
    {
        var due = false;

        int threshold = Bootstrap.random.Next(60000, 120000);

        if (Bootstrap.licenseTimer.ElapsedMilliseconds >= threshold)
        {
            due = true;
            Bootstrap.licenseTimer.Restart();
        }

        return due;
    }

    static void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
    {
        Bootstrap.HandleException((Exception)args.ExceptionObject);
    }
    static void HandleException(Exception exception)
    {
        var application = LorvirixApplication.Root;
        if (application != null)
        {
            if (WindowsUser.HasElevatedPrivileges)
            {
                application.EventLog.WriteEntry(ResourceStrings.abp(-1266327202) + exception.ToString(), EventLogEntryType.Error);
            }
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), ResourceStrings.abp(-1266327230));

            if (Directory.Exists(directory) == false)
            {
                Directory.CreateDirectory(directory);
            }

            var now = DateTime.Now;
            string reportPath = Path.Combine(directory, now.ToString(ResourceStrings.abp(-1266324191)) + ResourceStrings.abp(-1266327257));

            string report = string.Empty;
            while (exception != null)
            {
                report += ResourceStrings.abp(-1266327268) + exception.ToString();
                exception = exception.InnerException;
            }
            File.WriteAllText(reportPath, report, System.Text.Encoding.UTF8);
            CenteredMessageBox.ShowMessage(ResourceStrings.abp(-1266327277) + reportPath + ResourceStrings.abp(-1266327079), ResourceStrings.abp(-1266327103), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    static void Run()
    {
        try
        {
            var arguments = new Lorvirix.Configuration.ArgumentsBase(Array.Empty<string>());
            if (string.IsNullOrWhiteSpace(arguments.RemoveLicenseCode) == false)
            {
                MainApplication.GetLicenseCode().Remove();
            }

            if (string.IsNullOrEmpty(arguments.ApplyLicenseCode) == false)
            {
                MainApplication.GetLicenseCode().Apply(arguments.ApplyLicenseCode);
            }

            if (arguments.IsUserAccountControlMode == false)
            {
                var mainApplication = new MainApplication();
                mainApplication.Run();
            }
        }
        catch (Exception exception)
        {
            Bootstrap.HandleException(exception);
        }
    }

    [Serializable]
    private sealed partial class HandlerHolder
    {
        public static Action Handler;
        public static readonly HandlerHolder Instance = new HandlerHolder();

        internal void InitializeVisualStyles()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
