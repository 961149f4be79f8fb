/*
 * Exports PLC data into Excel workbooks through an ExportManager built from a template path. A
 * constructor loads the template, either directly or from settings read out of an XElement, and
 * ApplyExportSettings copies the workbook's settings into an ExcelOutputSettings object.
 * StartExport opens the PLC connection and starts the workbook's export. Each ExportData call
 * picks a file path via PrepareFileName and BuildSheetFileName, prepares the output workbook for
 * the working mode, applies the request's cell updates and passes the result to
 * ExportManager.ExportWorkbook. State is shared through fields such as outputFolder,
 * lastDestinationPath, isStarted and the rotation flags, and through the ExportController
 * singleton, so the workbook and settings must exist before most methods run.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.Diagnostics;
using global::NPOI.SS.UserModel;
using global::NPOI.HSSF.UserModel;
using global::IPS7Lnk.Advanced;
using global::System.Linq;
using global::Lorvirix;
using global::System.Text.RegularExpressions;
using global::System.Xml.Linq;
using global::Lorvirix.Globalization;
using global::Lorvirix.S7ToExcel;

internal sealed partial class PlcExcelExporter
{
	public static readonly object ExportLock = new object();
	public static readonly object WriteLock = new object();

	private ExportController controller;
	private string invalidCharsPattern; //Regex

	/// <summary>
	/// Built once in the parameterless constructor from invalidCharsPattern; BuildSheetFileName
	/// uses it to replace matching characters in generated names.
	/// </summary>
	private Regex invalidCharsRegex;
	private ExportManager workbook;


	private string templatePath;

	private ExcelOutputSettings settings;
	/// <summary>
	/// Assigned from the static InstanceCount in InitializeFromTemplate, and queued to the
	/// controller together with the destination path in StartExport.
	/// </summary>
	private int sessionId;
	/// <summary>
	/// This field and lastDestinationPath are recorded by ExportData only after the cell updates
	/// were applied, so ResumeAppend can write the same file again.
	/// </summary>
	private string lastSheetNames;
	/// <summary>
	/// Set by the first StartExport call and cleared by Reset, or straight away when the product is
	/// not licensed; StopTracking calls StopExport only while it is true.
	/// </summary>
	internal bool isStarted;
	/// <summary>
	/// The inverse of the pendingWrite argument of the latest StartExport; ResumeAppend writes only
	/// while it is true.
	/// </summary>
	private bool appendPending;
	private string lastDestinationPath;
	private XElement sourceElement;
	private Guid id;

	private PlcDeviceConnection connection;
	private int rowCount;
	/// <summary>
	/// Created only when StartExport runs in AppendSheet mode, so it stays null in CopySheet mode
	/// and every use checks for null.
	/// </summary>
	private Stopwatch writeTimer;
	private bool hasPendingWrite;
	private string title;
	/// <summary>
	/// isRotating marks a RotateFile call in progress; rotateRetry lets the single nested retry
	/// call inside RotateFile run even though isRotating is set.
	/// </summary>
	private bool isRotating;
	private bool rotateRetry;

	/// <summary>
	/// Every other constructor chains here, so the controller and the regex exist before any
	/// template is loaded or any file name is built.
	/// </summary>
	public PlcExcelExporter()
	{
		controller = ExportController.GetInstance();
		invalidCharsPattern = ResourceStrings.abp(-1266325899);
		invalidCharsRegex = new Regex(invalidCharsPattern);
	}
	public PlcExcelExporter(string template)
		: this()
	{
		InitializeFromTemplate(template);
	}

	/// <summary>
	/// Settings are read only when the element's local name starts with the resource prefix;
	/// otherwise templatePath stays null, no workbook or settings are created, and Workbook() and
	/// CurrentSettings() return null.
	/// </summary>
	public PlcExcelExporter(System.Xml.Linq.XElement element)
		: this()
	{
		if (element.Name.LocalName.StartsWith(ResourceStrings.abp(-1266325535)))
		{
			sourceElement = element;

			ReadSettings(element);
		}

		if (!string.IsNullOrWhiteSpace(templatePath))
		{
			InitializeFromTemplate(templatePath);
		}
	}

	/// <summary>
	/// True only after StartExport has created the timer in AppendSheet mode, the interval has
	/// elapsed and the workbook reports a pending save. ApplyExportSettings fixes the interval at
	/// 10000 ms, so with 4000 ms elapsed this returns false.
	/// </summary>
	public bool IsWriteDue()
	{
		if (writeTimer != null && writeTimer.ElapsedMilliseconds >= CurrentSettings().WriteInterval && workbook.GetPendingSave())
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Gets or sets the unique id.
	/// </summary>
	/// <remarks></remarks>

	public Guid Id()
	{
		return id;
	}

	public void SetId(Guid value)
	{
		id = value;
	}
	/// <summary>
	/// Gets or sets the excel file.
	/// </summary>
	/// <remarks></remarks>

	public ExportManager Workbook()
	{
		return workbook;
	}

	public void SetWorkbook(ExportManager value)
	{
		workbook = value;
	}

	public int SessionId()
	{
		return sessionId;
	}

	public void SetSessionId(int value)
	{
		sessionId = value;
	}
	/// <summary>
	/// Gets or sets the controller configuration.
	/// </summary>
	/// <remarks></remarks>

	internal ExcelOutputSettings CurrentSettings()
	{
		return settings;
	}

	internal void SetCurrentSettings(ExcelOutputSettings value)
	{
		settings = value;
	}

	public string OutputFolder()
	{
		return outputFolder;
	}

	public void SetOutputFolder(string value)
	{
		outputFolder = value;
	}

	/// <summary>
	/// Starts empty, not null. ExportData and RotateFile store full file paths here, and
	/// StartExport sets it to null in CopySheet mode so ExportData falls back to
	/// GetOutputDirectory.
	/// </summary>
	private string outputFolder = string.Empty;

	public string Title()
	{
		return title;
	}

	private void SetTitle(string value)
	{
		title = value;
	}

	public PlcDeviceConnection Connection()
	{
		return connection;
	}

	public void SetConnection(PlcDeviceConnection value)
	{
		connection = value;
	}

	/// <summary>
	/// When the workbook settings hold no destination path, the template's directory is stored into
	/// them, so later calls return that stored value.
	/// </summary>
	public string GetOutputDirectory()
	{
		var e = Workbook().GetSettings();

		if (string.IsNullOrWhiteSpace(e.GetDestinationPath()))
		{
			e.SetDestinationPath(new FileInfo(templatePath).Directory.FullName);
		}
		return e.GetDestinationPath();
	}
	/// <summary>
	/// Sets the directory.
	/// </summary>
	/// <param name="path"></param>
	/// <remarks></remarks>

	public void SetOutputPath(string path)
	{
		Workbook().GetSettings().SetDestinationPath(path);
	}

	/// <summary>
	/// True when any sheet has isDesignHidden set; the predicate is created on first use and cached
	/// in a static field.
	/// </summary>
	public bool AnySheetMatches()
	{
		return Workbook().GetSheets().Any(DelegateCache.ConflictPredicate ?? (DelegateCache.ConflictPredicate = DelegateCache.Instance.IsSheetFull));
	}

	public int RowCount()
	{
		return rowCount;
	}

	public void SetRowCount(int value)
	{
		rowCount = value;
	}

	public bool HasPendingWrite()
	{
		return hasPendingWrite;
	}

	public void SetHasPendingWrite(bool value)
	{
		hasPendingWrite = value;
	}

	/// <summary>
	/// Fills the list on demand; InitializeSettingItems adds only templateSetting, so that is the
	/// only item BuildSettingsXml can emit.
	/// </summary>
	public System.Collections.Generic.List<XmlAttributeSetting> GetSettingItems()
	{
		if (settingItems == null || settingItems.Count == 0)
			InitializeSettingItems();
		return settingItems;
	}

	/// <summary>
	/// idSetting and titleSetting are filled by ReadSettings; only templateSetting is placed in
	/// settingItems.
	/// </summary>
	private XmlAttributeSetting idSetting = new XmlAttributeSetting(ResourceStrings.abp(-1266325535), ResourceStrings.abp(-1266325549), ResourceStrings.abp(-1266325558), XmlAttributeSetting.AttributeKind.Text, ResourceStrings.abp(-1266325535));
	private XmlAttributeSetting templateSetting = new XmlAttributeSetting(ResourceStrings.abp(-1266325535), ResourceStrings.abp(-1266325601), ResourceStrings.abp(-1266325612), XmlAttributeSetting.AttributeKind.Text, ResourceStrings.abp(-1266325535));
	private XmlAttributeSetting titleSetting = new XmlAttributeSetting(ResourceStrings.abp(-1266325535), ResourceStrings.abp(-1266325627), ResourceStrings.abp(-1266325627), XmlAttributeSetting.AttributeKind.Text, ResourceStrings.abp(-1266325535));
	private System.Collections.Generic.List<XmlAttributeSetting> settingItems = new System.Collections.Generic.List<XmlAttributeSetting>();

	/// <summary>
	/// Returns a view-to-the-business-logic-layer xml element
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	public XElement BuildSettingsXml()
	{
		// The root carries the Id and Title attributes. Each setting item outside the PLC category
		// becomes an attribute on a child element named by its group. A new child starts whenever
		// the group differs from the previous item's, so items of one group that are not adjacent
		// produce separate children.
		var tmp = new XElement(ResourceStrings.abp(-1266325535));
		string catElement = null;

		tmp.Add(new XAttribute(ResourceStrings.abp(-1266325549), Id()));
		tmp.Add(new XAttribute(ResourceStrings.abp(-1266325627), Title()));

		catElement = null;
		XElement tmpCategoryElement = null;

		foreach (var sp in GetSettingItems())
		{
			if (sp.GetGroupName() != Lorvirix.S7ToExcel.SettingsOfSoftware.PLCCategory)
			{
				if (catElement == null || catElement != sp.GetGroupName())
				{
					tmpCategoryElement = new XElement(sp.GetGroupName());
					catElement = sp.GetGroupName();

					tmp.Add(tmpCategoryElement);
				}

				tmpCategoryElement.Add(new XAttribute(sp.GetAttributeName(), sp.GetAttributeValue()));
			}
		}

		return tmp;
	}

	public void ResetSheets()
	{
		// Clears isDesignHidden on every sheet and reapplies its cell positions, which ends the
		// AnySheetMatches condition that keeps the numbering loop in BuildSheetFileName running.
		Workbook().GetSheets().ForEach(DelegateCache.SheetResetAction ?? (DelegateCache.SheetResetAction = DelegateCache.Instance.StartInNewFile));
	}

	/// <summary>
	/// Copies the workbook's settings field by field into CurrentSettings; WriteInterval is always
	/// set to 10000 ms, whatever the workbook holds.
	/// </summary>
	public void ApplyExportSettings()
	{
		Workbook().GetSettings().SetAutostart(ExportController.AppSettings.Autostart);

		var workerDir = Workbook().GetSettings();

		CurrentSettings().DestinationFileName = workerDir.GetFileName();
		CurrentSettings().DestinationPath = workerDir.GetDestinationPath();
		CurrentSettings().WorkingMode = workerDir.GetWorkingMode();
		CurrentSettings().OutputFormat = workerDir.GetOutputFormat();
		CurrentSettings().OverrideExistingFile = workerDir.GetOverrideExistingFile();
		CurrentSettings().PlcAddressOfFileName = workerDir.GetAddress();
		CurrentSettings().PLCDeviceType = workerDir.GetDeviceType();
		CurrentSettings().PlcIPAddress = workerDir.GetPlcIpAddress();
		CurrentSettings().Rack = workerDir.GetRack();
		CurrentSettings().Slot = workerDir.GetSlot();
		CurrentSettings().TemplateFilePath = templatePath;
		CurrentSettings().Autostart = workerDir.GetAutostart();
		CurrentSettings().WriteInterval = 10000;
		CurrentSettings().MaxCountOfFiles = workerDir.GetMaxCountOfFiles();
		CurrentSettings().AppendTriggerdSheetNames = workerDir.GetAppendTriggeredSheetNames();

		// In AppendSheet mode the existing-file override is forced on, whatever the workbook
		// setting says.
		if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
			CurrentSettings().OverrideExistingFile = true;
	}

	/// <summary>
	/// The full setup runs only on the first call while isStarted is false; later calls only update
	/// the pending-write and append flags.
	/// </summary>
	public void StartExport(bool pendingWrite)
	{
		SetHasPendingWrite(pendingWrite);

		if (!pendingWrite)
		{
			appendPending = true;
		}
		else
		{
			appendPending = false;
		}

		if (!isStarted)
		{
			isStarted = true;


			// In CopySheet mode without a pending write, outputFolder becomes null, so ExportData
			// passes the directory rather than a previous file to the naming logic.
			if ((!pendingWrite) && CurrentSettings().WorkingMode == WorkingMode.CopySheet)
			{
				SetOutputFolder(null);
			}

			if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
			{
				writeTimer = new Stopwatch();
				writeTimer.Start();
			}
			controller.QueueMessage(new Tuple<int, string>(sessionId, CurrentSettings().DestinationPath));

			OpenConnection();

			Workbook().StartExport();
		}

		// Without a license, isStarted is dropped again, so the next call repeats the whole setup.
		if (!Bootstrap.IsLicensed())
		{
			isStarted = false;
		}
	}

	/// <summary>
	/// Stops the timer and the workbook export but leaves isStarted set; Reset is what clears it.
	/// </summary>
	public void StopTracking()
	{
		if (writeTimer != null)
			writeTimer.Stop();

		if (isStarted)
		{
			Workbook().StopExport();
		}
	}

	public void Reset()
	{
		if (HasPendingWrite())
		{
			SetHasPendingWrite(false);
		}
		isStarted = false;
		appendPending = false;
		ExportController.GetInstance().StopExport();
	}

	public override string ToString()
	{
		return CurrentSettings().ToString();
	}

	/// <summary>
	/// Takes the template path from the current settings when they exist, then replaces the
	/// workbook with a new ExportManager for that path.
	/// </summary>
	public void LoadTemplate()
	{
		if (CurrentSettings() != null)
			templatePath = CurrentSettings().TemplateFilePath;
		SetWorkbook(new ExportManager(templatePath, this));
	}

	public void CloseConnection()
	{
		if (connection != null && connection.State == PlcDeviceConnectionState.Connected)
		{
			connection.Close();
		}
	}


	/// <summary>
	/// CreateConnectionFromSettings only builds the connection object; it is opened here. On
	/// failure a formatted message naming the workbook is shown and no exception is raised.
	/// </summary>
	private void OpenConnection()
	{
		if (CreateConnectionFromSettings())
		{
			if (connection != null && (connection.State != PlcDeviceConnectionState.Connected || connection.State != PlcDeviceConnectionState.Opened))
			{
				connection.Open();
			}
		}
		else
		{
			ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266325925), Workbook()), true, false, false);
		}
	}
	/// <summary>
	/// Gets full filename
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	public string BuildSheetFileName(string baseName, string dateFormat, string directory, bool ignorePattern, string previousPath)
	{
		// Builds the name from baseName, or from the time alone, with the current time formatted
		// by dateFormat. It may keep the previous file's name, and in AppendSheet mode it searches
		// for a numbered name. The result is the full path in directory with the resource
		// extension.
		string fileName;

		if (!string.IsNullOrEmpty(baseName))
		{
			var dateTime = DateTime.Now;
			fileName = string.Format(ResourceStrings.abp(-1266325970), baseName, dateTime.ToString(dateFormat));
		}
		else
		{
			var dateTime = DateTime.Now;
			fileName = string.Format(ResourceStrings.abp(-1266322561), dateTime.ToString(dateFormat));
		}


		fileName = invalidCharsRegex.Replace(fileName, ResourceStrings.abp(-1266325984));

		string baseFileName = fileName;

		bool isNotPattern = false;

		// The previous name is taken between the last backslash and the last dot, or to the end
		// when no dot follows the backslash; for "dir\log_1.xls" that is "log_1". If it contains
		// the fresh name, it is kept so the same file continues. Otherwise, or when ignorePattern
		// is set, isNotPattern is set.
		if (!string.IsNullOrWhiteSpace(previousPath))
		{
			try
			{
				if (!ignorePattern)
				{
					int lastIndex = previousPath.LastIndexOf('.');

					int indexOfColon = previousPath.LastIndexOf('\\');

					if (lastIndex <= indexOfColon)
						lastIndex = previousPath.Length;

					string patternWithoutExtension = previousPath.Substring(indexOfColon + 1, lastIndex - indexOfColon - 1);

					if (patternWithoutExtension.Contains(fileName))
					{
						fileName = patternWithoutExtension;
						isNotPattern = false;
					}
					else
					{
						isNotPattern = true;
					}
				}
				else
				{
					isNotPattern = true;
				}
			}
			catch
			{
			}
		}

		int num = 1;

		fileName = invalidCharsRegex.Replace(fileName, ResourceStrings.abp(-1266325984));

		var animDuration = -1;

		// Sets the controller's channel id to 450 with an expired license and 500 otherwise;
		// CreateConnectionFromSettings builds a connection only when it reads 500 or 233.
		if (MainApplication.GetLicense().IsExpired)
		{
			animDuration = 450;
		}
		else
		{
			animDuration = 500;
		}

		lock (ExportController.SyncLock)
		{
			ExportController.GetInstance().SetChannelId(animDuration);
		}

		if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
		{
			string tempFileName = fileName;

			bool appendIndex = File.Exists(Path.Combine(directory, string.Format(ResourceStrings.abp(-1266337518), fileName, ResourceStrings.abp(-1266337507))));

			bool excelfileture = Workbook().GetKeepSourceFormat();

			bool fileExistsAsChar = false;

			// Inside this branch the mode is always AppendSheet, so this is always false. The loop
			// therefore runs while keep-source-format is set, any sheet matches, the file exists
			// and overriding is off, or the controller is busy.
			bool notAppendSheetMode = !(CurrentSettings().WorkingMode == WorkingMode.AppendSheet);

			while ((excelfileture || AnySheetMatches()) || appendIndex && !CurrentSettings().OverrideExistingFile || (isStarted & appendIndex) & notAppendSheetMode || controller.IsBusy() && !notAppendSheetMode)
			{
				// fileExistsAsChar becomes true after the first call, so the suffix is parsed only
				// on the first pass; later passes get -1 and keep incrementing num.
				var index = ExtractIndex(ref fileName, ref fileExistsAsChar);

				if (index != -1)
				{
					tempFileName = fileName;

					num = index;
				}
				fileName = string.Format(ResourceStrings.abp(-1266337531), tempFileName, num);

				appendIndex = File.Exists(Path.Combine(directory, string.Format(ResourceStrings.abp(-1266337518), fileName, ResourceStrings.abp(-1266337507))));

				// Once the candidate name is free on disk, the local keep-source flag is cleared
				// so it no longer holds the loop open.
				if (!(appendIndex))
				{
					excelfileture = false;
				}


				// When the candidate is free and the export has started with no matching sheets or
				// no previous destination, or when the controller is busy, the directory is
				// scanned for the highest existing index and output rotates to it.
				if ((!appendIndex && (isStarted && (!AnySheetMatches() | string.IsNullOrWhiteSpace(lastDestinationPath)))) || (controller.IsBusy() && !notAppendSheetMode))
				{
					int statMaxIndex = 0;

					foreach (string dirt in System.IO.Directory.GetFiles(directory, string.Format(ResourceStrings.abp(-1266325992), baseFileName)))
					{
						// Drops the last four characters of each full path before ExtractIndex
						// parses its numeric suffix.
						string usedSubStr = dirt.Substring(0, dirt.Length - 4);

						bool fileExistsAsChardir = false;

						int baseIndexdir = ExtractIndex(ref usedSubStr, ref fileExistsAsChardir);

						if (baseIndexdir > statMaxIndex)
						{
							statMaxIndex = baseIndexdir;
						}
					}


					// If files with indices 2 and 5 match, num becomes 6; RotateFile decrements it
					// to 5, so the highest existing file is opened.
					if (statMaxIndex > 0)
					{
						num = statMaxIndex + 1;
					}



					RotateFile(directory, out fileName, ref num, tempFileName, !notAppendSheetMode, false);

					// Repeats RotateFile in retry mode with num + 1, which RotateFile decrements
					// back to num, until the workbook reports no pending sheets.
					while (!Workbook().HasNoPendingSheets())
					{
						var mayindex = num + 1;

						RotateFile(directory, out fileName, ref mayindex, tempFileName, !notAppendSheetMode, true);
					}
				}

				// The busy flag is cleared on every pass, so the IsBusy condition can hold the
				// loop for at most one pass.
				controller.SetBusy(false);


				num += 1;

				if (!(appendIndex) && AnySheetMatches())
				{
					ResetSheets();
				}
			}
		}

		// When the previous name was not reused, the workbook's keep-source-format flag is set;
		// ExportData then rebuilds the output workbook and forces a write.
		if (isNotPattern)
		{
			Workbook().SetKeepSourceFormat(true);
		}

		// Assigning previousPath changes only the local copy; callers receive the path through the
		// return value.
		previousPath = Path.Combine(directory, string.Format(ResourceStrings.abp(-1266337518), fileName, ResourceStrings.abp(-1266337507)));

		return previousPath;
	}

	/// <summary>
	/// Returns true only when WriteWorkbook returned without an exception. The early returns for
	/// naming or license failures skip the refresh-flag reset at the end.
	/// </summary>
	public bool ExportData(ExportRequest request)
	{
		IEnumerable<SheetSync> usedSp = default(IEnumerable<SheetSync>);


		string value = string.Empty;

		var destFilename = CurrentSettings().DestinationFileName;

		// outputFolder holds the previous output file path, if any. It becomes previousPath in
		// BuildSheetFileName, so an unchanged name lets appends continue in the same file.
		var destPath = OutputFolder() ?? GetOutputDirectory();

		bool filenameEx = false;

		bool exported = false;

		try
		{
			// The projection to sheets is lazy and is enumerated again by AppendSheetNames and by
			// the sheet-name loop.
			usedSp = request.GetSections().Select(DelegateCache.SheetSelector ?? (DelegateCache.SheetSelector = DelegateCache.Instance.SelectSheet));

			destFilename = AppendSheetNames(destFilename, usedSp, CurrentSettings().AppendTriggerdSheetNames, CurrentSettings().OutputFormat);

			if (!PrepareFileName(templatePath, GetOutputDirectory(), destFilename, CurrentSettings().OutputFormat, ref destPath, CurrentSettings().IsRefreshPending()))
			{
				StopTracking();

				return false;
			}

			if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
			{
				// The non-short-circuit | evaluates every condition. The output workbook is
				// rebuilt, after flushing the previous append, when keep-source is set, there is
				// no previous output or the path changed; otherwise rows keep accumulating in the
				// same workbook.
				if (Workbook().GetKeepSourceFormat() | string.IsNullOrWhiteSpace(OutputFolder()) | (OutputFolder() != destPath))
				{
					FlushIfNeeded();

					Workbook().SetOutputWorkbook(Workbook().BuildExportWorkbook());
					Workbook().GetSheets().ForEach(r => ApplyStylesAppend(r));
				}

				SetOutputFolder(destPath);
			}
			else if (CurrentSettings().WorkingMode == WorkingMode.CopySheet)
			{
				// CopySheet mode builds a fresh output workbook and reapplies the styles on every
				// export.
				Workbook().SetOutputWorkbook(Workbook().BuildExportWorkbook());
				Workbook().GetSheets().ForEach(r => ApplyStylesCopy(r));
			}

			// Collects each sheet name followed by a resource separator; the joined text is passed
			// to WriteWorkbook and kept for ResumeAppend.
			foreach (var sp in usedSp)
				value += (sp.ToString() + ResourceStrings.abp(-1266337735));

			// License checks run after the workbook is prepared but before any cell is written;
			// each failure returns false without writing.
			if (!CanExportWithLicense())
			{
				return false;
			}

			try
			{
				Bootstrap.CheckLicense();
			}
			catch (Exception error)
			{
				ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266326008), templatePath, error.Message), false, false, false);
				return false;
			}

			if (!MainApplication.GetLicense().IsValid)
			{
				lock (ExportController.SyncLock)
				{
					ExportController.GetInstance().SetChannelId(-1);
					ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266325823), templatePath), true, false, false);
					return false;
				}
			}

			//write cells
			foreach (var tmp in request.GetSections())
			{
				tmp.Item1.ApplyTupleUpdates(tmp.Item2);
			}

			lastDestinationPath = destPath;
			lastSheetNames = value;

			filenameEx = true;

			// Decides whether this write flushes. It does in CopySheet mode or with a pending
			// write, and in AppendSheet mode only when keep-source is set or the timer has passed
			// WriteInterval. With 10000 ms set and 4000 ms elapsed, flush is false.
			if (CurrentSettings().WorkingMode == WorkingMode.CopySheet || HasPendingWrite() || CurrentSettings().WorkingMode == WorkingMode.AppendSheet && (Workbook().GetKeepSourceFormat() || writeTimer != null && writeTimer.ElapsedMilliseconds >= CurrentSettings().WriteInterval))
			{
				if (writeTimer != null)
				{
					writeTimer.Restart();
				}
				filenameEx = true;
				if (Workbook().GetKeepSourceFormat())
				{
					Workbook().SetKeepSourceFormat(false);
				}
			}
			else
			{
				filenameEx = false;
			}
			WriteWorkbook(destPath, value, CurrentSettings().OverrideExistingFile, isStarted, filenameEx);

			exported = true;
		}
		catch (Exception error)
		{
			// The error text is added to the shared CellCandidate list under its lock before it is
			// shown to the user.
			lock (CellCandidate.syncLock)
			{
				CellCandidate.errorMessages.Add(string.Concat(ResourceStrings.abp(-1266326162), error.Message));
			}

			controller.ShowMessage(string.Concat(ResourceStrings.abp(-1266326162), error.Message), true, false, false);
		}

		if (value.Length >= 2)
			value = value.Remove(value.Length - 1);

		//Reseting FileRotation flag
		if (CurrentSettings().IsRefreshPending())
			CurrentSettings().SetRefreshPending(false);
		return exported;
	}

	/// <summary>
	/// The result of ExportData is ignored; a license-check failure shows a message and skips both
	/// the refresh and the export.
	/// </summary>
	public void ExportOnce(ExportRequest request)
	{
		try
		{
			Bootstrap.CheckLicense();
		}
		catch (Exception error)
		{
			ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266326008), templatePath, error.Message), false, false, false);
			return;
		}
		{
			controller.LogMessage(ResourceStrings.abp(-1266337138));
			ScheduleFileNameRefresh();
			ExportData(request);
		}

	}

	/// <summary>
	/// Standard allows at most 100 rows and no AppendSheet. Advanced refuses AppendSheet, Expert
	/// allows everything, and the default edition allows everything when HasDateExpires is set,
	/// otherwise everything but AppendSheet. Any other edition is refused; RowCount 101 on Standard
	/// is refused with a message. Every refusal also calls StopTracking.
	/// </summary>
	public bool CanExportWithLicense()
	{
		bool tmp = false;

		var license = MainApplication.GetLicense();

		if (license.Edition == Edition.Standard)
		{
			if (RowCount() > 100)
			{
				tmp = false;
				controller.ShowMessage(LocalizationManager.Localize(ResourceStrings.abp(-1266320657), null), true, false, false);
			}
			else if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
			{
				tmp = false;

				controller.ShowMessage(LocalizationManager.Localize(ResourceStrings.abp(-1266321028), null), true, false, false);
			}
			else
			{
				tmp = true;
			}
		}
		else if (license.Edition == Edition.Advanced)
		{
			if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
			{
				tmp = false;
				controller.ShowMessage(LocalizationManager.Localize(ResourceStrings.abp(-1266321028), null), true, false, false);
			}
			else
			{
				tmp = true;
			}
		}
		else if (license.Edition == Edition.Expert)
		{
			tmp = true;
		}
		else if (license.Edition == default(Edition))
		{
			if (license.HasDateExpires)
			{
				tmp = true;
			}
			else if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet)
			{
				tmp = false;
				controller.ShowMessage(LocalizationManager.Localize(ResourceStrings.abp(-1266321028), null), true, false, false);
			}
			else
			{
				tmp = true;
			}
		}

		if (!tmp)
		{
			StopTracking();
		}
		return tmp;
	}

	/// <summary>
	/// Runs UpdateFileNameSettings through controller.RunOnView only when the settings copy and its
	/// PLC value exist.
	/// </summary>
	private void ScheduleFileNameRefresh()
	{
		if (Workbook().GetSettingsCopy() != null && Workbook().GetSettingsCopy().GetPlcValue() != null)
		{
			Action askBack = UpdateFileNameSettings;
			controller.RunOnView(askBack);
		}
	}

	/// <summary>
	/// Skipped when the workbook saves automatically; otherwise the last append is written before
	/// ExportData replaces the output workbook.
	/// </summary>
	private void FlushIfNeeded()
	{
		if (Workbook().shouldAutoSave)
			return;

		ResumeAppend();
	}

	/// <summary>
	/// Write sp to the file for the last time or reset till the next file writing
	/// </summary>
	/// 
	/// <remarks></remarks>
	public void ResumeAppend()
	{
		// Requires AppendSheet mode, a recorded path and sheet names from an earlier export, and
		// appendPending; the write passes started false and flush true.
		if (CurrentSettings().WorkingMode == WorkingMode.AppendSheet && !string.IsNullOrWhiteSpace(lastDestinationPath) && !string.IsNullOrWhiteSpace(lastSheetNames) && appendPending)
		{
			WriteWorkbook(lastDestinationPath, lastSheetNames, CurrentSettings().OverrideExistingFile, false, true);
		}
	}

	/// <summary>
	/// If ExportWorkbook throws, the second log entry is not written and the exception reaches the
	/// caller.
	/// </summary>
	private void WriteWorkbook(string path, string sheetNames, bool overwrite, bool started, bool flush)
	{
		controller.LogMessage(string.Format(ResourceStrings.abp(-1266322849), flush, path, sheetNames));


		Workbook().ExportWorkbook(path, sheetNames, overwrite, started, flush);


		controller.LogMessage(ResourceStrings.abp(-1266322926));
	}

	/// <summary>
	/// Finds the last occurrence of the resource marker. If it lies after the first character, the
	/// text after it, minus its final character, is parsed as an integer. On success every
	/// occurrence of marker plus tail is removed from fileName. With alreadyChecked true nothing is
	/// parsed and -1 is returned.
	/// </summary>
	private int ExtractIndex(ref string fileName, ref bool alreadyChecked)
	{
		int tmp = fileName.LastIndexOf(ResourceStrings.abp(-1266326189));

		int index = -1;

		if (!alreadyChecked)
		{
			string aux = string.Empty;

			if (tmp > 0)
			{
				aux = fileName.Substring(tmp + 1);

				if (!int.TryParse(aux.Substring(0, aux.Length - 1), out index))
				{
					index = -1;
				}
				else
				{
					fileName = fileName.Replace(ResourceStrings.abp(-1266326189) + aux, string.Empty);
				}
			}
		}

		alreadyChecked = true;
		return index;
	}

	/// <summary>
	/// Erstelle den Filenamen
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	private string AppendSheetNames(string fileName, IEnumerable<SheetSync> sheets, bool appendNames, string dateFormat)
	{
		// The budget is 245 minus the length of the formatted time and of the base name, floored
		// at 0. A 20-character base and a 15-character time leave 210, and a longer name list is
		// cut to 209 characters.
		if (appendNames)
		{
			var allowedLength = 245 - DateTime.Now.ToString(dateFormat).Length - fileName.Length;

			if (allowedLength < 1)
				allowedLength = 0;

			var sb = new System.Text.StringBuilder(allowedLength);

			foreach (SheetSync sp in sheets)
			{
				sb.Append((sp.SheetName() + ResourceStrings.abp(-1266326197)));
			}
			string appendString = sb.ToString();


			if (appendString.Length > allowedLength)
				appendString = appendString.Substring(0, Math.Max(allowedLength - 1, 0));


			fileName += ResourceStrings.abp(-1266325984) + appendString;
		}
		return fileName;
	}

	/// <summary>
	/// Decrements index first and names the file from it, with index 0 giving the unnumbered form.
	/// While a rotation runs, a nested call only sets fileName and returns, unless rotateRetry has
	/// been set.
	/// </summary>
	private void RotateFile(string directory, out string fileName, ref int index, string baseName, bool appendMode, bool retry)
	{
		index -= 1;

		if (index == 0)
			fileName = string.Format(ResourceStrings.abp(-1266322561), baseName); //first rotated file
		else
			fileName = string.Format(ResourceStrings.abp(-1266337531), baseName, index);

		if (isRotating & !rotateRetry)
			return;

		if (rotateRetry)
			rotateRetry = false;

		if (!isRotating)
			isRotating = true;

		try
		{
			HSSFWorkbook excelWorkbook = null;

			string filePath = Path.Combine(directory, string.Format(ResourceStrings.abp(-1266337518), fileName, ResourceStrings.abp(-1266337507)));

			var excelAlreadyExists = File.Exists(filePath);

			if (!string.IsNullOrWhiteSpace(directory))
			{
				if (excelAlreadyExists)
				{
					// An existing file is opened for reading with shared read/write access and
					// becomes the output workbook.
					excelWorkbook = new HSSFWorkbook(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					controller.LogMessage(ResourceStrings.abp(-1266326205));
					Workbook().SetOutputWorkbook(excelWorkbook);
				}
				else
				{
					// With no file and an index of 0 or less, the method retries itself once with
					// 2, which it decrements to 1; passing 1 thus ends on suffix 1.
					if (index <= 0)
					{
						rotateRetry = true;
						int retryIndex = 2;
						RotateFile(directory, out fileName, ref retryIndex, baseName, appendMode, false);
						return;
					}

					Workbook().SetOutputWorkbook(Workbook().BuildExportWorkbook());

					// A new output workbook starts with the unnumbered name; the keep-source
					// branch below may switch it back to the numbered one.
					fileName = string.Format(ResourceStrings.abp(-1266322561), baseName); //first rotated file
				}

				Workbook().GetSheets().ForEach(r => ApplyStylesRotate(r));

				controller.LogMessage(ResourceStrings.abp(-1266326232));

				Workbook().GetSheets().ForEach(DelegateCache.SheetFinalizeAction ?? (DelegateCache.SheetFinalizeAction = DelegateCache.Instance.StartInRotatedFile));

				// In append mode with a busy controller, keep-source is cleared so the other
				// branch chooses the output path.
				if (appendMode && controller.IsBusy())
					Workbook().SetKeepSourceFormat(false);

				lock (ExportManager.syncLock)
				{
					// With keep-source set, the index advances on a first attempt with pending
					// sheets, a new file with a positive index keeps its numbered name, and
					// keep-source clears once no sheets are pending. outputFolder changes only
					// when the file already existed. Otherwise it becomes the current name's path
					// if that file is absent, else filePath.
					if (Workbook().GetKeepSourceFormat())
					{
						if (!retry && !Workbook().HasNoPendingSheets())
						{
							fileName = string.Format(ResourceStrings.abp(-1266337531), baseName, ++index);
						}
						else if (!excelAlreadyExists && index > 0)
						{
							fileName = string.Format(ResourceStrings.abp(-1266337531), baseName, index);
						}

						if (Workbook().HasNoPendingSheets())
						{
							Workbook().SetKeepSourceFormat(false);
						}

						if (excelAlreadyExists)
						{
							SetOutputFolder(Path.Combine(directory, string.Format(ResourceStrings.abp(-1266337518), fileName, ResourceStrings.abp(-1266337507))));
						}
					}
					else
					{
						var prevSavedStorageLocation = Path.Combine(directory, string.Format(ResourceStrings.abp(-1266337518), fileName, ResourceStrings.abp(-1266337507)));

						if (!File.Exists(prevSavedStorageLocation))
							SetOutputFolder(prevSavedStorageLocation);
						else
							SetOutputFolder(filePath);
					}
				}

			}
		}
		catch (Exception error)
		{
			ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266326008), templatePath, error.Message), true, false, false);
		}

		// Reached after errors as well, since the catch shows the message without rethrowing.
		isRotating = false;
	}

	/// <summary>
	/// Mss den dateinamen anpassen
	/// </summary>
	/// <returns></returns>
	/// <remarks></remarks>
	private bool PrepareFileName(string template, string directory, string baseName, string dateFormat, ref string path, bool refresh)
	{
		try
		{
			Bootstrap.CheckLicense();
		}
		catch (Exception error)
		{
			ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266326008), templatePath, error.Message), false, false, false);
			return false;
		}
		if (path == null)
			path = string.Empty;

		if (!Bootstrap.IsLicensed())
		{
			return false;
		}

		path = BuildSheetFileName(baseName, dateFormat, directory, refresh, path);
		return true;
	}

	private void InitializeSettingItems()
	{
		if (settingItems == null)
			settingItems = new System.Collections.Generic.List<XmlAttributeSetting>();

		if (settingItems.Count == 0)
			settingItems.Add(templateSetting);
	}

	/// <summary>
	/// Settings are created before the workbook. If ExportManager throws, a message box is shown
	/// and the method returns without a session id or ApplyExportSettings.
	/// </summary>
	private void InitializeFromTemplate(string template)
	{
		SetCurrentSettings(new ExcelOutputSettings(this));

		templatePath = template;

		try
		{
			SetWorkbook(new ExportManager(template, this));
		}
		catch
		{
			CenteredMessageBox.ShowMessage(string.Concat(ResourceStrings.abp(-1266326258), template), ResourceStrings.abp(-1266326031));

			return;
		}

		//Process Template data
		SetSessionId(InstanceCount++);

		ApplyExportSettings();
	}

	/// <summary>
	/// The template path is read from a child looked up with the same resource key that names the
	/// root element in BuildSettingsXml.
	/// </summary>
	private void ReadSettings(XElement element)
	{
		idSetting.SetAttribute(element.Attribute(idSetting.GetAttributeName()));
		SetId(Guid.Parse(idSetting.GetAttributeValue()));

		titleSetting.SetAttribute(element.Attribute(titleSetting.GetAttributeName()));
		SetTitle(titleSetting.GetAttribute().Value);

		var tmp = element.Element(ResourceStrings.abp(-1266325535));

		templateSetting.SetAttribute(tmp.Attribute(templateSetting.GetAttributeName()));
		templatePath = templateSetting.GetAttribute().Value;
	}

	public static int InstanceCount;

	/// <summary>
	/// Builds the ethernet connection
	/// </summary>
	/// <returns>true if the connection was created</returns>
	/// <remarks></remarks>
	private bool CreateConnectionFromSettings()
	{
		try
		{
			Bootstrap.CheckLicense();
		}
		catch (Exception error)
		{
			ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266326008), templatePath, error.Message), true, false, false);
		}


		var tmpAni = -1;

		lock (ExportController.SyncLock)
		{
			tmpAni = ExportController.GetInstance().GetChannelId();
		}
		if ((tmpAni == 500) || (tmpAni == 233))
		{
			if (Bootstrap.IsLicensed())
			{
				var wd = Workbook().GetSettings();

				return CreateConnection(wd.GetPlcIpAddress(), wd.GetDeviceType(), wd.GetRack(), wd.GetSlot());
			}
		}

		return false;
	}

	/// <summary>
	/// Closes the previous connection if it is connected, then replaces it; creation errors are
	/// shown and turn into false. The new connection is not opened here.
	/// </summary>
	private bool CreateConnection(string ipAddress, SiemensDeviceType deviceType, int rack, int slot)
	{
		try
		{
			if (Connection() != null)
			{
				CloseConnection();
			}

			var usedConnectionAdapter = PlcValueFactory.CreateDevice(ipAddress, rack, slot, deviceType);
			SetConnection(usedConnectionAdapter.CreateConnection());

			return true;
		}
		catch (Exception error)
		{
			ExportController.GetInstance().ShowMessage(string.Concat(ResourceStrings.abp(-1266326051), error.Message), true, false, false);
		}

		return false;
	}

	/// <summary>
	/// Copies the sheet's cell styles into the current output workbook; ApplyStylesCopy and
	/// ApplyStylesRotate do the same and must run after SetOutputWorkbook.
	/// </summary>
	private void ApplyStylesAppend(SheetSync sheet)
	{
		sheet.ApplyCellStyles(Workbook().GetOutputWorkbook());
	}

	private void ApplyStylesCopy(SheetSync sheet)
	{
		sheet.ApplyCellStyles(Workbook().GetOutputWorkbook());
	}

	/// <summary>
	/// Runs through controller.RunOnView; the file-name address is the settings copy's cell text
	/// with ConfigKeys.FileNameKey removed.
	/// </summary>
	private void UpdateFileNameSettings()
	{
		CurrentSettings().DestinationFileName = Workbook().GetSettings().GetFileName();
		CurrentSettings().PlcAddressOfFileName = Workbook().GetSettingsCopy().GetCellText().Replace(ConfigKeys.FileNameKey, string.Empty);
	}

	private void ApplyStylesRotate(SheetSync sheet)
	{
		sheet.ApplyCellStyles(Workbook().GetOutputWorkbook());
	}

	[Serializable]
	private sealed partial class DelegateCache
	{
		public static Func<SheetSync, bool> ConflictPredicate;
		public static Action<SheetSync> SheetResetAction;
		public static Func<Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>, SheetSync> SheetSelector;
		public static Action<SheetSync> SheetFinalizeAction;
		public static readonly DelegateCache Instance = new DelegateCache();

		/// <summary>
		/// The repeat region of the sheet is full.
		/// </summary>
		public bool IsSheetFull(SheetSync sheet)
		{
			return sheet.isDesignHidden;
		}

		public SheetSync SelectSheet(Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>> section)
		{
			return section.Item1;
		}

		/// <summary>
		/// Starts the sheet in a new file.
		/// </summary>
		public void StartInNewFile(SheetSync sheet)
		{
			sheet.isDesignHidden = false;
			sheet.ReapplyCellPositions();
		}

		/// <summary>
		/// Starts the sheet in the file that was rotated to, after the rows it already holds.
		/// </summary>
		public void StartInRotatedFile(SheetSync sheet)
		{
			StartInNewFile(sheet);
			sheet.RefreshRegionBindings();
		}
	}

	/// <summary>
	/// CopySheet builds a new output workbook and writes on every export; AppendSheet keeps adding
	/// to one numbered file and writes on the timer, on a pending write or when keep-source is set.
	/// </summary>
	public enum WorkingMode
	{
		CopySheet = 0,
		AppendSheet = 1
	}
}
