/*
 * Applies one merged-region read definition to the cells of a SheetSync: a ScaledRange (the
 * bounds) plus row and column offsets tell where repeated reads go. Constructors store bounds and
 * offsets, then build an ExcelAppendOptions record from them. ApplyToSheetWithShift first runs
 * ComputeShift, which asks FindFreeCell for the first free cell of the read pattern, and moves
 * each cell inside the bounds by that shift. Validate reports problems through ExportController.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

using Lorvirix;

#region Custom UI Editors
/// <summary>
/// Reports a modal edit style to the property grid, while EditValue returns the value through the
/// base class.
/// </summary>
sealed class MergeRegionEditor : UITypeEditor
{
	private SheetSync Sheet;
	private int RowOffset;
	private int ColOffset;
	/// <summary>
	/// Shift from the bounds' first cell to the cell FindFreeCell found; set by ComputeShift, added
	/// to cell positions in ApplyToSheetWithShift.
	/// </summary>
	private int ReadRowOffset;
	private int ReadColOffset;
	private ExcelAppendOptions ModifiedRegion;
	private ScaledRange OriginalRegion;
	private string RegionName;
	private string SheetName;

	public MergeRegionEditor(SheetSync rowsSource)
	{
		
		Sheet = rowsSource;
		
		InitializeProps();
	}
	/// <summary>
	/// Chains to the string constructor: the sheet name becomes the region name and the record is
	/// built before Sheet is set.
	/// </summary>
	public MergeRegionEditor(SheetSync rowsSource, ExcelAppendOptions region) : this(rowsSource.SheetName(), region.Region, region.RowOffset, region.ColOffset, region.CountOfReads)
	{
		
		Sheet = rowsSource;
	}
	public MergeRegionEditor(SheetSync rowsSource, ScaledRange region)
	{
		
		Sheet = rowsSource;
		
		SetBounds(region);
		
		RowOffset = region.GetRowOffset();
		ColOffset = region.GetColumnOffset();
		
		InitializeProps();
	}
	public MergeRegionEditor(string descrForEditor, string descrFullRegion, int inOffset, int reOffset, int maxRead)
	{
		
		SetBounds(new ScaledRange(descrFullRegion, inOffset, reOffset, maxRead));
		
		SetRegionName(descrForEditor);
		
		RowOffset = inOffset;
		ColOffset = reOffset;
		
		InitializeProps();
	}

	public ScaledRange GetBounds()
	{
		return OriginalRegion;
	}
	public void SetBounds(ScaledRange value)
	{
		OriginalRegion = value;
	}
	public int GetRowOffset()
	{
		return RowOffset;
	}
	public void SetRowOffset(int value)
	{
		RowOffset = value;
	}
	public ExcelAppendOptions GetRecord()
	{
		return ModifiedRegion;
	}
	public void SetRecord(ExcelAppendOptions value)
	{
		ModifiedRegion = value;
	}
	public int GetColumnOffset()
	{
		return ColOffset;
	}
	public void SetColumnOffset(int value)
	{
		ColOffset = value;
	}
	public SheetSync GetSheet()
	{
		return Sheet;
	}
	public void SetSheet(SheetSync value)
	{
		Sheet = value;
	}
	public string GetRegionName()
	{
		return RegionName;
	}
	public void SetRegionName(string value)
	{
		RegionName = value;
	}
	public string GetSheetName()
	{
		return SheetName;
	}
	public void SetSheetName(string value)
	{
		SheetName = value;
	}
	/// <summary>
	/// Copies the bounds' offsets into this editor, then gives each SheetSync cell inside the
	/// bounds the row step, column step and repeat count.
	/// </summary>
	public void ApplyToSheet(HSSFSheet sheet)
	{
		if (GetBounds() != null)
		{
			
			SetRowOffset(GetBounds().GetRowOffset());
			
			SetColumnOffset(GetBounds().GetColumnOffset());
			
			foreach (CellCandidate merged in GetSheet().GetCells().Where(IsWithinBounds))
			{
				merged.SetRowStep(GetBounds().GetRowOffset());
				merged.SetColumnStep(GetBounds().GetColumnOffset());
				merged.SetRepeatCount(GetBounds().GetCountOfReads());
			}
		}
	}

	public bool ApplyToSheetWithShift(HSSFSheet sheet)
	{
		
		bool result = false;

		if (GetBounds() != null)
		{
			
			// Must run before the loop, which adds the computed read offsets to each cell.
			result = ComputeShift(sheet);

			
			SetRowOffset(GetBounds().GetRowOffset());
			
			SetColumnOffset(GetBounds().GetColumnOffset());
			
			foreach (CellCandidate merged in GetSheet().GetCells().Where(IsWithinBounds))
			{
				
				merged.SetRowStep(GetBounds().GetRowOffset());
				merged.SetColumnStep(GetBounds().GetColumnOffset());
				
				// Cells move unless the program is shutting down while neither a refresh nor a
				// file dialog is active.
				if (!MainForm.IsShuttingDown || MainForm.IsRefreshing || MainForm.IsFileDialogActive)
				{
					merged.SetCurrentColumn(merged.GetCurrentColumn() + ReadColOffset);
					merged.SetCurrentRow(merged.GetCurrentRow() + ReadRowOffset);
				}
				merged.SetRepeatCount(GetBounds().GetCountOfReads());
			}

			// IsRefreshing is one-shot: it is cleared after the pass that honoured it.
			if (MainForm.IsRefreshing)
			{
				MainForm.IsRefreshing = false;
			}
		}
		else
		{
			result = true;
		}

		return result;
	}
	public bool ComputeShift(HSSFSheet sheet)
	{
		CellPosition found = FindFreeCell(GetBounds(), sheet);

		// Example: bounds starting at row 5, column 2 and a free cell at row 6, column 2 give a
		// shift of 1 and 0; with nothing free the shift is 0, 0.
		ReadRowOffset = found.GetRow() - GetBounds().GetFirstRow();
		ReadColOffset = found.GetColumn() - GetBounds().GetFirstColumn();

		return found.IsFound();
	}



	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		return base.EditValue(context, provider, value);
	}
	public bool Validate()
	{
		
		bool result = true;

		// The range checks below run only when the address is non-blank and its range text
		// contains ':'.
		if (GetBounds() != null && (String.IsNullOrWhiteSpace(GetBounds().FormatRangeAddress()) || !GetBounds().GetRangeText().Contains(':')))
		{
			ShowMessage(String.Format(Resource.OQLMergeIsNotSet, GetRegionName()), true, false);
			
			result = false;
		}
		else if (GetBounds() != null && !String.IsNullOrWhiteSpace(GetBounds().FormatRangeAddress()))
		{
			
			// Rows must lie in 0..63000 and columns in 0..250; checking stops at the first failing
			// bound, each with its own message.
			if (GetBounds().GetFirstRow() < 0 || GetBounds().GetFirstRow() > 63000)
			{
				ShowMessage(String.Format(Resource.RowOffsetOutOfRange, GetRegionName()), true, false);
				
				result = false;
			}
			else if (GetBounds().GetLastRow() < 0 || GetBounds().GetLastRow() > 63000)
			{
				ShowMessage(String.Format(Resource.ColumnOffsetOutOfRange, GetRegionName()), true, false);
				
				result = false;
			}
			else if (GetBounds().GetFirstColumn() < 0 || GetBounds().GetFirstColumn() > 250)
			{
				ShowMessage(String.Format(Resource.MaxRowsOfSheetOutOfRange, GetRegionName()), true, false);
				
				result = false;
			}
			else if (GetBounds().GetLastColumn() < 0 || GetBounds().GetLastColumn() > 250)
			{
				ShowMessage(String.Format(Resource.MaxColumnsOfSheetOutOfRange, GetRegionName()), true, false);
				
				result = false;
			}
		}

		// Checked on its own, so missing bounds or a zero read count add a further message.
		if (GetBounds() == null || GetBounds().GetCountOfReads() == 0)
		{
			ShowMessage(String.Format(Resource.CountOfReadIsNotSet, GetRegionName()), true, false);
			
			result = false;
		}

		return result;
	}
	private void InitializeProps()
	{
		ModifiedRegion = new ExcelAppendOptions()
		{
			Region = GetBounds() != null ? GetBounds().FormatRangeAddress() : String.Empty,
			RowOffset = GetRowOffset(),
			ColOffset = GetColumnOffset(),
			CountOfReads = GetBounds() != null ? GetBounds().GetCountOfReads() : 0
		};
	}
	private void ShowMessage(string message, bool ispri, bool alwaysState)
	{
		ExportController.GetInstance().ShowMessage(message, ispri, false, alwaysState);
		
		return;
	}
	private void ShowDebugMessage(string descrForEditor)
	{
		if (ExportController.DebugLogging)
		{
			ShowMessage(descrForEditor, false, true);
		}
	}
	/// <summary>
	/// Tries the read pattern row by row and returns the first free position with found set.
	/// Example: first row 5, column 2, row offset 1, column offset 0, three reads, lower bound 10:
	/// sp = min(4, 5) = 4, so rows 5 to 8 are tried; if row 5 has no free cell and row 6 is
	/// missing, the result is (6, 2).
	/// </summary>
	private CellPosition FindFreeCell(ScaledRange entry, HSSFSheet first)
	{
		int row = entry.GetFirstRow();
		int col = entry.GetFirstColumn();

		int row2 = entry.GetFirstRow();
		int col2 = entry.GetFirstColumn();
		bool found = false;

		int maxRows1 = entry.GetCountOfReads();
		
		if (maxRows1 <= 0)
		{
			maxRows1 = first.LastRowNum;
		}
		
		// At most one row more than the read count and no more than the distance to the lower
		// bound; a distance of 0 tries no row.
		int sp = Math.Min(maxRows1 + 1, Math.Abs(entry.GetLowerBound() - entry.GetFirstRow()));

		for (int r = 0 ; r < sp; r++)
		{
			if (found)
			{
				break;
			}
			
			IRow actRow = first.GetRow(row);

			if (actRow == null)
			{
				
				row2 = row;
				
				col2 = col + r * entry.GetColumnOffset();
				found = true;
				break;
			}

			// Columns run up to the last column plus one column offset per read; with a negative
			// offset the loop runs while j stays above final, and an offset of 0 steps by
			// ColumnCount().
			int final = entry.GetLastColumn() + entry.GetColumnOffset() * entry.GetCountOfReads();
			
			int j = entry.GetFirstColumn() + r * entry.GetColumnOffset();
			
			for ( ; entry.GetColumnOffset() >= 0 ? j <= final : j > final; j += (entry.GetColumnOffset() == 0) ? entry.ColumnCount() : entry.GetColumnOffset())
			{
				try
				{
					ICell actCol = actRow.GetCell(j);

					if (actCol != null)
					{
						// A cell with content is passed over, its position remembered; a String
						// cell counts as free only if blank or, upper-cased, starting with
						// Resource.Date or Resource.Date1.
						if (actCol.CellType == CellType.Boolean || actCol.CellType == CellType.Formula || actCol.CellType == CellType.Numeric || actCol.CellType == CellType.Unknown || actCol.CellType == CellType.Error || actCol.CellType == CellType.String)
						{
							if (actCol.CellType == CellType.String)
							{
								if (String.IsNullOrWhiteSpace(actCol.StringCellValue) || actCol.StringCellValue.ToUpper().StartsWith(Resource.Date) || actCol.StringCellValue.ToUpper().StartsWith(Resource.Date1))
								{
									
									row2 = row;
									
									col2 = j;
									found = true;
									break;
								}
							}
							
							row2 = row;
							
							col2 = j;
							continue;
						}
						
						// Any other cell type, such as Blank, counts as free; so does a missing
						// cell, handled just below.
						row2 = row;
						
						col2 = j;
						found = true;
						break;
					}
					
					row2 = row;
					
					col2 = j;
					found = true;
					break;
				}
				catch (InvalidOperationException) { }
			}
            
			if (entry.GetRowOffset() == 0)
			{
				break;
			}
			row += entry.GetRowOffset();
		}

		// With nothing free the position falls back to the first cell.
		if (!found)
		{
			row2 = entry.GetFirstRow();
			col2 = entry.GetFirstColumn();
		}

		return new CellPosition(row2, col2, found);
	}
	private bool IsWithinBounds(CellCandidate cell)
	{
		bool result = cell.GetCurrentRow() >= GetBounds().GetFirstRow() && cell.GetCurrentRow() <= GetBounds().GetLastRow();

		if (result)
		{
			result = cell.GetCurrentColumn() >= GetBounds().GetFirstColumn() && cell.GetCurrentColumn() <= GetBounds().GetLastColumn();
		}

		return result;
	}
}
#endregion
