/*
 * Main window that lists export projects in a tree, edits the selected node's settings in a
 * property grid and shows log lines in a grid. Each root node holds a PlcExcelExporter and its
 * children hold that project's SheetSync sheets; toolbar and menu handlers turn the selection into
 * a session id with GetSelectedProjectId and pass it to the ExportController built in the
 * constructor. The controller is given this form as its ISheetHost, and SetViewSource keeps the
 * projects list and the tree's root nodes one to one by session id. Load restores the last file
 * and registers localization, Shown applies the saved language, and closing calls ExportAll.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using Lorvirix;
using Lorvirix.Dialogs;
using Lorvirix.UI.WinForms;

sealed class MainForm: LorvirixView, ISheetHost
{
	#region Fields
	/// <summary>
	/// Built with this form as host; every project action is routed through it by session id.
	/// </summary>
	private ExportController controller;
	private bool isDirty = false;
	/// <summary>
	/// Public static flags shared by all instances. This form raises IsUpdatingView around save,
	/// compose, options and property-edit handling and clears it afterwards; IsImporting starts
	/// true and is cleared at the end of OnFormLoad and OpenProject.
	/// </summary>
	public static bool IsUpdatingView = false;
	public static bool IsImporting = true;
	public static bool IsNewTemplatePending = false;
	public static bool IsRefreshing = false;
	public static bool IsFileDialogActive = true;
	/// <summary>
	/// Marked volatile so reads on other threads see the latest write; in this form it is only ever
	/// set to true, by OnPushPlcClick.
	/// </summary>
	public static volatile bool IsShuttingDown = false;

	private OpenFileDialog openFileDialog = new OpenFileDialog();
	/// <summary>
	/// Mirrors the save button's Enabled state; SetLocked changes both together.
	/// </summary>
	private bool locked = false;
	/// <summary>
	/// Culture name last passed to SetRegionText; it starts null, so the first non-null name is
	/// always applied.
	/// </summary>
	private string language;
	/// <summary>
	/// One entry per session id; SetViewSource removes a matching entry and node before appending,
	/// so the list and the root nodes stay in step.
	/// </summary>
	private List<PlcExcelExporter> projects = new List<PlcExcelExporter>();
	#endregion
	#region Constructors
	public MainForm()
	{
		InitializeComponent();
		debugView.SetDoubleBuffered(true);
		// Created after InitializeComponent so the controls already exist when the controller
		// receives this form.
		controller = new ExportController(this);
		propertyGrid.LineColor = SystemColors.InactiveBorder;
	}
	#endregion
	#region Properties
	public Control GetHostControl()
	{
		return this;
	}

	public bool IsDirty()
	{
		return this.isDirty;
	}

	public void SetDirty(bool value)
	{
		this.isDirty = value;
	}

	public string GetRegionText()
	{
		return this.language;
	}

	/// <summary>
	/// Skips ApplyLanguage when the name is unchanged, so repeated calls with the same culture do
	/// no work.
	/// </summary>
	public void SetRegionText(string value)
	{
		if (this.language != value)
		{
			this.language = value;
			this.ApplyLanguage(value);
		}
	}

	/// <summary>
	/// Returns the template path of the project that owns the selected node, reaching a sheet's
	/// project through its workbook; it returns an empty string when nothing is selected.
	/// </summary>
	public string GetSheetName()
	{
		string template = string.Empty;
		if (templateTree.SelectedNode != null)
		{
			if (templateTree.SelectedNode.Tag.GetType() == typeof(PlcExcelExporter))
				template = ((PlcExcelExporter)templateTree.SelectedNode.Tag).CurrentSettings().TemplateFilePath;
			else if (templateTree.SelectedNode.Tag.GetType() == typeof(SheetSync))
				template = ((SheetSync)templateTree.SelectedNode.Tag).GetWorkbook().GetExportProfile().CurrentSettings().TemplateFilePath;
		}
		return template;
	}

	public void SetSheetName(string value)
	{
	}

	public bool IsVisible()
	{
		return this.liveButton.Checked;
	}

	public void SetVisible(bool value)
	{
		this.liveButton.Checked = value;
	}
	#endregion
	
	#region Methods
	/// <summary>
	/// The flag is inverted: true disables the property grid and the open and compose controls,
	/// while false enables them.
	/// </summary>
	public void SetEnabled(bool ready)
	{
		propertyGrid.Enabled = propertyGrid.Enabled = openProjectButton.Enabled = composeButton.Enabled = openProjectMenuItem.Enabled= !ready;
	}

	/// <summary>
	/// Control.Invoke runs the action on the UI thread and blocks the caller until it has finished.
	/// </summary>
	public void SetCommitAction(Action invokehandler)
	{
		this.Invoke(invokehandler);
	}

	/// <summary>
	/// Adds the message to the third (text) column and scrolls it into view; critical rows get red
	/// text and inverted selection colours.
	/// </summary>
	public void SetTextWithFlag(string message, bool critical)
	{
		try
		{
			Action invokeAddMessage = new Action(delegate()
			{
				int rindex = debugView.Rows.Add(null, null, message);
				debugView.FirstDisplayedScrollingRowIndex = rindex;
				if (critical == true)
				{
					debugView.Rows[rindex].DefaultCellStyle.ForeColor = Color.Red;
					debugView.Rows[rindex].DefaultCellStyle.SelectionForeColor = Color.Yellow;
					debugView.Rows[rindex].DefaultCellStyle.SelectionBackColor = Color.Red;
				}
			});
			// Off the UI thread the row is queued with BeginInvoke, so the caller does not wait
			// for the grid to update.
			if (debugView.InvokeRequired == true) this.BeginInvoke(invokeAddMessage);
			else invokeAddMessage();
		}
		catch { }
	}

	/// <summary>
	/// true enables only Start and disables push, options and the grid; false reverses every one of
	/// these.
	/// </summary>
	public void SetAutoFit(bool enable)
	{
		pushPlcButton.Enabled = !enable;
		propertyGrid.Enabled = !enable;
		optionsButton.Enabled = !enable;
		startButton.Enabled = enable;
	}

	/// <summary>
	/// true shows a green marquee moving at speed 30; false shows a red continuous bar.
	/// </summary>
	public void SetReadOnly(bool v)
	{
		if (v)
		{
			runningProgressBar.ForeColor = Color.Green;
			runningProgressBar.Style = ProgressBarStyle.Marquee;
			runningProgressBar.MarqueeAnimationSpeed = 30;
		}
		else
		{
			runningProgressBar.ForeColor = Color.Red;
			runningProgressBar.Style = ProgressBarStyle.Continuous;
			runningProgressBar.MarqueeAnimationSpeed = 1;
		}
	
		// The buttons are switched only once at least one project is loaded, so an empty tree
		// keeps its designer states.
		if (this.projects != null && this.projects.Count > 0)
			SetAutoFit(v);
	}

	public void SetSelected(bool busy)
	{
		if (busy)
		{
			Cursor.Current = Cursors.WaitCursor;
		}
		else
		{
			Cursor.Current = Cursors.Default;
		}
	}

	/// <summary>
	/// Hands the string to Process.Start, which opens links and documents through the shell; on
	/// failure the string is logged as a critical line.
	/// </summary>
	public void SetTooltip(string url)
	{
		try
		{
			Process.Start(url);
		}
		catch
		{
			SetTextWithFlag(global::S7ToExcel.Resources.UI.InformationPage_LinkOpenError + url, true);
		}
	}

	/// <summary>
	/// The file is loaded for the selected project, or for id -1 when no node is selected; the wait
	/// cursor is cleared once the dialog closes, whatever was chosen.
	/// </summary>
	private void OpenProject()
	{
		IsImporting = true;
		IsFileDialogActive = true;
		SetSelected(true);
		openFileDialog.Multiselect = false;
		openFileDialog.Filter = global::S7ToExcel.Resources.UI.FileDialog_Filter;

		if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			LoadProjectFile(GetSelectedProjectId(), openFileDialog.FileName);
		}
		SetSelected(false);
		IsImporting = false;
	}

	/// <summary>
	/// AppendSheet sets OverrideExistingFile to true and CopySheet sets it to false; any other mode
	/// throws, but only while a node is selected.
	/// </summary>
	public void SetMode(PlcExcelExporter.WorkingMode v)
	{
		PlcExcelExporter config = null;
		if (templateTree.SelectedNode != null)
		{
			if (templateTree.SelectedNode.Tag.GetType() == typeof(PlcExcelExporter))
				config = (PlcExcelExporter)templateTree.SelectedNode.Tag;
			else if (templateTree.SelectedNode.Tag.GetType() == typeof(SheetSync))
				config = ((SheetSync)templateTree.SelectedNode.Tag).GetWorkbook().GetExportProfile();

			if(v == PlcExcelExporter.WorkingMode.AppendSheet)
				config.CurrentSettings().OverrideExistingFile = true;
			else if (v == PlcExcelExporter.WorkingMode.CopySheet)
				config.CurrentSettings().OverrideExistingFile = false;
			else
				throw new ArgumentException(global::S7ToExcel.Resources.UI.GUI_InvalidParamterException_Msg, global::S7ToExcel.Resources.UI.GUI_InvalidParamterException_Param);
		}
	}

	public void SetView(PlcExcelExporter value)
	{
		SetViewSource(value);

		if (IsNewTemplatePending)
			IsNewTemplatePending = false;
	}

	/// <summary>
	/// Returns the first project with that session id, or null when none matches.
	/// </summary>
	public PlcExcelExporter GetViewAt(int projectid)
	{
		return (from p in this.projects where p.SessionId() == projectid select p).FirstOrDefault();
	}

	public bool IsLocked()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
		saveProjectButton.Enabled = value;
	}

	#endregion

	private void OnFormLoad(object sender, EventArgs e)
	{
		// Restores the last file for id 0 before the project count is checked, so Autostart
		// decides the button states only when projects are present.
		this.controller.LoadLastFile(0);
		RegisterLocalization();

		if(this.projects != null)
		{
			if (this.projects.Count > 0)
				SetAutoFit(ExportController.AppSettings.Autostart);
		}

		// Resets the grid to a regular style of its current font.
		propertyGrid.Font = new System.Drawing.Font(propertyGrid.Font, FontStyle.Regular);
		remarksMenuItem.Visible = false;

		IsImporting = false;
	}

	/// <summary>
	/// An unknown culture name throws and is ignored; SetRegionText has already stored the name, so
	/// the same name is not tried again.
	/// </summary>
	private void ApplyLanguage(string languageID)
	{
		try
		{
			var culture = new System.Globalization.CultureInfo(languageID);
			Lorvirix.Globalization.LocalizationManager.Culture = culture;
			propertyGrid.Refresh();
		}
		catch { }
	}

	/// <summary>
	/// Replaces any project with the same session id, then appends the new one as the last root
	/// node with one child per sheet whose row sync is not pending.
	/// </summary>
	public void SetViewSource(PlcExcelExporter value)
	{
		PlcExcelExporter config = (from p in this.projects where p.SessionId() == value.SessionId() select p).FirstOrDefault();
		if (config != null)
		{
			this.projects.Remove(config);
			// The old node is found by reference to the replaced instance, not by session id.
			if(templateTree.Nodes.Count > 0)
				templateTree.Nodes.Remove(templateTree.Nodes.Cast<TreeNode>().First(n => n.Tag == config));
		}

		// Project-level buttons are enabled whenever any project is shown.
		EnableProjectButtons();

		this.projects.Add(value);

		TreeNode node = new TreeNode(value.ToString());
		node.ImageKey = value.SessionId().ToString();
		node.Tag = value;
		node.Text = value.ToString();
		node.ExpandAll();

		if (value.Workbook() != null)
		{
			foreach (SheetSync column in value.Workbook().GetSheets())
			{
				if (!column.GetRowSyncPending())
				{
					TreeNode inode = new TreeNode(column.ToString());
					inode.Tag = column;
					node.Nodes.Add(inode);
				}
			}
		}

		templateTree.Nodes.Add(node);

		// The new node is always last, so selecting it raises AfterSelect and loads its settings
		// into the grid.
		templateTree.SelectedNode = templateTree.Nodes[templateTree.Nodes.Count - 1];
	}

	private void EnableProjectButtons()
	{
		openProjectButton.Enabled = stateButton.Enabled = composeButton.Enabled = pushPlcButton.Enabled = optionsButton.Enabled = true;
	}

	private void OnSaveProjectClick(object sender, EventArgs e)
	{
		IsUpdatingView = true;
		controller.ExportJob(GetSelectedProjectId(), null);
		IsUpdatingView = false;
	}

	private void OnRefreshClick(object sender, EventArgs e)
	{
		int id = GetSelectedProjectId();
		controller.OpenLatestOutput(id);
	}

	/// <summary>
	/// Returns -1 when nothing is selected; a sheet node resolves to the session id of the project
	/// that owns its workbook.
	/// </summary>
	private int GetSelectedProjectId()
	{
		int id = -1;
		if (this.templateTree.SelectedNode != null)
		{
			if (templateTree.SelectedNode.Tag.GetType() == typeof(PlcExcelExporter))
				id = ((PlcExcelExporter)templateTree.SelectedNode.Tag).SessionId();
			else if (templateTree.SelectedNode.Tag.GetType() == typeof(SheetSync))
				id = ((SheetSync)templateTree.SelectedNode.Tag).GetWorkbook().GetExportProfile().SessionId();
		}
		return id;
	}

	/// <summary>
	/// Reloads the selected project's template from its current path; the polling message is logged
	/// even when no project is selected.
	/// </summary>
	private void OnComposeClick(object sender, EventArgs e)
	{
		IsUpdatingView = true;
		IsRefreshing = true;
		int projectID = GetSelectedProjectId();
		if (projectID >= 0)
		{
			PlcExcelExporter project = (from p in this.projects where p.SessionId() == projectID select p).FirstOrDefault();
			if (project != null && project.CurrentSettings() != null)
			{
				controller.LoadTemplate(project.CurrentSettings().TemplateFilePath, projectID);
			}
		}
		SetTextWithFlag(global::S7ToExcel.Resources.UI.PLC_Polling, false);
		IsUpdatingView = false;
	}

	private void OnOptionsClick(object sender, EventArgs e)
	{
		IsUpdatingView = true;
		int id = GetSelectedProjectId();
		controller.StartJobAt(id);
		IsUpdatingView = false;
	}

	private void OnPushPlcClick(object sender, EventArgs e)
	{
		IsShuttingDown = true;
		this.controller.StartExport(GetSelectedProjectId());
	}

	private void OnStartClick(object sender, EventArgs e)
	{
		// The button is disabled before the refresh starts so it cannot be clicked again while the
		// refresh is running.
		startButton.Enabled = false;
		int id = GetSelectedProjectId();
		controller.RefreshJob(id);
	}

	private void OnFormClosed(object sender, FormClosedEventArgs e)
	{
		// Every project is exported when the form closes.
		this.controller.ExportAll();
	}

	private void OnInformationClick(object sender, EventArgs e)
	{
		AboutDialog.Show(default(Lorvirix.ILicense), default(string), default(object), default(System.Nullable<Lorvirix.ProductRetailer>), default(Version), default(string));
	}

	private void OnLicenseAgreementClick(object sender, EventArgs e)
	{
		SetTooltip(global::S7ToExcel.Resources.UI.Link_License);
	}

	private void OnBugReportClick(object sender, EventArgs e)
	{
		SetTooltip(global::S7ToExcel.Resources.UI.Link_BugReport);
	}

	/// <summary>
	/// Each call adds another provider, built from the element catalog under an empty group name;
	/// OnFormLoad calls it once.
	/// </summary>
	public void RegisterLocalization()
	{
		ElementCatalog l = new ElementCatalog();
		Lorvirix.Globalization.LocalizationManager.Providers.Add(new LocalizationProvider(new CultureGroup[] {
            new CultureGroup(new TranslationGroup[] {  new TranslationGroup(string.Empty, l.GetElements())
            })}
		));
	}

	/// <summary>
	/// Declared new, not override: only callers that hold a MainForm reference repaint just the
	/// property grid, and calls through Control reach the base method.
	/// </summary>
	public new void Refresh()
	{
		this.propertyGrid.Refresh();
	}

	private void OnTreeBeforeSelect(object sender, TreeViewCancelEventArgs e)
	{
		if (e.Node.Tag.GetType() == typeof(PlcExcelExporter))
		{
		}
	}

	/// <summary>
	/// A project node shows its CurrentSettings and disables compose; a sheet node shows its own
	/// settings and enables compose.
	/// </summary>
	private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
	{
		// Sets the selected icon to the normal icon, so selecting a node does not change its icon.
		e.Node.SelectedImageIndex = e.Node.ImageIndex;
		if (e.Node.Tag != null)
		{
			if (e.Node.Tag.GetType() == typeof(PlcExcelExporter))
			{
				PlcExcelExporter value = (PlcExcelExporter)e.Node.Tag;
				propertyGrid.SelectedObject = value.CurrentSettings();
				composeButton.Enabled = false;
			}
			else if (e.Node.Tag.GetType() == typeof(SheetSync))
			{
				SheetSync value = (SheetSync)e.Node.Tag;
				propertyGrid.SelectedObject = value.GetSettings();
				// Removing the handler before adding it keeps a single subscription when the same
				// sheet is selected again.
				value.GetSettings().PropertyRegions.ItemCollectionValidate -= new EventHandler(OnRegionsValidated);
				value.GetSettings().PropertyRegions.ItemCollectionValidate += new EventHandler(OnRegionsValidated);
				composeButton.Enabled = true;
			}
		}
	}

	/// <summary>
	/// Fields are matched by category and property label in both English and German, so edits are
	/// recognised in either UI language.
	/// </summary>
	private void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
	{
		int version = 0;
		IsUpdatingView = true;

		// Any edit enables saving unless a new template is pending.
		if (!IsNewTemplatePending)
			SetLocked(true);

		if ((e.ChangedItem.Parent.Label == "File settings" || e.ChangedItem.Parent.Label == "Ausgabe") && (e.ChangedItem.Label == "Template file" || e.ChangedItem.Label == "Dateipfad"))
		{
			if (e.ChangedItem.Value != e.OldValue)
			{
				SetSelected(true);
				int id = GetSelectedProjectId();
				string val = e.ChangedItem.Value.ToString();
				// A new template path goes through the same .xls check as the open dialog.
				LoadProjectFile(id, val);
				SetSelected(false);
			}
		}
		else if ((e.ChangedItem.Parent.Label == "File settings" || e.ChangedItem.Parent.Label == "Ausgabe") && (e.ChangedItem.Label == "Working mode" || e.ChangedItem.Label == "Arbeitsmodus"))
		{
			if (e.ChangedItem.Value != e.OldValue)
			{
				// Unlike SetMode, every mode other than AppendSheet clears OverrideExistingFile
				// here, so no value throws.
				PlcExcelExporter config = (from p in this.projects where IsSelectedProject(p) select p).FirstOrDefault();
				if (config != null)
				{
					if (config.CurrentSettings().WorkingMode == PlcExcelExporter.WorkingMode.AppendSheet)
						config.CurrentSettings().OverrideExistingFile = true;
					else
						config.CurrentSettings().OverrideExistingFile = false;
				}
			}
		}
		else if ((e.ChangedItem.Parent.Label == "PLC settings" || e.ChangedItem.Parent.Label == "Speicher") && (e.ChangedItem.Label == "Rack" || e.ChangedItem.Label == "Size"))
		{
			if (e.ChangedItem.Value != e.OldValue)
			{
				try
				{
					// Accepts 0 to 4; for example 5 logs the error, shows the box and writes the
					// old value back. The old value is converted too, so a non-numeric old value
					// also leads to the catch and is restored.
					version = Convert.ToInt32(e.ChangedItem.Value);
					Convert.ToInt32(e.OldValue);
					if (version < 0 || version > 4)
					{
						SetTextWithFlag(global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, true);
						CenteredMessageBox.ShowMessage(this, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						// The descriptor writes the old value straight back into the object the
						// grid is showing.
						e.ChangedItem.PropertyDescriptor.SetValue(this.propertyGrid.SelectedObject, e.OldValue);
					}
				}
				catch
				{
					SetTextWithFlag(global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, true);
					CenteredMessageBox.ShowMessage(this, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.ChangedItem.PropertyDescriptor.SetValue(this.propertyGrid.SelectedObject, e.OldValue);
				}
			}
		}
		else if ((e.ChangedItem.Parent.Label == "PLC settings" || e.ChangedItem.Parent.Label == "Speicher") && (e.ChangedItem.Label == "Slot" || e.ChangedItem.Label == "Level"))
		{
			if (e.ChangedItem.Value != e.OldValue)
			{
				try
				{
					// Same checks as above, with an accepted range of 0 to 33 inclusive.
					int level = Convert.ToInt32(e.ChangedItem.Value);
					Convert.ToInt32(e.OldValue);
					if (level < 0 || level > 33)
					{
						SetTextWithFlag(global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, true);
						CenteredMessageBox.ShowMessage(this, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.ChangedItem.PropertyDescriptor.SetValue(this.propertyGrid.SelectedObject, e.OldValue);
					}
				}
				catch
				{
					SetTextWithFlag(global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, true);
					CenteredMessageBox.ShowMessage(this, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Message, global::S7ToExcel.Resources.UI.InvalidPropertyValue_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.ChangedItem.PropertyDescriptor.SetValue(this.propertyGrid.SelectedObject, e.OldValue);
				}
			}
		}

		IsUpdatingView = false;
	}

	private void LoadProjectFile(int projectid, string path)
	{
		FileInfo fileinfo = new FileInfo(path);
		// Compared in lower case, so "Plan.XLS" passes, but ".xlsx" does not match and the file is
		// rejected with a logged error.
		if(fileinfo.Extension.ToLower() != ".xls")
		{
			SetTextWithFlag(global::S7ToExcel.Resources.UI.XMLFileNameStructure, true);
			return;
		}
		controller.LoadTemplate(path, projectid);
	}

	private void OnStateClick(object sender, EventArgs e)
	{
		// Opens the selected project's template file through the shell when a path is set.
		if(!string.IsNullOrWhiteSpace(this.GetSheetName()))
			SetTooltip(this.GetSheetName());
	}

	private void OnLicenseClick(object sender, EventArgs e)
	{
        Lorvirix.ILicense License = null;
        string Product_Name = null;
        object Secret = null;
        System.Nullable<Lorvirix.ProductRetailer> Retailer = new System.Nullable<Lorvirix.ProductRetailer>();
        // The dialog gets null and default arguments; after OK the stored license code is reloaded
        // and a fixed warning box is shown.
        if (LicenseDialog.Show(License, Product_Name, Secret, Retailer, default(Version)) == Lorvirix.Dialogs.LicenseDialogResult.OK)
        {
            MainApplication.GetLicenseCode().Load();
            CenteredMessageBox.ShowMessage(this, "Die Lizenz wurde <i>nicht (<b>aktualisiert</b> oder <b>übernommen</b>)</i> und somit ist eine <u><b>Einsatzausführung nun <i>nicht</b></i>auf diesem System freigeschaltet und dauerhaft nutzbar!</u>", "Dauerhafte Einsatzfreigabe nicht erfolgt", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
        }
	}

	private void OnGermanClick(object sender, EventArgs e)
	{
		SetRegionText(global::S7ToExcel.Resources.UI.LanguageDE_ID);
	}

	private void OnEnglishClick(object sender, EventArgs e)
	{
		SetRegionText(global::S7ToExcel.Resources.UI.LanguageEN_ID);
	}

	private void OnOpenProjectButtonClick(object sender, EventArgs e)
	{
		OpenProject();
	}

	private void OnOpenProjectMenuClick(object sender, EventArgs e)
	{
		OpenProject();
	}

	private void OnLiveClick(object sender, EventArgs e)
	{
		
	}

	private void OnEmptyClick(object sender, EventArgs e)
	{
		debugView.Rows.Clear();
	}

	private void OnPropertyGridClick(object sender, EventArgs e)
	{
	}

	private void OnPropertyGridFontChanged(object sender, EventArgs e)
	{
		// Mono raises FontChanged for an equal font too; setting it only when it is not regular ends the loop.
		if (this.propertyGrid.Font.Style != FontStyle.Regular)
			propertyGrid.Font = new System.Drawing.Font(this.propertyGrid.Font, FontStyle.Regular);
	}

	private void OnShown(object sender, EventArgs e)
	{
        // The saved language is applied on Shown, after Load has registered localization.
        SetRegionText(ExportController.AppSettings.Language);
	}

	private void OnExitClick(object sender, EventArgs e)
	{
		this.Close();
	}

	private void OnTreeMouseClick(object sender, MouseEventArgs e)
	{
		// Any click in the tree switches to the first (settings) tab.
		this.detailTabs.SelectedIndex = 0;
	}

	private void OnRemoveClick(object sender, EventArgs e)
	{
		this.controller.AddJob();
	}

	private void OnDropClick(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Up and Down reuse the options and start handlers; the designer creates both buttons hidden
	/// and disabled.
	/// </summary>
	private void OnUpClick(object sender, EventArgs e)
	{
		OnOptionsClick(sender, e);
	}

	private void OnDownClick(object sender, EventArgs e)
	{
		OnStartClick(sender, e);
	}
	#region Generated code

	/// <summary>
	/// Owns imageList and bindingSource, which are disposed together in Dispose.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private DataGridViewImageColumn colIsValid;
	private System.Diagnostics.EventLog eventLog;
	protected ToolStripStatusLabel statusLabel;
	private ImageList imageList;
	private BindingSource bindingSource;
	private DataGridViewTextBoxColumn trFilesColumnType;
	private DataGridViewTextBoxColumn trPortsColumnType;
	private DataGridViewTextBoxColumn trDataColumnType;
	private DataGridViewTextBoxColumn colN1;
	private DataGridViewTextBoxColumn colN2;
	private DataGridViewTextBoxColumn trFilesColumnFile;
	private DataGridViewTextBoxColumn colP1;
	private DataGridViewTextBoxColumn colP2;
	private DataGridViewTextBoxColumn colP3;
	private DataGridViewTextBoxColumn colP4;
	private DataGridViewTextBoxColumn colP5;
	private DataGridViewTextBoxColumn colP6;
	private DataGridViewTextBoxColumn colP7;
	private DataGridViewTextBoxColumn colP8;
	private DataGridViewTextBoxColumn trCommsColumnType;
	private DataGridViewTextBoxColumn trCommsColumnFile;
	private DataGridViewTextBoxColumn trSignalsColumnType;
	private MenuStrip mainMenu;
	private ToolStripMenuItem projectMenuItem;
	private ToolStripMenuItem openProjectMenuItem;
	private ToolStripSeparator openSeparator;
	private ToolStripMenuItem saveProjectMenuItem;
	private ToolStripSeparator exitSeparator;
	private ToolStripMenuItem exitMenuItem;
	private ToolStripMenuItem informationMenuItem;
	private ToolStripMenuItem licenseMenuItem;
	private ToolStripMenuItem remarksMenuItem;
	private ToolStripMenuItem licenseAgreementMenuItem;
	private ToolStripMenuItem bugReportMenuItem;
	private ToolStripMenuItem languageMenuItem;
	private ToolStripMenuItem germanMenuItem;
	private ToolStripMenuItem englishMenuItem;
	private Panel contentPanel;
	public SplitContainer mainSplitContainer;
	protected TableLayoutPanel treePanelLayout;
	protected TreeView templateTree;
	private Panel configurePanel;
	protected TabControl detailTabs;
	private TabPage settingsTab;
	protected TableLayoutPanel propertiesLayout;
	private PropertyGrid propertyGrid;
	private System.Windows.Forms.ToolStrip configToolStrip;
	private TabPage outputTab;
	protected TableLayoutPanel dataLayout;
	private Panel debugPanel;
	private DataGridView debugView;
	private DataGridViewImageColumn debugImageColumn;
	private DataGridViewTextBoxColumn debugDateTimeColumn;
	private DataGridViewTextBoxColumn debugTextColumn;
	private DataGridView projectView;
	private System.Windows.Forms.ToolStrip historyToolStrip;
	private ToolStripButton refreshButton;
	private ToolStripLabel historyLabel;
	private Panel toolbarPanel;
	private System.Windows.Forms.ToolStrip mainToolStrip;
	private ToolStripButton composeButton;
	private ToolStripButton saveProjectButton;
	private ToolStripButton stateButton;
	private ToolStripButton openProjectButton;
	private ToolStripSeparator toolSeparator1;
	private ToolStripSeparator toolSeparator2;
	private ToolStripButton pushPlcButton;
	private ToolStripButton optionsButton;
	private ToolStripButton startButton;
	private ToolStripProgressBar runningProgressBar;
	private ToolStripSeparator historySeparator;
	private ToolStripButton liveButton;
	private ToolStripButton emptyButton;
	private ToolStripButton removeButton;
	private ToolStripButton dropButton;
	private ToolStripButton zoomInButton;
	private ToolStripSeparator treeSeparator;
	private ToolStripButton upButton;
	private ToolStripButton downButton;
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.ToolStrip poStrip;
        System.Windows.Forms.StatusStrip poStatusStrip;
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.removeButton = new System.Windows.Forms.ToolStripButton();
        this.dropButton = new System.Windows.Forms.ToolStripButton();
        this.zoomInButton = new System.Windows.Forms.ToolStripButton();
        this.treeSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.upButton = new System.Windows.Forms.ToolStripButton();
        this.downButton = new System.Windows.Forms.ToolStripButton();
        this.colIsValid = new System.Windows.Forms.DataGridViewImageColumn();
        this.eventLog = new System.Diagnostics.EventLog();
        this.trFilesColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.trPortsColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.trDataColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colN1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colN2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.trFilesColumnFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colP8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.trCommsColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.trCommsColumnFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.trSignalsColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mainMenu = new System.Windows.Forms.MenuStrip();
        this.projectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.openProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.openSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.saveProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.exitSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.informationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.licenseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.remarksMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.licenseAgreementMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bugReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.languageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.germanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.englishMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolbarPanel = new System.Windows.Forms.Panel();
        this.mainToolStrip = new System.Windows.Forms.ToolStrip();
        this.openProjectButton = new System.Windows.Forms.ToolStripButton();
        this.saveProjectButton = new System.Windows.Forms.ToolStripButton();
        this.composeButton = new System.Windows.Forms.ToolStripButton();
        this.toolSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.stateButton = new System.Windows.Forms.ToolStripButton();
        this.toolSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.pushPlcButton = new System.Windows.Forms.ToolStripButton();
        this.optionsButton = new System.Windows.Forms.ToolStripButton();
        this.startButton = new System.Windows.Forms.ToolStripButton();
        this.runningProgressBar = new System.Windows.Forms.ToolStripProgressBar();
        this.contentPanel = new System.Windows.Forms.Panel();
        this.mainSplitContainer = new System.Windows.Forms.SplitContainer();
        this.treePanelLayout = new System.Windows.Forms.TableLayoutPanel();
        this.templateTree = new System.Windows.Forms.TreeView();
        this.configurePanel = new System.Windows.Forms.Panel();
        this.detailTabs = new System.Windows.Forms.TabControl();
        this.settingsTab = new System.Windows.Forms.TabPage();
        this.propertiesLayout = new System.Windows.Forms.TableLayoutPanel();
        this.propertyGrid = new System.Windows.Forms.PropertyGrid();
        this.configToolStrip = new System.Windows.Forms.ToolStrip();
        this.outputTab = new System.Windows.Forms.TabPage();
        this.dataLayout = new System.Windows.Forms.TableLayoutPanel();
        this.debugPanel = new System.Windows.Forms.Panel();
        this.debugView = new System.Windows.Forms.DataGridView();
        this.debugImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
        this.debugDateTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.debugTextColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.projectView = new System.Windows.Forms.DataGridView();
        this.historyToolStrip = new System.Windows.Forms.ToolStrip();
        this.refreshButton = new System.Windows.Forms.ToolStripButton();
        this.historyLabel = new System.Windows.Forms.ToolStripLabel();
        this.historySeparator = new System.Windows.Forms.ToolStripSeparator();
        this.liveButton = new System.Windows.Forms.ToolStripButton();
        this.emptyButton = new System.Windows.Forms.ToolStripButton();
        this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
        poStatusStrip = new System.Windows.Forms.StatusStrip();
        poStrip = new System.Windows.Forms.ToolStrip();
        poStatusStrip.SuspendLayout();
        poStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.eventLog)).BeginInit();
        this.mainMenu.SuspendLayout();
        this.toolbarPanel.SuspendLayout();
        this.mainToolStrip.SuspendLayout();
        this.contentPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
        this.mainSplitContainer.Panel1.SuspendLayout();
        this.mainSplitContainer.Panel2.SuspendLayout();
        this.mainSplitContainer.SuspendLayout();
        this.treePanelLayout.SuspendLayout();
        this.configurePanel.SuspendLayout();
        this.detailTabs.SuspendLayout();
        this.settingsTab.SuspendLayout();
        this.propertiesLayout.SuspendLayout();
        this.outputTab.SuspendLayout();
        this.dataLayout.SuspendLayout();
        this.debugPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.debugView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.projectView)).BeginInit();
        this.historyToolStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
        this.SuspendLayout();
        // 
        // poStrip
        // 
        poStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        poStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeButton,
            this.dropButton,
            this.zoomInButton,
            this.treeSeparator,
            this.upButton,
            this.downButton});
        poStrip.Location = new System.Drawing.Point(3, 3);
        poStrip.Name = "poStrip";
        poStrip.Size = new System.Drawing.Size(181, 25);
        poStrip.TabIndex = 8;
        poStrip.Text = "ToolStrip1";
        poStrip.Visible = false;
        // 
        // removeButton
        // 
        this.removeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.removeButton.Image = Resources2.GetBitmap02();
        this.removeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.removeButton.Name = "tsbRemove";
        this.removeButton.Size = new System.Drawing.Size(23, 22);
        this.removeButton.Text = "Remove";
        this.removeButton.Visible = false;
        this.removeButton.Click += new System.EventHandler(this.OnRemoveClick);
        // 
        // dropButton
        // 
        this.dropButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.dropButton.Enabled = false;
        this.dropButton.Image = Resources2.GetBitmap17();
        this.dropButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.dropButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.dropButton.Name = "tsbDrop";
        this.dropButton.Size = new System.Drawing.Size(23, 22);
        this.dropButton.Text = "Drop";
        this.dropButton.Visible = false;
        this.dropButton.Click += new System.EventHandler(this.OnDropClick);
        // 
        // zoomInButton
        // 
        this.zoomInButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.zoomInButton.Enabled = false;
        this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.zoomInButton.Name = "tsbZoomIn";
        this.zoomInButton.Size = new System.Drawing.Size(23, 22);
        this.zoomInButton.Text = "Vergrößern";
        // 
        // treeSeparator
        // 
        this.treeSeparator.Name = "ToolStripSeparator2";
        this.treeSeparator.Size = new System.Drawing.Size(6, 25);
        // 
        // upButton
        // 
        this.upButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.upButton.Enabled = false;
        this.upButton.Image = Resources2.GetBitmap19();
        this.upButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.upButton.Name = "tsbUp";
        this.upButton.Size = new System.Drawing.Size(23, 22);
        this.upButton.Text = "Up";
        this.upButton.Visible = false;
        this.upButton.Click += new System.EventHandler(this.OnUpClick);
        // 
        // downButton
        // 
        this.downButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.downButton.Enabled = false;
        this.downButton.Image = Resources2.GetBitmap20();
        this.downButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.downButton.Name = "tsbDown";
        this.downButton.Size = new System.Drawing.Size(23, 22);
        this.downButton.Text = "Down";
        this.downButton.Visible = false;
        this.downButton.Click += new System.EventHandler(this.OnDownClick);
        // 
        // poStatusStrip
        // 
        poStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
        poStatusStrip.Location = new System.Drawing.Point(0, 379);
        poStatusStrip.Name = "poStatusStrip";
        poStatusStrip.Size = new System.Drawing.Size(619, 22);
        poStatusStrip.TabIndex = 12;
        poStatusStrip.Text = "poStatusStrip";
        // 
        // statusLabel
        // 
        this.statusLabel.Name = "tsiStatus";
        this.statusLabel.Size = new System.Drawing.Size(39, 17);
        this.statusLabel.Text = "Ready";
        // 
        // colIsValid
        // 
        this.colIsValid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.colIsValid.DataPropertyName = "Icon";
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        this.colIsValid.DefaultCellStyle = dataGridViewCellStyle1;
        this.colIsValid.HeaderText = "";
        this.colIsValid.Name = "colIsValid";
        this.colIsValid.ReadOnly = true;
        this.colIsValid.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.colIsValid.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        // 
        // eventLog
        // 
        this.eventLog.SynchronizingObject = this;
        // 
        // trFilesColumnType
        // 
        this.trFilesColumnType.DataPropertyName = "Type";
        this.trFilesColumnType.HeaderText = "Type";
        this.trFilesColumnType.Name = "trFilesColumnType";
        // 
        // trPortsColumnType
        // 
        this.trPortsColumnType.DataPropertyName = "Type";
        this.trPortsColumnType.HeaderText = "Type";
        this.trPortsColumnType.Name = "trPortsColumnType";
        // 
        // trDataColumnType
        // 
        this.trDataColumnType.DataPropertyName = "Type";
        this.trDataColumnType.HeaderText = "Type";
        this.trDataColumnType.Name = "trDataColumnType";
        // 
        // colN1
        // 
        this.colN1.DataPropertyName = "Type";
        this.colN1.HeaderText = "Type";
        this.colN1.Name = "colN1";
        // 
        // colN2
        // 
        this.colN2.DataPropertyName = "FilePath";
        this.colN2.HeaderText = "FilePath";
        this.colN2.Name = "colN2";
        // 
        // trFilesColumnFile
        // 
        this.trFilesColumnFile.DataPropertyName = "FilePath";
        this.trFilesColumnFile.HeaderText = "FilePath";
        this.trFilesColumnFile.Name = "trFilesColumnFile";
        // 
        // colP1
        // 
        this.colP1.DataPropertyName = "FilePath";
        this.colP1.HeaderText = "FilePath";
        this.colP1.Name = "colP1";
        this.colP1.ReadOnly = true;
        // 
        // colP2
        // 
        this.colP2.DataPropertyName = "FilePath";
        this.colP2.HeaderText = "FilePath";
        this.colP2.Name = "colP2";
        this.colP2.ReadOnly = true;
        // 
        // colP3
        // 
        this.colP3.DataPropertyName = "FilePath";
        this.colP3.HeaderText = "FilePath";
        this.colP3.Name = "colP3";
        this.colP3.ReadOnly = true;
        // 
        // colP4
        // 
        this.colP4.DataPropertyName = "FilePath";
        this.colP4.HeaderText = "FilePath";
        this.colP4.Name = "colP4";
        this.colP4.ReadOnly = true;
        // 
        // colP5
        // 
        this.colP5.DataPropertyName = "FilePath";
        this.colP5.HeaderText = "FilePath";
        this.colP5.Name = "colP5";
        this.colP5.ReadOnly = true;
        // 
        // colP6
        // 
        this.colP6.DataPropertyName = "FilePath";
        this.colP6.HeaderText = "FilePath";
        this.colP6.Name = "colP6";
        this.colP6.ReadOnly = true;
        // 
        // colP7
        // 
        this.colP7.DataPropertyName = "FilePath";
        this.colP7.HeaderText = "FilePath";
        this.colP7.Name = "colP7";
        this.colP7.ReadOnly = true;
        // 
        // colP8
        // 
        this.colP8.DataPropertyName = "FilePath";
        this.colP8.HeaderText = "FilePath";
        this.colP8.Name = "colP8";
        this.colP8.ReadOnly = true;
        // 
        // trCommsColumnType
        // 
        this.trCommsColumnType.DataPropertyName = "Type";
        this.trCommsColumnType.HeaderText = "Type";
        this.trCommsColumnType.Name = "trCommsColumnType";
        // 
        // trCommsColumnFile
        // 
        this.trCommsColumnFile.DataPropertyName = "FilePath";
        this.trCommsColumnFile.HeaderText = "FilePath";
        this.trCommsColumnFile.Name = "trCommsColumnFile";
        this.trCommsColumnFile.ReadOnly = true;
        // 
        // imageList
        // 
        this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("nf.ImageStream")));
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList.Images.SetKeyName(0, "Close");
        this.imageList.Images.SetKeyName(1, "Development");
        this.imageList.Images.SetKeyName(2, "Config");
        this.imageList.Images.SetKeyName(3, "Save");
        this.imageList.Images.SetKeyName(4, "Delete");
        this.imageList.Images.SetKeyName(5, "Test");
        this.imageList.Images.SetKeyName(6, "Simple");
        this.imageList.Images.SetKeyName(7, "Table");
        this.imageList.Images.SetKeyName(8, "Editor");
        this.imageList.Images.SetKeyName(9, "Singel");
        this.imageList.Images.SetKeyName(10, "Range");
        this.imageList.Images.SetKeyName(11, "Open");
        // 
        // trSignalsColumnType
        // 
        this.trSignalsColumnType.DataPropertyName = "Type";
        this.trSignalsColumnType.HeaderText = "Type";
        this.trSignalsColumnType.Name = "trSignalsColumnType";
        // 
        // mainMenu
        // 
        this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.projectMenuItem,
            this.informationMenuItem,
            this.licenseMenuItem,
            this.remarksMenuItem,
            this.languageMenuItem});
        this.mainMenu.Location = new System.Drawing.Point(0, 0);
        this.mainMenu.Name = "poMenu";
        this.mainMenu.Size = new System.Drawing.Size(619, 24);
        this.mainMenu.TabIndex = 33;
        this.mainMenu.Text = "poMenu";
        // 
        // projectMenuItem
        // 
        this.projectMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openProjectMenuItem,
            this.openSeparator,
            this.saveProjectMenuItem,
            this.exitSeparator,
            this.exitMenuItem});
        this.projectMenuItem.Name = "tsmiProjekt";
        this.projectMenuItem.Size = new System.Drawing.Size(37, 20);
        this.projectMenuItem.Text = "Datei";
        // 
        // openProjectMenuItem
        // 
        this.openProjectMenuItem.Image = Resources2.GetBitmap15();
        this.openProjectMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.openProjectMenuItem.Name = "ToolStripMenuItem5";
        this.openProjectMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
        this.openProjectMenuItem.Size = new System.Drawing.Size(217, 22);
        this.openProjectMenuItem.Text = "Projekt öffnen";
        this.openProjectMenuItem.Click += new System.EventHandler(this.OnOpenProjectMenuClick);
        // 
        // openSeparator
        // 
        this.openSeparator.Name = "ToolStripSeparator8";
        this.openSeparator.Size = new System.Drawing.Size(214, 6);
        // 
        // saveProjectMenuItem
        // 
        this.saveProjectMenuItem.Image = Resources2.GetBitmap18();
        this.saveProjectMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.saveProjectMenuItem.Name = "tsmiSaveProject";
        this.saveProjectMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
        this.saveProjectMenuItem.Size = new System.Drawing.Size(217, 22);
        this.saveProjectMenuItem.Text = "Projekt speichern";
        this.saveProjectMenuItem.Click += new System.EventHandler(this.OnSaveProjectClick);
        // 
        // exitSeparator
        // 
        this.exitSeparator.Name = "ToolStripSeparator10";
        this.exitSeparator.Size = new System.Drawing.Size(214, 6);
        // 
        // exitMenuItem
        // 
        this.exitMenuItem.Image = Resources2.GetBitmap11();
        this.exitMenuItem.Name = "tsmiExit";
        this.exitMenuItem.Size = new System.Drawing.Size(217, 22);
        this.exitMenuItem.Text = "Beenden";
        this.exitMenuItem.Click += new System.EventHandler(this.OnExitClick);
        // 
        // informationMenuItem
        // 
        this.informationMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.informationMenuItem.Image = Resources2.GetBitmap01();
        this.informationMenuItem.Name = "tsmiInformation";
        this.informationMenuItem.Size = new System.Drawing.Size(28, 20);
        this.informationMenuItem.Click += new System.EventHandler(this.OnInformationClick);
        // 
        // licenseMenuItem
        // 
        this.licenseMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.licenseMenuItem.Image = Resources2.GetBitmap14();
        this.licenseMenuItem.Name = "tsmiLizenz";
        this.licenseMenuItem.Size = new System.Drawing.Size(28, 20);
        this.licenseMenuItem.Click += new System.EventHandler(this.OnLicenseClick);
        // 
        // remarksMenuItem
        // 
        this.remarksMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.remarksMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.licenseAgreementMenuItem,
            this.bugReportMenuItem});
        this.remarksMenuItem.Image = Resources2.GetBitmap23();
        this.remarksMenuItem.Name = "tsmiRemarks";
        this.remarksMenuItem.Size = new System.Drawing.Size(28, 20);
        // 
        // licenseAgreementMenuItem
        // 
        this.licenseAgreementMenuItem.Image = Resources2.GetBitmap24();
        this.licenseAgreementMenuItem.Name = "tsmiLicense";
        this.licenseAgreementMenuItem.Size = new System.Drawing.Size(151, 22);
        this.licenseAgreementMenuItem.Text = "Lizenzvertrag";
        this.licenseAgreementMenuItem.Click += new System.EventHandler(this.OnLicenseAgreementClick);
        // 
        // bugReportMenuItem
        // 
        this.bugReportMenuItem.Image = Resources2.GetBitmap23();
        this.bugReportMenuItem.Name = "tsmiFehlermeldung";
        this.bugReportMenuItem.Size = new System.Drawing.Size(151, 22);
        this.bugReportMenuItem.Text = "Fehlermeldung";
        this.bugReportMenuItem.Click += new System.EventHandler(this.OnBugReportClick);
        // 
        // languageMenuItem
        // 
        this.languageMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.languageMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.germanMenuItem,
            this.englishMenuItem});
        this.languageMenuItem.Image = Resources2.GetBitmap09();
        this.languageMenuItem.Name = "tsmiAbout";
        this.languageMenuItem.Size = new System.Drawing.Size(28, 20);
        // 
        // germanMenuItem
        // 
        this.germanMenuItem.Image = Resources2.GetBitmap08();
        this.germanMenuItem.Name = "tsmiDeutsch";
        this.germanMenuItem.Size = new System.Drawing.Size(116, 22);
        this.germanMenuItem.Text = "Deutsch";
        this.germanMenuItem.Click += new System.EventHandler(this.OnGermanClick);
        // 
        // englishMenuItem
        // 
        this.englishMenuItem.Image = Resources2.GetBitmap06();
        this.englishMenuItem.Name = "tsmiEnglish";
        this.englishMenuItem.Size = new System.Drawing.Size(116, 22);
        this.englishMenuItem.Text = "English";
        this.englishMenuItem.Click += new System.EventHandler(this.OnEnglishClick);
        // 
        // toolbarPanel
        // 
        this.toolbarPanel.Controls.Add(this.mainToolStrip);
        this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.toolbarPanel.Location = new System.Drawing.Point(0, 24);
        this.toolbarPanel.Name = "Panel1";
        this.toolbarPanel.Size = new System.Drawing.Size(619, 34);
        this.toolbarPanel.TabIndex = 34;
        // 
        // mainToolStrip
        // 
        this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openProjectButton,
            this.saveProjectButton,
            this.composeButton,
            this.toolSeparator1,
            this.stateButton,
            this.toolSeparator2,
            this.pushPlcButton,
            this.optionsButton,
            this.startButton,
            this.runningProgressBar});
        this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
        this.mainToolStrip.Name = "ToolStrip1";
        this.mainToolStrip.Size = new System.Drawing.Size(619, 25);
        this.mainToolStrip.TabIndex = 0;
        this.mainToolStrip.Text = "ToolStrip1";
        // 
        // openProjectButton
        // 
        this.openProjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.openProjectButton.Image = Resources2.GetBitmap15();
        this.openProjectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.openProjectButton.Name = "tsbOpenProject";
        this.openProjectButton.Size = new System.Drawing.Size(23, 22);
        this.openProjectButton.Text = "Projekt öffnen";
        this.openProjectButton.ToolTipText = "Projekt öffnen";
        this.openProjectButton.Click += new System.EventHandler(this.OnOpenProjectButtonClick);
        // 
        // saveProjectButton
        // 
        this.saveProjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.saveProjectButton.Enabled = false;
        this.saveProjectButton.Image = Resources2.GetBitmap18();
        this.saveProjectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.saveProjectButton.Name = "tsbSaveProject";
        this.saveProjectButton.Size = new System.Drawing.Size(23, 22);
        this.saveProjectButton.Text = "Speichern";
        this.saveProjectButton.ToolTipText = "Speichern";
        this.saveProjectButton.Click += new System.EventHandler(this.OnSaveProjectClick);
        // 
        // composeButton
        // 
        this.composeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.composeButton.Enabled = false;
        this.composeButton.Image = Resources2.GetBitmap16();
        this.composeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.composeButton.Name = "tsbCompose";
        this.composeButton.Size = new System.Drawing.Size(23, 22);
        this.composeButton.Text = " Stopp";
        this.composeButton.ToolTipText = "Schablone erstellen";
        this.composeButton.Click += new System.EventHandler(this.OnComposeClick);
        // 
        // toolSeparator1
        // 
        this.toolSeparator1.Name = "ToolStripSeparator4";
        this.toolSeparator1.Size = new System.Drawing.Size(6, 25);
        // 
        // stateButton
        // 
        this.stateButton.Enabled = false;
        this.stateButton.Image = Resources2.GetBitmap12();
        this.stateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.stateButton.Name = "tsbState";
        this.stateButton.Size = new System.Drawing.Size(77, 22);
        this.stateButton.Text = "Hilfe?";
        this.stateButton.ToolTipText = "Projektvorlage speichern";
        this.stateButton.Click += new System.EventHandler(this.OnStateClick);
        // 
        // toolSeparator2
        // 
        this.toolSeparator2.Name = "ToolStripSeparator1";
        this.toolSeparator2.Size = new System.Drawing.Size(6, 25);
        // 
        // pushPlcButton
        // 
        this.pushPlcButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.pushPlcButton.Enabled = false;
        this.pushPlcButton.Image = Resources2.GetBitmap21();
        this.pushPlcButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.pushPlcButton.Name = "tsbPushPlc";
        this.pushPlcButton.Size = new System.Drawing.Size(23, 22);
        this.pushPlcButton.Text = " Stopp";
        this.pushPlcButton.ToolTipText = "Signalpoller und Logger starten";
        this.pushPlcButton.Click += new System.EventHandler(this.OnPushPlcClick);
        // 
        // optionsButton
        // 
        this.optionsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.optionsButton.Enabled = false;
        this.optionsButton.Image = Resources2.GetBitmap19();
        this.optionsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.optionsButton.Name = "tsbOptions";
        this.optionsButton.Size = new System.Drawing.Size(23, 22);
        this.optionsButton.Text = "Optionen";
        this.optionsButton.ToolTipText = "Optionen-Assistent für OPC starten";
        this.optionsButton.Click += new System.EventHandler(this.OnOptionsClick);
        // 
        // startButton
        // 
        this.startButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.startButton.Enabled = false;
        this.startButton.Image = Resources2.GetBitmap20();
        this.startButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.startButton.Name = "tsbStart";
        this.startButton.Size = new System.Drawing.Size(23, 22);
        this.startButton.Text = "Start";
        this.startButton.ToolTipText = "Start";
        this.startButton.Click += new System.EventHandler(this.OnStartClick);
        // 
        // runningProgressBar
        // 
        this.runningProgressBar.MarqueeAnimationSpeed = 1000;
        this.runningProgressBar.Name = "pbRunning";
        this.runningProgressBar.Size = new System.Drawing.Size(50, 22);
        this.runningProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        this.runningProgressBar.ToolTipText = "Automatikbetrieb?";
        // 
        // contentPanel
        // 
        this.contentPanel.Controls.Add(this.mainSplitContainer);
        this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.contentPanel.Location = new System.Drawing.Point(0, 58);
        this.contentPanel.Name = "Panel2";
        this.contentPanel.Size = new System.Drawing.Size(619, 321);
        this.contentPanel.TabIndex = 35;
        // 
        // mainSplitContainer
        // 
        this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        this.mainSplitContainer.Location = new System.Drawing.Point(0, 0);
        this.mainSplitContainer.Name = "spInOut";
        // 
        // mainSplitContainer.Panel1
        // 
        this.mainSplitContainer.Panel1.Controls.Add(this.treePanelLayout);
        // 
        // mainSplitContainer.Panel2
        // 
        this.mainSplitContainer.Panel2.Controls.Add(this.configurePanel);
        this.mainSplitContainer.Size = new System.Drawing.Size(619, 321);
        this.mainSplitContainer.SplitterDistance = 184;
        this.mainSplitContainer.TabIndex = 15;
        // 
        // treePanelLayout
        // 
        this.treePanelLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.treePanelLayout.ColumnCount = 1;
        this.treePanelLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.treePanelLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.treePanelLayout.Controls.Add(poStrip, 0, 1);
        this.treePanelLayout.Controls.Add(this.templateTree, 0, 2);
        this.treePanelLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treePanelLayout.Location = new System.Drawing.Point(0, 0);
        this.treePanelLayout.Margin = new System.Windows.Forms.Padding(0);
        this.treePanelLayout.Name = "TableLayoutPanel2";
        this.treePanelLayout.Padding = new System.Windows.Forms.Padding(3, 3, 0, 3);
        this.treePanelLayout.RowCount = 3;
        this.treePanelLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.treePanelLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.treePanelLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.treePanelLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.treePanelLayout.Size = new System.Drawing.Size(184, 321);
        this.treePanelLayout.TabIndex = 2;
        // 
        // templateTree
        // 
        this.templateTree.Dock = System.Windows.Forms.DockStyle.Fill;
        this.templateTree.HideSelection = false;
        this.templateTree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.templateTree.Location = new System.Drawing.Point(3, 3);
        this.templateTree.Margin = new System.Windows.Forms.Padding(0);
        this.templateTree.Name = "tvConfig";
        this.templateTree.Size = new System.Drawing.Size(181, 315);
        this.templateTree.TabIndex = 6;
        this.templateTree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnTreeBeforeSelect);
        this.templateTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeAfterSelect);
        this.templateTree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTreeMouseClick);
        // 
        // configurePanel
        // 
        this.configurePanel.Controls.Add(this.detailTabs);
        this.configurePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.configurePanel.Location = new System.Drawing.Point(0, 0);
        this.configurePanel.Margin = new System.Windows.Forms.Padding(0);
        this.configurePanel.Name = "pConfigure";
        this.configurePanel.Size = new System.Drawing.Size(431, 321);
        this.configurePanel.TabIndex = 4;
        // 
        // detailTabs
        // 
        this.detailTabs.Controls.Add(this.settingsTab);
        this.detailTabs.Controls.Add(this.outputTab);
        this.detailTabs.Dock = System.Windows.Forms.DockStyle.Fill;
        this.detailTabs.Location = new System.Drawing.Point(0, 0);
        this.detailTabs.Margin = new System.Windows.Forms.Padding(0);
        this.detailTabs.Name = "tabConfig";
        this.detailTabs.Padding = new System.Drawing.Point(0, 0);
        this.detailTabs.SelectedIndex = 0;
        this.detailTabs.Size = new System.Drawing.Size(431, 321);
        this.detailTabs.TabIndex = 7;
        // 
        // settingsTab
        // 
        this.settingsTab.Controls.Add(this.propertiesLayout);
        this.settingsTab.Location = new System.Drawing.Point(4, 22);
        this.settingsTab.Margin = new System.Windows.Forms.Padding(0);
        this.settingsTab.Name = "tabConfigPrimary";
        this.settingsTab.Size = new System.Drawing.Size(423, 295);
        this.settingsTab.TabIndex = 1;
        this.settingsTab.Text = "Einstellungen";
        this.settingsTab.UseVisualStyleBackColor = true;
        // 
        // propertiesLayout
        // 
        this.propertiesLayout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                    | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right));
        this.propertiesLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.propertiesLayout.ColumnCount = 1;
        this.propertiesLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.propertiesLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.propertiesLayout.Controls.Add(this.propertyGrid, 0, 1);
        this.propertiesLayout.Controls.Add(this.configToolStrip, 0, 1);
        this.propertiesLayout.Location = new System.Drawing.Point(-3, -3);
        this.propertiesLayout.Margin = new System.Windows.Forms.Padding(0);
        this.propertiesLayout.Name = "tplConfigPrimary";
        this.propertiesLayout.RowCount = 2;
        this.propertiesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.propertiesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.propertiesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.propertiesLayout.Size = new System.Drawing.Size(425, 298);
        this.propertiesLayout.TabIndex = 4;
        // 
        // propertyGrid
        // 
        this.propertyGrid.BackColor = System.Drawing.SystemColors.Control;
        this.propertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
        this.propertyGrid.CommandsDisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(133)))));
        this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.propertyGrid.Location = new System.Drawing.Point(0, 25);
        this.propertyGrid.Margin = new System.Windows.Forms.Padding(0);
        this.propertyGrid.Name = "pgConfig";
        this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
        this.propertyGrid.Size = new System.Drawing.Size(425, 273);
        this.propertyGrid.TabIndex = 6;
        this.propertyGrid.ToolbarVisible = false;
        this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyValueChanged);
        this.propertyGrid.FontChanged += new System.EventHandler(this.OnPropertyGridFontChanged);
        this.propertyGrid.Click += new System.EventHandler(this.OnPropertyGridClick);
        // 
        // configToolStrip
        // 
        this.configToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.configToolStrip.Location = new System.Drawing.Point(0, 0);
        this.configToolStrip.Name = "tsConfigBack";
        this.configToolStrip.Padding = new System.Windows.Forms.Padding(3);
        this.configToolStrip.Size = new System.Drawing.Size(425, 25);
        this.configToolStrip.TabIndex = 0;
        this.configToolStrip.Text = "ToolStrip1";
        // 
        // outputTab
        // 
        this.outputTab.Controls.Add(this.dataLayout);
        this.outputTab.Location = new System.Drawing.Point(4, 22);
        this.outputTab.Name = "tabConfigHistory";
        this.outputTab.Size = new System.Drawing.Size(423, 295);
        this.outputTab.TabIndex = 2;
        this.outputTab.Text = "Ausgabe";
        this.outputTab.UseVisualStyleBackColor = true;
        // 
        // dataLayout
        // 
        this.dataLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.dataLayout.BackColor = System.Drawing.Color.Transparent;
        this.dataLayout.ColumnCount = 1;
        this.dataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.dataLayout.Controls.Add(this.debugPanel, 0, 2);
        this.dataLayout.Controls.Add(this.historyToolStrip, 0, 1);
        this.dataLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dataLayout.Location = new System.Drawing.Point(0, 0);
        this.dataLayout.Margin = new System.Windows.Forms.Padding(0);
        this.dataLayout.Name = "tplConfigHistory";
        this.dataLayout.RowCount = 2;
        this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
        this.dataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.dataLayout.Size = new System.Drawing.Size(423, 295);
        this.dataLayout.TabIndex = 5;
        // 
        // debugPanel
        // 
        this.debugPanel.Controls.Add(this.debugView);
        this.debugPanel.Controls.Add(this.projectView);
        this.debugPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.debugPanel.Location = new System.Drawing.Point(0, 29);
        this.debugPanel.Margin = new System.Windows.Forms.Padding(0);
        this.debugPanel.Name = "pDebug";
        this.debugPanel.Size = new System.Drawing.Size(423, 266);
        this.debugPanel.TabIndex = 6;
        // 
        // debugView
        // 
        this.debugView.AllowUserToAddRows = false;
        this.debugView.AllowUserToDeleteRows = false;
        this.debugView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.debugView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.debugImageColumn,
            this.debugDateTimeColumn,
            this.debugTextColumn});
        this.debugView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.debugView.Location = new System.Drawing.Point(0, 0);
        this.debugView.MinimumSize = new System.Drawing.Size(200, 100);
        this.debugView.Name = "poDebugView";
        this.debugView.ReadOnly = true;
        this.debugView.RowHeadersVisible = false;
        this.debugView.RowHeadersWidth = 25;
        this.debugView.RowTemplate.Height = 25;
        this.debugView.RowTemplate.ReadOnly = true;
        this.debugView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.debugView.Size = new System.Drawing.Size(423, 266);
        this.debugView.TabIndex = 32;
        // 
        // debugImageColumn
        // 
        this.debugImageColumn.HeaderText = "";
        this.debugImageColumn.MinimumWidth = 25;
        this.debugImageColumn.Name = "debugImage";
        this.debugImageColumn.ReadOnly = true;
        this.debugImageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.debugImageColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.debugImageColumn.Width = 25;
        // 
        // debugDateTimeColumn
        // 
        this.debugDateTimeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        this.debugDateTimeColumn.DefaultCellStyle = dataGridViewCellStyle2;
        this.debugDateTimeColumn.HeaderText = "Datum";
        this.debugDateTimeColumn.Name = "debugColumnDateTime";
        this.debugDateTimeColumn.ReadOnly = true;
        this.debugDateTimeColumn.Width = 130;
        // 
        // debugTextColumn
        // 
        this.debugTextColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
        dataGridViewCellStyle3.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        this.debugTextColumn.DefaultCellStyle = dataGridViewCellStyle3;
        this.debugTextColumn.HeaderText = "Debugzeile";
        this.debugTextColumn.MinimumWidth = 100;
        this.debugTextColumn.Name = "debugColumnText";
        this.debugTextColumn.ReadOnly = true;
        this.debugTextColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.debugTextColumn.Width = 580;
        // 
        // projectView
        // 
        this.projectView.AllowUserToAddRows = false;
        this.projectView.AllowUserToDeleteRows = false;
        this.projectView.AllowUserToResizeRows = false;
        dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
        this.projectView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
        this.projectView.BackgroundColor = System.Drawing.SystemColors.Control;
        this.projectView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.projectView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.projectView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.projectView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
        this.projectView.Location = new System.Drawing.Point(0, 0);
        this.projectView.Margin = new System.Windows.Forms.Padding(0);
        this.projectView.MultiSelect = false;
        this.projectView.Name = "dgProjectView";
        this.projectView.RowHeadersVisible = false;
        this.projectView.ShowCellErrors = false;
        this.projectView.Size = new System.Drawing.Size(423, 266);
        this.projectView.TabIndex = 8;
        // 
        // historyToolStrip
        // 
        this.historyToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.historyToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshButton,
            this.historyLabel,
            this.historySeparator,
            this.liveButton,
            this.emptyButton});
        this.historyToolStrip.Location = new System.Drawing.Point(0, 0);
        this.historyToolStrip.Name = "tsHistoryTools";
        this.historyToolStrip.Padding = new System.Windows.Forms.Padding(3);
        this.historyToolStrip.Size = new System.Drawing.Size(423, 29);
        this.historyToolStrip.TabIndex = 5;
        this.historyToolStrip.Text = "ToolStrip1";
        // 
        // refreshButton
        // 
        this.refreshButton.Image = Resources2.GetBitmap12();
        this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.refreshButton.Name = "tsbRefresh";
        this.refreshButton.Size = new System.Drawing.Size(23, 20);
        this.refreshButton.Click += new System.EventHandler(this.OnRefreshClick);
        // 
        // historyLabel
        // 
        this.historyLabel.Name = "tslHistory";
        this.historyLabel.Size = new System.Drawing.Size(0, 20);
        // 
        // historySeparator
        // 
        this.historySeparator.Name = "ToolStripSeparator5";
        this.historySeparator.Size = new System.Drawing.Size(6, 23);
        // 
        // liveButton
        // 
        this.liveButton.BackColor = System.Drawing.Color.Transparent;
        this.liveButton.CheckOnClick = true;
        this.liveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.liveButton.Image = ((System.Drawing.Image)(resources.GetObject("tsbLive.Image")));
        this.liveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.liveButton.Name = "tsbLive";
        this.liveButton.Size = new System.Drawing.Size(115, 20);
        this.liveButton.Text = "Anzeige-Log";
        this.liveButton.Click += new System.EventHandler(this.OnLiveClick);
        // 
        // emptyButton
        // 
        this.emptyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.emptyButton.Image = Resources2.GetBitmap04();
        this.emptyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.emptyButton.Name = "tsbEmpty";
        this.emptyButton.Size = new System.Drawing.Size(23, 20);
        this.emptyButton.Text = "Fenster leeren";
        this.emptyButton.Click += new System.EventHandler(this.OnEmptyClick);
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(619, 401);
        this.Controls.Add(this.contentPanel);
        this.Controls.Add(this.toolbarPanel);
        this.Controls.Add(this.mainMenu);
        this.Controls.Add(poStatusStrip);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MinimumSize = new System.Drawing.Size(400, 250);
        this.Name = "MainForm";
        this.Text = "S7-Poller V2.0";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
        this.Load += new System.EventHandler(this.OnFormLoad);
        this.Shown += new System.EventHandler(this.OnShown);
        poStatusStrip.ResumeLayout(false);
        poStatusStrip.PerformLayout();
        poStrip.ResumeLayout(false);
        poStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.eventLog)).EndInit();
        this.mainMenu.ResumeLayout(false);
        this.mainMenu.PerformLayout();
        this.toolbarPanel.ResumeLayout(false);
        this.toolbarPanel.PerformLayout();
        this.mainToolStrip.ResumeLayout(false);
        this.mainToolStrip.PerformLayout();
        this.contentPanel.ResumeLayout(false);
        this.mainSplitContainer.Panel1.ResumeLayout(false);
        this.mainSplitContainer.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
        this.mainSplitContainer.ResumeLayout(false);
        this.treePanelLayout.ResumeLayout(false);
        this.treePanelLayout.PerformLayout();
        this.configurePanel.ResumeLayout(false);
        this.detailTabs.ResumeLayout(false);
        this.settingsTab.ResumeLayout(false);
        this.propertiesLayout.ResumeLayout(false);
        this.propertiesLayout.PerformLayout();
        this.outputTab.ResumeLayout(false);
        this.dataLayout.ResumeLayout(false);
        this.dataLayout.PerformLayout();
        this.debugPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.debugView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.projectView)).EndInit();
        this.historyToolStrip.ResumeLayout(false);
        this.historyToolStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

	}

		
		#endregion

	/// <summary>
	/// Subscribed in OnTreeAfterSelect so the grid repaints after a sheet's region collection
	/// validates.
	/// </summary>
	private void OnRegionsValidated(object s, EventArgs e)
	{
		this.propertyGrid.Refresh();
	}

	private bool IsSelectedProject(PlcExcelExporter val)
	{
		// Recomputes the selected id for each project it tests.
		return val.SessionId() == GetSelectedProjectId();
	}
}
