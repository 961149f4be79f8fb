/*
 * Moves the relative cell references of a parsed formula by a row and column offset, as needed
 * when a template cell is copied to a new position. ShiftTokens returns a new array of the same
 * length. Plain references and areas become new tokens, 3D ones are copied and shifted by
 * ShiftRefPtg and ShiftAreaPtg, and other operands are copied. ShiftRow and ShiftColumn keep
 * absolute coordinates and wrap relative ones using masks that the constructor takes from the
 * spreadsheet version.
 */
using NPOI.SS;
using NPOI.SS.Formula;
using NPOI.SS.Formula.PTG;

internal sealed class FormulaTokenShifter
{
    int columnMod, rowMod;

    public FormulaTokenShifter(SpreadsheetVersion ssSpec)
    {
        // The last indices serve as bit masks, for example 255 and 65535 for the Excel 97 format,
        // so a shifted position wraps inside the sheet instead of running past it.
        columnMod = ssSpec.LastColumnIndex;
        rowMod = ssSpec.LastRowIndex;
    }

    public Ptg[] ShiftTokens(Ptg[] ptgs, int rowInc, int cellColInc)
    {
        Ptg[] copy = new Ptg[ptgs.Length];
        RefPtgBase rptg = null;
        AreaPtgBase aptg = null;
        Ptg ptg = null;
        byte ptgClass = 0;

        for (int i = 0; i < ptgs.Length; i++)
        {
            ptg = ptgs[i];

            // Base tokens leave the class at 255, and other tokens keep their own class, so the
            // rebuilt or shifted token can be given the same class back below.
            ptgClass = 255;

            if (!ptg.IsBaseToken)
            {
                ptgClass = ptg.PtgClass;
            }

            if (ptg is RefPtgBase)
            {
                if (ptg is Ref3DPxg)
                {
                    rptg = (Ref3DPxg)((OperandPtg)ptg).Copy();
                    // 3D references are shifted on a copy, so the input tokens stay as they are.
                    ShiftRefPtg(rptg, rowInc, cellColInc);
                    ptg = rptg;
                }
                else if (ptg is Ref3DPtg)
                {
                    rptg = (Ref3DPtg)((OperandPtg)ptg).Copy();
                    ShiftRefPtg(rptg, rowInc, cellColInc);
                    ptg = rptg;
                }
                else
                {
                    rptg = (RefPtgBase)ptg;

                    // Any other reference kind is rebuilt as a plain RefPtg with shifted
                    // coordinates and the same relative flags.
                    ptg = new RefPtg(
                        ShiftRow(rowInc, rptg.Row, rptg.IsRowRelative),
                        ShiftColumn(cellColInc, rptg.Column, rptg.IsColRelative),
                        rptg.IsRowRelative,
                        rptg.IsColRelative
                    );
                }

                ptg.PtgClass = ptgClass;
            }
            else if (ptg is AreaPtgBase)
            {
                if (ptg is Area3DPxg)
                {
                    aptg = (Area3DPxg)((OperandPtg)ptg).Copy();
                    ShiftAreaPtg(aptg, rowInc, cellColInc);
                    ptg = aptg;
                }
                else if (ptg is Area3DPtg)
                {
                    aptg = (Area3DPtg)((OperandPtg)ptg).Copy();
                    ShiftAreaPtg(aptg, rowInc, cellColInc);
                    ptg = aptg;
                }
                else
                {
                    aptg = (AreaPtgBase)ptg;

                    ptg = new AreaPtg(
                        ShiftRow(rowInc, aptg.FirstRow, aptg.IsFirstRowRelative),
                        ShiftRow(rowInc, aptg.LastRow, aptg.IsLastRowRelative),
                        ShiftColumn(cellColInc, aptg.FirstColumn, aptg.IsFirstColRelative),
                        ShiftColumn(cellColInc, aptg.LastColumn, aptg.IsLastColRelative),
                        aptg.IsFirstRowRelative,
                        aptg.IsLastRowRelative,
                        aptg.IsFirstColRelative,
                        aptg.IsLastColRelative
                    );
                }

                ptg.PtgClass = ptgClass;
            }
            else
            {
                if (ptg is OperandPtg)
                {
                    // Other operands are copied, while operators and other non-operand tokens are
                    // reused as they are.
                    ptg = ((OperandPtg)ptg).Copy();
                }
            }

            copy[i] = ptg;
        }

        return copy;
    }

    protected void ShiftRefPtg(RefPtgBase rptg, int rowInc, int cellColInc)
    {
        // Update row
        RefPtgBase nptg = rptg;
        // nptg is the same token as rptg, so this update and the column update both change the
        // token given.
        nptg.Row = ShiftRow(rowInc, rptg.Row, rptg.IsRowRelative);

        // Update column
        rptg.Column = ShiftColumn(cellColInc, rptg.Column, rptg.IsColRelative);

        // Update relative flags
        rptg.IsRowRelative = rptg.IsRowRelative;
        rptg.IsColRelative = rptg.IsColRelative;

        return;
    }

    protected void ShiftAreaPtg(AreaPtgBase aptg, int rowInc, int cellColInc)
    {
        // Update first row
        AreaPtgBase bptg = aptg;
        bptg.FirstRow = ShiftRow(rowInc, aptg.FirstRow, aptg.IsFirstRowRelative);

        // Update last row
        aptg.LastRow = ShiftRow(rowInc, aptg.LastRow, aptg.IsLastRowRelative);

        // Update first col
        aptg.FirstColumn = ShiftColumn(cellColInc, aptg.FirstColumn, aptg.IsFirstColRelative);

        // Update last col
        aptg.LastColumn = ShiftColumn(cellColInc, aptg.LastColumn, aptg.IsLastColRelative);

        // Update relative flags
        aptg.IsFirstRowRelative = aptg.IsFirstRowRelative;
        aptg.IsLastRowRelative = aptg.IsLastRowRelative;
        aptg.IsFirstColRelative = aptg.IsFirstColRelative;
        aptg.IsLastColRelative = aptg.IsLastColRelative;

        return;
    }

    protected int ShiftColumn(int incr, int column, bool isRelative)
    {
        if (!isRelative)
            return column;
        // With mask 255, column 250 plus 10 gives 260, which masks to 4, and column 2 minus 5
        // gives -3, which masks to 253.
        return (column + incr) & columnMod;
    }

    protected int ShiftRow(int incr, int row, bool isRelative)
    {
        if (!isRelative)
            return row;
        // Rows wrap the same way, and only relative rows move.
        return (row + incr) & rowMod;
    }
}
