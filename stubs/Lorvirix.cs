/*
 * Stand-in for the vendor's general framework (Lorvirix, Lorvirix.Globalization, .UI.WinForms,
 * .Dialogs, .Security, .Configuration, .ComponentModel), which no registry serves. Only the members
 * that the program calls, written from its calls. The licence types grant no licence: every licence
 * is invalid with a status that says why, no licence code is accepted and there is no key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Lorvirix
{
    public static class Guard
    {
        public static void DenyNull(object value, string name, bool allowEmpty = true)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }

    public static class CollectionHelper
    {
        public static void AddRange<T>(ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }

    public static class StringHelper
    {
        public static string Format(string format, object[] arguments)
        {
            return string.Format(format, arguments);
        }
    }

    public static class ControlExtensions
    {
        public static void SetDoubleBuffered(this Control control, bool enabled)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, enabled, null);
        }
    }

    [Flags]
    public enum LicenseStatus
    {
        None = 0,
        UsageDaysExceeded = 1,
        MachineCodeInvalid = 2,
        InstancesExceeded = 4,
        SupportExpired = 8,
        Expired = 16,
        Deactivated = 32
    }

    public enum Edition { None, Standard, Advanced, Expert }

    public enum ProductRetailer { None, TIS }

    public interface ILicenseDataSource
    {
    }

    public interface ILicense
    {
        bool IsExpired { get; }
        bool IsValid { get; }
        bool IsFulfilled { get; }
        LicenseStatus Status { get; }
        int RemainingUsageDays { get; }
        Edition Edition { get; }
        bool HasDateExpires { get; }
    }

    /// <summary>A licence that no data source can validate: it is always refused.</summary>
    public sealed class License : ILicense
    {
        public License(Assembly assembly, ILicenseDataSource[] sources)
        {
        }

        public bool IsExpired { get { return false; } }
        public bool IsValid { get { return false; } }
        public bool IsFulfilled { get { return false; } }
        public LicenseStatus Status { get { return LicenseStatus.Deactivated; } }
        public int RemainingUsageDays { get { return -1; } }
        public Edition Edition { get { return Edition.None; } }
        public bool HasDateExpires { get { return false; } }
    }

    /// <summary>A licence code store that accepts no code.</summary>
    public sealed class LicenseCode : ILicenseDataSource
    {
        public LicenseCode(string product, string key)
        {
        }

        public void Remove()
        {
        }

        public void Apply(string code)
        {
            throw new InvalidOperationException("The licence code was not accepted.");
        }

        public void Load()
        {
        }
    }

    /// <summary>A dongle watcher that never finds a dongle.</summary>
    public sealed class LicenseDongle : ILicenseDataSource
    {
        public LicenseDongle(int interval)
        {
        }

        public event EventHandler Changed;

        public LicenseStatus Status { get { return LicenseStatus.Deactivated; } }

        public string StatusText { get { return "No dongle found."; } }
    }

    public class LorvirixApplication
    {
        public static LorvirixApplication Root { get; protected set; }

        public EventLog EventLog { get; } = new EventLog("Application", ".", "S7ToExcel");
    }
}

namespace Lorvirix.UI.WinForms
{
    public class LorvirixView : Form
    {
    }

    public abstract class WinFormsApplication : LorvirixApplication
    {
        public abstract LorvirixView MainView { get; }
        public abstract object ProductIcon { get; }
        public abstract ILicense ProductLicense { get; }
        public abstract ProductRetailer ProductRetailer { get; }

        public void Run()
        {
            Root = this;
            Application.Run(MainView);
        }
    }
}

namespace Lorvirix.Globalization
{
    public interface ILocalizationProvider
    {
        string Retrieve(string key, CultureInfo culture, string fallback);
    }

    public static class LocalizationManager
    {
        private static readonly object SyncRoot = new object();
        private static CultureInfo culture = CultureInfo.CurrentUICulture;

        public static List<ILocalizationProvider> Providers { get; } = new List<ILocalizationProvider>();

        public static CultureInfo Culture
        {
            get { return culture; }
            set { culture = value ?? CultureInfo.InvariantCulture; }
        }

        public static string Localize(string text)
        {
            return Localize(text, null);
        }

        /// <summary>Asks each provider for the text in the current culture; falls back to the text.</summary>
        public static string Localize(string text, string context)
        {
            ILocalizationProvider[] providers;
            lock (SyncRoot)
            {
                providers = Providers.ToArray();
            }
            foreach (ILocalizationProvider provider in providers)
            {
                string result = provider.Retrieve(context ?? string.Empty, Culture, text);
                if (result != text)
                {
                    return result;
                }
            }
            return text;
        }
    }
}

namespace Lorvirix.Dialogs
{
    public enum LicenseDialogResult { OK, Cancel }

    public static class AboutDialog
    {
        public static void Show(ILicense license, string productName, object icon, ProductRetailer? retailer, Version version, string text)
        {
            var application = LorvirixApplication.Root as UI.WinForms.WinFormsApplication;
            license = license ?? application?.ProductLicense;
            productName = productName ?? Application.ProductName;
            version = version ?? Assembly.GetEntryAssembly()?.GetName().Version;
            MessageBox.Show(string.Format("{0} {1}\n{2}\nLicence: {3}", productName, version, text, license == null ? "-" : license.Status.ToString()), productName);
        }
    }

    public static class LicenseDialog
    {
        public static LicenseDialogResult Show(ILicense license, string productName, object icon, ProductRetailer? retailer, Version version)
        {
            var application = LorvirixApplication.Root as UI.WinForms.WinFormsApplication;
            license = license ?? application?.ProductLicense;
            string text = license == null ? "-" : string.Format("Valid: {0}\nStatus: {1}", license.IsValid, license.Status);
            return MessageBox.Show(text, productName ?? Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.OK ? LicenseDialogResult.OK : LicenseDialogResult.Cancel;
        }
    }
}

namespace Lorvirix.Security
{
    public static class WindowsUser
    {
        public static bool HasElevatedPrivileges { get { return false; } }
    }
}

namespace Lorvirix.Configuration
{
    /// <summary>Reads /RemoveLicenseCode, /ApplyLicenseCode:code and /UAC from the arguments.</summary>
    public class ArgumentsBase
    {
        public ArgumentsBase(string[] arguments)
        {
            foreach (string argument in arguments)
            {
                string name = argument.TrimStart('/', '-');
                int separator = name.IndexOf(':');
                string value = separator < 0 ? "1" : name.Substring(separator + 1);
                name = separator < 0 ? name : name.Substring(0, separator);
                if (name.Equals("RemoveLicenseCode", StringComparison.OrdinalIgnoreCase)) RemoveLicenseCode = value;
                if (name.Equals("ApplyLicenseCode", StringComparison.OrdinalIgnoreCase)) ApplyLicenseCode = value;
                if (name.Equals("UAC", StringComparison.OrdinalIgnoreCase)) IsUserAccountControlMode = true;
            }
        }

        public string RemoveLicenseCode { get; }
        public string ApplyLicenseCode { get; }
        public bool IsUserAccountControlMode { get; }
    }
}

namespace Lorvirix.ComponentModel
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumMemberNameAttribute : Attribute
    {
        public EnumMemberNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
