/*
 * Keeps a legacy Excel (.xls) template and a second, cleared copy of it in step with S7 PLC
 * variables, and runs the export of values read from the PLC. The constructor loads the template
 * with NPOI and wraps each sheet in a SheetSync. It then collects the sheets' triggers, assigns
 * merge regions by sheet name, loads the output workbook and keeps a byte snapshot of it for
 * rebuilding. StartExport starts a PlcScanner on its own thread, sharing two semaphores and a
 * ProgressReporter with it. ExportWorkbook reports finished workbooks through that reporter, the
 * export thread writes them to disk, and the scanner's two callbacks end the run and clean up on
 * the UI thread. Small collection types for parameter groups, keyed named items and a collection
 * editor follow.
 */
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using System.Runtime.Serialization.Formatters.Binary;
using IPS7LnkNet.Core.Interface;
using IPS7LnkNet.S7;
using IPS7LnkNet.Core.Tools;
using System.Windows.Forms;

namespace Lorvirix.S7ToExcel
{
	/// <summary>
	/// Verwaltet die Vorlage, die Tabellenblätter und den Export der gelesenen Werte
	/// </summary>
	internal sealed partial class ExportManager
	{
		/// <summary>
		/// Serializes reading the template's sheet list and writing the template to disk across
		/// threads.
		/// </summary>
		public static readonly object syncLock = new object();
		public static bool isEnabled = true;

		private Thread exportThread;
		private Thread scannerThread;
		private PlcScanner exportWorker;
		private SemaphoreSlim writeSignal;
		private SemaphoreSlim completionSignal;
		private string filePath;
		private volatile ProgressReporter progress;
		private HSSFWorkbook templateWorkbook;
		private HSSFWorkbook outputWorkbook;
		private List<SheetSync> sheets;
		private ConfigKeys settings;
		private PlcExcelExporter exportProfile;
		private bool pendingSave;
		private bool keepSourceFormat;
		private MemoryStream workbookSnapshot;
		public bool shouldAutoSave = true;
		private List<PlcSubscription> activeRegions = new List<PlcSubscription>();
		private List<MergeRegionEditor> regionItems = new List<MergeRegionEditor>();

		/// <summary>
		/// Order matters: the profile must be set before ResolveWorkingMode reads it, and sheets
		/// must be loaded before regions are collected and the output workbook is attached.
		/// regionItems is still empty here, so RebuildRegions gives each sheet an empty region
		/// list.
		/// </summary>
		public ExportManager(string path, PlcExcelExporter exporter)
		{
			SetExportProfile(exporter);
			filePath = path;
			SetSettings(new ConfigKeys());
			templateWorkbook = LoadWorkbook(filePath);
			LoadSheets();
			CollectActiveRegions();
			RebuildRegions();
			InitializeWorkbook();
			foreach (SheetSync sheet in GetSheets())
			{
				sheet.SaveSettings();
				// default(MergeMode) is the enum value whose underlying number is zero.
				sheet.ApplyMergeMode(default(SheetSync.MergeMode));
			}
			ResolveWorkingMode();
		}

		/// <summary>
		/// Only the template is loaded; sheets, settings, profile and the output workbook stay
		/// null.
		/// </summary>
		public ExportManager(string path, bool loadOnly)
		{
			filePath = path;
			templateWorkbook = LoadWorkbook(filePath);
		}

		public CellCandidate GetSettingsCopy()
		{
			// Returns the settings' binding object; StartExport hands this to the PlcScanner.
			return GetSettings().GetBinding();
		}

		public void ApplySettings(CellCandidate candidate)
		{
			GetSettings().SetBinding(candidate);
		}

		public List<SheetSync> GetSheets()
		{
			return sheets;
		}

		public void SetSheets(List<SheetSync> value)
		{
			sheets = value;
		}

		public List<MergeRegionEditor> GetRegionItems()
		{
			return regionItems;
		}

		public void SetRegionItems(List<MergeRegionEditor> value)
		{
			regionItems = value;
			// With an empty list the sheets keep the regions they were last given, because
			// AssignRegions is not run.
			if (value.Count > 0)
			{
				RebuildRegions();
			}
		}

		public bool GetKeepSourceFormat()
		{
			return keepSourceFormat;
		}

		public void SetKeepSourceFormat(bool value)
		{
			keepSourceFormat = value;
		}

		public HSSFWorkbook GetOutputWorkbook()
		{
			return outputWorkbook;
		}

		public void SetOutputWorkbook(HSSFWorkbook value)
		{
			outputWorkbook = value;
		}

		public List<PlcSubscription> GetActiveRegions()
		{
			return activeRegions;
		}

		internal ConfigKeys GetSettings()
		{
			return settings;
		}

		internal void SetSettings(ConfigKeys value)
		{
			settings = value;
		}

		public Thread GetExportThread()
		{
			return exportThread;
		}

		public void SetExportThread(Thread value)
		{
			exportThread = value;
		}

		public PlcScanner GetExportWorker()
		{
			return exportWorker;
		}

		public void SetExportWorker(PlcScanner value)
		{
			exportWorker = value;
		}

		public PlcExcelExporter GetExportProfile()
		{
			return exportProfile;
		}

		public void SetExportProfile(PlcExcelExporter value)
		{
			exportProfile = value;
		}

		public bool GetPendingSave()
		{
			return pendingSave;
		}

		public void SetPendingSave(bool value)
		{
			pendingSave = value;
		}

		/// <summary>
		/// True when no sheet that has regions also has isDesignHidden set; with no sheets at all
		/// it is true. A null sheets list makes Where throw ArgumentNullException.
		/// </summary>
		public bool HasNoPendingSheets()
		{
			// Each DelegateCache field is filled on first use and reused by later calls, so the
			// delegate is built only once.
			IEnumerable<SheetSync> filtered = sheets.Where(DelegateCache.SheetFilterPredicate ?? (DelegateCache.SheetFilterPredicate = DelegateCache.Instance.FilterSheet));
			return !filtered.Any(DelegateCache.SheetAcceptPredicate ?? (DelegateCache.SheetAcceptPredicate = DelegateCache.Instance.AcceptSheet));
		}

		private HSSFWorkbook LoadWorkbook(string path)
		{
			if (File.Exists(path))
			{
				// FileShare.ReadWrite lets the file be read while another process holds it open
				// for writing; the stream is closed once NPOI has parsed it.
				using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					return new HSSFWorkbook(stream);
				}
			}
			// A missing file raises FileNotFoundException, with the path appended to a resource
			// text.
			throw new FileNotFoundException(ResourceStrings.GetString(-1266328162) + path);
		}

		/// <summary>
		/// Returns null when no template is loaded. If CreateSheet fails, for example because the
		/// name already exists, the existing sheet is wrapped instead.
		/// </summary>
		public SheetSync AddSheet(string name, bool register)
		{
			if (templateWorkbook == null)
			{
				return null;
			}
			SheetSync sheet = null;
			try
			{
				sheet = new SheetSync(this, (HSSFSheet)templateWorkbook.CreateSheet(name));
			}
			catch
			{
				try
				{
					sheet = new SheetSync(this, (HSSFSheet)templateWorkbook.GetSheet(name));
					// The fallback adds the sheet to the list even when register is false; the
					// Contains check below keeps a registered sheet from being added twice.
					GetSheets().Add(sheet);
				}
				catch
				{
				}
			}
			if (register)
			{
				if (GetSheets() == null)
				{
					SetSheets(new List<SheetSync>());
				}
				if (!GetSheets().Contains(sheet))
				{
					GetSheets().Add(sheet);
				}
			}
			return sheet;
		}

		/// <summary>
		/// Copies rack, slot, IP address and device type from the profile into the settings, then
		/// has every sheet take its edited settings into its trigger.
		/// </summary>
		public void WriteHardwareSettings()
		{
			GetSettings().SetRack(GetExportProfile().CurrentSettings().Rack);
			GetSettings().SetSlot(GetExportProfile().CurrentSettings().Slot);
			GetSettings().SetPlcIpAddress(GetExportProfile().CurrentSettings().PlcIPAddress);
			GetSettings().SetDeviceType(GetExportProfile().CurrentSettings().PLCDeviceType);
			GetSheets().ForEach(DelegateCache.ResetSheetAction ?? (DelegateCache.ResetSheetAction = DelegateCache.Instance.ResetSheet));
		}

		/// <summary>
		/// A sheet with regions forces AppendSheet and turns on overwriting the existing file.
		/// Without such a sheet, AppendSheet falls back to CopySheet, and any other mode is left as
		/// it is.
		/// </summary>
		public void ResolveWorkingMode()
		{
			SheetSync firstSheet = GetSheets().Where(DelegateCache.FirstSheetPredicate ?? (DelegateCache.FirstSheetPredicate = DelegateCache.Instance.IsFirstSheet)).FirstOrDefault();
			PlcExcelExporter.WorkingMode mode = GetExportProfile().CurrentSettings().WorkingMode;
			if (firstSheet == null && mode == PlcExcelExporter.WorkingMode.AppendSheet)
			{
				GetExportProfile().CurrentSettings().WorkingMode = PlcExcelExporter.WorkingMode.CopySheet;
				GetSettings().SetWorkingMode(PlcExcelExporter.WorkingMode.CopySheet);
				return;
			}
			if (firstSheet != null)
			{
				GetExportProfile().CurrentSettings().WorkingMode = PlcExcelExporter.WorkingMode.AppendSheet;
				GetExportProfile().CurrentSettings().OverrideExistingFile = true;
				GetSettings().SetWorkingMode(PlcExcelExporter.WorkingMode.AppendSheet);
			}
		}

		private List<HSSFSheet> GetWorkbookSheets()
		{
			if (templateWorkbook == null)
			{
				// Thrown explicitly so a missing template reports a resource message rather than
				// failing inside the loop.
				throw new NullReferenceException(ResourceStrings.GetString(-1266328477));
			}
			List<HSSFSheet> result = new List<HSSFSheet>();
			lock (syncLock)
			{
				try
				{
					// Any exception while reading sheets is swallowed, so the list holds the
					// sheets read up to that point.
					for (int i = 0; i < templateWorkbook.Count; i++)
					{
						result.Add((HSSFSheet)templateWorkbook.GetSheetAt(i));
					}
				}
				catch (Exception)
				{
				}
			}
			return result;
		}

		private void LoadSheets()
		{
			sheets = new List<SheetSync>();
			foreach (HSSFSheet sheet in GetWorkbookSheets())
			{
				GetSheets().Add(new SheetSync(this, sheet));
			}
		}

		/// <summary>
		/// Rebuilds activeRegions from the sheets' triggers and marks each one inactive until
		/// StartExport activates it.
		/// </summary>
		private void CollectActiveRegions()
		{
			GetActiveRegions().Clear();
			foreach (SheetSync sheet in GetSheets())
			{
				if (sheet.GetTrigger() == null)
				{
					continue;
				}
				// Only triggers that are not Inactive and have an interval of at least 30 ticks
				// count; a trigger of 29 ticks is skipped.
				if (sheet.GetTrigger().GetMode() != PlcSubscription.Mode.Inactive && sheet.GetTrigger().GetIntervalTicks() >= 30)
				{
					GetActiveRegions().Add(sheet.GetTrigger());
				}
			}
			GetActiveRegions().ForEach(DelegateCache.RegionInitAction ?? (DelegateCache.RegionInitAction = DelegateCache.Instance.InitRegion));
		}

		/// <summary>
		/// Regions are assigned first because each sheet's ApplyRegionsAndSort works on the list it
		/// was just given.
		/// </summary>
		private void RebuildRegions()
		{
			AssignRegions();
			GetSheets().ForEach(DelegateCache.RebuildSheetAction ?? (DelegateCache.RebuildSheetAction = DelegateCache.Instance.RebuildSheet));
		}

		private void AssignRegions()
		{
			foreach (SheetSync sheet in GetSheets())
			{
				// The holder supplies the sheet to BelongsToSheet, which keeps only regions whose
				// region name equals the sheet's name.
				SheetHolder holder = new SheetHolder();
				holder.Sheet = sheet;
				List<MergeRegionEditor> regions = regionItems.Where(new Func<MergeRegionEditor, bool>(holder.BelongsToSheet)).ToList();
				// Each sheet's region list is replaced, not extended, on every run.
				holder.Sheet.SetRegions(new List<MergeRegionEditor>());
				holder.Sheet.GetRegions().AddRange(regions);
				foreach (MergeRegionEditor region in regions)
				{
					if (region.GetRecord() != null)
					{
						// The display collection is created only when the first region with a
						// record is found, and displays are added only for regions that have a
						// record.
						if (holder.Sheet.GetRegionDisplays() == null)
						{
							holder.Sheet.SetRegionDisplays(new RegionDisplayCollection());
						}
						holder.Sheet.GetRegionDisplays().Add(region.GetRecord());
					}
				}
			}
		}

		private void LogDebug(string message)
		{
			if (ExportController.DebugLogging)
			{
				ShowStatus(message, false, true);
			}
		}

		/// <summary>
		/// Writes the tag name of every multiple binding into the template and saves it to filePath
		/// under syncLock. A null or empty list returns false without writing.
		/// </summary>
		public bool SaveSheets(List<SheetSync> sheetsToSave)
		{
			bool saved = false;
			lock (syncLock)
			{
				if (sheetsToSave != null && sheetsToSave.Count > 0)
				{
					HSSFSheet sheet = null;
					// Sorting by sheet name keeps bindings of one sheet together, so the HSSFSheet
					// is looked up only when the name changes.
					sheetsToSave = sheetsToSave.OrderBy(DelegateCache.SheetNameSelector ?? (DelegateCache.SheetNameSelector = DelegateCache.Instance.GetSheetName)).ToList();
					foreach (SheetSync sync in sheetsToSave)
					{
						if (sheet == null || sheet.SheetName != sync.SheetName())
						{
							sheet = (HSSFSheet)templateWorkbook.GetSheet(sync.SheetName());
							if (sheet == null)
							{
								// A sheet missing from the template is created and registered.
								sheet = AddSheet(sync.SheetName(), true).GetSheet();
							}
						}
						foreach (CellBinding binding in sync.GetVariableBindings())
						{
							if (!binding.IsMultiple())
							{
								continue;
							}
							IRow row;
							if (sheet.GetRow(binding.GetRow()) == null)
							{
								// Row -1 means "append": with LastRowNum 9 the binding is moved to
								// row 10, and storing that row in the binding makes later saves
								// reuse it.
								if (binding.GetRow() == -1)
								{
									binding.SetRow(sheet.LastRowNum + 1);
								}
								row = sheet.CreateRow(binding.GetRow());
							}
							else
							{
								row = sheet.GetRow(binding.GetRow());
							}
							ICell cell;
							if (row.GetCell(binding.GetColumn()) == null)
							{
								cell = row.CreateCell(binding.GetColumn());
							}
							else
							{
								cell = row.GetCell(binding.GetColumn());
							}
							// A blank normalized name clears the cell; otherwise the tag name is
							// written.
							if (string.IsNullOrWhiteSpace(binding.GetNormalizedName()))
							{
								cell.SetCellValue(string.Empty);
							}
							else
							{
								cell.SetCellValue(binding.GetTagName());
							}
						}
					}
					bool done = false;
					do
					{
						try
						{
							// FileMode.Create truncates an existing file before the workbook is
							// written.
							using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
							{
								// Forces Excel to recalculate formulas when the file is opened,
								// since the cells written here may feed them.
								templateWorkbook.ForceFormulaRecalculation = true;
								templateWorkbook.Write(stream);
								done = true;
								saved = true;
							}
						}
						catch (Exception ex)
						{
							ExportController.GetInstance().ShowMessage(ResourceStrings.GetString(-1266328516) + ex.Message, true, false, false);
							// The write is tried again while the dialog returns OK; any other
							// answer ends the loop with saved still false.
							if (ExportController.GetInstance().ShowException(ex) != DialogResult.OK)
							{
								done = true;
							}
						}
					} while (!done);
				}
			}
			return saved;
		}

		/// <summary>
		/// Deep-copies by a BinaryFormatter round-trip, so T and everything it references must be
		/// marked serializable or a SerializationException is thrown.
		/// </summary>
		public static T DeepClone<T>(T source)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, source);
				// The stream must be rewound, or Deserialize would start reading at its end.
				stream.Position = 0L;
				return (T)formatter.Deserialize(stream);
			}
		}

		private void ShowStatus(string message, bool isError, bool log)
		{
			ExportController.GetInstance().ShowMessage(message, isError, false, log);
		}

		/// <summary>
		/// Turns the output workbook into an ExportResult. With saveNow it is reported to the
		/// export thread for writing; otherwise it is only marked as pending. Failures are shown
		/// and return false.
		/// </summary>
		public bool ExportWorkbook(string fileName, string description, bool openFile, bool notify, bool saveNow)
		{
			LogDebug(ResourceStrings.GetString(-1266328538));
			if (string.IsNullOrWhiteSpace(fileName))
			{
				// A blank file name is rejected before any work is done.
				throw new NullReferenceException(ResourceStrings.GetString(-1266328560));
			}
			bool result = false;
			try
			{
				MemoryStream stream = new MemoryStream();
				// Collected error messages go into a log sheet of the output workbook, one per row
				// in column 0, and are then cleared, so each one is exported only once.
				if (CellCandidate.errorMessages.Count > 0)
				{
					string logSheetName = ResourceStrings.GetString(-1266328344);
					LogDebug(ResourceStrings.GetString(-1266328357));
					if (GetOutputWorkbook().GetSheet(logSheetName) == null)
					{
						GetOutputWorkbook().CreateSheet(logSheetName);
					}
					ISheet logSheet = GetOutputWorkbook().GetSheet(logSheetName);
					// LastRowNum is 0 both for an empty sheet and for a sheet whose only row is 0,
					// so PhysicalNumberOfRows decides: an empty sheet starts at 0, and a sheet
					// with only row 0 starts at 1.
					int rowIndex = logSheet.PhysicalNumberOfRows == 0 ? 0 : logSheet.LastRowNum + 1;
					foreach (string entry in CellCandidate.errorMessages)
					{
						logSheet.CreateRow(rowIndex);
						logSheet.GetRow(rowIndex).CreateCell(0).SetCellValue(entry);
						rowIndex++;
					}
					CellCandidate.errorMessages.Clear();
				}
				GetOutputWorkbook().Write(stream);
				// The last flag tells the writer whether the run appends to an existing file; that
				// is true only in AppendSheet mode.
				ExportResult exportResult = new ExportResult(stream, fileName, DateTime.Now, description, openFile, GetKeepSourceFormat(), GetExportProfile().CurrentSettings().WorkingMode == PlcExcelExporter.WorkingMode.AppendSheet);
				if (saveNow)
				{
					LogDebug(ResourceStrings.GetString(-1266328378));
					progress.Report(exportResult);
					pendingSave = false;
				}
				else
				{
					pendingSave = true;
				}
				// Records whether this export was saved straight away.
				shouldAutoSave = saveNow;
				result = true;
				ExportController.GetInstance().FlushLog();
			}
			catch (Exception ex)
			{
				ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.GetString(-1266326008), fileName, ex.Message), true, false, false);
			}
			return result;
		}

		/// <summary>
		/// Creates a fresh workbook for the next export: a parsed copy of the snapshot when one
		/// exists, otherwise an empty workbook. In both cases each sheet then reapplies its cell
		/// positions.
		/// </summary>
		public HSSFWorkbook BuildExportWorkbook()
		{
			HSSFWorkbook workbook;
			if (workbookSnapshot != null)
			{
				workbookSnapshot.Seek(0L, SeekOrigin.Begin);
				// ToArray copies the whole buffer whatever its Position, and parsing that copy
				// leaves the snapshot itself unchanged for later rebuilds.
				workbook = new HSSFWorkbook(new MemoryStream(workbookSnapshot.ToArray()));
				HideSyncSheet(workbook);
				GetSheets().ForEach(DelegateCache.ReloadSheetAction ?? (DelegateCache.ReloadSheetAction = DelegateCache.Instance.ReloadSheet));
			}
			else
			{
				workbook = new HSSFWorkbook();
				// In a new, empty workbook the settings sheet is not found, so HideSyncSheet
				// changes nothing.
				HideSyncSheet(workbook);
				GetSheets().ForEach(DelegateCache.CopySheetAction ?? (DelegateCache.CopySheetAction = DelegateCache.Instance.CopySheet));
			}
			return workbook;
		}

		/// <summary>
		/// Loads the template file a second time as an independent output workbook, has each sheet
		/// clear its cell values in it, then stores the cleared state as the snapshot that
		/// BuildExportWorkbook parses.
		/// </summary>
		public void InitializeWorkbook()
		{
			SetOutputWorkbook(LoadWorkbook(filePath));
			outputWorkbook.ForceFormulaRecalculation = true;
			GetSheets().ForEach(AttachOutputWorkbook);
			workbookSnapshot = new MemoryStream();
			GetOutputWorkbook().Write(workbookSnapshot);
		}

		/// <summary>
		/// Hides the settings sheet when its row sync is pending and moves the active and first
		/// visible tab off it.
		/// </summary>
		private void HideSyncSheet(HSSFWorkbook workbook)
		{
			int activeIndex = workbook.ActiveSheetIndex;
			SheetSync syncSheet = GetSheets().Where(DelegateCache.ActiveSheetPredicate ?? (DelegateCache.ActiveSheetPredicate = DelegateCache.Instance.IsActiveSheet)).FirstOrDefault();
			if (syncSheet != null && syncSheet.GetRowSyncPending())
			{
				int sheetIndex = workbook.GetSheetIndex(syncSheet.SheetName());
				LogDebug(ResourceStrings.GetString(-1266328386));
				if (sheetIndex != -1)
				{
					// If the hidden sheet is first and another is active, the active index becomes
					// 1; with the active sheet at 3, it also becomes 1.
					if (sheetIndex == 0 && activeIndex != sheetIndex)
					{
						activeIndex = 1;
					}
					else if (activeIndex == sheetIndex)
					{
						// If the hidden sheet is active, the next sheet is chosen, or the previous
						// one at the end: with 3 sheets and sheet 2 hidden, the active index
						// becomes 1.
						if (sheetIndex + 1 <= workbook.NumberOfSheets - 1)
						{
							activeIndex++;
						}
						else
						{
							activeIndex--;
						}
					}
					// VeryHidden keeps the sheet out of Excel's Unhide list.
					workbook.SetSheetHidden(sheetIndex, SheetState.VeryHidden);
					workbook.FirstVisibleTab = activeIndex;
					workbook.SetActiveSheet(activeIndex);
				}
			}
		}

		/// <summary>
		/// Starts the scanner only when there are active regions; otherwise it shows a message and
		/// clears the profile's started flag.
		/// </summary>
		public void StartExport()
		{
			if (GetActiveRegions().Count > 0)
			{
				try
				{
					Bootstrap.CheckLicense();
				}
				catch (Exception ex)
				{
					// A failed license check shows the error and calls StopExport;
					// CanExportWithLicense below still decides whether the run goes on.
					ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.GetString(-1266326008), filePath, ex.Message), true, false, false);
					StopExport();
				}
				if (GetExportProfile().CanExportWithLicense())
				{
					SemaphorePair signals = new SemaphorePair();
					Thread.MemoryBarrier();
					// Both semaphores start at zero and are kept both in fields, for StopExport
					// and FinishProgress, and in the pair handed to the threads.
					signals.writeSignal = writeSignal = new SemaphoreSlim(0);
					signals.completionSignal = completionSignal = new SemaphoreSlim(0);
					if (Bootstrap.IsLicensed())
					{
						WorkerState state = new WorkerState();
						state.signals = signals;
						// Regions are activated before the threads are built.
						GetActiveRegions().ForEach(DelegateCache.RegionStartAction ?? (DelegateCache.RegionStartAction = DelegateCache.Instance.StartRegion));
						// A scanner thread left from an earlier run is only cleared by
						// CleanupAfterExport, so a second start before that throws.
						if (scannerThread != null)
						{
							throw new InvalidOperationException(ResourceStrings.GetString(-1266328421));
						}
						state.progress = progress = new ProgressReporter();
						exportThread = new Thread(new ThreadStart(state.RunExport)) { Name = ResourceStrings.GetString(-1266330759) };
						PlcScanner worker;
						// The scanner gets the regions, the settings binding, the profile and the
						// export thread, plus FinishProgress and ScheduleCleanup as its end-of-run
						// callbacks.
						SetExportWorker(worker = new PlcScanner(GetActiveRegions(), GetSettingsCopy(), exportProfile, exportThread, new Action(FinishProgress), new Action(ScheduleCleanup)));
						state.worker = worker;
						scannerThread = new Thread(new ThreadStart(state.RunScanner)) { Name = ResourceStrings.GetString(-1266330784) };
						// Only the scanner thread is started here.
						scannerThread.Start();
					}
				}
			}
			else
			{
				ExportController.GetInstance().ShowMessage(ResourceStrings.GetString(-1266330805), true, false, false);
				GetExportProfile().isStarted = false;
			}
		}

		/// <summary>
		/// Acts only during a run, when worker, reporter and export thread are all set. The stop
		/// flag is set before writeSignal gets a count, so the flag is already in place when the
		/// scanner can take that count.
		/// </summary>
		public void StopExport()
		{
			if (GetExportWorker() != null && progress != null && GetExportThread() != null)
			{
				GetExportWorker().SetStopRequested(true);
				writeSignal.Release();
			}
		}

		/// <summary>
		/// Runs CleanupAfterExport on the UI thread through BeginInvoke; errors, such as a view
		/// control without a window handle, are swallowed.
		/// </summary>
		private void ScheduleCleanup()
		{
			try
			{
				ExportController.GetInstance().GetViewControl().BeginInvoke(new Action(CleanupAfterExport));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reports the null result, then true, releases completionSignal, and drops the reporter so
		/// StopExport no longer acts.
		/// </summary>
		private void FinishProgress()
		{
			progress.Report((ExportResult)null);
			progress.Report(true);
			completionSignal.Release();
			progress = null;
		}

		public override string ToString()
		{
			return GetSettings().GetDisplayName();
		}

		private void AttachOutputWorkbook(SheetSync sheet)
		{
			sheet.ClearCellValues(GetOutputWorkbook());
		}

		/// <summary>
		/// Runs on the UI thread and blocks it until the scanner thread ends. Clearing
		/// scannerThread allows StartExport to run again, then the semaphores are disposed, the
		/// regions cleared and the profile reset.
		/// </summary>
		private void CleanupAfterExport()
		{
			scannerThread.Join();
			scannerThread = null;
			progress = null;
			writeSignal.Dispose();
			completionSignal.Dispose();
			if (GetActiveRegions() != null && GetActiveRegions().Count > 0)
			{
				GetActiveRegions().ForEach(DelegateCache.RegionStopAction ?? (DelegateCache.RegionStopAction = DelegateCache.Instance.StopRegion));
			}
			exportProfile.Reset();
		}

		[Serializable]
		private sealed partial class DelegateCache
		{
			/// <summary>
			/// Single instance whose methods back the lazily filled static delegate fields used by
			/// ExportManager's LINQ and ForEach calls.
			/// </summary>
			public static readonly DelegateCache Instance = new DelegateCache();
			public static Func<SheetSync, bool> SheetFilterPredicate;
			public static Func<SheetSync, bool> SheetAcceptPredicate;
			public static Action<SheetSync> ResetSheetAction;
			public static Func<SheetSync, bool> FirstSheetPredicate;
			public static Action<PlcSubscription> RegionInitAction;
			public static Action<SheetSync> RebuildSheetAction;
			public static Func<SheetSync, string> SheetNameSelector;
			public static Action<SheetSync> ReloadSheetAction;
			public static Action<SheetSync> CopySheetAction;
			public static Func<SheetSync, bool> ActiveSheetPredicate;
			public static Action<PlcSubscription> RegionStartAction;
			public static Action<PlcSubscription> RegionStopAction;

			/// <summary>
			/// Key for the name sort in SaveSheets.
			/// </summary>
			public string GetSheetName(SheetSync sheet)
			{
				return sheet.SheetName();
			}

			/// <summary>
			/// Sheets with repeat regions append their rows.
			/// </summary>
			public bool IsFirstSheet(SheetSync sheet)
			{
				return sheet.HasRegions();
			}

			/// <summary>
			/// The sheet that holds the settings of the template.
			/// </summary>
			public bool IsActiveSheet(SheetSync sheet)
			{
				return sheet.SheetName() == SheetSync.defaultSheetName;
			}

			/// <summary>
			/// Selects the sheets that HasNoPendingSheets checks.
			/// </summary>
			public bool FilterSheet(SheetSync sheet)
			{
				return sheet.HasRegions();
			}

			/// <summary>
			/// A sheet whose repeat region is full waits for a new file.
			/// </summary>
			public bool AcceptSheet(SheetSync sheet)
			{
				return sheet.isDesignHidden;
			}

			public void RebuildSheet(SheetSync sheet)
			{
				sheet.ApplyRegionsAndSort();
			}

			/// <summary>
			/// Takes the sheet's edited settings over into its trigger, regions and acknowledge.
			/// </summary>
			public void ResetSheet(SheetSync sheet)
			{
				sheet.ApplyTriggerSettings();
			}

			/// <summary>
			/// Used when the export workbook is rebuilt from the snapshot; CopySheet below does the
			/// same for a new, empty workbook.
			/// </summary>
			public void ReloadSheet(SheetSync sheet)
			{
				sheet.ReapplyCellPositions();
			}

			public void CopySheet(SheetSync sheet)
			{
				sheet.ReapplyCellPositions();
			}

			/// <summary>
			/// Called by CollectActiveRegions on each collected trigger.
			/// </summary>
			public void InitRegion(PlcSubscription region)
			{
				region.SetActive(false);
			}

			/// <summary>
			/// Called by StartExport before the threads are created.
			/// </summary>
			public void StartRegion(PlcSubscription region)
			{
				region.Activate();
			}

			/// <summary>
			/// Called by CleanupAfterExport after the run.
			/// </summary>
			public void StopRegion(PlcSubscription region)
			{
				region.ClearState();
			}
		}

		private sealed partial class SheetHolder
		{
			public SheetSync Sheet;

			/// <summary>
			/// Used as a Where filter in AssignRegions; the comparison of region name and sheet
			/// name is an exact string match.
			/// </summary>
			public bool BelongsToSheet(MergeRegionEditor region)
			{
				return region.GetRegionName() == Sheet.SheetName();
			}
		}

		private sealed class SemaphorePair
		{
			/// <summary>
			/// Released once by FinishProgress when the scanner finishes.
			/// </summary>
			public SemaphoreSlim completionSignal;
			/// <summary>
			/// Given to PlcScanner.Run; StopExport releases it after setting the stop flag.
			/// </summary>
			public SemaphoreSlim writeSignal;
		}

		private sealed partial class WorkerState
		{
			/// <summary>
			/// The reporter whose results RunExport writes; ExportWorkbook reports to the same
			/// instance.
			/// </summary>
			public ProgressReporter progress;
			public PlcScanner worker;
			public SemaphorePair signals;

			public void RunScanner()
			{
				worker.Run(signals.writeSignal);
			}

			/// <summary>
			/// Writes each reported workbook to its file until the end is reported.
			/// </summary>
			public void RunExport()
			{
				foreach (ExportResult result in progress.GetResults())
				{
					try
					{
						// A result that may not be written only produces a message, and an
						// exception is shown per result, so the loop goes on with the next one.
						if (result.MayWrite())
						{
							File.WriteAllBytes(result.GetFileName(), result.GetStream().ToArray());
						}
						else
						{
							ExportController.GetInstance().ShowMessage(string.Format("The file '{0}' exists and is not overwritten.", result.GetFileName()), true, false, false);
						}
					}
					catch (Exception ex)
					{
						ExportController.GetInstance().ShowMessage(ex.Message, true, false, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Collection of parameter groups whose AddGroup builds an Element, adds it and returns it.
	/// </summary>
	internal sealed class ParameterGroupCollection : System.Collections.ObjectModel.Collection<Element>
	{
		/// <summary>
		/// Fügt dieser Auflistung ein Objekt hinzu und gibt das Hinzugefügte Objekt zurück
		/// </summary>
		/// <param name="ParameterID">Parameter ID der ersten Parameter.</param>
		/// <param name="ParameterName">Name des ersten Parameters.</param>
		/// <param name="Parameters">Die Parameter, die zu dieser Auflistung gehören</param>
		/// <returns></returns>
		public Element AddGroup(string ParameterID, string ParameterName, IEnumerable<LocalizedItem> Parameters)
		{
			Element @out = new Element(ParameterID, ParameterName, Parameters);
			this.Add(@out);
			return @out;
		}
		/// <summary>
		/// Fügt dieser Auflistung ein Objekt hinzu und gibt das Hinzugefügte Objekt zurück
		/// </summary>
		/// <param name="ParameterID">Parameter ID der ersten Parameter.</param>
		/// <param name="ParameterName">Name des ersten Parameters.</param>
		/// <param name="Parameters">Die Parameter, die zu dieser Auflistung gehören</param>
		/// <returns></returns>
		public Element AddGroup(string ParameterID, string ParameterName, LocalizedItem[] Parameters)
		{
			// An array argument binds to this overload rather than to the IEnumerable one.
			Element @out = new Element(ParameterID, ParameterName, Parameters);
			this.Add(@out);
			return @out;
		}
	}

	/// <summary>
	/// Items are keyed by their GetKey value; as with any KeyedCollection, adding a second item
	/// with an equal key throws ArgumentException.
	/// </summary>
	internal sealed class NamedItemCollection : System.Collections.ObjectModel.KeyedCollection<object, NamedItem>
	{
		protected override object GetKeyForItem(NamedItem item)
		{
			NamedItem tritem = item;
			return tritem.GetKey();
		}
	}

	internal sealed class ParameterCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		private string listtype = string.Empty;

		public ParameterCollectionEditor(Type type) : base(type)
		{
		}

		public ParameterCollectionEditor(string listtype, Type type) : base(type)
		{
			this.listtype = listtype;
		}

        /// <summary>
        /// Gives the editor's dialog a fixed title.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm frm = base.CreateCollectionForm();
            frm.Text = @"Parameterverwaltung S7LoggerExtensions";
            return frm;
        }
	}
	
}
