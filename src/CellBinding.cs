using System;
using System.Linq;
using NPOI.SS.UserModel;
using Lorvirix;

internal sealed class CellBinding
{
    string normalizedName;
    CellCandidate candidate;
    int column;
    string tagName;
    string group;
    string alias;
    bool selected;
    bool multiple;
    CellRange range;

    string description;
    int row = -1;


    public CellBinding(string alias, string group)
    {
        this.SetAlias(alias);
        this.SetGroup(group);
    }
    public CellBinding(string alias, string group, string rawName, int row, int column)
    {
        this.SetColumn(column);
        this.SetRow(row);
        this.SetRawName(rawName);
        this.SetGroup(group);
        this.SetAlias(alias);
    }
    public CellBinding(CellCandidate candidate)
    {
        this.Bind(candidate);
    }

    public int GetColumn()
    {
        return this.column;
    }
    void SetColumn(int column)
    {
        this.column = column;
    }

    public int GetRow()
    {
        return this.row;
    }
    public void SetRow(int row)
    {
        this.row = row;
    }

    public string GetTagName()
    {
        return this.tagName;
    }
    void SetTagName(string tagName)
    {
        this.tagName = tagName;
    }

    public string GetGroup()
    {
        return this.group;
    }
    void SetGroup(string group)
    {
        this.group = group;
    }

    public string GetAlias()
    {
        return this.alias;
    }
    void SetAlias(string alias)
    {
        this.alias = alias;
    }

    public bool IsSelected()
    {
        return this.selected;
    }
    public void SetSelected(bool selected)
    {
        this.selected = selected;
    }

    public bool IsMultiple()
    {
        return this.multiple;
    }
    public void SetMultiple(bool multiple)
    {
        this.multiple = multiple;
    }

    public CellRange GetRange()
    {
        return this.range;
    }
    public void SetRange(CellRange range)
    {
        this.range = range;
    }

    public string GetDescription()
    {
        return this.description;
    }
    public void SetDescription(string description)
    {
        this.description = description;
    }

    public string GetNormalizedName()
    {
        return this.normalizedName;
    }
    public void SetRawName(string rawName)
    {
        var normalized = rawName;
        if (normalized.ToLower().Contains(ResourceStrings.abp(-1266337402)))
        {
            normalized = normalized.Replace(ResourceStrings.abp(-1266337402), ResourceStrings.abp(-1266337138));
            normalized = normalized.Replace(ResourceStrings.abp(-1266337669), ResourceStrings.abp(-1266337138));
            normalized = normalized.Replace(ResourceStrings.abp(-1266337680), ResourceStrings.abp(-1266337138));
        }
        if (normalized.ToLower().Contains(ResourceStrings.abp(-1266337691)))
        {
            normalized = normalized.Replace(ResourceStrings.abp(-1266337691), ResourceStrings.abp(-1266337703));
            normalized = normalized.Replace(ResourceStrings.abp(-1266337711), ResourceStrings.abp(-1266337703));
            normalized = normalized.Replace(ResourceStrings.abp(-1266337723), ResourceStrings.abp(-1266337703));
        }

        this.normalizedName = normalized;
        this.SetTagName(string.Format(ResourceStrings.abp(-1266337518), this.GetGroup(), rawName));
    }

    public void Bind(CellCandidate candidate)
    {
        if (candidate != null)
        {
            this.candidate = candidate;

            this.SetAlias(candidate.GetContext().SheetName());
            if (candidate.GetCell() != null && candidate.GetCell().CellType == CellType.String)
            {
                var prefix = candidate.GetCell().StringCellValue.Split(',')[0] + ResourceStrings.abp(-1266337735);
                prefix = prefix.ToLower();
                if (prefix.Contains(ResourceStrings.abp(-1266337743)))
                {
                    prefix = candidate.GetCell().StringCellValue.Split(',')[0];
                }

                // The first part with its separator names no key when the text runs on after the
                // key, as in a directive such as {{cell[192.168.0.1; the key it starts with is taken.
                if (!ConfigKeys.KnownValues.Contains(prefix))
                {
                    prefix = ConfigKeys.KnownValues.Where(key => key.Length > 0 && candidate.GetCell().StringCellValue.ToLower().StartsWith(key)).OrderByDescending(key => key.Length).FirstOrDefault() ?? prefix;
                }

                if (ConfigKeys.KnownValues.Contains(prefix))
                {
                    this.SetGroup(prefix);
                    this.SetRow(candidate.GetCell().RowIndex);
                    this.SetColumn(candidate.GetCell().ColumnIndex);

                    if (candidate.GetCell().CellType == CellType.String)
                    {
                        this.SetRawName(candidate.GetCell().StringCellValue.Substring(candidate.GetCell().StringCellValue.IndexOf(ResourceStrings.abp(-1266337735)) + 1));
                    }

                    this.SetMultiple(this.GetGroup() == ConfigKeys.AddressPrefix);
                    this.SetSelected(true);

                    return;
                }
                else
                {
                    ExportController.GetInstance().ShowMessage(ResourceStrings.abp(-1266337759) + prefix + ResourceStrings.abp(-1266337789), true, false, false);
                    throw new ArgumentException(ResourceStrings.abp(-1266337554) + prefix);
                }
            }
        }
        else
        {
            throw new ArgumentNullException(ResourceStrings.abp(-1266337569));
        }
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings.abp(-1266337587), this.GetGroup(), this.GetColumn(), this.GetRow(), this.GetNormalizedName());
    }
}
