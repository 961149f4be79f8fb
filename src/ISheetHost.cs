/*
 * Declares what a sheet front end must offer: get/set pairs for sheet name, lock, region text,
 * dirty and visible state, setters for display flags, text and tooltip, access to PlcExcelExporter
 * views and working mode, and a commit callback setter.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Frontend-Methoden
/// </summary>
interface ISheetHost
{
	string GetSheetName();

	void SetSheetName(string value);

	bool IsLocked();

	void SetLocked(bool value);

	Control GetHostControl();

	string GetRegionText();

	void SetRegionText(string value);

	bool IsDirty();

	void SetDirty(bool value);

	bool IsVisible();

	void SetVisible(bool value);

	PlcExcelExporter GetViewAt(int index);

	void SetView(PlcExcelExporter view);

	void SetMode(PlcExcelExporter.WorkingMode mode);

	void SetAutoFit(bool value);

	void SetTextWithFlag(string text, bool flag);

	void SetReadOnly(bool value);

	void SetEnabled(bool value);

	void SetSelected(bool value);

	void SetTooltip(string text);

	void SetCommitAction(Action action);

	void Refresh();

	void SetViewSource(PlcExcelExporter view);
}
