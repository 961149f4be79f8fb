/*
 * Keeps a shared list of PLC-to-Excel export jobs, checks each job's settings, starts, refreshes
 * and stops exports, and reports status to a sheet view. Loading runs through LoadTemplate or
 * LoadLastFile into LoadJobFile, then ProcessJob, which may start the job through ApplyLoadedJob;
 * StartExport runs PrepareJob and then ValidateJob before it starts a job. The static fields jobs,
 * AppSettings and cleaner are shared by all calls and by the static LoadJobFile, and the
 * loadPending and refreshPending flags carry state from a load into the next ProcessJob. The
 * constructor must run first, because it sets AppSettings and the view that most methods use.
 * Every user message goes through ShowMessage, which moves the work onto the view's UI thread.
 */
using IPS7Lnk.Advanced;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lorvirix.Globalization;
using Lorvirix.S7ToExcel;

/// <summary>
/// Controller of the hot folder application. Handles the jobs and the messages to the user.
/// </summary>

internal sealed class ExportController
{
    /// <summary>
    /// Set by the constructor, which falls back to default settings when loading throws;
    /// LoadJobFile reads Autostart from it and writes LastFile to it.
    /// </summary>
    public static SettingsOfSoftware AppSettings;
    /// <summary>
    /// Assigned only by CreateFileCleaner, so FlushLog needs a job file to have been loaded or a
    /// job to have been started first.
    /// </summary>
    private static FileRetentionCleaner cleaner;
    /// <summary>
    /// Set by the constructor and returned by GetInstance, so it holds the controller constructed
    /// most recently.
    /// </summary>
    private static ExportController instance;

    public static readonly object SyncLock = new object();
    /// <summary>
    /// Jobs are addressed by their position in this list. LoadTemplate, LoadJobFile or AddJob
    /// creates the list when it is still null.
    /// </summary>
    private static List<PlcExcelExporter> jobs = null;

    private ISheetHost view;
    /// <summary>
    /// While true, the next ProcessJob refreshes the default sheet name and checks that the
    /// workbook has sheets before it goes on; LoadTemplate and LoadLastFile set it again.
    /// </summary>
    private bool loadPending = true;
    /// <summary>
    /// Keeps at most one entry per key (see QueueMessage); OpenLatestOutput reads the second item
    /// of an entry as a directory path.
    /// </summary>
    private volatile List<Tuple<int, string>> messages = new List<Tuple<int, string>>();

    private bool busy;
    /// <summary>
    /// Set by LoadTemplate and LoadLastFile; the next ProcessJob that finds the job loaded applies
    /// its export settings, schedules a view refresh and clears the flag.
    /// </summary>
    private bool refreshPending;

    private int channelId = 233;
    public static bool DebugLogging = false;

    /// <summary>
    /// Construcor initializes this controller and applies the local settings.
    /// </summary>
    public ExportController(ISheetHost ipOutputForm)
    {
        SetBusy(true);

        // Call the settings (this static wrapper keeps all necessary settings)
        try
        {
            // Any exception while loading gives default settings, so AppSettings is never null
            // once the constructor has finished.
            AppSettings = SettingsOfSoftware.LoadSettings();
        }
        catch (Exception)
        {
            AppSettings = new SettingsOfSoftware();
        }

        // The delegate captures the parameter rather than the view field, so it does not matter
        // that the field is assigned only afterwards.
        RegisterStatusEvaluation(ipOutputForm);

        // Set the references of this instance to global parameters
        view = ipOutputForm;
        // Hands this controller to PlcSubscription as its logger.
        PlcSubscription.Logger = this;
        instance = this;

        // Make sure some data is copied:
        System.Threading.Thread.MemoryBarrier();

        // Output all open messages:
        foreach (var openMessage in Bootstrap.pendingMessages)
        {
            // Messages collected before the controller existed are replayed now that the view is
            // set, as neither top-only nor debug messages.
            ShowMessage(openMessage.Item1, openMessage.Item2, false, false);
        }
    }

    public bool IsBusy()
    {
        return this.busy;
    }
    public void SetBusy(bool value)
    {
        this.busy = value;
    }

    public int GetChannelId()
    {
        return this.channelId;
    }

    internal void SetChannelId(int value)
    {
        this.channelId = value;
    }

    public void QueueMessage(Tuple<int, string> message)
    {
        //show message; sort out old message with same ID
        Tuple<int, string> item = messages.Select(o => o).Where(o => o.Item1 == message.Item1).FirstOrDefault();

        if (item != null)
            messages.Remove(item);

        messages.Add(message);
    }

    private static void RegisterStatusEvaluation(ISheetHost ipOutputForm)
    {
        // Returns "" when there is no view at the index or when the lowercased status text
        // contains the localized success text; otherwise it returns e.g. "Sheet1 > timeout" for a
        // view shown as "Sheet1" and the status "timeout".
        PlcNotifications.EvaluateStatus = delegate(int ipInput, string ipAddress, string s)
        {
            if (ipOutputForm.GetViewAt(ipInput) != null)
                if (!s.ToLower().Contains(LocalizationManager.Localize("Entry has been successfully accepted.")))
                    return ipOutputForm.GetViewAt(ipInput).ToString() + " > " + s;
            return "";
        };
    }

    /// <summary>
    /// Checks the possibility to start an export with the current hot folder settings.
    /// </summary>
    /// <param name="index">Number of the current hot folder.</param>
    public bool ValidateJob(int index)
    {
        // Stays false, with no message, when there is no job list or the index is past its end.
        bool valid = false;
        var messageStr = string.Empty;

        if (jobs != null)
        {
            if (jobs.Count > index)
            {
                string destinationPath;

                PlcExcelExporter hotfolder = jobs[index];

                var outputSettings = hotfolder.CurrentSettings();

                // Uses DestinationPath when it isn't blank, else the template's folder, else an
                // empty string: with no destination and the template "C:\t\a.xls" the result is
                // "C:\t".
                destinationPath = string.IsNullOrWhiteSpace(outputSettings.DestinationPath)
                    ? (string.IsNullOrEmpty(outputSettings.TemplateFilePath) ? string.Empty : new FileInfo(outputSettings.TemplateFilePath).Directory.FullName)
                    : outputSettings.DestinationPath;

                if (!string.IsNullOrWhiteSpace(outputSettings.DestinationFileName))
                {
                    // A file name that starts with the address prefix, compared
                    // case-insensitively, is handed to the workbook settings as the file name.
                    if (outputSettings.DestinationFileName.ToUpper().StartsWith(ConfigKeys.AddressPrefix.ToUpper()))
                    {
                        // that means there is a PLC address that represents the output file name...
                        hotfolder.Workbook().GetSettings().SetFileName(outputSettings.DestinationFileName);

                        outputSettings.PlcAddressOfFileName = outputSettings.PlcAddressOfFileName;
                    }
                }

                // The checks run in this order and the first one that fails decides the message.
                // Each message goes to the status line, and a box is shown only while
                // MainForm.IsUpdatingView is set, which is then cleared so that one update pass
                // shows at most one box.
                if (string.IsNullOrEmpty(outputSettings.TemplateFilePath))
                {
                    messageStr = LocalizationManager.Localize("A valid path to the output file and the sheet name are required.");

                    ShowMessage(messageStr, true, false, false);

                    if (MainForm.IsUpdatingView)
                    {
                        CenteredMessageBox.ShowMessage((Form)view, messageStr, LocalizationManager.Localize(LocalizationManager.Localize("Valid PLC connection required")), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MainForm.IsUpdatingView = false;
                    }
                }
                else if (string.IsNullOrEmpty(outputSettings.PlcIPAddress))
                {
                    messageStr = LocalizationManager.Localize("A valid PLC IP address is required!");

                    ShowMessage(messageStr, true, false, false);

                    if (MainForm.IsUpdatingView)
                    {
                        CenteredMessageBox.ShowMessage((Form)view, messageStr, LocalizationManager.Localize("IP address required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MainForm.IsUpdatingView = false;
                    }
                }
                else if (outputSettings.Rack == -1)
                {
                    messageStr = LocalizationManager.Localize("Rack number not valid!");

                    ShowMessage(messageStr, true, false, false);

                    if (MainForm.IsUpdatingView)
                    {
                        CenteredMessageBox.ShowMessage((Form)view, messageStr, LocalizationManager.Localize("IP address required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MainForm.IsUpdatingView = false;
                    }
                }
                else if (outputSettings.Slot == -1)
                {
                    messageStr = LocalizationManager.Localize("Slot number not valid!");

                    ShowMessage(messageStr, true, false, false);

                    if (MainForm.IsUpdatingView)
                    {
                        CenteredMessageBox.ShowMessage((Form)view, messageStr, LocalizationManager.Localize("IP address required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MainForm.IsUpdatingView = false;
                    }
                }
                else if (!Directory.Exists(new FileInfo(outputSettings.TemplateFilePath).DirectoryName))
                {
                    messageStr = LocalizationManager.Localize("The file '{0}' could not be found! There is no valid template file available. Please load a file that represents an template for extern creation of xls files and filling with current PLC data.");

                    ShowMessage(string.Format(messageStr, outputSettings.TemplateFilePath), true, false, false);

                    if (MainForm.IsUpdatingView)
                    {
                        CenteredMessageBox.ShowMessage((Form)view, string.Format(messageStr, outputSettings.TemplateFilePath), LocalizationManager.Localize("Valid PLC connection required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MainForm.IsUpdatingView = false;
                    }
                }
                else if (!File.Exists(outputSettings.TemplateFilePath))
                {
                    messageStr = LocalizationManager.Localize("File '{0}' does not exist! Set a valid path to the template file!");

                    ShowMessage(string.Format(messageStr, outputSettings.TemplateFilePath), true, false, false);

                    if (MainForm.IsUpdatingView)
                    {
                        CenteredMessageBox.ShowMessage((Form)view, string.Format(messageStr, outputSettings.TemplateFilePath), LocalizationManager.Localize("Valid PLC connection required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MainForm.IsUpdatingView = false;
                    }
                }
                else if (!Directory.Exists(destinationPath) && !MainForm.IsImporting)
                {
                    messageStr = LocalizationManager.Localize("The folder '{0}' does not exist. Do you want to create it now?");

                    if (CenteredMessageBox.ShowMessage((Form)view, string.Format(messageStr, destinationPath), LocalizationManager.Localize("Valid PLC connection required"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                    {
                        try
                        {
                            // Set before CreateDirectory so that it serves as the caption of the
                            // error boxes in the catch blocks.
                            messageStr = LocalizationManager.Localize("Error while creating path");

                            Directory.CreateDirectory(destinationPath);

                            // Runs every check again now that the folder exists; the recursion
                            // stops because this branch can't be reached a second time for the
                            // same path.
                            valid = ValidateJob(index);
                        }
                        catch (IOException iox)
                        {
                            CenteredMessageBox.ShowMessage((Form)view, iox.Message, messageStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (UnauthorizedAccessException ux)
                        {
                            CenteredMessageBox.ShowMessage((Form)view, ux.Message, messageStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else if (outputSettings.Rack > 4 || outputSettings.Rack < 0)
                {
                    CenteredMessageBox.ShowMessage((Form)view, LocalizationManager.Localize("Please change the rack number between 0 and 4! You can read this value from your PLC if you don't know it yet."), LocalizationManager.Localize("IP address required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (outputSettings.Slot > 32 || outputSettings.Slot < 0)
                {
                    CenteredMessageBox.ShowMessage((Form)view, LocalizationManager.Localize("Please change the slot number between 0 and 32! You can read this value from your PLC if you don't know it yet."), LocalizationManager.Localize("IP address required"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    valid = true;
                }
            }
        }

        return valid;
    }

    /// <summary>
    /// Wrapper for GUI calls. Will be executed on UI thread to avoid exceptions crossing thread boundaries.
    /// </summary>
    /// <param name="action"></param>
    internal void RunOnView(Action action)
    {
        // Wraps the action so that Control.Invoke runs it on the host control's thread, and hands
        // the wrapper to the view as its commit action. Exceptions thrown while setting the commit
        // action are swallowed.
        try
        {
            this.view.SetCommitAction(
                new Action(() =>
                {
                    this.view.GetHostControl().Invoke(action);
                }));
        }
        catch { }

    }

    public DialogResult ShowException(Exception exception)
    {
        // Returns OK or Cancel, as the user chose.
        return CenteredMessageBox.ShowMessage((Form)view,
                string.Format(LocalizationManager.Localize("An error occured while sending the request to the server. It is recommended to check this hotfolder (Context menu) ({0}).Continue?"), exception.Message),
                LocalizationManager.Localize("Error"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
    }

    public static ExportController GetInstance()
    {
        return instance;
    }

    public void ProcessJob(bool showWarnings, int hfNumber)
    {
        bool loaded = false;
        PlcExcelExporter hf;

        if (jobs != null)
        {
            // An index past the end of the list throws from the list indexer.
            hf = jobs[hfNumber];
        }
        else
        {
            throw new NullReferenceException("No hot folder list available.");
        }

        // The first call after a load counts the job as loaded only when its workbook exists and
        // has at least one sheet. loadPending is cleared either way, so later calls always
        // proceed.
        if (loadPending)
        {
            this.UpdateDefaultSheetName(hfNumber);

            if (hf.Workbook() != null && hf.Workbook().GetSheets().Count() > 0)
            {
                loaded = true;
            }
            loadPending = false;
        }
        else
        {
            loaded = true;
        }

        if (loaded)
        {
            // ApplyLoadedJob reads these settings, so an empty settings object is attached when
            // the job has none.
            if (hf.CurrentSettings() == null)
            {
                hf.SetCurrentSettings(new ExcelOutputSettings(hf));
            }
            if (refreshPending)
            {
                hf.ApplyExportSettings();

                // The closure reads jobs[hfNumber] when the action runs, not when it is scheduled.
                this.view.SetCommitAction(new Action(() => { this.view.SetView(jobs[hfNumber]); }));

                refreshPending = false;
            }

            this.ApplyLoadedJob(showWarnings, hfNumber);
        }
    }
    private void ApplyLoadedJob(bool showWarnings, int index)
    {
        // Nothing happens unless showWarnings is true. Callers pass Autostart or true, so the flag
        // decides whether a loaded job starts: the file cleaner is built from its settings and the
        // export starts with false.
        if (showWarnings)
        {
            var hotfolder = jobs[index];
            var outputSettings = hotfolder.CurrentSettings();

            CreateFileCleaner(outputSettings);

            hotfolder.StartExport(false);
        }
    }
    private void UpdateDefaultSheetName(int index)
    {
        var hotfolder = jobs[index];

        if (hotfolder == null || hotfolder.Workbook() == null)
            return;

        // The break leaves only the inner loop, so when several sheets hold a selected binding in
        // the IP-address group, the last of them sets the default name.
        foreach (SheetSync v in hotfolder.Workbook().GetSheets())
        {
            foreach (CellBinding prop in v.GetVariableBindings())
            {
                if (prop.IsSelected() && prop.GetGroup() == ConfigKeys.PlcIpAddressKey)
                {
                    SheetSync.defaultSheetName = v.SheetName();
                    break;
                }
            }
        }
    }
    public void StartExport(int hotFolderNumber)
    {
        // -1 means no hot folder is selected.
        if (hotFolderNumber == -1)
            return;

        if (PrepareJob(hotFolderNumber))
        {
            PlcExcelExporter hotFolder = jobs[hotFolderNumber];

            // A failed check only adds a status message; the auto-save flag below is set whether
            // or not the export started.
            if (ValidateJob(hotFolderNumber))
            {
                view.SetSelected(true);
                hotFolder.StartExport(true);
            }
            else
            {
                ShowMessage(LocalizationManager.Localize("No valid settings for PLC connection and output excel file. Check it, please."), true, false, false);
            }

            hotFolder.Workbook().shouldAutoSave = true;
        }
    }
    public void RefreshJob(int hotFolderNumber)
    {
        // There is no range check here, so the caller must pass a valid index.
        PlcExcelExporter hotFolder = jobs[hotFolderNumber];

        if (hotFolder.Workbook() == null)
            return;

        view.SetSelected(true);
        hotFolder.StopTracking();
    }
    public void StopExport()
    {
        ShowMessage(LocalizationManager.Localize("Clearing counters..."), false, false, false);

        // Turns off both the view's enabled and read-only states, then clears the selection.
        this.SetViewEnabled(false);
        view.SetSelected(false);
    }

    /// <summary>
    /// Executed, when a settings file has been loaded (via context menu or via default at startup).
    /// </summary>
    public void ExportAll()
    {
        if (jobs != null)
        {
            // Each job is refreshed and prepared, and its settings are saved as the last file, so
            // after the loop AppSettings holds the last job's values.
            for (int i = 0; i < jobs.Count; i++)
            {
                RefreshJob(i);

                var outputSettings = GetJobSettings(i);

                SaveLastFileSettings(outputSettings);

                if (!string.IsNullOrWhiteSpace(outputSettings.TemplateFilePath))
                {
                    var q = "Do you want to write your excel file now?";
                    var caption = "Start verification of output file";

                    // The German prompt and caption are used only when the culture string is
                    // exactly "de".
                    if (LocalizationManager.Culture.ToString() == "de")
                    {
                        q = "Möchten Sie Ihre Excel-Datei jetzt schreiben?";
                        caption = "Beginne Verifizierung der Ausgabedatei";
                    }

                    // The user is asked only when the view is locked and the job has a template
                    // path.
                    if (view.IsLocked() && CenteredMessageBox.ShowMessage((Form)this.view, q, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ExportJob(i, outputSettings);
                    }
                }
            }
            return;
        }

        // With no jobs, the saved last file and Autostart are cleared.
        SaveLastFileSettings(null);
    }
    public void ExportJob(int index, ExcelOutputSettings outputSettings)
    {
        // When no settings are passed, a negative index returns at once; otherwise the job's
        // prepared settings are used.
        if (outputSettings == null)
        {
            if (index < 0)
                return;

            outputSettings = GetJobSettings(index);
        }

        // The export runs only when no sheet is active and validation passes; otherwise nothing
        // happens and the view's lock is left as it is.
        if (!outputSettings.HasActiveSheet() && ValidateJob(index))
        {
            AppSettings.LastFile = outputSettings.TemplateFilePath;

            if (string.IsNullOrWhiteSpace(AppSettings.LastFile))
            {
                ShowMessage(LocalizationManager.Localize("Please set a path to the output excel file on the invisible sheet!"), true, false, false);
                return;
            }

            try
            {
                // Writes the connection settings into the first sheet, then writes the sheets to
                // the template. Any exception becomes a status message.
                ApplyJobConfig(index, outputSettings);

                if (ValidateJobFile(index, outputSettings))
                {
                    ShowMessage(LocalizationManager.Localize("Data written successfully."), false, false, false);
                }
                else
                {
                    ShowMessage(LocalizationManager.Localize("Error occured while writing the output excel file."), true, false, false);
                }

                // Reached after a write whether it succeeded or failed, but not after an
                // exception.
                ExportManager.isEnabled = true;
            }
            catch (Exception exc)
            {
                ShowMessage(exc.Message, true, false, false);
            }

            // The view is unlocked after success, failure or an exception.
            this.view.SetLocked(false);
        }
    }
    private void SaveLastFileSettings(ExcelOutputSettings outputSettings)
    {
        if (outputSettings != null)
        {
            AppSettings.LastFile = outputSettings.TemplateFilePath;
            AppSettings.Autostart = outputSettings.Autostart;
        }
        else
        {
            AppSettings.LastFile = string.Empty;
            AppSettings.Autostart = false;
        }
        // The saved language comes from the view's region text, whatever the job settings are.
        AppSettings.Language = this.view.GetRegionText();

        AppSettings.SaveSettings();
    }
    private ExcelOutputSettings GetJobSettings(int index)
    {
        // The result of PrepareJob is not checked; the call is made for what it does to the job
        // and to AppSettings before the settings are read.
        PrepareJob(index);

        return jobs[index].CurrentSettings();
    }
    public void StartJobAt(int hotFolderNumber)
    {
        // Negative numbers mean no hot folder is selected.
        if (hotFolderNumber < 0)
            return;

        if (PrepareJob(hotFolderNumber))
        {
            ProcessJob(true, hotFolderNumber);
            return;
        }

        ShowMessage(LocalizationManager.Localize("You need to have an existing hot folder before it can be filled."), true, false, false);
    }
    private bool PrepareJob(int index)
    {
        // Returns false when there is no list or the index is past its end. Otherwise it writes
        // the workbook's hardware settings, copies Autostart into AppSettings, and forces
        // overwrite in AppendSheet mode; the fallback settings object created below is local and
        // is not attached to the job.
        PlcExcelExporter hf = null;
        ExcelOutputSettings outputSettings = null;

        if (jobs != null)
        {
            if (jobs.Count > index)
            {
                hf = jobs[index];
                outputSettings = hf.CurrentSettings();

                if (outputSettings == null)
                {
                    outputSettings = new ExcelOutputSettings(hf);
                }
            }
        }
        if (hf == null)
        {
            return false;
        }

        hf.Workbook().WriteHardwareSettings();
        AppSettings.Autostart = outputSettings.Autostart;

        if (outputSettings.WorkingMode == PlcExcelExporter.WorkingMode.AppendSheet)
        {
            outputSettings.OverrideExistingFile = true;
        }
        return true;
    }

    public void LoadTemplate(string path, int index)
    {
        // Asks the next ProcessJob to re-apply the settings and refresh the view, and clears any
        // pending commit action with an empty one.
        refreshPending = true;

        view.SetCommitAction(() => { });

        if (jobs == null)
        {
            // The first load builds the list with a job created from the path and marks the form
            // as importing; LoadJobFile then reloads that job's template.
            MainForm.IsImporting = true;
            jobs = new List<PlcExcelExporter>();
            jobs.Add(new PlcExcelExporter(path));
        }
        if (index < 0 && jobs != null && jobs.Count > 0)
        {
            // A negative index falls back to the first job.
            index = 0;
        }

        if (jobs != null)
        {
            var hotfolder = jobs[index];
            var activeSettings = hotfolder.CurrentSettings();
            // The template path is set and the address-based file name is cleared even for a blank
            // path; the loading steps below run only for a non-blank path.
            activeSettings.TemplateFilePath = path;
            activeSettings.PlcAddressOfFileName = string.Empty;
            if (!string.IsNullOrWhiteSpace(path))
            {
                CellCandidate.errorMessages.Clear();

                // Makes the next ProcessJob check the reloaded workbook again before it uses it.
                loadPending = true;

                LoadJobFile(path, hotfolder);
                hotfolder.Workbook().shouldAutoSave = true;
                hotfolder.Workbook().SetOutputWorkbook(hotfolder.Workbook().BuildExportWorkbook());

                // Starts the job only when its Autostart is set, then validates so that any
                // problems appear as messages.
                ProcessJob(activeSettings.Autostart, index);

                ValidateJob(index);
                hotfolder.Workbook().SetKeepSourceFormat(true);
            }
        }
    }

    public void ScheduleJobLoad(int index)
    {
        var hotfolder = jobs[index];

        // Unlike the other scheduled refreshes, this closure captures the job object at call time
        // rather than looking it up by index.
        view.SetCommitAction(new Action(() => { this.view.SetView(hotfolder); }));
    }

    public void LoadLastFile(int index)
    {
        refreshPending = true;

        view.SetCommitAction(() => { });

        if (!string.IsNullOrWhiteSpace(AppSettings.LastFile) && File.Exists(AppSettings.LastFile))
        {
            loadPending = true;

            // With no jobs, LoadJobFile creates one from the path; otherwise the selected job's
            // template is reloaded.
            if (jobs == null || (jobs != null && jobs.Count == 0))
            {
                LoadJobFile(AppSettings.LastFile, null);
            }
            else
            {
                LoadJobFile(AppSettings.LastFile, jobs[index]);
            }

            ProcessJob(AppSettings.Autostart, index);
        }
        else if (!File.Exists(AppSettings.LastFile) && !string.IsNullOrWhiteSpace(AppSettings.LastFile))
        {
            // The missing-file message appears only when the settings file exists at its save
            // path.
            if (File.Exists(Path.Combine(SettingsOfSoftware.SavePathSettings, SettingsOfSoftware.SettingsFileName)))
            {
                ShowMessage(string.Format(LocalizationManager.Localize("File '{0}' does not exist! Set a valid path to the template file!"), AppSettings.LastFile), true, false, false);
            }

            AppSettings.Autostart = false;
        }
        else if (!File.Exists(AppSettings.LastFile))
        {
            // A blank last file also ends up here, since File.Exists is false for it, so Autostart
            // is turned off.
            AppSettings.Autostart = false;
        }
        else
        {
            var hotfolder = jobs[index];

            if (hotfolder != null && hotfolder.CurrentSettings() == null)
            {
                hotfolder.SetCurrentSettings(new ExcelOutputSettings(hotfolder));
            }

            hotfolder.Workbook().SetKeepSourceFormat(true);

            this.view.SetCommitAction(new Action(() => { this.view.SetView(jobs[index]); }));

            ValidateJob(index);
        }

        // Enabled and read-only both follow Autostart, which the branches for a missing file have
        // set to false.
        SetViewEnabled(AppSettings.Autostart);
    }

    public void OpenLatestOutput(int index)
    {
        string directory = string.Empty;

        try
        {
            // Takes the queued entry whose key equals the index and reads its second item as a
            // directory. Without a matching entry, nothing happens.
            Tuple<int, string> entry = messages.Select(o => o).Where(o => o.Item1 == index).FirstOrDefault();

            if (entry != null)
            {
                directory = entry.Item2;

                List<FileInfo> files = new DirectoryInfo(directory).GetFiles().ToList();
                // Only the extension ".xls" matches, compared case-insensitively, so ".xlsx" files
                // are left out.
                files = files.Where(f => f.Extension.ToLower() == ".xls").ToList();

                if (files.Count > 0)
                {
                    // Sorts newest first, so files[0] is the file written most recently; its full
                    // path becomes the tooltip.
                    files.Sort((a, b) => b.LastWriteTime.CompareTo(a.LastWriteTime));
                    view.SetTooltip(files[0].FullName);
                }
            }
        }
        catch (Exception)
        {
            // Any failure, such as a missing directory, ends in this message with the directory
            // found so far.
            ShowMessage(string.Format(LocalizationManager.Localize("The folder '{0}' could not be read."), directory), true, false, false);
        }
    }

    public Control GetViewControl()
    {
        return this.view.GetHostControl();
    }

    public void AddJob()
    {
        var hotfolder = new PlcExcelExporter();
        hotfolder.SetCurrentSettings(new ExcelOutputSettings());
        if (jobs == null)
        {
            jobs = new List<PlcExcelExporter>();
        }
        // The session id is the list count before adding, i.e. the job's index: with two jobs
        // already present, the new one gets 2.
        hotfolder.SetSessionId(jobs.Count());
        jobs.Add(hotfolder);
        view.SetViewSource(hotfolder);
    }

    /// <summary>
    /// Shows the output / messages on the form.
    /// </summary>
    /// <param name="message">Message to be displayed</param>
    public void LogMessage(string message)
    {
        // Debug output is passed with alwaysState set, so ShowMessage shows it only while
        // DebugLogging is on.
        if (DebugLogging)
        {
            ShowMessage(message, false, false, true);
        }
    }
    internal void ShowMessage(string message, bool ispri, bool istop, bool alwaysState)
    {
        Action dispatch = new Action(() =>
        {
            // && binds tighter than ||. Normal messages show unless they are top messages and the
            // view is hidden; debug messages (alwaysState) show only while DebugLogging is on. For
            // example, istop true with a hidden view and alwaysState false is skipped.
            if (((this.view.IsVisible() & istop) || !istop) && !alwaysState || (alwaysState && ExportController.DebugLogging))
            {
                this.view.SetTextWithFlag(message, ispri);

                this.ShowMessageBox(message, ispri);
            }
        });

        // Runs at once on the UI thread; from other threads it is queued with BeginInvoke, and the
        // caller does not wait for it.
        if (!view.GetHostControl().InvokeRequired)
        {
            dispatch.Invoke();
            return;
        }

        view.GetHostControl().BeginInvoke(dispatch);
    }
    private void ShowMessageBox(string message, bool isStopMessage)
    {
        // Boxes appear only while the view is being updated and nothing is being imported.
        if (MainForm.IsUpdatingView && !MainForm.IsImporting)
        {
            var header = string.Empty;

            // The text before the first colon becomes the caption: "Connect: timeout" gives
            // "Connect"; with no colon the caption is empty.
            var words = message.Split(new char[] { ':' });
            if (words.Count() >= 2)
            {
                header = words[0];
            }

            // No box is shown for texts containing "Error", for the send-error text, or for the
            // two success texts; those stay on the status line only.
            if (!message.Contains("Error") && !message.StartsWith("An error occured while sending") &&
                    message != LocalizationManager.Localize("Setting finihed.") &&
                    message != LocalizationManager.Localize("Data written successfully."))
            {
                // Casting the view to MainForm requires the view to be that form. The error icon
                // is used when isStopMessage is true.
                CenteredMessageBox.ShowMessage((MainForm)view, message, header, MessageBoxButtons.OK, isStopMessage ? MessageBoxIcon.Error : MessageBoxIcon.Information);
            }
        }
    }

    internal void SetViewEnabled(bool value)
    {
        // Enabled and read-only are always set to the same value.
        view.SetEnabled(value);
        this.view.SetReadOnly(value);
    }

    public PlcSubscription FindSheetControl(string sheetName, bool isAsTemplate, int index)
    {
        PlcSubscription trigger = null;

        if (!String.IsNullOrWhiteSpace(sheetName))
        {
            // The first sheet whose name matches exactly is used. A blank name or no match gives
            // null.
            SheetSync sheet = jobs[index].Workbook().GetSheets().Where(o => o.SheetName() == sheetName).FirstOrDefault();

            if (sheet != null)
            {
                trigger = sheet.GetTrigger();
            }
        }

        return trigger;
    }

    /// <summary>
    /// Writes the sheets of the hot folder to its template file.
    /// </summary>
    /// <param name="index">Number of the hot folder.</param>
    /// <param name="hotFolderController">Settings of the hot folder</param>
    /// <returns>True, if writing was successfull.</returns>
    public bool ValidateJobFile(int index, ExcelOutputSettings hotFolderController)
    {
        if (hotFolderController == null)
        {
            // With no settings passed, the job's prepared settings are used.
            hotFolderController = GetJobSettings(index);
        }

        if (string.IsNullOrWhiteSpace(hotFolderController.TemplateFilePath))
        {
            ShowMessage(LocalizationManager.Localize("Please choose a file for writing! This program needs a file as template."), true, false, false);
            return false;
        }
        // Writes all sheets of the job's workbook to the template path.
        var writer = new ExportManager(hotFolderController.TemplateFilePath, true);

        var success = writer.SaveSheets(jobs[index].Workbook().GetSheets());
        if (success)
        {
            // This success text is one that ShowMessageBox never puts in a box.
            ShowMessage(LocalizationManager.Localize("Setting finihed."), false, false, false);
            return success;
        }

        // On failure, the send-error text is shown with the template path as its argument.
        ShowMessage(string.Format(LocalizationManager.Localize("An error occured while sending the request to the server. It is recommended to check this hotfolder (Context menu) ({0}).Continue?"), hotFolderController.TemplateFilePath), true, false, false);
        return success;
    }

    public bool ApplyJobConfig(int index, ExcelOutputSettings outputSettings)
    {
        // Any index error or write exception goes back to the caller; ExportJob catches it.
        var hotfolder = jobs[index];

        if (outputSettings == null)
        {
            outputSettings = GetJobSettings(index);
        }

        // Settings are written into the first non-null sheet; when there is none, a sheet with the
        // default name is added.
        var sheet = hotfolder.Workbook().GetSheets().Where(o => o != null).FirstOrDefault();

        if (sheet == null)
        {
            sheet = hotfolder.Workbook().AddSheet(SheetSync.defaultSheetName, false);
        }

        sheet.SetVariableValue(ConfigKeys.PlcIpAddressKey, outputSettings.PlcIPAddress);
        sheet.SetVariableValue(ConfigKeys.RackKey, outputSettings.Rack.ToString());
        sheet.SetVariableValue(ConfigKeys.SlotKey, outputSettings.Slot.ToString());
        sheet.SetVariableValue(ConfigKeys.OutputFormatKey, outputSettings.OutputFormat);
        sheet.SetVariableValue(ConfigKeys.DeviceTypeKey, outputSettings.PLCDeviceType.ToString());

        // A PLC address for the file name, when set, takes precedence over the fixed destination
        // file name.
        if (!string.IsNullOrWhiteSpace(outputSettings.PlcAddressOfFileName))
        {
            sheet.SetVariableValue(ConfigKeys.FileNameKey, outputSettings.PlcAddressOfFileName);
        }
        else
        {
            sheet.SetVariableValue(ConfigKeys.FileNameKey, outputSettings.DestinationFileName);
        }

        sheet.SetVariableValue(ConfigKeys.DestinationPathKey, outputSettings.DestinationPath);
        // Booleans are stored as "1" or "0".
        sheet.SetVariableValue(ConfigKeys.OverrideExistingFileKey, (outputSettings.OverrideExistingFile ? 1 : 0).ToString());
        sheet.SetVariableValue(ConfigKeys.AppendTriggeredSheetNamesKey, (outputSettings.AppendTriggerdSheetNames ? 1 : 0).ToString());

        sheet.SetVariableValue(ConfigKeys.MaxCountOfFilesKey, outputSettings.MaxCountOfFiles.ToString());

        // Marks every sheet, not just the one written to, as needing a row sync.
        hotfolder.Workbook().GetSheets().ForEach(o => o.SetRowSyncPending(true));

        return true;
    }

    public static void LoadJobFile(string path, PlcExcelExporter da)
    {
        if (jobs == null)
            jobs = new List<PlcExcelExporter>();

        // A null job means a new job is built from the path and appended; otherwise the existing
        // job reloads its template.
        if (da == null)
        {
            da = new PlcExcelExporter(path);
            jobs.Add(da);
        }
        else
        {
            da.LoadTemplate();
        }

        // LastFile is updated before the workbook is checked, so it changes even when the job has
        // no workbook.
        AppSettings.LastFile = path;

        int rows = 0;

        if (da == null)
            return;

        if (da.Workbook() == null)
            return;

        foreach (SheetSync sheet in da.Workbook().GetSheets())
        {
            // The row count is the sum of filtered cells over all sheets: sheets with 3 and 5
            // cells give 8.
            rows += sheet.GetFilteredCells().Count;
        }

        da.SetRowCount(rows);

        // The job's Autostart follows the application setting, and the file cleaner is rebuilt for
        // this job's settings.
        da.CurrentSettings().Autostart = AppSettings.Autostart;

        CreateFileCleaner(da.CurrentSettings());

    }

    private static void CreateFileCleaner(ExcelOutputSettings hotFolderController)
    {
        // The pattern is the destination file name followed by "*.xls", e.g. "Report*.xls",
        // searched in the destination path, together with MaxCountOfFiles.
        cleaner = new FileRetentionCleaner(hotFolderController.DestinationPath, string.Format("{0}*.xls", hotFolderController.DestinationFileName), hotFolderController.MaxCountOfFiles);
    }

    public void FlushLog()
    {
        // Uses the cleaner created most recently, which belongs to the last job loaded or started.
        cleaner.DeleteOldFiles();
    }
}
