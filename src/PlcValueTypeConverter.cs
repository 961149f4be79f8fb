using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// Converts a cell candidate into its display text.
/// </summary>
internal sealed class PlcValueTypeConverter : ExpandableObjectConverter
{
    /// <summary>
    /// Converts the value to the destination type.
    /// </summary>
    /// <param name="context">Type descriptor context.</param>
    /// <param name="culture">Culture info.</param>
    /// <param name="value">Value to convert.</param>
    /// <param name="destinationType">Destination type.</param>
    /// <returns>Converted value.</returns>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string) && value is CellCandidate)
        {
            CellCandidate candidate = (CellCandidate)value;
            int length = 0;
            if (candidate.GetPlcValue() != null)
            {
                length = candidate.GetPlcValue().Type.Length;
                if (length < 0)
                {
                    length = candidate.GetPlcValue().Type.Size;
                }
            }

            return string.Format(
                ResourceStrings.Get(-1266327029),
                candidate.GetDisplayName(),
                candidate.GetAddress(),
                candidate.GetPlcValue() != null ? candidate.GetPlcValue().Type.TypeCode.ToString() : string.Empty,
                length);
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }
}
